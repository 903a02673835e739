using UnityEngine;
using System.Collections;

public abstract class UIBattleResult_Component : iMono 
{
	// === PUBLIC METHODS === //

	public abstract void Setup(UIBattleResult_Data resultData);

	public abstract IEnumerator Play();

	public abstract void ForceDone();

	public virtual bool GetCanSkip()
	{
		return false;
	}
}
