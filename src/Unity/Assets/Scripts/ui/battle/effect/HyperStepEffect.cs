/*
 * Runs battle particles that grow with a hit count. show starts every effect in psList, adds
 * effect6 from 6 hits and effect9 from 9 hits, and sets the sparkle emission rate. hide stops the
 * listed effects and any active tiered effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class HyperStepEffect : MonoBehaviour {
	
	public List<ParticleSystem> psList;
	public ParticleSystem sparklesPs;
	
	public ParticleSystem effect6;
	public ParticleSystem effect9;
	
	public void show(int hitCount){
		
		// A zero count returns at once and leaves running effects untouched.
		if(hitCount == 0){
			return;
		}
		
		
		for(int i = 0; i < psList.Count ; i++ ){
			if(!psList[i].isPlaying){
				psList[i].Play();
			}
		}
		
		
		if(hitCount >= 6){
			if(!effect6.gameObject.activeSelf){
				effect6.gameObject.SetActive(true);
			}
			if(!effect6.isPlaying){
				effect6.Play();
			}
		}
		
		if(hitCount >= 9){
			if(!effect9.gameObject.activeSelf){
				effect9.gameObject.SetActive(true);
			}
			if(!effect9.isPlaying){
				effect9.Play();
			}
		}
		
		// Emission is twice the hit count, capped at 20: 7 hits give 14, and 12 hits give 24,
		// which is cut to 20.
		float sparklesEmission = hitCount*2;
		sparklesEmission = sparklesEmission > 20 ? 20 : sparklesEmission;
		
		sparklesPs.emissionRate = sparklesEmission;
	}
	

	
	public void hide(){
		
		for(int i = 0; i < psList.Count ; i++ ){
			psList[i].Stop();
		}
		
		if(effect6.gameObject.activeSelf)
			effect6.Stop();
		
		if(effect9.gameObject.activeSelf)
			effect9.Stop();
	}
}
