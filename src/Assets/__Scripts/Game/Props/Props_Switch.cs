using UnityEngine;
using System.Collections.Generic;

/// <summary>A floor switch: it is on while something stands on its trigger area; its group says what it drives.</summary>
public class Props_Switch : Props
{
	public Props_TriggerObject triggerObject;
	public SpriteRenderer switchSprite;
	public int group;
	public List<GameObject> triggerList = new List<GameObject>();

	public override void setup(PropsServerData propsData)
	{
		base.setup(propsData);
		group = getIntParam(KEY_group, 0);
		triggerList.Clear();
		triggerObject.setup(triggerObjectCallback);
		setSprite(false);
		setPositionToGround();
	}

	/// <summary>Something entered, stays on or left the switch.</summary>
	protected virtual void triggerObjectCallback(Props_TriggerObject triggerObject, Props_TriggerObject.TriggerType triggerType, Collider2D other)
	{
		switch (triggerType)
		{
			case Props_TriggerObject.TriggerType.ENTER:
			case Props_TriggerObject.TriggerType.STAY:
				if (!triggerList.Contains(other.gameObject))
				{
					triggerList.Add(other.gameObject);
					setSprite(true);
				}
				break;
			case Props_TriggerObject.TriggerType.EXIT:
				removeTrigger(other.gameObject);
				break;
		}
	}

	protected virtual void removeTrigger(GameObject gameObject)
	{
		triggerList.Remove(gameObject);
		if (triggerList.Count == 0)
		{
			setSprite(false);
		}
	}

	/// <summary>How many objects stand on the switch.</summary>
	public int getTriggerCount()
	{
		return triggerList.Count;
	}

	/// <summary>Shows the switch pressed or released.</summary>
	protected virtual void setSprite(bool on)
	{
		if (switchSprite != null)
		{
			switchSprite.color = on ? Color.white : new Color(0.5f, 0.5f, 0.5f);
		}
	}
}
