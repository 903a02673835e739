/*
 * Destroys its own GameObject when KillThisBlock is called.
 */
using UnityEngine;

public class UIHeroProfilePopup_AndroidBlock : iMono
{
	public void KillThisBlock ()
	{
		DestroyObject (gameObject);
	}
}
