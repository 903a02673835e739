// 2D Toolkit's tile map as this game's fork of it has it. 2D Toolkit's scripts were compiled with the game,
// and the fork's tile info names the game's Stage.TileType, so the map is written here with the game rather
// than in stubs/Plugins. A stage fills it: width x height tiles of one world unit from the map's position,
// the tile id of each (row by row from the bottom, -1 for none) and the info of each tile id.
using UnityEngine;

public class tk2dTileMap : MonoBehaviour
{
	public int width = 128;
	public int height = 128;
	public int[] tiles;
	public tk2dRuntime.TileMap.TileInfo[] tileInfo;

	/// <summary>The id of the tile under a world position, or -1 off the map or where there is no tile.</summary>
	public int GetTileIdAtPositionForSolreDex(Vector3 position)
	{
		Vector3 local = position - transform.position;
		int x = Mathf.FloorToInt(local.x);
		int y = Mathf.FloorToInt(local.y);
		if (tiles == null || x < 0 || y < 0 || x >= width || y >= height || y * width + x >= tiles.Length) return -1;
		return tiles[y * width + x];
	}

	public tk2dRuntime.TileMap.TileInfo GetTileInfoForTileId(int tileId)
	{
		if (tileInfo == null || tileId < 0 || tileId >= tileInfo.Length) return null;
		return tileInfo[tileId];
	}
}
