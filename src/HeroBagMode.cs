/// <summary>
/// The way the hero bag lists the heroes (Game.runtimeData.heroBagMode, picked by HeroListContainer_ModeButton)
/// </summary>
public enum HeroBagMode
{
	/// <summary>
	/// The single value, so every hero bag lists heroes this one way.
	/// </summary>
	NORMAL,
}
