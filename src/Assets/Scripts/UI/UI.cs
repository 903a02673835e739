using UnityEngine;

public class UI : iMono {

	protected virtual void Awake(){
	}
	
	// Use this for initialization
	protected virtual void Start ()
    {
	}

	#region external API
	// Use to show the UI in the Scene
	public virtual void Show()
    {
	}
	
	// Use to hide the UI in the Scene
	public virtual void Hide()
    {
	}
    #endregion

    public virtual void onClickBack() { }
    
	protected virtual void OnDestroy(){
		EventManager.RemoveAllEventListeners(this.gameObject);
	}
}
