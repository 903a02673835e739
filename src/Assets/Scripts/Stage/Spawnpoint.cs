using UnityEngine;

public class Spawnpoint : MonoBehaviour {
}
