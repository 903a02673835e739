/*
 * Gives response obstacles empty setup, end-of-round and start-of-game hooks for subclasses, and
 * saves or restores the showing flag through ResponseObstacleBaseData.
 */
using UnityEngine;

public class ResponseObstacleBase : MonoBehaviour {

	[HideInInspector]
	public Stage.ResponseObstacleType type;
	
	protected bool showing;
	
	public virtual void setup(){

	}
	
	public virtual void onEndRound(){

	}

	public virtual void onStartGame(){
		
	}

	public virtual ResponseObstacleBaseData WriteData()
	{
		return new ResponseObstacleBaseData(){
			showing = this.showing,
		};
	}

	public virtual void LoadData(ResponseObstacleBaseData data)
	{
		// A null record leaves showing unchanged.
		if(data == null){
			return;
		}
		this.showing = data.showing;
	}
}
