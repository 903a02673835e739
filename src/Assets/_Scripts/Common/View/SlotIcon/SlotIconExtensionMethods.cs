using System.Collections.Generic;

/// <summary>
/// Helpers for lists of slot icons
/// </summary>
public static class SlotIconExtensionMethods
{
	/// <summary>
	/// Gives every icon of the list back to the pool and empties the list
	/// </summary>
	public static void UnloadAll(this List<SlotIcon> slotIcons)
	{
		foreach (SlotIcon slotIcon in slotIcons)
		{
			if (slotIcon != null)
			{
				slotIcon.Unload();
			}
		}
		slotIcons.Clear();
	}
}
