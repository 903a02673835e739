using UnityEngine;

/// <summary>A catching device of the co-op hunt: a hero bumping it tells its controller.</summary>
public class Props_CatchAnimal : Props
{
	public delegate void CatchCallBack(Transform props);

	public Animation anim;
	public bool collised;

	private CatchCallBack callBack;

	public void SetCallBack(CatchCallBack callBack)
	{
		this.callBack = callBack;
	}

	protected override void OnCollisionEnter2D(Collision2D coll)
	{
		if (collised || !collPropsCanApplyEffect() || coll.gameObject.GetComponent<Heros>() == null)
		{
			return;
		}
		collised = true;
		if (callBack != null)
		{
			callBack(transform);
		}
	}
}
