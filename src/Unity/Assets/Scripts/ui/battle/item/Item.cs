/*
 * Base class for battle pickups that react to trigger contact. A Monster just kills the item. A
 * Heros first runs the ItemResponse hook, then reports through TempSceneController.ItemReportBuff,
 * then kills the item. A dead item moves to the UI layer, and Update destroys it once no Animation
 * is playing. SetUp caches the scene controller and an Animation, found on the object or else in
 * its children.
 */
using UnityEngine;

public class Item : MonoBehaviour 
{
	[SerializeField]
	protected int mValue = 1;

	[HideInInspector]
	public int value { 
		get { 
			return mValue; 		
		} 
	}

	protected enum ItemState
	{
		STAY,
		BUFFING,
		DIE
	}
	
	private Transform mT;
	protected TempSceneController mBattleScene;
	protected Animation mAnim;
	protected ItemState mItemState = ItemState.STAY;

	protected float defaultScaleTocoinValue = 0.2f;
	protected float scaleTocoinValueMultiplier = 0.15f;

	public void Start()
	{
		SetUp();

		mT = transform;
	}

	public void SetUp()
	{
		mBattleScene = TempSceneController.GetInstance();
		
		mAnim = gameObject.GetComponent<Animation>();
		if(mAnim == null)
		{
			mAnim = transform.GetComponentInChildren<Animation>();
		}
	}

	protected virtual void OnTriggerEnter2D(Collider2D coll)
	{
		// Once DIE is set, later contacts are ignored, so an item reports at most once.
		if(mItemState == ItemState.DIE)
			return;
		
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_bump_wall_v02");
		
		if(coll.gameObject.GetComponent<Monster>() != null)
		{
			if(mAnim) 
			{
			}
			
			mItemState = ItemState.DIE;
			
			gameObject.layer = LayerMask.NameToLayer("UI");
		}
		
		if(coll.gameObject.GetComponent<Heros>() != null)
		{
			ItemResponse();
			mBattleScene.ItemReportBuff(this, coll.gameObject.GetComponent<Heros>());

			mItemState = ItemState.DIE;
			
			gameObject.layer = LayerMask.NameToLayer("UI");
		}
	}

	protected virtual void ItemResponse()
	{
		
	}

	private void Update()
	{
		// With no Animation, a dead item is destroyed on the next Update.
		if(mItemState == ItemState.DIE && (mAnim == null || !mAnim.isPlaying))
		{
			Destroy(gameObject);
		}
	}
}
