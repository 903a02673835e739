using UnityEngine;

/// <summary>
/// The battle's touch input. A touch on the field goes to TempSceneController.onTouch (which starts aiming the current
/// hero, or picks a skill's target); releasing an aimed touch flicks the hero the way the finger went, the longer the
/// swipe the faster. While a skill is aimed the drag turns its range toward the finger or moves it by the finger's way
/// on the field.
/// </summary>
public class FingerGestureForBattle : MonoBehaviour
{
	private const float MAX_SPEED = 40f;
	private const float SPEED_PER_UNIT = 4f;
	private const float MIN_SWIPE = 0.1f;

	private TempSceneController battleScene;
	private bool mEnable;
	private bool heroMoveInput;
	private bool touching;
	private Vector3 touchStartPos;
	private Vector3 lastTouchPos;
	private float touchStartTime;

	public static FingerGestureForBattle getInstance()
	{
		return TempSceneController.GetInstance().userInputController;
	}

	public void SetUp()
	{
		battleScene = TempSceneController.GetInstance();
		mEnable = false;
		ResetHeroMoveInput2();
	}

	public void SetEnable()
	{
		mEnable = true;
	}

	public void SetDisable()
	{
		mEnable = false;
		ResetHeroMoveInput();
	}

	public bool isEnable()
	{
		return mEnable;
	}

	/// <summary>Drops the hero's aim (a skill was chosen instead).</summary>
	public void ResetHeroMoveInput()
	{
		heroMoveInput = false;
	}

	/// <summary>Drops the aim and the touch in progress (a skill was cancelled).</summary>
	public void ResetHeroMoveInput2()
	{
		heroMoveInput = false;
		touching = false;
	}

	/// <summary>The touch now aims the current hero: its release flicks it.</summary>
	public void GetHeroMoveInput()
	{
		heroMoveInput = true;
		touchStartPos = touchWorldPosition();
		touchStartTime = Time.time;
	}

	/// <summary>Picks the hero (team) or monster under the touch as the aimed skill's target.</summary>
	public void checkTargetSkill(bool team)
	{
		Vector2 pos = touchWorldPosition();
		if (team)
		{
			for (int i = 0; i < battleScene.heroesList.Count; i++)
			{
				Heros hero = battleScene.heroesList[i];
				if (hero != null && hero.surival && hero.gameObject.activeSelf && isTouched(hero, pos))
				{
					battleScene.mSuperSkillController.reportTargetHero(i);
					return;
				}
			}
		}
		else
		{
			for (int i = 0; i < battleScene.monstersList.Count; i++)
			{
				Monster monster = battleScene.monstersList[i];
				if (monster != null && monster.surival && monster.gameObject.activeSelf && isTouched(monster, pos))
				{
					battleScene.mSuperSkillController.reportTargetMonster(i);
					return;
				}
			}
		}
	}

	private static bool isTouched(BattleObject target, Vector2 pos)
	{
		return Vector2.Distance(pos, target.transform.position) <= (float)target.coinSize / 4f;
	}

	private Vector3 touchWorldPosition()
	{
		Camera cam = battleScene != null && battleScene.mCamera != null ? battleScene.mCamera : Camera.main;
		Vector3 screen = Common.GetTouchPosition();
		Vector3 world = cam != null ? cam.ScreenToWorldPoint(screen) : screen;
		world.z = 0;
		return world;
	}

	private void Update()
	{
		if (!mEnable || battleScene == null)
		{
			return;
		}
		if (Common.IsTouchDown())
		{
			touching = true;
			lastTouchPos = touchWorldPosition();
			battleScene.onTouch();
			aimSkill(lastTouchPos);
		}
		else if (touching && Common.IsTouchHold())
		{
			Vector3 pos = touchWorldPosition();
			aimSkill(pos);
			lastTouchPos = pos;
		}
		else if (touching && Common.IsTouchUp())
		{
			touching = false;
			aimSkill(touchWorldPosition());
			if (heroMoveInput)
			{
				flick();
			}
		}
	}

	/// <summary>
	/// While a skill is aimed, the finger (pressed, moved or released) turns its range toward the touch (the point as the
	/// field's camera shows it) or moves it by its way on the field.
	/// </summary>
	private void aimSkill(Vector3 pos)
	{
		if (battleScene.roundState == BattleProcess.RoundStates.HEROSKILLAIMING)
		{
			Vector3 screen = BattleFieldCamera.getInstance().battleFieldCamera.WorldToScreenPoint(pos);
			battleScene.mSuperSkillController.onTouch(screen, pos - lastTouchPos);
		}
	}

	private void flick()
	{
		heroMoveInput = false;
		Vector3 swipe = touchWorldPosition() - touchStartPos;
		if (swipe.magnitude < MIN_SWIPE)
		{
			return;
		}
		float speed = Mathf.Min(MAX_SPEED, swipe.magnitude * SPEED_PER_UNIT);
		battleScene.GetFlick(new Vector2(swipe.x, swipe.y).normalized, speed, Time.time - touchStartTime, true, false);
	}
}
