using UnityEngine;

// The ice blocks of an ice boss's map: the blocks (Props_IceBlock) are this prop's children; the boss hides them
// all when it breaks and shows them again when it resets.
public class Props_IceBlockController : Props
{
	public void AllHide()
	{
		foreach (Props_IceBlock block in GetComponentsInChildren<Props_IceBlock>(true))
		{
			block.gameObject.SetActive(false);
		}
	}

	public void Reset()
	{
		foreach (Props_IceBlock block in GetComponentsInChildren<Props_IceBlock>(true))
		{
			block.gameObject.SetActive(true);
		}
	}
}
