/*
 * Switches an attack effect to one of five elements by activating that element's object and
 * deactivating the other four. GetObject maps an element to the same objects without changing
 * their state. An element outside the five cases makes SetElement do nothing and GetObject return
 * null.
 */
using UnityEngine;

public class AttackEffectElement : MonoBehaviour {
	public GameObject Water;
	public GameObject Fire;
	public GameObject Wood;
	public GameObject Light;
	public GameObject Dark;

	public void SetElement(Nature.Element element){
		switch (element) {
			case Nature.Element.WATER:
				Water.SetActive(true);
				Fire.SetActive(false);
				Wood.SetActive(false);
				Light.SetActive(false);
				Dark.SetActive(false);
				break;
			case Nature.Element.FIRE:
				Water.SetActive(false);
				Fire.SetActive(true);
				Wood.SetActive(false);
				Light.SetActive(false);
				Dark.SetActive(false);
				break;
			case Nature.Element.WOOD:
				Water.SetActive(false);
				Fire.SetActive(false);
				Wood.SetActive(true);
				Light.SetActive(false);
				Dark.SetActive(false);
				break;
			case Nature.Element.LIGHT:
				Water.SetActive(false);
				Fire.SetActive(false);
				Wood.SetActive(false);
				Light.SetActive(true);
				Dark.SetActive(false);
				break;
			case Nature.Element.DARK:
				Water.SetActive(false);
				Fire.SetActive(false);
				Wood.SetActive(false);
				Light.SetActive(false);
				Dark.SetActive(true);
				break;
			// An unknown element changes nothing, so whichever effect was active before stays
			// visible.
			default:
				break;
			}
	}

	public GameObject GetObject(Nature.Element element){
		switch (element) {
			case Nature.Element.WATER:	
				return Water;
			case Nature.Element.FIRE:
				return Fire;
			case Nature.Element.WOOD:
				return Wood;
			case Nature.Element.LIGHT:
				return Light;
			case Nature.Element.DARK:
				return Dark;
			// Callers must handle null for any element outside the five listed.
			default:
				return null;
		}	
	}
}
