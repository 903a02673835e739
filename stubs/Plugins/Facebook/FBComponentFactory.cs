// Stands in for the Facebook SDK's FBComponentFactory: the SDK's components live on one kept game object.
using UnityEngine;

public class FBComponentFactory
{
	static GameObject facebookGameObject;

	public static T GetComponent<T>() where T : MonoBehaviour
	{
		if (facebookGameObject == null)
		{
			facebookGameObject = new GameObject("UnityFacebookSDKPlugin");
			Object.DontDestroyOnLoad(facebookGameObject);
		}
		T component = facebookGameObject.GetComponent<T>();
		if (component == null) component = facebookGameObject.AddComponent<T>();
		return component;
	}
}
