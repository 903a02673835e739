using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh player for each test: the engine forgets everything and the saved data starts empty.</summary>
public abstract class PlayerTest : IDisposable
{
	protected PlayerTest()
	{
		Engine.Reset();
		// the game keeps the boss prefabs it loaded for the life of the process; a fresh player has loaded none
		typeof(AttackEffectController).GetField("bossPrefabList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new System.Collections.Generic.List<Transform>());
		string data = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
		Program.Setup(data);
		PlayerPrefs.DeleteAll();
	}

	public virtual void Dispose() { Engine.Reset(); }
}
