using UnityEngine;

/// <summary>A prop's trigger area: tells the prop what enters, stays in and leaves it.</summary>
public class Props_TriggerObject : MonoBehaviour
{
	public enum TriggerType
	{
		ENTER,
		STAY,
		EXIT,
	}

	public delegate void TriggerObjectCallback(Props_TriggerObject triggerObject, TriggerType triggerType, Collider2D other);

	private TriggerObjectCallback callback;

	public void setup(TriggerObjectCallback callback)
	{
		this.callback = callback;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (callback != null)
		{
			callback(this, TriggerType.ENTER, other);
		}
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		if (callback != null)
		{
			callback(this, TriggerType.STAY, other);
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (callback != null)
		{
			callback(this, TriggerType.EXIT, other);
		}
	}
}
