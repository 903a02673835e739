using UnityEngine;

/// <summary>The part of a prop that can be hit: a battle object with hp, which tells its prop when it is hit.</summary>
public class PropsAttackObject : BattleObject
{
	protected Props master;

	protected override void setBattleObjectType()
	{
		battleObjectType = BattleObjectType.PROPS;
	}

	public void setup(Props props)
	{
		master = props;
		SetUp(props.id, props.getFloatParam("hp", 1), props.getIntParam(Props.KEY_def, 1), Nature.Element.NO, 0);
		mSize = props.scale * 4f;
		HpBar = PropsController.getInstance().getHpBar();
		HpBar.transform.SetParent(transform);
		HpBar.setup(props, Nature.Element.NO, props.attackType);
	}

	protected override void AfterAttacked(Coins from, float damage, float fromHp)
	{
		master.afterAttacked();
	}

	protected override void AfterAttacked()
	{
		base.AfterAttacked();
		master.afterAttacked();
	}
}
