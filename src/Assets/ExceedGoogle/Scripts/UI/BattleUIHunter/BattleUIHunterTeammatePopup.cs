using UnityEngine;

/// <summary>The co-op teammates panel: one BattleUIHunterTeammatePopupSlot a player.</summary>
public class BattleUIHunterTeammatePopup : MonoBehaviour
{
	// the empty hero place a slot copies for each of a player's missing heroes
	public Transform emptyIconImage;
}
