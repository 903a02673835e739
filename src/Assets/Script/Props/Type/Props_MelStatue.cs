/*
 * Doubles the scale passed to the base collider radius setup.
 */
using UnityEngine;

public class Props_MelStatue : Props
{
	protected override void setColliderRidius(float scale)
	{
		base.setColliderRidius(scale * 2f);
	}
}
