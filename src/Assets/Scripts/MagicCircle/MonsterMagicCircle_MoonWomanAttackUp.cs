/*
 * A monster circle of radius 10 with no turn countdown. It buffs a coin in range with attack and
 * range at power 2, both before a monster attack and before a boss skill. show and hide add a
 * sound and the Moon_show or Moon_hide animation.
 */
using UnityEngine;

public class MonsterMagicCircle_MoonWomanAttackUp : MonsterMagicCircle
{
	public override void setup(Vector2 position, bool needToSaveLoad)
	{
		type = Stage.FunctionalAreaType.MOON_WOMAN_ATTACK_UP;
		radius = 10;
		turn = 0;
		base.setup(position, needToSaveLoad);
	}

	/// <summary>
	/// Bypasses the base applyEffect and applies the power-2 buff directly.
	/// </summary>
	protected override void inRange(Coins coin)
	{
		applyEffect(coin, 2f);
	}

	private void applyEffect(Coins coin, float power)
	{
		// Example: origAttack 100 gives a buff attack of 200.
		coin.mMagicCircleBuffAtk = (float)coin.origAttack * power;
		if (coin.attackType == Coins.AttackType.RANGE) {
			coin.mMagicCircleBuffRange = power;
			coin.mMagicCircleBuffRange2 = power;
		}
		else
		{
			coin.mMagicCircleBuffRange = power;
		}
		coin.showStatusIcon (CoinsStatus.status.AtkUp);
		AttackEffectController.getInstance().playInAtkCircleEffect(coin.transform.position);
		coin.UpdateDisplayRange();
	}

	public override void show()
	{
		base.show();
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/MagicCircle/red_moon_show");
		animation.Play("Moon_show");
	}

	public override void hide()
	{
		base.hide ();
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/MagicCircle/red_mood_hide");
		animation.Play("Moon_hide");
	}

	public override void beforeBossUseSkill(Coins coin)
	{
		if(Ranger.CheckInRange(coin, this))
		{
			inRange(coin);
		}
	}
}
