/*
 * A popup that shows one piece of equipment: its icon, rank, stats and passive skill, plus a
 * favourite toggle. setup must run before Show, because updateDetail reads the data it stores, and
 * onClickFav also needs the list slot it stores. Which buttons appear depends on the current main
 * page. The inventory page gets favourite and cancel. The gallery gets OK plus previous/next
 * buttons, which swap in the same equipment's data at a neighbouring level and redraw. Every other
 * page gets OK alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEquipFav : UIPopup
{
	private EquipmentsServerData equipmentsServerData;

	private MainUIController mainUIController;
	public EQSlot eqSlot;
	public tk2dTextMesh favButtonLabel;
	public Text nameLabel;
	public Image passiveIcon; 
	public Text hpLabel, atkLabel, defLabel, rcvLabel, passiveNameLabel, passiveDesLabel;
	public GameObject favButton, okButton, cancelButton;
	/// <summary>
	/// The slot in the scroll list that was tapped, which is different from the public eqSlot drawn
	/// inside the popup; favourite changes are mirrored onto both.
	/// </summary>
	EQSlot _eqSlot;
	public RectTransform bg;
	public GameObject passiveIconBg;
	private int currentDisplayLevel;
	public Button preButton, nextButton;

	protected override void Awake()
	{
		base.Awake(); 
		// The `as` cast leaves this null if the controller is not a MainUIController, and every
		// later mainUIController access would then fail.
		this.mainUIController = this.uIController as MainUIController;
	}

	public override void Show()
	{
		updateDetail();
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_select");  
	}

	public override void Hide()
	{
	}

	public override void onClickBack()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_back_button");
		this.mainUIController.HideEquipFav();
	}

	public void setup(EQSlot _eqSlot, EquipmentsServerData eqData)
	{
		this._eqSlot = _eqSlot;
		equipmentsServerData = eqData;
	}

	public void onClickFav()
	{
		// Only the local flag is flipped here. The tapped list slot, the scroll view (keyed by bag
		// ID) and the popup's own slot and label are then brought into line with it.
		equipmentsServerData.isFavourite = !equipmentsServerData.isFavourite;
		_eqSlot.FavIcon.sprite = UIResource.GetInstance().favSprite;
		_eqSlot.FavIcon.SetNativeSize();
		_eqSlot.FavIcon.gameObject.SetActive(equipmentsServerData.isFavourite);
		this.mainUIController.uIEQScrollView.favouriteChange((int)equipmentsServerData.equipBagID, equipmentsServerData.isFavourite);

		if (equipmentsServerData.isFavourite)
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");  
			eqSlot.FavIcon.gameObject.SetActive(true);
			favButtonLabel.text = StringDefine.REMOVE_FAV;
		}
		else
		{ 
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");  
			eqSlot.FavIcon.gameObject.SetActive(false);
			favButtonLabel.text = StringDefine.ADD_TO_FAV;
		} 
	}

	public void onClickNext()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");  
		// Fetches the same equipmentID one level higher and replaces the shown data, so later
		// favourite or level steps act on the fetched record.
		equipmentsServerData = ServerConnection.GetInstance().GetEquipByID((int)equipmentsServerData.equipmentID,equipmentsServerData.level+1);
		updateDetail();
	}
	
	public void onClickPre()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");   
		equipmentsServerData = ServerConnection.GetInstance().GetEquipByID((int)equipmentsServerData.equipmentID,equipmentsServerData.level-1);
		updateDetail();
	}
	
	public void updateDetail()
	{
		eqSlot.bg.sprite = UIResource.GetEQRankBgSprite((int)equipmentsServerData.rarity);
		eqSlot.eqIcon.sprite = UIResource.GetEquipIconSprite((int)equipmentsServerData.equipNo);
		eqSlot.eqIcon.SetNativeSize();
		eqSlot.setRankLabel(equipmentsServerData);

		if(equipmentsServerData.isFavourite)
		{
			eqSlot.FavIcon.gameObject.SetActive(true);
			favButtonLabel.text = StringDefine.REMOVE_FAV;
		}
		else
		{ 
			eqSlot.FavIcon.gameObject.SetActive(false);
			favButtonLabel.text = StringDefine.ADD_TO_FAV;
		}
		nameLabel.text = equipmentsServerData.name;
 
		if(equipmentsServerData.skill != null)
		{
			SkillServerData skillData = equipmentsServerData.skill as SkillServerData; 
			passiveIconBg.SetActive(true);
			passiveIcon.sprite = UIResource.GetPassiveSkillIconSprite((int)skillData.skillID);
			passiveNameLabel.text = skillData.name;
			// The panel grows or shrinks by the change in the description's preferred height, with
			// a floor of 322.4. For example, with a previous height of 24 the panel first resets
			// to 298.4; new text of 72 then gives 72 - 24 + 298.4 = 346.4, while text of 24 gives
			// 298.4, which is raised to 322.4.
			float old_pre_height = passiveDesLabel.preferredHeight;
			if(old_pre_height == 24.0f)
			{
				bg.sizeDelta = new Vector2(bg.sizeDelta.x,298.4f);
			}
			passiveDesLabel.text = skillData.description;
			old_pre_height = passiveDesLabel.preferredHeight -  old_pre_height + bg.sizeDelta.y;
			old_pre_height = old_pre_height < 322.4f ? 322.4f : old_pre_height;
			bg.sizeDelta = new Vector2(bg.sizeDelta.x,old_pre_height); 
		}
		else
		{
			passiveIconBg.SetActive(false); 
			passiveNameLabel.text = string.Empty;
			float old_pre_height = passiveDesLabel.preferredHeight;
			passiveDesLabel.text = StringDefine.NO2;
			old_pre_height = passiveDesLabel.preferredHeight -  old_pre_height + bg.sizeDelta.y;
			old_pre_height = old_pre_height < 322.4f ? 322.4f : old_pre_height;
			bg.sizeDelta = new Vector2(bg.sizeDelta.x,old_pre_height); 
			
		}
 
		
		hpLabel.text = equipmentsServerData.hp + "";
		atkLabel.text = equipmentsServerData.atk + "";
		defLabel.text = equipmentsServerData.def + "";
		rcvLabel.text = equipmentsServerData.rcv + "";

		if( mainUIController.currentPage == MainUIController.MainUIPage.INVENTORYEQ )
		{
			cancelButton.SetActive(true);
			favButton.SetActive(true);
			okButton.SetActive(false);

			preButton.gameObject.SetActive(false);
			nextButton.gameObject.SetActive(false);
		}
		else if( mainUIController.currentPage == MainUIController.MainUIPage.EQUIPGALLERY )
		{
			cancelButton.SetActive(false);
			favButton.SetActive(false); 
			okButton.SetActive(true);

			preButton.gameObject.SetActive(true);
			nextButton.gameObject.SetActive(true);
		}
		else
		{
			cancelButton.SetActive(false);
			favButton.SetActive(false); 
			okButton.SetActive(true);

			preButton.gameObject.SetActive(false);
			nextButton.gameObject.SetActive(false);
		}

		currentDisplayLevel = equipmentsServerData.level;
		// Stepping stops at level 0 and at maxLevel.
		preButton.interactable = currentDisplayLevel == 0 ? false : true;
		nextButton.interactable = currentDisplayLevel == equipmentsServerData.maxLevel ? false : true;

	}
	

}
