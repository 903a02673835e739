/*
 * Drives the bar shown under a battle unit: a tinted health fill, a trailing second fill, an SP
 * fill, a separate bar for a bug value and a grid of status icons. One of the setup overloads
 * picks the colour, element icon and border. The bar starts hidden at Awake and stays hidden until
 * UpdateHpBar is called with active set. Health and SP changes run as named coroutines, so each
 * new call stops the running animation before starting another one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HpBar : MonoBehaviour {
	public SpriteRenderer elementIcon;
	public SpriteRenderer hpbarSR;
	public Transform hpBar;
	public Transform hpBar2;
	public Transform spBar;
	
	public List<SpriteRenderer> statusIconList;
	public Transform bugBar;
	public Transform bugBarHead;
	public TextMesh remainText;
	
	public GameObject glowAnim;
	public SpriteRenderer borderSR;
	
	void Awake() {
		gameObject.SetActive(false);
	}
	
	void Start() {
		if (remainText != null) {
			// Sorting order 97 draws the remaining-count text above sprites with lower orders.
			remainText.GetComponent<MeshRenderer>().sortingOrder = 97;
		}
	}
	
	/// <summary>
	/// When the _HERO_CAN_ATTACK flag is set, the bar is drawn with the red enemy colour.
	/// </summary>
	public void setup(Props props, Nature.Element element, Coins.AttackType attackType) {
		bool b = false;
		if (props._HERO_CAN_ATTACK) {
			b = true;
		} else {
			b = false;
		}
		
		setup(b, element, attackType);
	}
	
	public void setup(bool isEmeny, Nature.Element element, Coins.AttackType attackType) {
		// Puts the bar 0.9 units below its parent every time it is set up.
		transform.localPosition = new Vector3(0, -0.9f, 0);

		Color32 color;
		if (isEmeny) {
			color = new Color32(255, 0, 0, 255);
		} else {
			color = new Color32(0, 255, 255, 255);
		}
		
		hpbarSR.color = color;
		
		if (elementIcon != null) {
			elementIcon.sprite = UIResource.GetHeroesElementIconSprite(element, attackType);
		}
	}
	
	public void setup(BattleObject battleObject) {
		Coins.AttackType attackType = Coins.AttackType.NO;

		if ( battleObject is Coins ) {
			attackType = (battleObject as Coins).attackType;
		}
		
		// Only HERO, HERO_NPC and SUMMON count as friendly; every other type is treated as an
		// enemy.
		bool isEmeny = battleObject.battleObjectType != BattleObject.BattleObjectType.HERO && battleObject.battleObjectType != BattleObject.BattleObjectType.HERO_NPC &&
				battleObject.battleObjectType != BattleObject.BattleObjectType.SUMMON;
		
		setup(isEmeny, battleObject.element, attackType);
		// HERO_NPC gets the friendly colour but the "_monster" border, the same as enemies.
		if (!isEmeny && battleObject.battleObjectType != BattleObject.BattleObjectType.HERO_NPC) {
			borderSR.sprite = Resources.Load<Sprite>("HpBar/UI_BT_hp_" + AttackEffectController.GetElementString(battleObject.element));
		} else {
			borderSR.sprite = Resources.Load<Sprite>("HpBar/UI_BT_hp_" + AttackEffectController.GetElementString(battleObject.element) + "_monster");
		}
	}
	
	
	/// <summary>
	/// Requires at least one template icon in statusIconList. The pool grows by cloning it and
	/// never shrinks, and unused icons are hidden.
	/// </summary>
	public void UpdateCoinStatus(List<CoinsStatus> statusList) {
		for(int i = statusIconList.Count; i < statusList.Count; i ++) {
			SpriteRenderer sr = Instantiate(statusIconList[0]) as SpriteRenderer;
			sr.transform.SetParent(statusIconList[0].transform.parent);
			sr.transform.localScale = statusIconList[0].transform.localScale;
			// Five icons per line. For example, i = 7 gives row 2 and col 1, which places the icon
			// at x = -0.7 + 0.98 = 0.28 and y = -0.57 - 0.45 = -1.02.
			int row = i % 5;
			int col = i / 5;
			
			sr.transform.localPosition = new Vector3(-0.7f+row*0.49f, -0.57f - col * 0.45f, 1.0f);
			statusIconList.Add(sr);
		}
		
		for(int i = 0; i < statusIconList.Count; i ++) {
			if (i < statusList.Count) {
				statusIconList[i].gameObject.SetActive(true);
				if (statusList[i].theStatus == CoinsStatus.status.Marking) {
					int level = 0;
					int element = 0;
					if (statusList[i] is MonsterStatusMarking) {
						level = (statusList[i] as MonsterStatusMarking).level;
						element = (int)(statusList[i] as MonsterStatusMarking).curElement;
					} else if (statusList[i] is StatusMarking ) {
						level = (statusList[i] as StatusMarking).level;
						element = (int)(statusList[i] as StatusMarking).curElement;
					}
					// Marking icons are looked up by status, element and level. For example,
					// element 2 at level 3 loads "CoinsStatus/status_<status>_2_3".
					statusIconList[i].sprite = Common.LoadSprite("CoinsStatus/status_" +(int)statusList[i].theStatus + "_" + element + "_" + level);
				} else if (statusList[i].theStatus == CoinsStatus.status.ElementDamageDown) {
					int element = 0;
					if (statusList[i] is MonsterStatusElementDeduction) {
						element = (int)(statusList[i] as MonsterStatusElementDeduction).element;
					} else if (statusList[i] is StatusElementDeduction) {
						element = (int)(statusList[i] as StatusElementDeduction).element;
					}
					statusIconList[i].sprite = Common.LoadSprite("CoinsStatus/status_" +(int)statusList[i].theStatus+ "_" + element);
				} else {
					statusIconList[i].sprite = Common.LoadSprite("CoinsStatus/status_" +(int)statusList[i].theStatus);
				}
			} else {
				statusIconList[i].gameObject.SetActive(false);
			}
		}
	}
	
	public void UpdateHpBarWithoutAnim(BattleObject battleObject) {
		float toScale = (float)battleObject.hP / (float)battleObject.maxHP;
		hpBar.localScale = new Vector3(toScale, 1, 1);
		hpBar2.localScale = new Vector3(toScale, 1, 1);
	}
	
	/// <summary>
	/// The bar can be switched on here even for a Ghost, but the fill is never animated for one.
	/// </summary>
	public void UpdateHpBar(BattleObject battleObject, bool active = false) {
		if (active) {
			gameObject.SetActive(true);
		}
		
		if (battleObject is Ghost) {
			return;
		}
		
		if (gameObject.activeSelf) {
			// StopCoroutine with a string only stops coroutines started by that same name string.
			// That is why StartCoroutine below also uses the string form.
			StopCoroutine("UpdateHpBarWithAnim");
			
			if (battleObject.surival == true && battleObject.gameObject.activeSelf) {
				StartCoroutine("UpdateHpBarWithAnim", battleObject);
			}
		}
	}
	
	public void HideBugHpBar() {
		bugBar.gameObject.SetActive(false);
	}
	
	public void UpdateBugHpBar(BattleObject battleObject, float bugValue) {
		if (battleObject.surival == true && battleObject.gameObject.activeSelf) {
			bugBar.gameObject.SetActive(true);
			// For example, a bug value of 250 against a max HP of 1000 gives a scale of 0.75, and
			// the head gets 1/0.75 ≈ 1.33.
			float scale = 1 - bugValue / (float)battleObject.maxHP;
			bugBar.localScale = new Vector3(scale, 1, 1);
			bugBarHead.localScale = new Vector3(1 / scale, 1, 1);
		}
	}
	
	/// <summary>
	/// hpBar jumps straight to the new ratio. After 0.4 seconds, hpBar2 slides from its old width
	/// to the new one in fixed steps, which shows the lost or gained part for a moment.
	/// </summary>
	protected virtual IEnumerator UpdateHpBarWithAnim(BattleObject battleObject) {
		float fromScale = hpBar2.localScale.x;
		float toScale = (float)battleObject.hP / (float)battleObject.maxHP;
		float diffScale = fromScale - toScale;
		
		// A max HP of 0 makes the ratio NaN or infinite, so those values are never written to a
		// scale.
		if (!float.IsNaN(toScale) && !float.IsInfinity(toScale) ) {
			hpBar.localScale = new Vector3(toScale, 1, 1);
		}
		
		yield return new WaitForSeconds(0.4f);
		
		float time = 0;
		// The duration is proportional to the change. Going from 1.0 to 0.6 gives a diff of 0.4,
		// so the slide takes 0.3 seconds.
		float animTime = Mathf.Abs(diffScale) * 0.75f;
		while(time < animTime) {
			float scale = toScale + diffScale * (1 - time / animTime);
			if (  float.IsNaN(scale) || float.IsInfinity(scale) ) {
				break;
			}
			hpBar2.localScale = new Vector3(scale, 1, 1);
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
		}
		
		if (!float.IsNaN(toScale) && !float.IsInfinity(toScale) ) {
			hpBar2.localScale = new Vector3(toScale, 1, 1);
		}
	}
	
	public void setGlowActive(bool active) {
		glowAnim.SetActive(active);
	}
	
	public void setSpBar(float toValue) {
		StopCoroutine("_setSpBar");
		StartCoroutine("_setSpBar", toValue);
	}
	
	public void setSpBarNoAnim(float toValue) {
		spBar.transform.localScale = new Vector3(toValue, 1, 1);
	}
	
	/// <summary>
	/// Rising changes animate over half the difference in seconds, capped at 0.5 seconds; going
	/// from 0.2 to 0.8 takes 0.3 seconds. A falling or equal value gives a duration of zero or
	/// less, so the loop is skipped and the bar jumps to the new value.
	/// </summary>
	IEnumerator _setSpBar(float toValue) {
		float totalValue = toValue - spBar.localScale.x;
		float animTime = totalValue * 0.5f;
		if (animTime > 0.5f) {
			animTime = 0.5f;
		}
		float fromScale = spBar.localScale.x;
		float toScale = toValue;
		float time = 0;
		while(time < animTime) {
			float s = fromScale + (toScale-fromScale)*time/animTime;
			spBar.transform.localScale = new Vector3(s, 1, 1);
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
		}
		spBar.transform.localScale = new Vector3(toScale, 1, 1);
	}
	
	/// <summary>
	/// The running fill is stopped first, so it cannot overwrite the reset to zero.
	/// </summary>
	public void resetSpBar() {
		StopCoroutine("_setSpBar");
		spBar.localScale = new Vector3(0, 1, 1);
	}
}
