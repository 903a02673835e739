/*
 * Serializable record pairing a name with the candidate tiles for one cell.
 */
using UnityEngine; 
using System.Collections.Generic; 

[System.Serializable] 
public class TileInfo {

    [SerializeField]
	public string tileName;

	[SerializeField]
	public List<Tile> tileList;
}
