/*
 * A behaviour whose only member is a private flag that starts out false.
 */
using UnityEngine;

public class GameScene : MonoBehaviour {

	bool mEnabled = false;
}
