/*
 * Shows a popup describing one equipment item after fusion. Show fills the labels and slot from
 * the server data, plays a sound and calls the tutorial hook. onClickBack refreshes the equipment
 * scroll view, asks the main controller to hide the popup and calls the tutorial hook again. Awake
 * caches the main controller that both paths use.
 */
using UnityEngine;

public class UIFuseEQSuccess : UIPopup
{
	public Renderer ps1;
	public Renderer ps2;
	public UnityEngine.UI.Text equipNameLabel;
	public EQSlot eqSlot;
	public UnityEngine.UI.Text hpLabel;
	public UnityEngine.UI.Text atkLabel;
	public UnityEngine.UI.Text defLabel;
	public UnityEngine.UI.Text rcvLabel;
	public UnityEngine.UI.Image passiveIcon;

	private MainUIController mainUIController;

	protected override void Awake()
	{
		base.Awake();
		mainUIController = uIController as MainUIController;
		// ps2 gets order 101 and ps1 gets order 103 on the same TopUI layer, so ps1 always renders
		// on top of ps2.
		ps2.sortingOrder = 101;
		ps2.sortingLayerName = "TopUI";
		ps1.sortingOrder = 103;
		ps1.sortingLayerName = "TopUI";
	}

	public void Show(EquipmentsServerData eqData)
	{
		setup(eqData);
		mainUIController.playTutorial();

		AudioController.Play("Sounds/SFX Master/ogg/UI/General/weapon_upgraded");
	}

	/// <summary>
	/// Hide is overridden as empty, so the base Hide never runs; closing goes through
	/// HideFuseEquipSuccessPopup in onClickBack instead.
	/// </summary>
	public override void Hide()
	{}

	public override void onClickBack()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_ok_button");

		mainUIController.uIEQScrollView.OnScrollValueChanged();
		mainUIController.HideFuseEquipSuccessPopup();
		mainUIController.playTutorial();
	}

	public void setup(EquipmentsServerData eqData)
	{
		equipNameLabel.text = eqData.name;
		hpLabel.text = eqData.hp + "";
		atkLabel.text = eqData.atk + "";
		defLabel.text = eqData.def + "";
		rcvLabel.text = eqData.rcv + "";

		eqSlot.setRankLabel(eqData);
		eqSlot.rankLabel.gameObject.SetActive(true);
		eqSlot.bg.sprite = UIResource.GetEQRankBgSprite((int)eqData.rarity);
		eqSlot.eqIcon.sprite = UIResource.GetEquipIconSprite(eqData.equipNo);
		eqSlot.eqIcon.SetNativeSize();
		// Turning the slot off and back on re-runs its components' OnDisable and OnEnable after
		// the rank, background and icon have been changed.
		eqSlot.gameObject.SetActive(false);
		eqSlot.gameObject.SetActive(true);

		// Only skill IDs above 3000 show a passive icon. A null skill, or an ID of 3000 or less,
		// hides the icon's parent so no earlier sprite stays visible.
		if(eqData.skill != null && (int)eqData.skill.skillID > 3000)
		{
			passiveIcon.transform.parent.gameObject.SetActive(true);
			passiveIcon.sprite = UIResource.GetPassiveSkillIconSprite((int)eqData.skill.skillID);
		}
		else
		{
			passiveIcon.transform.parent.gameObject.SetActive(false);
		}

		mainUIController.uIFuseEQ.updateSlotCountLabel();
	}
}
