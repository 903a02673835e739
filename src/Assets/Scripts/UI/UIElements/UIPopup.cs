/*
 * Base popup that only caches the UIController instance in Awake; Start, Show, Hide and back
 * handling do nothing.
 */
using UnityEngine;

public class UIPopup : UI
{
	protected UIController uIController;

	//--------
	//-Parent-
	//--------
	protected override void Awake()
	{
		uIController = UIController.getInstance();
	}

	protected override void Start()
	{
		
	}

	public override void Show()
	{

	}
	public override void Hide()
	{

	}
	public override void onClickBack()
	{

	}
}
