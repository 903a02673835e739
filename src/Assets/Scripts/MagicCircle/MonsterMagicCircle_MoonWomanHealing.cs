/*
 * A monster circle of radius 10 with no turn countdown. It heals a coin in range by half its
 * recover value, before a monster attack or when the monster starts its round without attacking.
 * show and hide play their own sounds and moon animations.
 */
using UnityEngine;

public class MonsterMagicCircle_MoonWomanHealing : MonsterMagicCircle
{
	public override void setup(Vector2 position, bool needToSaveLoad)
	{
		type = Stage.FunctionalAreaType.MOON_WOMAN_HEALING;
		radius = 10;
		turn = 0;
		base.setup(position, needToSaveLoad);
	}
	protected override void applyEffect(Coins coin)
	{
		// The implicit bool check also rejects a destroyed Unity object.
		if(coin != null && coin && coin.gameObject.activeSelf) {
			// Half of recover, truncated. Example: recover 15 heals 7.
			coin.ApplyHeal((int)(((float)coin.recover) * 0.5f), true);
		}
	}

	public override void show()
	{
		base.show();
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/MagicCircle/yellow_moon_show");
		animation.Play("Moon_show");
	}

	public override void hide()
	{
		base.hide ();
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/MagicCircle/yellow_moon_hide");
		animation.Play("Moon_hide");
	}

	public override void onMonsterStartSelfRoundButNoAttack(Coins coin)
	{
		if(Ranger.CheckInRange(coin, this))
		{
			inRange(coin);
		}
	}
}
