/*
 * Shows a hyper-space backdrop. On the first show the effect prefab is loaded and parented here
 * once at z 1; after that, show and hide only set the MixSpaceEffect fields.
 */
using UnityEngine;

public class BattleHyperSpace : MonoBehaviour 
{
	private Transform effect;
	private MixSpaceEffect mixSpaceEffect;

    public void show() 
	{
        if(effect == null)
        {
           effect = GameObject.Instantiate(Resources.Load<Transform>("EffectsFX/Prefabs/BattleFX_combo/fx_hyper_space"));
           mixSpaceEffect = effect.GetChild(0).GetComponent<MixSpaceEffect>();
           effect.SetParent(this.transform);
		   effect.transform.localPosition = new Vector3(0,0,1);
        }

        this.gameObject.SetActive(true);
        mixSpaceEffect.alpha = 0;
        mixSpaceEffect.mStatus = 0;
    }

    public void hide() 
	{
		// hide leaves this object active.
		mixSpaceEffect.mStatus = 1;
    }
}
