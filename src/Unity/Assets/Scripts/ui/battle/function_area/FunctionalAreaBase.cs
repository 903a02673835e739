/*
 * Holds a circular battle area's settings: its type, turns of effect, a value and a range
 * adjustment, all exposed read-only. When Start runs, it sizes the object's CircleCollider2D from
 * the given radius.
 */
using UnityEngine;

public class FunctionalAreaBase: MonoBehaviour 
{
	[SerializeField][HideInInspector]
	private Stage.FunctionalAreaType mAreaType;
	[SerializeField][HideInInspector]
	private int mAffectTurns;
	[HideInInspector][SerializeField]
	private float mValue;
	[HideInInspector][SerializeField]
	private float mRangeAdjustment;

	private float mRadius;

	public FunctionalAreaBase(Vector3 _pos, Stage.FunctionalAreaType _type, float _radius, int _turns, float _value, float _range)
	{
		transform.position = _pos;
		mAreaType = _type;
		mRadius = _radius;
		mAffectTurns = _turns;
		mValue = _value;
		mRangeAdjustment = _range;
	}

	public Stage.FunctionalAreaType areaType { 
		get { 
			return mAreaType; 		
		} 
	}

	public int affectTurns { 
		get { 
			return mAffectTurns; 		
		} 
	}

	public float value { 
		get { 
			return mValue; 		
		} 
	}

	public float rangeAdjustment { 
		get { 
			return mRangeAdjustment; 		
		} 
	}

	private CircleCollider2D mCCol2D;

	protected virtual void Start()
	{
		mCCol2D = transform.GetComponent<CircleCollider2D>();
		// A radius of zero or less keeps the collider's own radius, say 1.5 from the scene, while
		// 2.5 would replace it.
		if (mRadius > 0f)
			mCCol2D.radius = mRadius;
	}

	protected virtual void Update()
	{
		
	}

	/// <summary>
	/// Reads the collider rather than mRadius, so it only works after Start has fetched the
	/// collider.
	/// </summary>
	public float GetRadius()
	{
		return mCCol2D.radius;
	}
}
