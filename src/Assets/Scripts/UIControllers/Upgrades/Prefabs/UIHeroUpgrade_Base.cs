using UnityEngine;

/// <summary>
/// A section of the hero upgrade page: set up once with the page and its control, refreshed after each change
/// of the selection, and told when the result plays
/// </summary>
public abstract class UIHeroUpgrade_Base : iMono {
	protected UIHeroUpgrade_MainUICanvas mainUICanvas;
	protected UIHeroUpgrade_Control control;

	protected UIHeroData targetHeroData { get { return control.targetHeroData; } }

	public void Setup(UIHeroUpgrade_MainUICanvas mainUICanvas, UIHeroUpgrade_Control control) {
		this.mainUICanvas = mainUICanvas;
		this.control = control;
		SetupUI();
	}

	abstract protected void SetupUI();
	abstract public void RefreshUI();
	abstract public void OnPlayResult();
}
