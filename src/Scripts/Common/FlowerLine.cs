/*
 * Draws a stretched, pulsing line between a BattleObject and a target Transform. Awake caches
 * components and starts a looping scale clip. SetUp stores both endpoints and places the line
 * once. After that, FixedUpdate re-runs position, rotation and length on every physics step, so
 * the line follows both ends as they move. The length reaches the transform through the clip's y
 * curve. WriteData and LoadData copy the transform, length and team value to and from a
 * FlowerLineData.
 */
using UnityEngine;

public class FlowerLine : MonoBehaviour {
	private Transform mT;
	private Renderer mRen;
	private BattleObject mFrom;
	private Transform mFromT;
	private Transform mToT;
	private BattleObject mMaster;
	private FlowerLineControl mControllar;
	private Vector3 setPosition;
	private float setScale;
	private Vector2 lookTo;
	public int mToId;
	
	/// <summary>
	/// SetAnimation reads the Animation component, so one must be on this object before Awake runs.
	/// </summary>
	void Awake () {
		mT = transform;
		mRen = GetComponent<Renderer> ();
		SetAnimation ();
	}
	public void SetUp (BattleObject from, Transform to, int teamID = 0) {
		mFrom = from;
		mMaster = from;
		mFromT = from.transform;
		mToT = to;
		setPosition = mFromT.position;
		// The z of -1 lasts through later SetPosition calls, which only change x and y.
		setPosition.z = -1;
		float tempMagnitude = new Vector2(mFromT.position.x - mToT.position.x, mFromT.position.y - mToT.position.y).magnitude;
		setScale = tempMagnitude;
		lookTo = new Vector2();
		UpdateLine();
		mRen.enabled = true;
		// Kept as mToId and saved by WriteData as heroIndex.
		mToId = teamID;
	}

	/// <summary>
	/// Builds a one-second legacy clip that loops: x scale goes 1 → 0.8 → 1, while y and z stay at
	/// 1 until UpdateAnimation replaces the y curve.
	/// </summary>
	private void SetAnimation () {
		Animation animation = GetComponent<Animation>();
		AnimationCurve x = new AnimationCurve();
		AnimationCurve y = new AnimationCurve();
		AnimationCurve z = new AnimationCurve();
		x.AddKey(0, 1);
		x.AddKey(0.5f, 0.8f);
		x.AddKey(1, 1);
		y.AddKey(0, 1);
		z.AddKey(0, 1);
		AnimationClip clip = new AnimationClip();
		clip.legacy = true;
		clip.wrapMode = WrapMode.Loop;
		clip.SetCurve(string.Empty, typeof(Transform), "localScale.x", x);
		clip.SetCurve(string.Empty, typeof(Transform), "localScale.y", y);
		clip.SetCurve(string.Empty, typeof(Transform), "localScale.z", z);
		animation.AddClip(clip, "FlowerLine");
		animation.Play("FlowerLine");
	}
	/// <summary>
	/// Replaces the y curve with a constant equal to the current length, then plays the clip again,
	/// so localScale.y comes from the clip.
	/// </summary>
	private void UpdateAnimation () {
		AnimationClip clip = GetComponent<Animation>().GetClip("FlowerLine");
		AnimationCurve y = new AnimationCurve();
		y.AddKey(0, setScale);
		clip.SetCurve(string.Empty, typeof(Transform), "localScale.y", y);
		GetComponent<Animation>().Play("FlowerLine");
	}
	
	/// <summary>
	/// Places the line at the midpoint, then sets its angle, then its length; each step reads the
	/// live endpoint positions.
	/// </summary>
	public void UpdateLine () {
		SetPosition();
		SetRotation();
		SetScale();
	}
	private void SetPosition () {
		setPosition.x = (mFromT.position.x + mToT.position.x) / 2;
		setPosition.y = (mFromT.position.y + mToT.position.y) / 2;
		transform.position = setPosition;
	}
	private void SetRotation () {
		lookTo.y = mToT.position.y - mFromT.position.y;
		lookTo.x = mFromT.position.x - mToT.position.x;
		// Turns local +y from the source toward the target. For a target one unit to the right,
		// lookTo is (-1, 0) and Atan2 gives -90°, which turns up into right; 57.29578 converts
		// radians to degrees.
		float num = Mathf.Atan2( lookTo.x, lookTo.y ) * 57.29578f;
		transform.rotation = Quaternion.Euler( 0, 0, num );
	}
	private void SetScale () {
		float tempMagnitude = new Vector2(mFromT.position.x - mToT.position.x, mFromT.position.y - mToT.position.y).magnitude;
		setScale = tempMagnitude;
		MeshFilter mf = GetComponent<MeshFilter>();
		Vector2[] uvs = mf.mesh.uv;
		for (int i = 0; i < uvs.Length; i++) {
   			// Vertices above the mesh origin get v = 2 × length, so a 3-unit line samples v up to
   			// 6 and the texture repeats along its length.
   			if (mf.mesh.vertices[i].y > 0) {
   				uvs[i].y = setScale * 2;
   			}
		}
		mf.mesh.uv = uvs;
		Vector3 temVector = transform.localScale;
		temVector.Set(transform.localScale.x, setScale, transform.localScale.z);
		UpdateAnimation();
	}

	void FixedUpdate () {
		UpdateLine ();
	}

	/// <summary>
	/// Only mT is checked for null; LoadData uses mT without a check, so Awake must already have
	/// run.
	/// </summary>
	public virtual FlowerLineData WriteData()
	{
		FlowerLineData data = new FlowerLineData  ();
		if (mT != null) {
			data.mT.localPosition.x =  mT.localPosition.x;
			data.mT.localPosition.y =  mT.localPosition.y;
			data.mT.localPosition.z =  mT.localPosition.z;
			data.mT.localScale.x =  mT.localScale.x;
			data.mT.localScale.y =  mT.localScale.y;
			data.mT.localScale.z =  mT.localScale.z;

		}
		data.setScale = setScale;
		data.heroIndex = mToId;
		return data;
	}
	public virtual void LoadData(FlowerLineData data) 
	{
		// Endpoints are not restored, and UpdateLine reads mFromT and mToT, so SetUp must still be
		// called before the next FixedUpdate.
		mT.localPosition = new Vector3 (data.mT.localPosition.x,data.mT.localPosition.y,data.mT.localPosition.z);
		mT.localScale = new Vector3 (data.mT.localScale.x,data.mT.localScale.y,data.mT.localScale.z);
	
		setScale = data.setScale;
		mToId = data.heroIndex;
	}


}
