/*
 * Shows one loot card that starts on a face-down panel and later flips or bursts to reveal the
 * item icon. Setup picks the panel for the loot type and builds the icon. Play starts the reveal
 * and returns how many seconds the caller should wait. ForceDone jumps straight to the revealed
 * state, but only for a card whose Play was never called. tween1 and tween2 hold the running
 * tweens so ForceDone can stop them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBattleResult_LootSlot : iMono 
{
	// === SERIALIZED FIELDS === //
	public RectTransform slotIconContainer_RT;
	public Image emptyPanel;
	public Image heroPanel;
	public Image equipPanel;
	public Image extraPanel;
	public GameObject extraEffect01_Prefab;
	public GameObject extraEffect02_Prefab;
	public GameObject extraEffect03_Prefab;

	// === PRIVATE FIELDS === //
	private SlotIcon slotIcon;
	private GameObject frontObject;
	private Tween tween1, tween2;
	private bool isPlaying = false;

	// === ACCESSORS === //
	public UIBattleResult_Data.Loot loot { get; private set; }

	// === PUBLIC METHODS === //

	public void Setup(UIBattleResult_Data.Loot loot)
	{
		this.loot = loot;

		// All four panels are hidden first so that only the one chosen below is visible.
		emptyPanel.gameObject.SetActive(false);
		heroPanel.gameObject.SetActive(false);
		equipPanel.gameObject.SetActive(false);
		extraPanel.gameObject.SetActive(false);

		switch(loot.type)
		{
			case UIBattleResult_Data.Loot.Type.HERO:
				heroPanel.sprite = UIResource.GetRankBgSprite(loot.heroData.rarity);
				slotIcon = SlotIcon.Load(slotIconContainer_RT);
				slotIcon.Setup(new SlotIconData(loot.heroData, false).SetHeroLayoutType(SlotIcon.HeroLayoutType.FULL_INFO_2));
				frontObject = heroPanel.gameObject;
				break;

			case UIBattleResult_Data.Loot.Type.EQUIP:
				equipPanel.sprite = UIResource.GetEQRankBgSprite(loot.equipmentData.rarity);
				slotIcon = SlotIcon.Load(slotIconContainer_RT);
				slotIcon.Setup(new SlotIconData(loot.equipmentData, false));
				frontObject = equipPanel.gameObject;
				break;

			case UIBattleResult_Data.Loot.Type.EXTRA:
				// The sprite index is kept within 1 to 3: a rating of 5 uses sprite 3 and a rating
				// of 0 uses sprite 1.
				extraPanel.sprite = UIResource.GetExtraRewardSprite(Mathf.Clamp(loot.rating, 1, 3));
				slotIcon = SlotIcon.Load(slotIconContainer_RT);
				slotIcon.Setup(new SlotIconData(loot.rewardData).SetHeroLayoutType(SlotIcon.HeroLayoutType.FULL_INFO_2).SetItemLayoutType(SlotIcon.ItemLayoutType.DISPLAY_QUANTITY));
				frontObject = extraPanel.gameObject;
				break;

			case UIBattleResult_Data.Loot.Type.EMPTY:
				frontObject = emptyPanel.gameObject;
				break;
		}

		if(frontObject != null)
		{
			frontObject.SetActive(true);
		}

		if(slotIcon != null)
		{
			// The icon stays hidden behind the front panel until Play or ForceDone reveals it.
			slotIcon.SetActive(false);
		}
	}

	private void OnDestroy() 
	{
		if(slotIcon != null)
		{
			// The icon comes from SlotIcon.Load in Setup, so it is unloaded when the card is
			// destroyed.
			slotIcon.Unload();
		}
	}

	public float Play()
	{
		isPlaying = true;

		if(frontObject == null || slotIcon == null)
			return 0f;

		// Hero and equipment cards flip: the x scale shrinks from 1 to 0 over 0.075s, then a
		// second 0.075s tween swaps the panel for the icon and grows the x scale back from 0 to 1.
		// The 0.3s returned is longer than the 0.15s of tweening.
		if(loot.type != UIBattleResult_Data.Loot.Type.EXTRA)
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/Gacha/character_coin_flip");

			tween1 = Tween.Add(gameObject, 0.075f, (offset) => 
			{
				transform.localScale = new Vector3(1f - offset, 1f, 1f);
			}, () => 
			{
				tween2 = Tween.Add(gameObject, 0.075f, () => 
				{
					frontObject.SetActive(false);
					slotIcon.SetActive(true);
				}, (offset) => 
				{
					transform.localScale = new Vector3(offset, 1f, 1f);
				}, EaseType.linear);
			}, EaseType.linear);

			return 0.3f;
		}
		else
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/bouns_reward");

			tween1 = Tween.Add(gameObject, 0.1f, () => 
			{
				// The effect is picked from the raw rating, not the clamped one: a rating of 1 or
				// less uses effect 1, 2 uses effect 2, and 3 or more uses effect 3.
				var effectPrefab = extraEffect01_Prefab;
				if(loot.rating >= 2)
				{
					effectPrefab = extraEffect02_Prefab;
				}
				if(loot.rating >= 3)
				{
					effectPrefab = extraEffect03_Prefab;
				}

				var extraEffect = Instantiate(effectPrefab);
				extraEffect.transform.SetParent(transform);
				extraEffect.transform.localPosition = Vector3.zero;
				extraEffect.transform.localScale = Vector3.one;
			}, null,() => 
			{
				frontObject.SetActive(false);
				slotIcon.SetActive(true);
			}, EaseType.linear);

			return 0.4f;
		}
	}

	public void ForceDone()
	{
		// A card whose Play already ran is left to finish its own tweens; only cards that never
		// started are jumped to the end.
		if(isPlaying)
			return;

		if(frontObject == null || slotIcon == null)
			return;

		if(tween1 != null)
		{
			tween1.Stop();
		}

		if(tween2 != null)
		{
			tween2.Stop();
		}

		transform.localScale = new Vector3(1f, 1f, 1f);
		frontObject.SetActive(false);
		slotIcon.SetActive(true);

		if(loot.type != UIBattleResult_Data.Loot.Type.EXTRA)
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/Gacha/character_coin_flip", 0f, true);
		}
		else
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/bouns_reward", 0f, true);

			var effectPrefab = extraEffect01_Prefab;
			if(loot.rating >= 2)
			{
				effectPrefab = extraEffect02_Prefab;
			}
			if(loot.rating >= 3)
			{
				effectPrefab = extraEffect03_Prefab;
			}

			var extraEffect = Instantiate(effectPrefab);
			extraEffect.transform.SetParent(transform);
			extraEffect.transform.localPosition = Vector3.zero;
			extraEffect.transform.localScale = Vector3.one;
		}
	}
}
