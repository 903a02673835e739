/*
 * Marker prop whose point type comes from the ai integer parameter; the default 0 is POOL_INSIDE.
 */
using UnityEngine;

public class Props_EmptyPoint : Props
{
	private Props_EmptyPoint.PointType pointType;

	public override void setup(PropsServerData propsData)
	{
		base.setup(propsData);
		this.pointType = (Props_EmptyPoint.PointType)base.getIntParam(Props.KEY_ai, 0);
	}

	public Props_EmptyPoint.PointType GetPointType()
	{
		return this.pointType;
	}

	public enum PointType
	{
		POOL_INSIDE,
		POOL_OUTSIDE
	}
}
