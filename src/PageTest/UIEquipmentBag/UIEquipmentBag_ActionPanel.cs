/*
 * Side panel for the selected bag piece. Setup wires the fuse and merge buttons, loads the skill
 * icon, and then calls Refresh with no argument so the description shows instead of details.
 * Refresh with a piece shows its modified HP, ATK, DEF and RCV and its skill, and enables each
 * button by whether that action is available. The handlers open the fuse or merge page with the
 * stored piece's bagID.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEquipmentBag_ActionPanel : iMono
{
	private UIEquipmentData equipmentData;
	
	public Text attrHP_Label;
	public Text attrATK_Label;
	public Text attrDEF_Label;
	public Text attrRCV_Label;
	
	public RectTransform skillContainer;
	private SkillIcon skillIcon;
	
	public UIEquipmentBag_ActionButton fuseButton;
	public UIEquipmentBag_ActionButton mergeButton;
	
	public GameObject mainContent_GO;
	public GameObject description_GO;
	
	private bool isButtonEnable;
	
	public void Setup()
	{
		this.fuseButton.Setup( "EQUIPMENT_ACTION_FUSE", OnClicked_Fuse );
		this.mergeButton.Setup( "EQUIPMENT_ACTION_MERGE", OnClicked_Merge );
		
		this.skillIcon = SkillIcon.Load (this.skillContainer);
		
		this.Refresh ();
	}
	
	public void Refresh( UIEquipmentData equipmentData = null )
	{
		this.equipmentData = equipmentData;
		
		if( equipmentData == null )
		{
			this.mainContent_GO.SetActive( false );
			this.description_GO.SetActive( true );
		}
		else
		{
			this.mainContent_GO.SetActive( true );
			this.description_GO.SetActive( false );
			
			this.attrHP_Label.text = equipmentData.modHp.ToString();
			this.attrATK_Label.text = equipmentData.modAtk.ToString();
			this.attrDEF_Label.text = equipmentData.modDef.ToString();
			this.attrRCV_Label.text = equipmentData.modRcv.ToString();
			
			this.skillIcon.Setup( equipmentData.skillData );
			
			this.fuseButton.SetEnable( GetCanFuse( equipmentData ) );
			// Merge is enabled only when the fuse table has an entry for this equipmentID.
			this.mergeButton.SetEnable( Game.runtimeData.db.equipmentFuseTable.IsExists( x => x.equipmentID == equipmentData.equipmentID ) );
		}
	}
	
	public void OnClicked_Detail()
	{
		
	}
	
	public void OnClicked_Fuse()
	{
		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		
		Game.mainUIController.PageShow (MainUIController.MainUIPage.EQUIPMENT_FUSE, true, equipmentData.bagID );
	}
	
	public void OnClicked_Merge()
	{
		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		
		Game.mainUIController.PageShow (MainUIController.MainUIPage.EQUIPMENT_MERGE, true, equipmentData.bagID );
	}
	
	public void SetEnable( bool isButtonEnable )
	{
		this.isButtonEnable = isButtonEnable;
	}
	
	/// <summary>
	/// Wild cards cannot start a fusion; otherwise the first bag piece that CanFuseWith accepts
	/// enables the button.
	/// </summary>
	private bool GetCanFuse( UIEquipmentData equipmentData )
	{
		if( equipmentData.isWildCard )
		{
			return false;
		}
		
		foreach( UIEquipmentData equipData in Game.runtimeData.db.equipmentBagTable.dataList )
		{
			if( equipmentData.CanFuseWith( equipData ) )
			{
				return true;
			}
		}
		
		return false;
	}
}
