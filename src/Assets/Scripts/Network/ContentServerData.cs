using System;

/// <summary>A line of a story row: its text (or prefab, background), the effect and sound with it, and its delay.</summary>
[Serializable]
public class ContentServerData
{
	public string script = string.Empty;
	public string effect = string.Empty;
	public string SFX = string.Empty;
	public float delay;
}
