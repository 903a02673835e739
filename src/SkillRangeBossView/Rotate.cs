/*
 * Drag-rotates a fan-shaped range indicator about the screen centre and tints a target red while
 * the target lies inside the fan. Start caches the display mesh's original UVs, and SetUpRange
 * rotates them each frame by the fan angle. Update turns the drag into an angle and passes it to
 * CheckObjectInRange_Fan.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

	public Transform rotateObject;
	public Transform displayObject;
	public float setRotate;
	public float touchRotate;
	public float lastRotate;
	public float changeAngle;

	Vector2[] uv1List;
	Vector2[] uv2List;

	public Transform theTarget;

	float newAngle;

	public float rangeAngle = 40;
	public float rangeDistance = 3;

	// Use this for initialization
	void Start () {
		setRotate = 0;
		lastRotate = 0;

		MeshFilter mf = displayObject.GetComponent<MeshFilter>();
		// Cached once so that each SetUpRange call rotates from the original UVs instead of
		// compounding the rotation.
		uv1List = mf.mesh.uv;
		uv2List = mf.mesh.uv2;

		SetUpRange();
	}

	public void SetUpRange () {
		rotateObject.localScale = new Vector3(rangeDistance, rangeDistance, rangeDistance);
		MeshFilter mf = displayObject.GetComponent<MeshFilter>();
		// The two UV sets are rotated in opposite directions by 90 minus rangeAngle about the UV
		// centre (0.5, 0.5), so a rangeAngle of 40 gives 50 degrees each way.
		changeAngle = (90 - rangeAngle) * Mathf.Deg2Rad;
		Vector2[] newUV = new Vector2[uv1List.Length];
		for (int i = 0; i < newUV.Length; i++) {
			newUV[i].x = (uv1List[i].x - 0.5f) * Mathf.Cos(changeAngle) - (uv1List[i].y - 0.5f) * Mathf.Sin(changeAngle);
			newUV[i].y = (uv1List[i].x - 0.5f) * Mathf.Sin(changeAngle) + (uv1List[i].y - 0.5f) * Mathf.Cos(changeAngle);

			newUV[i].x = newUV[i].x + 0.5f;
			newUV[i].y = newUV[i].y + 0.5f;
		}
		mf.mesh.uv = newUV;

		changeAngle *= -1;
		// The second set is also built from the cached first UV set, not from uv2List.
		Vector2[] newUV2 = new Vector2[uv1List.Length];
		for (int i = 0; i < newUV2.Length; i++) {
			newUV2[i].x = (uv1List[i].x - 0.5f) * Mathf.Cos(changeAngle) - (uv1List[i].y - 0.5f) * Mathf.Sin(changeAngle);
			newUV2[i].y = (uv1List[i].x - 0.5f) * Mathf.Sin(changeAngle) + (uv1List[i].y - 0.5f) * Mathf.Cos(changeAngle);

			newUV2[i].x = newUV2[i].x + 0.5f;
			newUV2[i].y = newUV2[i].y + 0.5f;
		}
		mf.mesh.uv2 = newUV2;
	}

	// Update is called once per frame
	void Update () {
		SetUpRange();
		if (Input.GetMouseButtonDown(0)) {
			Vector3 touchPosition = Input.mousePosition;
			Vector2 centerScreen = new Vector2(Screen.width / 2f, Screen.height / 2f); 
			// Compute rotation.
			Vector2 direction = new Vector2(touchPosition.x - centerScreen.x, touchPosition.y - centerScreen.y).normalized;
			touchRotate = Mathf.Atan2 (direction.y, direction.x) * Mathf.Rad2Deg;
		}
		if (Input.GetMouseButton(0)) {
			Vector3 touchPosition = Input.mousePosition;
			Vector2 centerScreen = new Vector2(Screen.width / 2f, Screen.height / 2f); 
			// Compute rotation.
			Vector2 direction = new Vector2(touchPosition.x - centerScreen.x, touchPosition.y - centerScreen.y).normalized;
			setRotate = Mathf.Atan2 (direction.y, direction.x) * Mathf.Rad2Deg;
			// Drag delta since the press, added to the angle kept at the last release; a press at
			// 90, a current angle of 120 and a last angle of 30 give 60.
			newAngle = setRotate - touchRotate + lastRotate;
			if (newAngle > 360)
				newAngle -= 360;
			else if (newAngle < 0)
				newAngle += 360;
			rotateObject.rotation = Quaternion.Euler (new Vector3(0, 0, newAngle));
		}
		if (Input.GetMouseButtonUp(0)) {
			lastRotate = newAngle;
		}

		if (CheckObjectInRange_Fan(newAngle, theTarget)) {
			theTarget.GetComponent<Renderer>().material.color = Color.red;
		} else {
			theTarget.GetComponent<Renderer>().material.color = Color.white;
		}
	}

	public bool CheckObjectInRange_Fan(float currentAngle, Transform theObject) {
		Vector2 objectPos = new Vector2(theObject.position.x, theObject.position.y);
		Vector2 basePos = new Vector2(rotateObject.position.x, rotateObject.position.y);

		// check Distance
		float checkDistance = Vector2.Distance(objectPos, basePos);

		// check Degree
		Vector2 checkDeg = new Vector2(objectPos.x - basePos.x, objectPos.y - basePos.y).normalized;
		// Shifted by 90 degrees so it can be compared with the rotation angle.
		float objectToDeg = Mathf.Atan2(checkDeg.y, checkDeg.x) * Mathf.Rad2Deg - 90;

		if (objectToDeg > 360)
			objectToDeg -= 360;
		else if (objectToDeg < 0)
			objectToDeg += 360;

		// The angular gap is folded into 0 to 180, so 350 against 10 gives 20.
		float dirCount = Mathf.Abs(objectToDeg - currentAngle);

		if (dirCount > 180) {
			dirCount = 360 - dirCount;
		}

		// Reach is half of rangeDistance plus the object's radius, taken from its x scale.
		if (checkDistance > rangeDistance/2 + theObject.localScale.x / 2) {
			return false;
		} else {
			if (dirCount < rangeAngle)
				return true;
			else {
				// Outside the angle, the object still counts if its perpendicular distance from
				// the fan edge, the sine of the excess angle times the distance, is less than its
				// radius.
				float theDiff = dirCount - rangeAngle;
				if (theDiff > 90)
					return false;
				else {
					float theDistance = Mathf.Sin(theDiff * Mathf.Deg2Rad) * checkDistance;
					if (theDistance < theObject.localScale.x / 2)
						return true;
					return false;
				}
			}
		}
	}
}
