// Stand-in for the Unity engine: layer names and layer masks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A bit mask of layers. The layer names are Unity's built-in ones plus the user layers the game's code names
	/// (the project's layer settings are not part of the sources, so these numbers are this stand-in's choice).
	/// </summary>
	[Serializable]
	public struct LayerMask
	{
		static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>
		{
			{ 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" },
			{ 8, "Player" }, { 9, "PlayerFlying" }, { 10, "CoinsUI" }, { 11, "moveRange" },
		};

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

		/// <summary>The layer's number, or -1 for a name that is no layer.</summary>
		public static int NameToLayer(string layerName)
		{
			foreach (var p in s_Names) if (p.Value == layerName) return p.Key;
			return -1;
		}
	}
}
