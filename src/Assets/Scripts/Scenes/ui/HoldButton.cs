using UnityEngine;

/// <summary>A battle button told apart from the others by its id, and how long it has been held: a finger pressed on its
/// box (the battle UI camera's ray through the touch point) sends target holdMessage with the button each frame while it
/// stays pressed, holdTime growing, and upMessage when it is lifted.</summary>
public class HoldButton : MonoBehaviour
{
	public int buttonId;
	public GameObject obj;
	public float holdTime;
	public GameObject target;
	public string holdMessage = "";
	public string upMessage = "";

	bool pressed;

	void Update()
	{
		if (Input.GetMouseButtonDown(0) && Touched())
		{
			pressed = true;
			holdTime = 0f;
		}
		else if (pressed && Input.GetMouseButton(0))
		{
			holdTime += Time.deltaTime;
			Send(holdMessage);
		}
		else if (pressed)
		{
			pressed = false;
			Send(upMessage);
		}
	}

	void OnDisable()
	{
		pressed = false;
	}

	bool Touched()
	{
		RaycastHit hit;
		return Physics.Raycast(BattleUIController.getInstance().UICamera.ScreenPointToRay(Common.GetTouchPosition(0)), out hit) && hit.transform == transform;
	}

	void Send(string message)
	{
		if (target != null && !string.IsNullOrEmpty(message))
			target.SendMessage(message, this, SendMessageOptions.DontRequireReceiver);
	}
}
