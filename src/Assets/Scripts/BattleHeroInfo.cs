/*
 * Fills the battle detail panel for one hero. setup reads server data for the fixed details
 * (stars, labels, equipment, portrait, special skill), and updateContent refreshes live stats and
 * status effects from a Heros object. setup builds passiveSkillData with exactly four entries, two
 * hero passives followed by two equipment skills, using null for each hidden icon. As a result, an
 * index matches both passiveSkillIconList and the HoldButton buttonId that the hold handler passes
 * to showPassiveDes. The popup fades through a CanvasGroup driven by one named coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System;

public class BattleHeroInfo : MonoBehaviour {

	public List<GameObject> starList;
	public Text nameLabel;
	public Text levelLabel;
	public Text raceLabel;
	public Text attackTypeLabel;
	public List<EQSlot> eqSlotList;
	public List<Image> passiveSkillIconList;
	public Image characterBase;
	public Image character;
	public Text skillName;
	public Image skillRangeIcon;
	public Text skillDes;
	public Text hpLabel;
	public Text atkLabel;
	public Text defLabel;
	public Text rcvLabel;
	public List<StatusSlot> statusSlotList;
	public GameObject backButton;

	public Image passiveIconBg;
	public Image passiveIcon;
	public Text passiveName;
	public Text passiveDes;
	public RectTransform passiveBg;
	public GameObject passiveGroup;

	/// <summary>
	/// Set while a finger stays on the passive icons, so moving to another icon swaps the content
	/// without repeating the fade-in.
	/// </summary>
	private bool touchedPassive = false;
	/// <summary>
	/// Index of the passive shown in the popup, or -1 when none; a repeated hold over the same icon
	/// does nothing.
	/// </summary>
	private int currentPassiveIndex = -1;
	
	private List<SkillServerData> passiveSkillData;
	
	public void onClickBack() {
		BattleUIController.getInstance().hideInfo();
	}

	public void setup(BattleHeroServerData data) {
		touchedPassive = false;
		currentPassiveIndex = -1;
		
		// The card data supplies the rarity and the max skill level.
		BagHeroes bagHero = ServerConnection.GetInstance().GetHeroCard((int)data.cardID, 1);
		passiveSkillData = new List<SkillServerData>();

		for(int i = 0; i < starList.Count; i++) {
			// Shows the first rarity stars; for example, rarity 3 lights stars 0 to 2.
			starList[i].SetActive(i < bagHero.rarity);
		}
		nameLabel.text = data.name;
		levelLabel.text = data.level+"";
		raceLabel.text = UIResource.GetHeroRaceName(data.race);
		attackTypeLabel.text = UIResource.GetHeroAttackTypeName((Coins.AttackType)data.aoeType);

		if(data.passiveskill != null && data.passiveskill.Count > 0) {
			// Only the first two passives are read, and skill ID 3000 is handled like a missing
			// passive.
			for(int i = 0; i < 2; i++) {
				if(i < data.passiveskill.Count && (int)data.passiveskill[i].skillID != 3000) {
					passiveSkillData.Add(data.passiveskill[i]);
					passiveSkillIconList[i].sprite = UIResource.GetPassiveSkillIconSprite((int)data.passiveskill[i].skillID);
					passiveSkillIconList[i].transform.parent.gameObject.SetActive(true);
				}
				else {
					passiveSkillIconList[i].transform.parent.gameObject.SetActive(false);
					passiveSkillData.Add(null);	
				}
			}
		}
		else {
			passiveSkillIconList[0].transform.parent.gameObject.SetActive(false);
			passiveSkillIconList[1].transform.parent.gameObject.SetActive(false);
			passiveSkillData.Add(null);
			passiveSkillData.Add(null);	
		}

		if(data.equipments != null) {
			for(int i = 0; i < 2; i++) {
				if(i < data.equipments.Count) {
					// An equipment skill counts only with a positive ID other than 3000; its icon
					// sits two slots after the hero passives.
					if (data.equipments[i].skill != null && (int)data.equipments[i].skill.skillID != 3000 && (int)data.equipments[i].skill.skillID > 0) {
						passiveSkillData.Add(data.equipments[i].skill);
						passiveSkillIconList[i + 2].sprite = UIResource.GetPassiveSkillIconSprite((int)data.equipments[i].skill.skillID);
						passiveSkillIconList[i + 2].transform.parent.gameObject.SetActive(true);
					}
					else {
						passiveSkillData.Add(null);
						passiveSkillIconList[i + 2].transform.parent.gameObject.SetActive(false);
					}

					eqSlotList[i].bg.sprite = UIResource.GetEQRankBgSprite2((int)data.equipments[i].rarity);
					eqSlotList[i].eqIcon.sprite = UIResource.GetEquipIconSprite(data.equipments[i].equipNo);
					eqSlotList[i].eqIcon.gameObject.SetActive(true);
					
					// The icon size follows the equipment sprite.
					eqSlotList[i].eqIcon.SetNativeSize();
					eqSlotList[i].emptySprite.gameObject.SetActive(false);
					eqSlotList[i].setRankText(data.equipments[i]);
				}
				else {
					eqSlotList[i].bg.sprite = UIResource.GetEQRankBgSprite2(-1);
					eqSlotList[i].eqIcon.gameObject.SetActive(false);
					eqSlotList[i].emptySprite.gameObject.SetActive(true);
					eqSlotList[i].rankText.gameObject.SetActive(false);
					passiveSkillData.Add(null);
					passiveSkillIconList[i + 2].transform.parent.gameObject.SetActive(false);
				}
			}
		}
		else {
			// Without an equipment list both slots are hidden, but they are still reset to the
			// empty look, and two nulls keep the passive list at four entries.
			eqSlotList[0].gameObject.SetActive(false);
			eqSlotList[1].gameObject.SetActive(false);
			eqSlotList[0].bg.sprite = UIResource.GetEQRankBgSprite2(-1);
			eqSlotList[0].eqIcon.gameObject.SetActive(false);
			eqSlotList[0].emptySprite.gameObject.SetActive(true);
			eqSlotList[0].rankText.gameObject.SetActive(false);
			
			eqSlotList[1].bg.sprite = UIResource.GetEQRankBgSprite2(-1);
			eqSlotList[1].eqIcon.gameObject.SetActive(false);
			eqSlotList[1].emptySprite.gameObject.SetActive(true);
			eqSlotList[1].rankText.gameObject.SetActive(false);
			passiveSkillData.Add(null);
			passiveSkillData.Add(null);
			passiveSkillIconList[2].transform.parent.gameObject.SetActive(false);
			passiveSkillIconList[3].transform.parent.gameObject.SetActive(false);
		}

        // The base is drawn at half the coin size factor for the hero's size.
        float size = BattleDefine.GetCoinSizeFactor((BattleDefine.CoinSize)(int)data.size) / 2;
		characterBase.transform.localScale = new Vector3(size, size, 1f);
		characterBase.sprite = UIResource.GetBaseSprite(data.baseData);

        HeroBattle_TextureRawBundle charSprite = SceneResources.GetInstance().GetFace((int)data.cardNo, CoinsDisplayControl.FaceType.NORMAL);
		if(charSprite != null) {
			character.sprite = charSprite.GetSprite();
			Vector3 charPos = new Vector3(charSprite.offsetX, charSprite.offsetY);
			// Face offsets are scaled to a third, and y is negated for the UI.
			this.character.transform.localPosition = new Vector3(charPos.x * 0.33f, charPos.y * -0.33f);
			this.character.SetNativeSize();
		}

		SkillServerData _skill = data.superskill;

		// Shows MAX when the skill level equals the card's max skill level; for example, level 10
		// of max 10 reads Lv. MAX.
		this.skillName.text = _skill.name + " Lv. " + ((int)_skill.level == bagHero.maxSkillLevel ? "MAX" : _skill.level.ToString());

		Sprite sprite = null;

		if(sprite != null) {
			this.skillRangeIcon.sprite = sprite;
		}

		this.skillRangeIcon.gameObject.SetActive(sprite != null);
		this.skillDes.text = _skill.description;
	}

	public void updateContent(Heros hero) {
		this.hpLabel.text = (int)hero.hP + "/" + (int)hero.maxHP;
		this.atkLabel.text = (int)hero.attack + "";
		this.rcvLabel.text = (int)hero.recover + "";
		this.defLabel.text = (int)hero.defence + "";

		// Extra slots are cloned from the first one when there are more statuses than slots, so at
		// least one slot must be assigned. The list never shrinks, and unused slots are just
		// hidden below.
		for(int i = statusSlotList.Count; i < hero.statusList.Count; i++) {
			StatusSlot statusSlotInst = StatusSlot.Instantiate<StatusSlot>(this.statusSlotList[0]);
			statusSlotInst.transform.SetParent(this.statusSlotList[0].transform.parent);
			statusSlotInst.transform.localScale = this.statusSlotList[0].transform.localScale;
			statusSlotInst.transform.rotation = this.statusSlotList[0].transform.rotation;
			statusSlotList.Add(statusSlotInst);
		}

		foreach(StatusSlot slot in statusSlotList) {
			slot.gameObject.SetActive(false);
		}
		
		for(int i = 0; i < hero.statusList.Count; i++) {
			statusSlotList[i].setup(i, hero.statusList[i]);
			statusSlotList[i].gameObject.SetActive(true);
		}
	}
	

	
	public void onHoldPassive(HoldButton button) 
	{
		RaycastHit hit;
		// Raycasts from the first touch, so sliding a held finger onto another passive icon
		// switches the popup to that icon.
		Ray ray = BattleUIController.getInstance().mCamera.ScreenPointToRay(Common.GetTouchPosition(0));
		if (Physics.Raycast (ray, out hit)) {
			// The hit object's HoldButton replaces the one passed in.
			button =  hit.transform.GetComponent<HoldButton>();
			if(button && button.buttonId != currentPassiveIndex){
				showPassiveDes(button.buttonId);
				currentPassiveIndex = button.buttonId;
				touchedPassive = true;
			}
		}
	}
	
	public void onUpPassive(HoldButton button)
	{
		hidePassiveDes();
		currentPassiveIndex = -1;
		touchedPassive = false;
	}
	
	public void showPassiveDes(int index){
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_detail_hold_and_pop_button_press");
		// The first two indices are hero passives and get a different background from equipment
		// skills.
		passiveIconBg.sprite = UIResource.getPassiveBg(index < 2);
		passiveIcon.sprite = UIResource.GetPassiveSkillIconSprite((int)passiveSkillData[index].skillID);
		passiveName.text = passiveSkillData[index].name;
		passiveDes.text = passiveSkillData[index].description;
		
		// Height is the text height plus 50 of padding on each side, never under 154.9; for
		// example, text 30 high gives 130, which is raised to 154.9.
		float bgHeight = passiveDes.preferredHeight + 50 * 2;
		if(bgHeight < 154.9f)
			bgHeight = 154.9f;
		passiveBg.sizeDelta = new Vector2(passiveBg.GetComponent<RectTransform>().sizeDelta.x, bgHeight);
		passiveGroup.gameObject.SetActive(true);
		// Fades in from zero only for the first icon of a touch; switching icons keeps the popup
		// visible.
		if(!touchedPassive) {
			CanvasGroup cg = passiveGroup.GetComponent<CanvasGroup>();
			cg.alpha = 0f;
				
			StopCoroutine("passBgAnim");
			StartCoroutine("passBgAnim", 1);
		}
	}

	public void hidePassiveDes(){
		StopCoroutine("passBgAnim");
		// Fades to zero, after which the coroutine deactivates the group.
		StartCoroutine("passBgAnim", 0);
	}
	
	private IEnumerator passBgAnim(float _to){
		float _time = 0.2f;
		float time = 0;
		CanvasGroup cg = passiveGroup.GetComponent<CanvasGroup>();
		float _from = cg.alpha;
		float _d = _to - _from;
		
		while(time < _time){
			
			// A linear fade over 0.2 s from the current alpha, so an interrupted fade continues
			// from where it stopped.
			cg.alpha = _from + _d * time / _time;
			
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
		}
		
		cg.alpha = _to;
		
		yield return new WaitForFixedUpdate();
		// The group is deactivated only after a fade-out, one physics step after alpha reaches
		// zero.
		if(_to == 0){
			passiveGroup.gameObject.SetActive(false);
		}
	}
}
