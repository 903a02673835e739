/*
 * Base for the ranking home sections. Setup stores the canvas and ranking data, then lays out and
 * shows the section only when the subclass's ShouldSetup returns true; otherwise it hides the
 * section.
 */
using UnityEngine;


public abstract class UIRankingHome_ComponentBase : iMono
{
	protected UIRankingHome_MainUICanvas rankingCanvas;
	protected UIRankingData rankingData;

	public void Setup (UIRankingHome_MainUICanvas rankingCanvas, UIRankingData rankingData)
	{
		this.rankingCanvas = rankingCanvas;
		this.rankingData = rankingData;

		if (ShouldSetup ()) {
			SetupLayout ();
			SetActive (true);
		}
		else {
			SetActive (false);
		}
	}

	protected abstract void SetupLayout ();
	protected abstract bool ShouldSetup ();
}
