/*
 * Drives one character portrait in a story dialogue scene. Each frame, Update eases the image's
 * colour toward mTargetColor and the rect toward targetPosition. The public methods only change
 * these targets and the on-scene flags. mOnScenePosition is -1 while the portrait holds no slot,
 * and SetTargetPosition then slides it in from just past the screen edge on the side of its
 * destination. Sprites are cached by name in specialFace, which AddImage and AddProfile fill and
 * SetFace and SetProfile read. DieOut plays a death effect and shakes the portrait, and then a
 * coroutine fades it out and clears its slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class DialogueProfilePicInfo : MonoBehaviour 
{
	public UnityEngine.UI.Image image;
	public int id;
	
	/// <summary>
	/// Set through SetTargetPosition with offsetPosition already applied: x is reduced and y
	/// increased by the offset.
	/// </summary>
	public Vector3 targetPosition = Vector3.zero;
	public Vector3 offsetPosition = Vector3.zero;
	public RectTransform rectTrans;
	public Animation mAnimation;
	
	private Color mColor = Color.white;
	private Color mTargetColor = Color.white;
	private bool mIsOnScene = false;
	private const float positionSpeed = 5f;
	private const float colorSpeed = 10f;

	/// <summary>
	/// -1 means the portrait has no slot on screen. Any other value is the slot id from
	/// SetTargetPosition or SetCharacterPosId.
	/// </summary>
	public int mOnScenePosition = -1;
	
	/// <summary>
	/// When set, the next SetTargetPosition jumps straight to the new spot instead of sliding in
	/// from the edge.
	/// </summary>
	private bool mResetPosition = false;
	
	private bool mIsMain = true;
	
	public Dictionary<string, Sprite> specialFace;
	
	public List<int> mTargetPositionList = new List<int>();
	public List<Color> mTargetColorList = new List<Color>();

	public bool isShaking;
	/// <summary>
	/// The child image's resting local position, recorded in Awake so it can be restored after a
	/// shake.
	/// </summary>
	public Vector3 imagePosition = Vector3.zero;
	
	public bool isMain
	{
		get { return mIsMain; }
	}

	public DialogueProfilePicInfo(int _id, Vector3 theTargetPos, Vector3 theOffsetPos)
	{
		id = _id;
		targetPosition = theTargetPos;
		offsetPosition = theOffsetPos;
		image = transform.GetChild(0).GetComponent<Image>();

		rectTrans = GetComponent<RectTransform>();
	}

	private void Start()
	{
		// Starts fully transparent with a target alpha of 1, so the portrait fades in over the
		// first frames.
		mColor.a = 0; 
		image.color = mColor;
		mTargetColor.a = 1;
	}
	// Use this for initialization
	void Awake () 
	{
		// The portrait sprite must be on the first child, because GetChild(0) throws if there are
		// no children.
		image = transform.GetChild(0).GetComponent<Image>();
		imagePosition = image.transform.localPosition;
		specialFace = new Dictionary<string, Sprite>();
		rectTrans = GetComponent<RectTransform>();
		mOnScenePosition = -1;
	}
	
	void OnEnable()
	{
		// Each enable creates a new material instance, so shader values set here apply only to
		// this portrait.
		image.material = new Material(Resources.Load("Material/Story_CharacterFadeOut") as Material);
		image.material.SetFloat("_OffsetX", offsetPosition.x * -0.0025f);
		// The shader fade width comes from the image's aspect ratio. For example, 200x100 gives 2,
		// doubled to 4. 100x400 gives 0.25, times 10, which is 2.5. The result is then clamped to
		// 0.1–5.
		float scale = image.rectTransform.rect.width / image.rectTransform.rect.height;
		if (scale > 1)
		{
			scale *= 2;
			image.material.SetFloat("_RatioX", rectTrans.rect.width / image.rectTransform.rect.width * 0.12f);
		}
		else
		{
			scale *= 10;
		}
		scale = Mathf.Clamp(scale, 0.1f, 5f);
		image.material.SetFloat("_AlphaRangeX", scale);
	}
	
	// Update is called once per frame
	void Update () 
	{
		mColor = image.color;
		// Each frame moves a fraction deltaTime*10 of the remaining gap. At 60 fps that is about
		// 0.16, so alpha goes 0 → 0.16 → 0.30 and approaches the target without overshooting, as
		// long as the fraction stays below 1.
		mColor.a += (mTargetColor.a - mColor.a) * (Time.deltaTime * 10f);
		mColor.r += (mTargetColor.r - mColor.r) * (Time.deltaTime * 10f);
		mColor.g += (mTargetColor.g - mColor.g) * (Time.deltaTime * 10f);
		mColor.b += (mTargetColor.b - mColor.b) * (Time.deltaTime * 10f);
		image.color = mColor;

		Vector3 pos = rectTrans.localPosition;
		// Uses the same easing at positionSpeed 5, so about 8% of the remaining distance per frame
		// at 60 fps.
		pos.x += (targetPosition.x - pos.x) * (Time.deltaTime * positionSpeed);
		pos.y += (targetPosition.y - pos.y) * (Time.deltaTime * positionSpeed);
		rectTrans.localPosition = pos;

		if (isShaking) {
			Vector3 offset = image.transform.localPosition;
			// Random.Range with ints gives -5 to 4 per axis. The jitter builds up over frames
			// until DieOutTimeout restores imagePosition.
			offset.x += Random.Range(-5, 5);
			offset.y += Random.Range(-5, 5);
			image.transform.localPosition = offset;
		}
	}

	public void UpdateDiaplay()
	{
	}

	public void SetMain(bool isMain)
	{
		// Only the RGB target changes. SetTargetColor keeps the current target alpha, so dimming
		// to 0.4 grey never stops a fade in or out.
		SetTargetColor(isMain ? Color.white : new Color(0.4f, 0.4f, 0.4f));
		mIsMain = isMain;
	}

	public void SetCharacterFadeOut(bool isFadeOut)
	{
		if (isFadeOut) {
			image.material.EnableKeyword("FADEOUT_ON");
			image.material.DisableKeyword("FADEOUT_OFF");
		} else {
			image.material.EnableKeyword("FADEOUT_OFF");
			image.material.DisableKeyword("FADEOUT_ON");
		}
	}
	
	private void SetTargetColor( Color theColor )
	{
		theColor.a = mTargetColor.a;
		mTargetColor = theColor;
	}
	
	private void SetTargetAlpha( int theAlpha )
	{
		mTargetColor.a = theAlpha;
	}
	
	public void OnScene()
	{
		if(!mIsOnScene)
		{
			if(mOnScenePosition == -1)
			{
				// In this branch mOnScenePosition is -1, so the factor is always -1. The portrait
				// is parked past the left edge, half its width plus half the screen width from
				// centre.
				float posX = (mOnScenePosition > 0 ? 1 : -1) * (image.preferredWidth / 2 + Screen.width / 2);
				Vector3 pos = rectTrans.localPosition;
				pos.x = posX;
				rectTrans.localPosition = pos;
			}
			else
			{
				mResetPosition = true;
			}
		}
		mTargetColor.a = 1;
		mIsOnScene = true;
	}

	public void OffSceneStay()
	{
		mIsOnScene = false;
		mTargetColor.a = 0;
	}

	public void DieOut(GameObject dieEffect)
	{
		dieEffect.transform.SetParent(transform, false);
		dieEffect.SetActive(true);

		ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>();
		if(pss != null && pss.Length > 0){
			foreach(ParticleSystem ps in pss){
				if(false == ps.isStopped){
					ps.Stop();
				}
				ps.Clear();
				// Each child system is stopped, cleared, fast-forwarded through its full duration,
				// given one burst's worth of particles and then restarted.
				ps.Simulate(ps.duration,true,true);
				ps.Emit(ps.emission.burstCount);
				ps.Play();
			}
		}

		StartCoroutine(DieOutTimeout(dieEffect));
	}
	/// <summary>
	/// Timeline: shaking starts after 0.15 s and lasts 1 s. Then the image returns to its rest
	/// spot, the effect hides and alpha fades to 0. After another 1 s the slot state is cleared, so
	/// a new entrance slides in from the edge.
	/// </summary>
	public IEnumerator DieOutTimeout(GameObject dieEffect)
	{
		yield return new WaitForSeconds(0.15f);
		isShaking = true;

		yield return new WaitForSeconds(1f);
		isShaking = false;
		yield return new WaitForFixedUpdate();
		image.transform.localPosition = imagePosition;
		dieEffect.SetActive(false);
		mTargetColor.a = 0;

		yield return new WaitForSeconds(1f);
		mIsOnScene = false;
		mOnScenePosition = -1;
		mResetPosition = false;
	}

	public void OffSceneOut()
	{
		mIsOnScene = false;
		// Exits toward the nearer side. For example, width 1920 with a preferred width of 400
		// gives a target of ±(200 + 960) = ±1160.
		float posX = (rectTrans.localPosition.x > 0 ? 1 : -1) * (image.preferredWidth / 2 + Screen.width / 2);
		targetPosition.x = posX;
		mOnScenePosition = -1;
		mTargetColor.a = 0;
		mResetPosition = false;
	}
	
	public void SetCurrentPosition(Vector3 thePos)
	{
		Vector3 pos = rectTrans.localPosition;
		// thePos replaces the current position entirely, and then the offset is applied the same
		// way as in SetTargetPosition.
		pos = thePos;
		pos.x -= offsetPosition.x;
		pos.y += offsetPosition.y;
		rectTrans.localPosition = pos;
	}
	
	public void SetTargetPosition(Vector3 thePos, int posId, bool isAppear = false)
	{
		targetPosition = thePos;
		targetPosition.x -= offsetPosition.x;
		targetPosition.y += offsetPosition.y;
		// A reset jump comes first. Otherwise a portrait with no slot starts off screen on the
		// side its destination lies, so it slides inward.
		if(mResetPosition)
		{
			SetCurrentPosition(thePos);
			mResetPosition = false;
		}
		else if(mOnScenePosition == -1)
		{
			thePos.x = (thePos.x > 0 ? 1 : -1) * (image.preferredWidth / 2 + Screen.width / 2);
			SetCurrentPosition(thePos);
		}

		if(isAppear)
		{
			SetCurrentPosition(targetPosition);
			// Assigning directly afterwards leaves the rect exactly at the offset target, so
			// isAppear snaps into place with no slide.
			rectTrans.localPosition = targetPosition;
		}
		
		mOnScenePosition = posId;
	}

	public void SetCharacterPosId(int posid, bool isInitPos = true)
	{
		// With isInitPos false, only a portrait that already holds a slot changes its id.
		if(isInitPos || mOnScenePosition > -1) {
			mOnScenePosition = posid;
		}
	}
	
	/*  Store High-Quality version of cg texture  */
	public void AddImage(string textureName)
	{
		if (textureName == string.Empty) 
		{
			return;
		}

		Sprite newText = UIResource.GetSprite(textureName, textureName);

		/*  If specialFace has the same name's texture, remove it first  */
		if (specialFace.ContainsKey(textureName))
		{
			// Removing first lets Add replace an entry, since Dictionary.Add throws on a duplicate
			// key.
			specialFace.Remove(textureName);
		}
		
		specialFace.Add(textureName, newText);
	}
	public void AddProfile(int heroID, Sprite sprite)
	{
		if (heroID == 0) 
		{
			return;
		}
		
		// For example, hero 12 gives the key "char_0012_profile", the same key SetProfile looks
		// up.
		string profile = string.Format("char_{0:D4}_{1}", heroID, "profile");
		
		/*  If specialFace has the same name's texture, remove it first  */
		if (specialFace.ContainsKey(profile))
		{
			specialFace.Remove(profile);
		}
		specialFace.Add(profile, sprite);
	}

	/// <summary>
	/// Waits waitTime seconds and then deactivates the whole portrait object.
	/// </summary>
	private IEnumerator FinishedHideCharacterAnimation(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		gameObject.SetActive(false);
	}

	public void SetProfile(int heroID)
	{
		string profile = string.Format("char_{0:D4}_{1}", heroID, "profile");
		
		// An unknown key leaves the current sprite unchanged. SetNativeSize resizes the image to
		// the new sprite.
		if (specialFace.ContainsKey(profile))
		{
			image.sprite = specialFace[profile];
            image.SetNativeSize();
		}
	}

	public void SetFace(string facename)
	{
		if (specialFace.ContainsKey(facename))
		{
			image.sprite = specialFace[facename];
            image.SetNativeSize();
		}
	}
}

/// <summary>
/// A tree node: one piece of text with its open and close tags and its nested child pieces.
/// </summary>
public class DialogueTagAndContent 
{
	public string openTag = string.Empty;
	public string closeTag = string.Empty;
	public string str = string.Empty;
	public List<DialogueTagAndContent> content = new List<DialogueTagAndContent>();
	public DialogueTagAndContent(string theStr)
	{
		str = theStr;
	}
}
