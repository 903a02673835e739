/*
 * Template for an upgrade result view. Setup stores the old hero and builds the UI hidden;
 * SetupResult stores the new hero, shows the view and fills it. Play runs the subclass animation
 * and then Done. ForceDone and Hide stop running coroutines, so a skipped or hidden animation
 * stops updating the UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class UIHeroUpgrade_ResultBase : iMono {
	protected UIHeroUpgrade_MainUICanvas mainUICanvas;
	protected UIHeroData fromHeroData;
	protected UIHeroData toHeroData;

	abstract protected void SetupUI();
	abstract protected void SetupResult();
	abstract protected IEnumerator PlayAnimation();
	abstract protected void Done();

	public void Setup(UIHeroUpgrade_MainUICanvas mainUICanvas, UIHeroData fromHeroData) {
		this.mainUICanvas = mainUICanvas;
		this.fromHeroData = fromHeroData;
		SetupUI();
		SetActive(false);
	}

	public void SetupResult(UIHeroData toHeroData) {
		this.toHeroData = toHeroData;
		SetActive(true);
		SetupResult();
	}

	public void ForceDone() {
		SetActive(true);
		StopAllCoroutines();
		Done();
	}

	public void Hide() {
		StopAllCoroutines();
		SetActive(false);
	}

	public IEnumerator Play() {
		yield return StartCoroutine(PlayAnimation());
		Done();
	}
}
