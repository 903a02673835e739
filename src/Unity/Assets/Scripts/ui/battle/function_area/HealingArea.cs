/*
 * Adds a serialized healing amount, set on the object rather than through the constructor.
 */
using UnityEngine;

public class HealingArea : FunctionalAreaBase
{
	[SerializeField]
	protected float mHealingValue;

	public HealingArea(Vector3 _pos, Stage.FunctionalAreaType _type, float _radius, int _turns, float _value, float _range) : 
		base(_pos, _type, _radius, _turns, _value, _range)
	{

	}

	public float healingValue { 
		get { 
			return mHealingValue; 		
		} 
	}

	protected override void Start()
	{
		// Keeps the base collider lookup, without which GetRadius has no collider.
		base.Start();
	}

	protected override void Update()
	{
		
	}
}
