using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Crate : Props {

	Animator mAnimator;
	// Use this for initialization

	#region Unity
	void Start () {
		mAnimator = transform.GetComponent<Animator>();
		objectDisplay.localScale = new Vector3(mSize/4f, mSize/4f, mSize/4f);
	}
	#endregion
	#region Setup
	public void SetUp(int theid, float theHP, int theDef, Nature.Element theElement, int theSize) {
		base.SetUp(theid, theHP, theDef, theElement, theSize);
	}

	#endregion


	#region Attack
	protected override void BeforeKilled() {
		if (mAnimator) {
			mAnimator.SetTrigger("isBreaking");
		}
	}
	protected override ObscuredFloat BeforeAttacked(Coins from, ObscuredFloat attackPoint){ 
		return attackPoint;
	}
	#endregion

}
