/*
 * Drives the battle screen's skill-confirm panel and the steps between picking a hero and using
 * that hero's special skill. OnTouchHeroButton follows a press on a hero button and, after a short
 * tap that ends on the same button and a successful UseSkill, fills the skill labels and calls
 * Show(true). Show pushes or pops battle UI layers, starts or stops the _Update aiming loop and
 * slides the panel in while the hero icon slides out, or the reverse. OnClickBack and
 * OnClickConfirm end the skill through the scene's skill controller and then hide the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;



public class BattleSkillConfirm : MonoBehaviour {

	const float ANIM_TIME = 0.2F;

	const float CONFIRM_BTN_HIDE = 550F;
	const float CONFIRM_BTN_SHOW = 350F;
	const float BACK_BTN_HIDE = -550F;
	const float BACK_BTN_SHOW = -350F;

	const float HERO_ICON_HIDE = -184F;
	const float HERO_ICON_SHOW = -509.35F;
	const float CENTRE_HIDE = -799.95F;
	const float CENTRE_SHOW = -487.54F;
	
	public Transform backButton;
	public Transform confirmButton;
	public Transform centreGroup;
	public Text nameLabel;
	public Text desLabel;

	float addHeight;
	
	/// <summary>
	/// Press state: -1 means idle, -2 means a press has started on a hero button, and a value of 0
	/// or more is the tag of the hero whose skill was just started.
	/// </summary>
	int clickedID = -1;
	
	/// <summary>
	/// Cached in Start, so OnTouchHeroButton relies on Start having run before the first touch
	/// arrives.
	/// </summary>
	TempSceneController tempSceneController;
	bool setuped;
	int skillId;
	
	// Use this for initialization
	void Start () {
		tempSceneController = TempSceneController.GetInstance();
	}
	
	public void Show(bool show)
	{
		// Ends any running _Update loop and animation coroutines before new ones start.
		StopAllCoroutines();
		if(show)
		{
			BattleUIController.getInstance().AddBattleUILayer(BattleUIController.BattleUILayer.USESKILL);
			StartCoroutine("_Update");
		}else{
			BattleUIController.getInstance().RemoveUpperLayer();
			clickedID = -1;
		}
		
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/character_special_skill_button");
		
		// The hero icon always moves the opposite way to the panel, so showing the panel hides the
		// icon.
		StartCoroutine("HeroIconActiveWithAnim", !show);
		StartCoroutine("SkillConfirmActiveWithAnim", show);
	}
	
	void HeroIconActiveWithAnim(bool active)
	{
		BattleHeroIcon icon = BattleUIController.getInstance().battleHeroIcon;
		Animation anim = icon.gameObject.GetComponent<Animation>();
		float from = icon.transform.localPosition.y;
		float to = active ? HERO_ICON_SHOW : HERO_ICON_HIDE;
		
		// Each clip is built from the current position, so reversing in mid-slide carries on from
		// where the object is and does not jump.
		if(anim.isPlaying) anim.Stop();
		if(anim.GetClip("anim")) anim.RemoveClip("anim");
	
		AnimationCurve curveY = new AnimationCurve();
		curveY.AddKey(0F, from); curveY.AddKey(ANIM_TIME, to);
		
		AnimationClip clip = new AnimationClip();
		clip.legacy = true;
		clip.SetCurve("", typeof(Transform), "localPosition.y", curveY);
	
		anim.AddClip(clip, "anim");
		anim.Play("anim");
		
	}

	void SkillConfirmActiveWithAnim(bool active)
	{
		Animation confirmAnim = confirmButton.gameObject.GetComponent<Animation>();
		Animation backAnim = backButton.gameObject.GetComponent<Animation>();
		Animation centreAnim = centreGroup.gameObject.GetComponent<Animation>();

		float fromX = confirmButton.localPosition.x;
		float toX = active ? CONFIRM_BTN_SHOW : CONFIRM_BTN_HIDE;

		float backFromX = backButton.localPosition.x;
		float backToX = active ? BACK_BTN_SHOW : BACK_BTN_HIDE;
		
		float centreFromY = centreGroup.localPosition.y;
		// The subtraction binds before the conditional, so only the hidden target moves by the
		// panel's added height: with addHeight 40 it becomes -839.95.
		float centreToY = active ? CENTRE_SHOW : CENTRE_HIDE - addHeight;
		
		// All three animations start together, so the code checks only the confirm button's state
		// and clip and then acts on all three.
		if(confirmAnim.isPlaying)
		{ 
			confirmAnim.Stop(); 
			backAnim.Stop();
			centreAnim.Stop(); 
		}
		
		if(confirmAnim.GetClip("anim"))
		{
			confirmAnim.RemoveClip("anim");
			backAnim.RemoveClip("anim");
			centreAnim.RemoveClip("anim"); 
		}

		AnimationCurve confirmBtnCurveX = new AnimationCurve();
		confirmBtnCurveX.AddKey(0F, fromX); confirmBtnCurveX.AddKey(ANIM_TIME, toX);

		AnimationCurve backBtnCurveX = new AnimationCurve();
		backBtnCurveX.AddKey(0F, backFromX); backBtnCurveX.AddKey(ANIM_TIME, backToX);

		AnimationCurve zeroCurve = new AnimationCurve();
		zeroCurve.AddKey(0F, 0F);

		AnimationCurve confirmCurveY = new AnimationCurve();
		// A single-key curve holds localPosition.y at its present value while the clip moves x.
		confirmCurveY.AddKey(0F, confirmButton.localPosition.y);

		AnimationCurve backBtnCurveY = new AnimationCurve();
		backBtnCurveY.AddKey(0F, backButton.localPosition.y);

		AnimationCurve centreCurveY = new AnimationCurve();
		centreCurveY.AddKey(0F, centreFromY); centreCurveY.AddKey(ANIM_TIME, centreToY);
		
		AnimationClip confirmClip = new AnimationClip();
		confirmClip.legacy = true;
		confirmClip.SetCurve("", typeof(Transform), "localPosition.x", confirmBtnCurveX);
		confirmClip.SetCurve("", typeof(Transform), "localPosition.y", confirmCurveY);

		AnimationClip backBtnClip = new AnimationClip();
		backBtnClip.legacy = true;
		backBtnClip.SetCurve("", typeof(Transform), "localPosition.x", backBtnCurveX);
		backBtnClip.SetCurve("", typeof(Transform), "localPosition.y", backBtnCurveY);

		AnimationClip centreClip = new AnimationClip();
		centreClip.legacy = true;
		centreClip.SetCurve("", typeof(Transform), "localPosition.y", centreCurveY);

		confirmAnim.AddClip(confirmClip, "anim");
		backAnim.AddClip(backBtnClip, "anim");
		centreAnim.AddClip(centreClip, "anim");

		confirmAnim.Play("anim");
		backAnim.Play("anim");
		centreAnim.Play("anim");
	}
	
	public void OnTouchHeroButton(tk2dButton sender)
	{
		// Touches on any button other than the current hero's, and on negative tags, are ignored.
		if((int)tempSceneController.currentHeroID != sender.buttonTag || sender.buttonTag < 0)
			return;
		Camera cam = BattleUIController.getInstance().UICamera;

		if(TempSceneController.GetInstance().userInputController.isEnable() && sender.touchEvent == tk2dButton.TouchEvent.DOWN)
		{
			BattleUIController.getInstance().AddBattleUILayer(BattleUIController.BattleUILayer.WAITTING);
			clickedID = -2;
			return;
		}
		else if(sender.holdTime >= 0.25F && BattleUIController.getInstance().GetUpperLayer() == BattleUIController.BattleUILayer.WAITTING)
		{
			BattleUIController.getInstance().RemoveUpperLayer();
		}
		else if(clickedID == -2 && sender.touchEvent == tk2dButton.TouchEvent.UP && sender.holdTime < 0.25F)
		{
			if(BattleUIController.getInstance().GetUpperLayer() == BattleUIController.BattleUILayer.WAITTING)
			{
				BattleUIController.getInstance().RemoveUpperLayer();
			}
			
			// Casts from touch 0 for up to 100 units, so the skill fires only if the finger is
			// released over the button it pressed. A miss leaves hit.transform null and nothing
			// happens.
			Ray ray = cam.ScreenPointToRay(Common.GetTouchPosition(0));
			RaycastHit hit;
			Physics.Raycast(ray, out hit, 100F);
		
			if(hit.transform && hit.transform.gameObject.GetComponent<tk2dButton>() != null)
			{
				int tmpID = hit.transform.gameObject.GetComponent<tk2dButton>().buttonTag;

				if(tmpID == sender.buttonTag)
				{
					TempSceneController cont = TempSceneController.GetInstance();
					if(cont.mSuperSkillController.UseSkill(sender.buttonTag))
					{
						clickedID = sender.buttonTag;
						
						int tmpSkillId = (int)cont.heroesList[clickedID].superSkill;
						// Labels and panel height are rebuilt only when the hero's skill differs
						// from the last one shown.
						if(skillId != tmpSkillId)
						{
							skillId = tmpSkillId;
							// Resets the panel to height 175 with a fixed reference text so that
							// preferredHeight gives a baseline. Growth is then measured from that
							// baseline and does not build up over repeated calls.
							desLabel.text = "給予大圓形範圍內的敵人500點傷害";
							centreGroup.GetComponent<RectTransform>().sizeDelta = new Vector2(centreGroup.GetComponent<RectTransform>().sizeDelta.x, 175);
							
							addHeight = desLabel.preferredHeight;
							
							nameLabel.text = ServerConnection.GetInstance().GetSkillById(tmpSkillId, 1).name;
							desLabel.text = ServerConnection.GetInstance().GetSkillById(tmpSkillId, 1).description;
							
							// If the reference text measures 60 and the real description measures
							// 100, addHeight is 40 and the panel grows from 175 to 215.
							addHeight = desLabel.preferredHeight - addHeight;
							
							centreGroup.GetComponent<RectTransform>().sizeDelta = new Vector2(centreGroup.GetComponent<RectTransform>().sizeDelta.x, centreGroup.GetComponent<RectTransform>().sizeDelta.y + addHeight);
						}
						
						Show(true);
					}
				}
			}

		}else if(sender.holdTime >= 0.25F)
		{
			clickedID = -1;
		}
	}
	
	/// <summary>
	/// Runs each frame while the panel is shown. It aims only while exactly one finger is down and
	/// USESKILL is the top layer.
	/// </summary>
	IEnumerator _Update()
	{
		while(true)
		{
			int fingerCount = Common.GetTouchCount();
			if(fingerCount == 1 && BattleUIController.getInstance().GetUpperLayer() ==
				BattleUIController.BattleUILayer.USESKILL)
			{
				Vector2 touchPos = Common.GetTouchPosition(0);
				TempSceneController.GetInstance().mSuperSkillController.RotateSkillAiming(touchPos);
			}
			yield return 0;
		}
	}
	
	public void OnClickBack()
	{
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/character_special_skill_x_button");
		// The sound still plays, but the press is ignored while the panel is still sliding.
		if(confirmButton.gameObject.GetComponent<Animation>().isPlaying) return;
		
		TempSceneController.GetInstance().mSuperSkillController.CancelUseSkill();
		Show(false);
	}
	
	public void OnClickConfirm()
	{
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Characters/character_special_skill_ok_button");
		if(confirmButton.gameObject.GetComponent<Animation>().isPlaying) return;
		
		// The panel stays open when ConfirmUseSkill returns false.
		if(TempSceneController.GetInstance().mSuperSkillController.ConfirmUseSkill()) Show(false);
	}
}
