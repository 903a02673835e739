/// <summary>The music tracks, by their paths.</summary>
public static class BGMConst
{
	public const string MAIN_UI = "Sounds/SFX Master/ogg/Music/Heroes Flick Main UI Music";
}
