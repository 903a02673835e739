/*
 * Shows a hit count as tinted tk2d text. setup picks white or red-orange, setHitCount writes the
 * number or leaves the label blank for zero, and reset clears it.
 */
using UnityEngine;

public class HitCountLabel : MonoBehaviour {
	
	public tk2dTextMesh label;
	
	
	void Start(){
		transform.localScale = new Vector3(0.5f,0.5f,1f);
	}
	
	public void setup(bool isHero){
		if(isHero){
			label.color = new Color32(255,255,255,255); 
		}else{
			label.color = new Color32(255,100,70,255); 
		}
	}
	
	public void setHitCount(int hitCount){
		label.text = string.Empty;
		
		if(hitCount == 0){
			label.text = string.Empty; 
			
		}else{
			label.text = hitCount+string.Empty; 
		}
		
	}
	
	public void reset(){
		label.text = string.Empty;
	}
	
	
}
