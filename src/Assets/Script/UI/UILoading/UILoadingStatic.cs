/*
 * SetLoading stores a loading view, reparents it under this object and moves it to local position
 * (0, 0, -8).
 */
using UnityEngine;

public class UILoadingStatic : MonoBehaviour
{
	public Camera myCamera;
	public UILoading myLoading;
	public Canvas myCanvas;

	void Awake()
	{
	}
	
	public void SetLoading(UILoading theLoading)
	{
		myLoading = theLoading;
		theLoading.transform.SetParent(this.transform);
		theLoading.transform.localPosition = new Vector3(0, 0, -8);
	}
}
