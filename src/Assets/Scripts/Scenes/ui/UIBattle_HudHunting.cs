using UnityEngine;

/// <summary>The HUD of a co-op hunting battle.</summary>
public class UIBattle_HudHunting : UIBattle_Hud
{
}
