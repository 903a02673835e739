using UnityEngine;

/// <summary>The HUD of a normal battle.</summary>
public class UIBattle_HudNormal : UIBattle_Hud
{
}
