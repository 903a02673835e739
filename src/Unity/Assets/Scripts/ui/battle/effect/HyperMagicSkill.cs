/*
 * Draws a beam between two transforms for two seconds, with a sound.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class HyperMagicSkill : MonoBehaviour {
	
	public List<GameObject> hitEffectList;
	
	
	public IEnumerator play(Transform from , Transform to){		
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_hyper_mage_V02");
		
		gameObject.SetActive(true);
		transform.localRotation = Quaternion.Euler(0,0,Common.getAngle(from.position,to.position));
		
		float dis = Vector2.Distance(from.position,to.position);
		
		// The y scale is set to the gap between the two points, so points 3 units apart give scale
		// (1, 3, 1).
		transform.localScale = new Vector3(1, dis, 1);
		
		Vector2 centre=(from.position+to.position)/2;
		
		transform.position=centre;

		// hitEffectList needs at least two entries, one for each end of the beam.
		hitEffectList[0].transform.position = from.position;
		hitEffectList[1].transform.position = to.position;
		
		yield return new WaitForSeconds(2f);
		
		gameObject.SetActive(false);
	}
	
	
}
