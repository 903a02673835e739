using System.Collections.Generic;

/// <summary>
/// An event sent through the EventManager to the listeners of its type.
/// </summary>
public class CustomEvent
{
	public string type;
	public Dictionary<string, object> arguments = new Dictionary<string, object>();

	public CustomEvent(string type)
	{
		this.type = type;
	}
}
