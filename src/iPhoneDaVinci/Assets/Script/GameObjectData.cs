using System;

/// <summary>Whether a game object was shown, as saved data.</summary>
[Serializable]
public class GameObjectData
{
	public bool active;
}
