/*
 * Confirms starting an island search for one chapter. A free search is sent to the server as soon
 * as Show runs, while a paid one waits for Ok, which first checks hero and equipment capacity.
 * Both paths end in the EXPLORER_START server event, which Awake routes to startExplorerCallback.
 * On success that callback refreshes the search-island screen and closes this popup; on failure it
 * shows the server error.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISearchIslandConfirm : UIPopup
{
	private MainUIController mainUIController;

	private int chapterId;

	private bool isFree;

	public UISearchIslandConfirm()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		this.mainUIController = (this.uIController as MainUIController);
		EventManager.GetInstance().addEventListener(ServerEvent.EXPLORER_START, base.gameObject, "startExplorerCallback", EventManager.Priority.NORMAL);
	}

	public void Show(bool isFree, int chapterId)
	{
		// chapterId is kept because onClickOk sends it to the server later, on the paid path.
		this.chapterId = chapterId;
		this.isFree = isFree;
		if (isFree)
		{
			ServerConnection.GetInstance().StartExplorer(chapterId);
		}
		else
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_error_menu_pop_up", 0f);
		}
	}

	public override void Hide()
	{
	}

	public void onClickBack()
	{
		this.mainUIController.hideIslandSearchConfirm();
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_back_button", 0f);
	}

	public void onClickOk()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_ok_button", 0f);
		PlayerProfile playerProfile = GlobalData.GetInstance().playerProfile;
		// Blocks the search while owned heroes exceed hero slots. For example, 50 slots and 51
		// heroes opens the full popup, while exactly 50 heroes passes on to the equipment check,
		// which works the same way.
		if ((int)playerProfile.heroSlot < ServerConnection.GetInstance().NumberOfHeroes())
		{
			this.mainUIController.showHeroSlotFullPopup();
		}
		else if ((int)playerProfile.equipSlot < ServerConnection.GetInstance().NumberOfEquips())
		{
			this.mainUIController.showEquipSlotFullPopup();
		}
		else
		{
			ServerConnection.GetInstance().StartExplorer(this.chapterId);
		}
	}

	/// <summary>
	/// Runs on the EXPLORER_START reply for either path, so the free and paid starts share this
	/// success and error handling.
	/// </summary>
	public void startExplorerCallback(ServerEvent e)
	{
		if (e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			this.mainUIController.uISearchIsland.updateTimer(true);
			this.mainUIController.uISearchIsland.updateTicketLabel();
			this.mainUIController.hideIslandSearchConfirm();
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/stage_island_search_timer", 0f);
		}
		else
		{
			this.mainUIController.showErrorPopup(e.error, null, null);
		}
	}
}
