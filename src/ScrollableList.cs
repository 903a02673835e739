/*
 * Tracks the children of a UI object in two parallel lists, GameObjects and their RectTransforms,
 * and lets the first touch drag the whole object horizontally. Start registers existing children
 * and computes their bounding rectangle. NewChild and AddChild parent and register new children,
 * and the remove methods drop entries from both lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollableList : MonoBehaviour
{
	List<GameObject> mChildrenList = new List<GameObject>();
	List<RectTransform> mChildrenRectList = new List<RectTransform>();
	RectTransform mRect;
	Rect mChildrenSize;

	Vector2 mMouseDragPos = new Vector2 ();
	float mSpeed = 0.2f;
	bool mIsDragging;

	void Start()
	{
		mRect = GetComponent<RectTransform>();
		// Bounds start at zero size at the origin, so the origin is always inside them. Each
		// child's left edge is its anchored x plus rect.x, and width runs from the lowest edge to
		// the farthest right one. Example: anchored x 50, rect.x -25 and width 50 give left 25,
		// min x 0, width 75.
		mChildrenSize.x = 0;
		mChildrenSize.y = 0;
		mChildrenSize.width = 0;
		mChildrenSize.height = 0;


		for( int i = 0; i < transform.childCount; ++i)
		{
			int rectIndex = SetupChild(transform.GetChild(i).gameObject);
			RectTransform rect = mChildrenRectList[rectIndex];
			
			mChildrenSize.x = Mathf.Min(mChildrenSize.x, rect.anchoredPosition.x + rect.rect.x);
			mChildrenSize.y = Mathf.Min(mChildrenSize.y, rect.anchoredPosition.y + rect.rect.y);
			
			mChildrenSize.width 	= Mathf.Max(mChildrenSize.width,  	rect.rect.width  + (rect.anchoredPosition.x + rect.rect.x) - mChildrenSize.x);
			mChildrenSize.height 	= Mathf.Max(mChildrenSize.height, 	rect.rect.height + (rect.anchoredPosition.y + rect.rect.y) - mChildrenSize.y);

		}
	}

	void Update()
	{
		if(Input.touchCount > 0)
		{
			switch(Input.GetTouch(0).phase)
			{
			case TouchPhase.Began:
				mIsDragging = true;
				break;
			case TouchPhase.Ended:
				mIsDragging = false;
				break;
			case TouchPhase.Moved:
				// Only horizontal motion is used, scaled by mSpeed: a 10-pixel swipe moves the
				// object 2 units along its local x axis.
				Vector2 delta = Input.GetTouch(0).deltaPosition;
				delta.y = 0;

				transform.Translate(delta.x * mSpeed, 0, 0);
				break;
			}
		}
	}

	public GameObject NewChild(GameObject theChild)
	{
		GameObject newGame = Object.Instantiate(theChild) as GameObject;
		return AddChild(newGame);
	}
	
	public GameObject AddChild(GameObject go)
	{
		go.transform.SetParent(transform, false);
		SetupChild(go);
		return go;
	}

	/// <summary>
	/// Adds a RectTransform if one is missing and returns the child's index, which is its first
	/// occurrence if already registered.
	/// </summary>
	public int SetupChild(GameObject go)
	{
		RectTransform childrenRect = go.GetComponent<RectTransform>();
		if(childrenRect == null)
		{
			childrenRect = go.AddComponent<RectTransform>();	
		}


		mChildrenList.Add(go);
		mChildrenRectList.Add(childrenRect);

		return mChildrenList.IndexOf(go);
	}

	public void RemoveChild(GameObject go)
	{
		RectTransform childrenRect = go.GetComponent<RectTransform>();
		mChildrenRectList.Remove(childrenRect);
		mChildrenList.Remove(go);
	}

	public void RemoveChildAt(int index)
	{
		// Removes the same index from both lists, keeping them aligned.
		mChildrenList.RemoveAt(index);
		mChildrenRectList.RemoveAt(index);
	}
}
