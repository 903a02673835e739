/*
 * Pushable switch for damage circles: setup gives it a rigidbody (default mass 22, drag 4.3) and
 * reads the group and id that Props_DamageCircle matches.
 */
using UnityEngine;

public class Props_DamageCircleSwitch : Props
{
	[HideInInspector]
	public int group;

	[HideInInspector]
	public int id;

	public override void setup(PropsServerData propsData)
	{
		base.setup(propsData);
		float rigidbodyMass = base.getFloatParam(Props.KEY_rigidbodyMass, 22f);
		float rigidbodyLinearDrag = base.getFloatParam(Props.KEY_rigidbodyLinearDrag, 4.3f);
		base.setRigidbody(rigidbodyMass, rigidbodyLinearDrag);
		this.group = base.getIntParam(Props.KEY_group, 0);
		this.id = base.getIntParam(Props.KEY_id, 0);
	}
}
