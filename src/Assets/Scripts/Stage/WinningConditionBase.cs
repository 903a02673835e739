using UnityEngine;

public class WinningConditionBase : MonoBehaviour {
}
