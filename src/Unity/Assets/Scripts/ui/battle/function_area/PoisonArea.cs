/*
 * Adds a serialized stay-turn count, 3 unless set on the object, apart from affectTurns.
 */
using UnityEngine;

public class PoisonArea: FunctionalAreaBase
{
	[SerializeField]
	protected int mStayTurns = 3;

	public PoisonArea(Vector3 _pos, Stage.FunctionalAreaType _type, float _radius, int _turns, float _value, float _range) : 
		base(_pos, _type, _radius, _turns, _value, _range)
	{
		
	}
	
	public int stayTurns { 
		get { 
			return mStayTurns; 		
		} 
	}

	protected override void Start()
	{
		// Keeps the base collider lookup and sizing.
		base.Start();
	}

	protected override void Update()
	{
		
	}
}
