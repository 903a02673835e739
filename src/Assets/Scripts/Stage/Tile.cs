using UnityEngine;

public class Tile : MonoBehaviour {
}
