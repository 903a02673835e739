/*
 * Shows one hero's turn-order icon in battle. setup places it by team slot, fills the portrait and
 * SP ring sprite, and hides the badges. The set methods then switch it between normal, current,
 * moved and dead looks, tracking the state in battleHeroIconStatus so that transition clips play
 * only on a real change. SP is drawn by rotating spBar, animated when the icon is active and
 * snapped otherwise, and a full ring reveals skillOkObject. Touch handlers forward to the
 * BattleUIController singleton.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class BattleHeroIcon : MonoBehaviour {

	public enum BattleHeroIconStatus{
		NORMAL = 0,
		MOVED,
		DIE,
		CURRENT
	}

	public Transform spBar;
	public Image heroIcon;
    public Image statusIcon;
    public GameObject skillOkObject;
    public GameObject movedObject;
	public Animation animation;
	public Animation gainSpAnimation;
	public GameObject haveObject;
	public GameObject emptyObject;
	public GameObject leaderObject;
	public GameObject friendObject;
	public GameObject dieIcon;
	public List<Sprite> spBarList;
	public HoldButton holdButton;
	public HoldButton leaderHoldButton;
	public HoldButton friendHoldButton;
	public Image spImage;
	public GameObject frozenObject;
	public GameObject stunObject;
	public GameObject SkipSkillObject;
	public Transform spInEffectParent;
	public Image spGlow;

	private bool isEmpty = false;
	private bool isLeader = false;
	private bool isFriend = false;

	/// <summary>
	/// Decides which clip the state setters play; setBattleHeroIconStatus changes it without any
	/// visual update.
	/// </summary>
	private BattleHeroIconStatus battleHeroIconStatus = BattleHeroIconStatus.NORMAL;

	[HideInInspector]
	public int teamId;

	public void setup(int teamId, int cardNo, Nature.Element element = Nature.Element.NO) {
		// Hunter mode has no friend slot, so only team 0 gets a badge there; otherwise team 4 is
		// the friend.
		if(BattleUIController.getInstance().isHunter) {
			isLeader = teamId == 0;
			isFriend = false;
		}
		else {
			isLeader = teamId == 0;
			isFriend = teamId == 4;
		}
		this.teamId = teamId;

		// A cardNo of -1 marks an empty slot with no portrait or hold button.
		if(cardNo == -1) {
			isEmpty = true;
			holdButton.gameObject.SetActive(false);
			haveObject.SetActive(false);
			emptyObject.SetActive(true);
		}
		else {
			isEmpty = false;
			haveObject.SetActive(true);
			emptyObject.SetActive(false);
			heroIcon.sprite = TempSceneController.GetInstance().battleCache.heroIconCache.GetSprite(cardNo);
			// The sprite is indexed by element value minus 1, so element value 1 takes the first
			// ring sprite.
			spBar.GetComponent<Image>().sprite = spBarList[(int)element - 1];
		}
		leaderObject.SetActive(false);
		friendObject.SetActive(false);
		resetPosition();	
	}

	public void setup_TUTORIAL(Heros hero) {
		this.setup((int)hero.teamID, (int)hero.characterID, hero.element);
	}

	public void showWithNoAnim() {
		leaderObject.SetActive(isLeader);
		leaderHoldButton.gameObject.SetActive(isLeader);
		friendObject.SetActive(isFriend);
		friendHoldButton.gameObject.SetActive(isFriend);
	}

	/// <summary>
	/// Leader and friend badges are revealed only after the show clip length plus 0.5 s.
	/// </summary>
	public IEnumerator show(bool withSingelSoundEffect) {
		animation.Play("BattleHeroIconShow");
		if(isLeader || isFriend) {
			yield return new WaitForSeconds(animation.GetClip("BattleHeroIconShow").length + 0.5f);
			leaderObject.SetActive(isLeader);
			leaderHoldButton.gameObject.SetActive(isLeader);
			friendObject.SetActive(isFriend);
			friendHoldButton.gameObject.SetActive(isFriend);
		}
	}
		
	public void setCurrent(Heros hero) {
		movedObject.SetActive(false);
		// The clip is skipped when the icon is already current, so repeated calls don't replay it.
		if(battleHeroIconStatus != BattleHeroIconStatus.CURRENT) {
			animation.Play("BattleHeroIconCurrent");
		}
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/character_coin_stood_up_for_turn", 0f, false);
		this.checkLowHp(hero);
		dieIcon.SetActive(false);
		heroIcon.color = new Color(1f, 1f, 1f);
		spImage.color = new Color(1f, 1f, 1f);
		battleHeroIconStatus = BattleHeroIconStatus.CURRENT;
	}

	public void setMoved(Heros hero) {
		if(battleHeroIconStatus == BattleHeroIconStatus.CURRENT) {
			animation.Play("BattleHeroIconCurrentToNormal");
		}
		movedObject.SetActive(true);
		dieIcon.SetActive(false);
		this.checkLowHp(hero);
		// Moved heroes are dimmed to 70% brightness; the other states restore full colour.
		heroIcon.color = new Color(0.7f, 0.7f, 0.7f);
		spImage.color = new Color(0.7f, 0.7f, 0.7f);
		battleHeroIconStatus = BattleHeroIconStatus.MOVED;
	}

	public void setNormal(Heros hero = null) {
		if(battleHeroIconStatus == BattleHeroIconStatus.CURRENT) {
			animation.Play("BattleHeroIconCurrentToNormal");
		}
		// Without a hero, the moved, die and low-HP markers are left as they are; only colour and
		// state reset.
		if(hero != null) {
			movedObject.SetActive(false);
			dieIcon.SetActive(false);
			this.checkLowHp(hero);
		}
		heroIcon.color = new Color(1f, 1f, 1f);
		spImage.color = new Color(1f, 1f, 1f);
		battleHeroIconStatus = BattleHeroIconStatus.NORMAL;
	}

	public void setDie(Heros hero) {
		statusIcon.gameObject.SetActive(false);
		movedObject.gameObject.SetActive(false);
		dieIcon.SetActive(true);
		heroIcon.color = new Color(1f, 1f, 1f);
		spImage.color = new Color(1f, 1f, 1f);
		battleHeroIconStatus = BattleHeroIconStatus.DIE;
	}

	public void setBattleHeroIconStatus(BattleHeroIconStatus status) {
		this.battleHeroIconStatus = status;
	}

	public void checkLowHp(Heros hero) {
        // Low HP means at most 30% of max; for example, 300 of 1000 shows the icon.
        bool isLowHp = hero.hP <= (hero.maxHP * 0.3f);
        statusIcon.gameObject.SetActive(isLowHp);
	}

	private Vector3 getIconPos(int teamId) {
		// Icons are spaced 130 units apart; team 0 sits at x -115 in hunter mode and at x -260
		// otherwise.
		if(BattleUIController.getInstance().isHunter)
			return new Vector3(-245f + 130f * (teamId + 1), 65f, 0f);
		else
			return new Vector3(-260f + 130f * (teamId), 65f, 0f);
	}

	public void setSp(float value) {
		if (value > 1f)
			value = 1f;
		AttackEffectController.getInstance().playSpInEffect(spInEffectParent);
		// Full SP gives angle 0 and empty gives 180; for example, value 0.25 gives 135.
		float angle = 180f * (1f - value);
		// Coroutines cannot start on an inactive object, so an inactive icon gets its rotation set
		// directly.
		if (this.gameObject.activeSelf) {
			this.StopCoroutine("_setSp");
			this.StartCoroutine("_setSp", angle);

			if (value > 0f) {
				this.StopCoroutine("_spGlow");
				this.StartCoroutine("_spGlow");
			}
		}
		else {
			this._setSpNoAnim(angle);
		}
	}

	private IEnumerator _spGlow() {
		float v = 0.7f;

		float animTime = 0.1f;
		float time = 0f;
		while (time < animTime) {
			float alpha = time / animTime * v;
			// The fade-in only raises alpha, so a glow that is already brighter is not dimmed
			// before the 0.3 s fade-out.
			if (this.spGlow.color.a <= alpha)
				this.spGlow.color = new Color(1f, 1f, 1f, alpha);

			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
		}
		this.spGlow.color = new Color(1f, 1f, 1f, v);

		yield return new WaitForSeconds(0.01f);

		animTime = 0.3f;
		time = 0f;
		while (time < animTime) {
			float alpha = (1f - time / animTime) * v;
			this.spGlow.color = new Color(1f, 1f, 1f, alpha);
			
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
		}
		this.spGlow.color = new Color(1f, 1f, 1f, 0f);

		yield return new WaitForFixedUpdate();
	}

	private IEnumerator _setSp(float toAngle) {
		float fromAngle = spBar.localEulerAngles.z;
		float d = toAngle - fromAngle;

		// Duration scales with the angle change at 0.007 s per degree; emptying from 0 to 180
		// takes 1.26 s, which is quartered below to 0.315 s.
		float animTime = d * 0.007f;
		float time = 0f;
		if (toAngle >= 180f)
			animTime /= 4f;

		while(time < animTime) {
			float _a = time / animTime * d + fromAngle;

			spBar.localRotation = Quaternion.Euler(new Vector3(0, 0, _a));
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
		}

		spBar.localRotation = Quaternion.Euler(new Vector3(0, 0, toAngle));

        // The skill-ready marker shows only once the ring reaches angle 0, which means full SP.
        skillOkObject.gameObject.SetActive(toAngle <= 0);
	}

	private void _setSpNoAnim(float toAngle) {
		spBar.localRotation = Quaternion.Euler(new Vector3(0, 0, toAngle));
        skillOkObject.gameObject.SetActive(toAngle <= 0);
	}

	public void onHoldIcon(HoldButton button) {
		BattleUIController.getInstance().onHoldHeroIcon(this, button);
	}

	public void onUpIcon(HoldButton button) {
		BattleUIController.getInstance().onClickHeroIcon(this, button);
	}

	public void onDownLeader() {
		BattleUIController.getInstance().showLeaderSkill(false);
	}

	public void onUpLeader() {
		BattleUIController.getInstance().hideLeaderSkill();
	}

	public void onDownFriend() {
		BattleUIController.getInstance().showLeaderSkill(true);
	}

	public void onUpFriend() {
		BattleUIController.getInstance().hideLeaderSkill();
	}

	public void resetPosition() {
		this.transform.localPosition = getIconPos(teamId);
	}

	public void playGainSpAnim() {
		gainSpAnimation.Stop();
		gainSpAnimation.Play("BattleHeroIconGainSp");

		// The ring effect is parented to the icon's first child.
		AttackEffectController.getInstance().playSoulPointRingEffect(this.transform.GetChild(0));
	}

	public void setStun(bool enable) {
		stunObject.SetActive(enable);
	}

	public void setFrozen(bool enable) {
		frozenObject.SetActive(enable);
	}

	public void setSkipSkill(bool enable) {
		// The skip-skill marker is checked before use because it can be left unassigned.
		if (this.SkipSkillObject != null)
			this.SkipSkillObject.SetActive(enable);
	}
}
