/*
 * Draws a line from one Coins object toward another, anchored at the source instead of centred. It
 * has no per-frame update: the owner must call UpdateLink after either end moves. Release hides
 * and deactivates the object instead of destroying it, so the object still exists afterwards.
 */
using UnityEngine;

public class Link : MonoBehaviour {
	private Transform mT;
	private Renderer mRen;
	private Coins mFrom;
	private Transform mFromT;
	private Coins mTo;
	private Transform mToT;
	private Vector3 setPosition;
	private Vector3 setScale;
	private Vector2 lookTo;
	
	void Awake () {
		mT = transform;
		mRen = GetComponent<Renderer> ();
	}
	public void SetUp (Coins from, Coins to) {
		mFrom = from;
		mFromT = from.transform;
		mToT = to.transform;
		setPosition = mFromT.position;
		setPosition.z = -1;
		float tempMagnitude = new Vector2(mFromT.position.x - mToT.position.x, mFromT.position.y - mToT.position.y).magnitude;
		// x and z stay at 0.33; SetScale only rewrites y with the current distance.
		setScale = new Vector3(0.33f, tempMagnitude, 0.33f);
		lookTo = new Vector2();
		UpdateLink();
		mRen.enabled = true;
	}
	
	public void UpdateLink () {
		SetPosition();
		SetRotation();
		SetScale();
	}
	private void SetPosition () {
		setPosition.x = mFromT.position.x;
		setPosition.y = mFromT.position.y;
		// Placed on the source itself; SetRotation then aims local +y at the target, using the
		// same angle math as FlowerLine.
		transform.position = setPosition;
	}
	private void SetRotation () {
		
		lookTo.y = mToT.position.y - mFromT.position.y;
		lookTo.x = mFromT.position.x - mToT.position.x;
		float num = Mathf.Atan2( lookTo.x, lookTo.y ) * 57.29578f;
		transform.rotation = Quaternion.Euler( 0, 0, num );
	}
	private void SetScale () {
		float tempMagnitude = new Vector2(mFromT.position.x - mToT.position.x, mFromT.position.y - mToT.position.y).magnitude;
		setScale.y = tempMagnitude;
		MeshFilter mf = GetComponent<MeshFilter>();
		Vector2[] uvs = mf.mesh.uv;
		for (int i = 0; i < uvs.Length; i++) {
			if (mf.mesh.vertices[i].y > 0) {
				uvs[i].y = setScale.y * 2;
			}
		}
		mf.mesh.uv = uvs;
		// Assigned directly, because no animation clip drives this object's scale.
		transform.localScale = setScale;
	}

	public void Release () {
		mRen.enabled = false;
		gameObject.SetActive(false);
	}
}
