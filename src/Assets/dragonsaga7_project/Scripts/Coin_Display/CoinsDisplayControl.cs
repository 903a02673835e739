/*
 * Shows a battle unit's attack-range indicators and sets its face sprite. The SetRange overloads
 * fetch range objects from SceneResources, put them under displayer, scale them through
 * ResideRange and leave them hidden. For heroes, isHeros also turns on a second fan-shaped
 * indicator. SetUp must run after ranger (and Fanranger for heroes) are set, because it adds the
 * "show" and "hide" clips that DisplayCanAttack plays on the indicators' parents. SetFace picks a
 * sprite by character ID and face type and places it on CoinFaceSprite.
 */
using UnityEngine;
using System.Collections;

public class CoinsDisplayControl:MonoBehaviour
{	
	public enum FaceType
	{
		NORMAL,
		HURT,
  	} 
	
	/// <summary>
	/// Created on first use by GetInstance as a new GameObject holding only this component.
	/// </summary>
	private static CoinsDisplayControl mInstance = null;
	public Transform    displayer;
	public Renderer     ranger	 = null;
	public Renderer     ranger2  = null;
	
	public SpriteRenderer 	CoinFaceSprite;
	
	public FaceType         currentFaceType = FaceType.NORMAL;

	public Renderer     Fanranger =  null;
	public Transform    FanObj    =  null;

	public float SmartRange  = 0;
	public int SmartRangeCount = 0;
	public Transform BossSkillRange = null;
	
	public bool isHeros = false;
	
	BattleObject battleObject= null;
	
	public static CoinsDisplayControl GetInstance()
	{
		if (mInstance == null)
		{
			mInstance 		= new GameObject("CoinsDisplayControl").AddComponent<CoinsDisplayControl>();		
		}						
		return mInstance;
	}

	/// <summary>
	/// Stores the fan angle and count, then writes the angle into the "_Angle" shader property of
	/// FanObj's first child, so FanObj must already be set.
	/// </summary>
	public void InputSmartRange(float SR , int SRC)
	{
		this.SmartRange = SR;
		this.SmartRangeCount = SRC;
		
		this.FanObj.GetChild(0).GetComponent<MeshFilter>().GetComponent<Renderer>().material.SetFloat("_Angle",SR);
		
		battleObject = GetComponent<BattleObject>();	
	}
	
	/////////////////////////////////////////////
	//
	//	Set Up the display range animation	
	//
	/////////////////////////////////////////////
	public virtual	void	SetUp()
	{
		// The show and hide clips need a legacy Animation on each indicator's parent, so one is
		// added where missing.
		if(ranger.transform.parent.GetComponent<Animation>() == null)
			ranger.transform.parent.gameObject.AddComponent<Animation>();
		if(isHeros)
		{
			if(Fanranger.transform.parent.GetComponent<Animation>() == null)
				Fanranger.transform.parent.gameObject.AddComponent<Animation>();
		}
		
		float								a	= 0.2f;
		
		AnimationCurve			x	= new AnimationCurve();
		AnimationCurve			r	= new AnimationCurve();
		
		AnimationClip				c	= null;
		
		
		// Show clip over 0.2s: x and y start at 0, overshoot to 1.2 times the parent's current
		// scale at 0.14s and settle at that scale at 0.2s. With a parent scale of 2 that is 0,
		// 2.4, 2; z stays at 1. The same clip is added to the fan's parent for heroes.
		x.AddKey(0.0f, 	0);
		
		if(isHeros)
		{
			x.AddKey(a * 0.7f, 	Fanranger.transform.parent.localScale.x * 1.2f);
			x.AddKey(a, 	Fanranger.transform.parent.localScale.x);
		}
		
		x.AddKey(a * 0.7f, 	ranger.transform.parent.localScale.x * 1.2f);
		x.AddKey(a, 	ranger.transform.parent.localScale.x);
		
		r.AddKey(0.0f, 	1);
		r.AddKey(a, 	1);
		
		c	= new AnimationClip();
		
		c.legacy	= true;
		
		c.SetCurve(string.Empty, typeof(Transform), "localScale.x", x);
		c.SetCurve(string.Empty, typeof(Transform), "localScale.y", x);
		c.SetCurve(string.Empty, typeof(Transform), "localScale.z", r);

		
		ranger.transform.parent.GetComponent<Animation>().AddClip(c, "show");
		
		if(isHeros)
		{
			Fanranger.transform.parent.GetComponent<Animation>().AddClip(c, "show");
		}

		// Hide clip: x and y shrink from the current parent scale to 0 over 0.15s while z stays at
		// 1.
		a	= 0.15f;
		
		x	= new AnimationCurve();
		r	= new AnimationCurve();
		
		x.AddKey(0.0f, 	ranger.transform.parent.localScale.x);
		if(isHeros)
		{
			x.AddKey(0.0f, 	Fanranger.transform.parent.localScale.x);
		}
		
		x.AddKey(a, 	0);
		
		r.AddKey(0.0f, 	1.0f);
		r.AddKey(a, 	1.0f);
		
		c	= new AnimationClip();
		
		c.legacy	= true;
		
		c.SetCurve(string.Empty, typeof(Transform), "localScale.x", x);
		c.SetCurve(string.Empty, typeof(Transform), "localScale.y", x);
		c.SetCurve(string.Empty, typeof(Transform), "localScale.z", r);
		
		ranger.transform.parent.GetComponent<Animation>().AddClip(c, "hide");
		if(isHeros)
		{
			Fanranger.transform.parent.GetComponent<Animation>().AddClip(c, "hide");
		}
		
	}
	
	
	/////////////////////////////////////////////
	//
	//	Set display range
	//
	/////////////////////////////////////////////
	public	void	SetRange(Coins.AttackType attackType, float factor, float factor2)
	{
		ResideRange(attackType, factor,factor2, ranger.transform);
	}
	
	public
	void randomRotaZ(){
		// The random value is scaled by 360 to get a z rotation in degrees, so 0.25 turns the fan
		// by 90.
		float random = TempSceneController.GetInstance().getRandomValue();
		random *=360;
		FanObj.GetChild(0).localEulerAngles = new Vector3 (0,0,random);
	}
	
	public	void	SetRange(Coins.AttackType attackType, float factor, float factor2, Heros theHero)
	{
		// Set first so that ResideRange and HideRange below also act on the fan renderer.
		isHeros = true;
		Transform newRanger =  SceneResources.GetInstance().GetRange(attackType, theHero);
		
		if(attackType == Coins.AttackType.RANGE)
		{
			FanObj   = SceneResources.GetInstance().getRangeAdvanArcher(theHero);
			// ResideRange writes this property again from factor2 / factor, so that later value is
			// the one that stays.
			FanObj.GetChild(0).GetComponent<MeshFilter>().GetComponent<Renderer>().material.SetFloat("_aoeRange2",((float)theHero.rangeFactor / (float)theHero.rangeFactor2));
		}
		else
		{
			FanObj   = SceneResources.GetInstance().getRangeAdvan(theHero);
		}
		
		newRanger.SetParent(displayer.transform);
		FanObj.SetParent(displayer.transform);
		
		// ranger and Fanranger must point at the new objects before InputSmartRange and
		// ResideRange, which read them.
		ranger = newRanger.GetChild(0).GetComponent<Renderer>();
		Fanranger = FanObj.GetChild(0).GetComponent<Renderer>();
		
		// Passes the stored values back in, which writes the fan angle into the new fan's
		// material.
		InputSmartRange(SmartRange,SmartRangeCount);
		
		randomRotaZ();
		
		ResideRange(attackType, factor, factor2, newRanger);
		
		// Zeroed after parenting so the indicators sit at the displayer's centre.
		newRanger.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		FanObj.localPosition    = new Vector3(0.0f, 0.0f, 0.0f);
		
		FanObj.GetChild(0).GetComponent<Animation>().Play("AdvanAttackanim");
		
		// The range starts hidden until DisplayCanAttack enables it.
		HideRange();
	}

	public	void	SetRange(Coins.AttackType attackType, float factor, float factor2, Monster theMonster)
	{
		
		Transform newRanger 	=  SceneResources.GetInstance().GetRange(attackType, theMonster);
		
		newRanger.SetParent(displayer.transform);
		
		ranger 	= newRanger.GetChild(0).GetComponent<Renderer>();

		ResideRange(attackType, factor, factor2, newRanger);
		
		newRanger.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
		HideRange();
	}

	public void setBossSkillRange(Transform skillRange)
	{
		BossSkillRange = skillRange;
	}
	

	
	public void ResideRange(Coins.AttackType attackType, float factor, float factor2, Transform rangeObj)
	{
		// MELEE and MAGE scale the renderer evenly by factor; RANGE hands both factors to
		// SetUpRangeDisplay; any other type changes nothing.
		if (attackType == Coins.AttackType.MELEE)
		{
			ranger.transform.localScale 			= new Vector3(factor, factor, factor);
			
			if (isHeros)
			{				
				Fanranger.transform.localScale 		= new Vector3(factor, factor, factor);
			}
		}
		else if (attackType == Coins.AttackType.MAGE)
		{
			ranger.transform.localScale 			= new Vector3(factor, factor, factor);
			if (isHeros)
			{				
				Fanranger.transform.localScale 		= new Vector3(factor, factor, factor);							
			}
		}
		else if (attackType == Coins.AttackType.RANGE)
		{
			ranger.GetComponent<SetUpRangeDisplay>().SetUp(factor, factor2);			
			
			if(isHeros)
			{				
				Fanranger.transform.localScale 		= new Vector3(factor, factor, factor);	
				// Ratio of outer to inner factor, e.g. factor 2 and factor2 3 give 1.5; a factor
				// of 0 gives an infinite or NaN float.
				FanObj.GetChild(0).GetComponent<MeshFilter>().GetComponent<Renderer>().material.SetFloat("_aoeRange2" ,(factor2 / factor));			
			}
		}
	}
	
	
	/////////////////////////////////////////////
	//
	//	Check whether we can attack the enemy or not
	//
	/////////////////////////////////////////////
	public	virtual void	DisplayCanAttack()
	{
		// An enabled renderer means the range is already shown, so the show animation is not
		// restarted.
		if (ranger.enabled)
		{
			return;
		}
		
		DisplayRangeWithAnim();
	}
	/////////////////////////////////////////////
	//
	//	Hide the display range
	//
	/////////////////////////////////////////////
	public	void	HideCanAttack()
	{
		// Nothing to hide if the range renderer is already disabled.
		if (!ranger.enabled)
		{
			return;
		}
		
		StartCoroutine(HideRangeWithAnim());	
	}
	
	public	void	UpdatedRangeDisplayDepth ()
	{
		// These checks use Unity's object test, so unassigned or destroyed indicators are skipped.
		// Each one found is pushed to world z = -1.
		if (ranger)
		{
			Vector3 		pos		= ranger.transform.position;
			pos.z = -1f;
			ranger.transform.position	=  pos;
		}
		
		if (ranger2)
		{
			Vector3		pos		= ranger2.transform.position;
			pos.z = -1f;
			ranger2.transform.position	= pos;
		}
		
		if(isHeros)
		{
			if(Fanranger)
			{
				Vector3			pos		= Fanranger.transform.position;
				pos.z = -1f;
				Fanranger.transform.position	=  pos;
			}
		}
		
		if(BossSkillRange)
		{
			Vector3 pos =  BossSkillRange.position;
			pos.z = -1f;
			BossSkillRange.position = pos ;
		}
	}
	
	
	/////////////////////////////////////////////
	//
	//	Display the display range immeadiatelly
	//
	/////////////////////////////////////////////
	protected	void	DisplayRange()
	{
		// Depth is fixed before the renderers are turned on.
		UpdatedRangeDisplayDepth();

		ranger.enabled				= true;
		if (isHeros)
		{			
			Fanranger.enabled			= true;
		}

	}
	
	/////////////////////////////////////////////
	//
	//	Display the display range with animation
	//
	/////////////////////////////////////////////
	protected	void	DisplayRangeWithAnim()
	{
		DisplayRange();
		
		// Relies on SetUp having added the "show" clip to this parent.
		Animation	rangeAnim		= ranger.transform.parent.GetComponent<Animation>();
		if (isHeros)
		{
			Animation	FanrangeAnim		= Fanranger.transform.parent.GetComponent<Animation>();
			FanrangeAnim.Play("show");
		}
		
		rangeAnim.Play("show");
	}
	
	
	/////////////////////////////////////////////
	//
	//	Hide the display range
	//	
	/////////////////////////////////////////////
	protected	void	HideRange()
	{
		ranger.enabled				= false;
		if (isHeros)
		{			
			Fanranger.enabled			= false;
		}
	}
	
	/////////////////////////////////////////////
	//
	//	Hide the display range with animation
	//	
	/////////////////////////////////////////////
	protected	IEnumerator		HideRangeWithAnim()
	{
		// Renderers are disabled at once; the coroutine then waits one frame before ending.
		HideRange();
		
		yield return 0;
	}
	
	
	/////////////////////////////////////////////
	//
	//	Set the face for character
	//
	/////////////////////////////////////////////
	public	void	SetFace(FaceType faceType)
	{		
		// Needs a Coins component on the same object for the character ID.
		Coins script = GetComponent<Coins>();
		HeroBattle_TextureRawBundle textureRawBundle =  SceneResources.GetInstance().GetFace((int)script.characterID, faceType);
						
		SetFace(textureRawBundle);
		
		// Recorded even when the private SetFace returns early and leaves the sprite unchanged.
		currentFaceType = faceType;		
	}
		
	/////////////////////////////////////////////
	//
	//	Set Face with texture
	//
	/////////////////////////////////////////////
	private void	SetFace(HeroBattle_TextureRawBundle textureRawBundle)
	{
		// Monsters whose HunterBossPart has entries in shape1, and bosses whose CommonBoss has
		// entries in shape1, keep their current face.
		if(GetComponent<BattleObject>().battleObjectType == BattleObject.BattleObjectType.MONSTER)
		{
			if(GetComponent<HunterBossPart>() != null && GetComponent<HunterBossPart>().shape1.Count > 0)
			{
				return;	
			}
		}
		if(GetComponent<BattleObject>().battleObjectType == BattleObject.BattleObjectType.BOSS)
		{
			if(GetComponent<CommonBoss>() != null && GetComponent<CommonBoss>().shape1.Count > 0)
			{
				return;	
			}
		}
		
		// A null bundle leaves the current sprite in place.
		if (textureRawBundle != null)
		{			
			CoinFaceSprite.sprite = textureRawBundle.GetSprite();
			if(GetComponent<BattleObject>().battleObjectType == BattleObject.BattleObjectType.HERO)
			{
				// Heroes also pass the new sprite on to their hyper face.
				GetComponent<Heros>().setHyperFace(CoinFaceSprite.sprite);
			}
			
			// Offsets are scaled by 0.01 and y is flipped and raised by 0.6. For example, offsetX
			// 20 and offsetY 30 give (0.2, 0.3, 0).
			CoinFaceSprite.transform.localPosition = new Vector3(textureRawBundle.offsetX * 0.01f,textureRawBundle.offsetY * -0.01f + 0.6f);			
		}				
	}
}
