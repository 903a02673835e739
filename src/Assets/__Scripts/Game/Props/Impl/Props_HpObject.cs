using UnityEngine;

/// <summary>
/// A prop with hp: heroes attack it (param "hero") or monsters do (a house the heroes protect).
/// Its hit part is a PropsHpObject on the same object.
/// </summary>
public class Props_HpObject : Props
{
	public float hp;
	protected PropsHpObject propsHpObject;

	public override void setup(PropsServerData propsData)
	{
		base.setup(propsData);
		hp = getFloatParam("hp", 1);
		_HERO_CAN_ATTACK = getBoolParam(KEY_hero, true);
		propsHpObject = gameObject.AddComponent<PropsHpObject>();
		propsHpObject.setup(this);
		propsHpObject.type = getFloatParam("propsType", 0);
		if (_HERO_CAN_ATTACK)
		{
			propsController.heroCanAttackList.Add(propsHpObject);
		}
		else
		{
			propsController.enemyCanAttackList.Add(propsHpObject);
		}
		setPositionToGround();
	}

	public override bool isDie()
	{
		return propsHpObject == null || propsHpObject.isDie();
	}
}
