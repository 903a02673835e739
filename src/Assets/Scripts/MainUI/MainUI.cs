/*
 * Base for main menu screens: it caches the main controller, sets the title on Show and plays the
 * main music.
 */
using UnityEngine;

public class MainUI : UI {
	protected MainUIController uIController;
	protected string titleString;
	
	protected override void Awake() {
		uIController = UIController.getInstance() as MainUIController;
	}
	
	protected override void Start() {
		
	}
	
	public override void Show() {
		uIController.showTitle(titleString);
	}
	public override void Hide() {
		
	}
	
	public virtual void PlayBackgroundMusic() {
		AudioController.PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick Main UI Music");
	}
	
	void OnDestroy() {
		// Drops every event listener registered on this object when it is destroyed.
		EventManager.RemoveAllEventListeners(this.gameObject);
	}
}
