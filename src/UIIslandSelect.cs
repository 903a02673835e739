/*
 * Drives a vertically scrolling island picker. Each chapter of the chosen world becomes an island
 * object placed along a fixed track of twelve slots, and position, scale and colour are blended
 * between slots, so islands shrink and fade toward the top and grow toward the bottom. Touch drags
 * move all islands together through updateAllIsland. A release starts a frame-by-frame fling in
 * Update, after which focusIsland eases the nearest or tapped island onto slot MAIN_INDEX and
 * records it in currentIsland. Tapping the centred island runs focusIslandAnimation and opens
 * stage select, and currentPage tracks which layer is open so onClickBack knows what to close.
 * islandList is filled only in downloadCallback, so touch and focus code relies on Show having run
 * and the banner download having called back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIIslandSelect : MainUI
{
	#region Struct
	/// <summary>
	/// One slot on the vertical track: where an island sits there, how large it is and what tint it
	/// takes. An island between two slots blends the two entries.
	/// </summary>
	private struct IslandPosData
	{
		public Vector3 position;
		public Vector3 scale;
		public Color color;

		public IslandPosData(Vector3 position, Vector3 scale, Color color)
		{
			this.position = position;
			this.scale = scale;
			this.color = color;
		}
	}
	#endregion

	#region Constant
	/// <summary>
	/// Slot index of the centred, selectable position (y = -43). Its gap to the next slot,
	/// islandDistance[7] = 526, is the unit that turns drag distance into slot steps.
	/// </summary>
	const int MAIN_INDEX = 7;
	/// <summary>
	/// Fling tuning, applied once per frame in Update. moveDis shrinks by 0.85 each frame and stops
	/// once its magnitude is 1 or less. While the list is past an end it shrinks a further 0.8, so
	/// 0.68 in all. OVER_DEC_TIME is also the snap duration after a fling and the delay before the
	/// un-focus animation.
	/// </summary>
	const float DEC_SPEED = 0.85f;
	const float MIN_SPEED = 1f;
	const float OVER_DEC_SPEED = 0.8f;
	const float OVER_DEC_TIME = 0.1f;

	/// <summary>
	/// Snap duration for a tapped island (0.25 s), and the enlarged pose that focusIslandAnimation
	/// moves the chosen island to.
	/// </summary>
	const float FOCUS_ISLAND_TIME = 0.25f;
	const float FOCUS_ISLAND_POS_X = -149f;
	const float FOCUS_ISLAND_POS_Y = 98.9f;
	const float FOCUS_ISLAND_SCALE = 1.2f;
	#endregion

	#region Public Variable
	public GameObject content = null;
	public UIIsland tempIsland = null;
	public Transform islandParent = null;
	public tk2dButton button = null;
	public SpriteRenderer nightBg = null;
	public ParticleSystem godGlow = null;

	public GameObject normalButton = null;
	public GameObject hardButton = null;
	public Animation modeButton = null;
	#endregion

	#region Private Variable
	Vector2 lastTouchPos = Vector2.zero; // check scroll distance
	/// <summary>
	/// Duration read by focusIsland. Callers set it just before starting that coroutine:
	/// OVER_DEC_TIME after a fling settles, FOCUS_ISLAND_TIME after a tap.
	/// </summary>
	float focusAnimTime = 0;

	MainUIController mainUIController = null;
	List<IslandPosData> islandPosData = null;
	/// <summary>
	/// One UIIsland per chapter, in chapter order. Each higher index sits one slot higher (a
	/// smaller slot index) than the one before, and even indices are mirrored to negative x.
	/// </summary>
	public List<UIIsland> islandList = null;
	/// <summary>
	/// Vertical gap from slot k to slot k+1 (slot k's y minus slot k+1's y). There are 11 entries:
	/// 5, 5, 5, 4, 34.2, 84.7, 195.1, 526, 431, 500, 500.
	/// </summary>
	List<float> islandDistance = null;
	public MainUIController.MainUIPage currentPage; // only use show island page, set none when change page

	List<ChapterStaticInfo> chaptersInfo = null;
	/// <summary>
	/// Lets downloadCallback retry a failed banner download once per setup call.
	/// </summary>
	bool bannerRetried;

	bool checkUpdate = false; // when touch end check update

	/* touch */
	bool touching = false;
	/// <summary>
	/// Scaled drag accumulated since the last touch-down. The island and mode buttons treat
	/// anything outside ±5 as a drag and ignore the tap.
	/// </summary>
	float totalMoveDis = 0f;

	/* island */
	int islandCount = 0;
	/// <summary>
	/// List index that setup wants at the centre slot. downloadCallback lays out every other island
	/// relative to it.
	/// </summary>
	int lastIsland = 0;

	/// <summary>
	/// Per-frame fling speed in track units, fed to updateAllIsland by Update while it decays.
	/// </summary>
	float moveDis = 0f;
	/// <summary>
	/// While true, Update starts the settle-to-centre snap as soon as moveDis reaches zero.
	/// </summary>
	bool moving = false;

	/* Mode */
	bool isHard = false;

	/*switch page*/
	public int currentIsland;

	/// <summary>
	/// Pose the focused island had before focusIslandAnimation moved it, so nonFocusIslandAnimation
	/// can put it back.
	/// </summary>
	Vector3 currentFromPos;
	float currentFromScale;
	Color currentFromColor;
	#endregion

	#region MonoBehaviour
	/// <summary>
	/// Builds the slot table and gap list once, then wires the drag button to the main UI camera.
	/// Chapters are loaded by Show, not here.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		titleString = StringDefine.TITLE_ISLAND1;

		islandPosData = new List<IslandPosData>();
		// Slots run top to bottom. Slots 0 to 4 have zero alpha near y = 290, slot 5 fades in,
		// slot 7 is the centre, and slots 8 onward are larger, tinted and lower.
		islandPosData.Add(new IslandPosData(new Vector3(0f, 290f, 0f), new Vector3(0f, 0f, 1f), new Color(1f, 1f, 1f, 0f)));
		islandPosData.Add(new IslandPosData(new Vector3(0f, 285f, 0f), new Vector3(0f, 0f, 1f), new Color(1f, 1f, 1f, 0f)));
		islandPosData.Add(new IslandPosData(new Vector3(0f, 280f, 0f), new Vector3(0f, 0f, 1f), new Color(1f, 1f, 1f, 0f)));
		islandPosData.Add(new IslandPosData(new Vector3(0f, 275f, 0f), new Vector3(0f, 0f, 1f), new Color(1f, 1f, 1f, 0f))); 
		islandPosData.Add(new IslandPosData(new Vector3(1f, 271f, 0f), new Vector3(0.1f, 0.1f, 1f), new Color(1f, 1f, 1f, 0f)));
		islandPosData.Add(new IslandPosData(new Vector3(9.5f, 236.8f, 0f), new Vector3(0.22f, 0.22f, 1f), new Color(1f, 1f, 1f, 1f)));
		islandPosData.Add(new IslandPosData(new Vector3(18.5f, 152.1f, 0f), new Vector3(0.6f, 0.6f, 1f), new Color(1f, 1f, 1f, 1f)));
		islandPosData.Add(new IslandPosData(new Vector3(51f, -43f, 0f), new Vector3(1.3f, 1.3f, 1f), new Color(1f, 1f, 1f, 1f)));
		islandPosData.Add(new IslandPosData(new Vector3(110f, -569f, 0f), new Vector3(2.1f, 2.1f, 1f), new Color(0.49f, 0.66f, 0.58f, 1f)));
		islandPosData.Add(new IslandPosData(new Vector3(130f, -1000f, 0f), new Vector3(2.5f, 2.5f, 1f), new Color(0.49f, 0.66f, 0.58f, 1f)));
		islandPosData.Add(new IslandPosData(new Vector3(150f, -1500f, 0f), new Vector3(2.5f, 2.5f, 1f), new Color(0.49f, 0.66f, 0.58f, 1f)));
		islandPosData.Add(new IslandPosData(new Vector3(180f, -2000f, 0f), new Vector3(2.5f, 2.5f, 1f), new Color(0.49f, 0.66f, 0.58f, 1f)));

		islandDistance = new List<float>();
		// Count - 1 gaps for Count slots. Every islandDistance[index-1] lookup below depends on
		// this pairing.
		for(int i = 0; i < islandPosData.Count - 1; i++)
		{
			islandDistance.Add(islandPosData[i].position.y - islandPosData[i+1].position.y);
		}

		mainUIController = UIController.getInstance() as MainUIController;

		button.viewCamera = mainUIController.mCamera;

		// Sorting order -1 in the UI layer draws the glow below UI renderers at order 0 or higher.
		godGlow.GetComponent<Renderer>().sortingOrder = -1;
		godGlow.GetComponent<Renderer>().sortingLayerName = "UI";
	}

	/// <summary>
	/// Overrides the base Start with an empty body, so the base class start logic does not run for
	/// this page.
	/// </summary>
	protected override void Start()
	{
		// do nothing
	}

	public override void Show()
	{
		base.Show();

		mainUIController.clickedMenuButton = MainUIController.MainUIPage.NONE;

		// Hard mode sets the night background instantly and shows normalButton. Normal mode shows
		// hardButton instead.
		if(mainUIController.isHardMode)
		{
			
			AudioController.PlayBGMEffect("Sounds/SFX Master/ogg/UI/General/stage_night_background_loop");
			showNightBg(false);
			normalButton.SetActive(true);
			hardButton.SetActive(false);
		}
		else
		{	
			normalButton.SetActive(false);
			hardButton.SetActive(true);
			AudioController.PlayBGMEffect("Sounds/SFX Master/ogg/UI/General/stage_sea_background_loop");
		}

		// Loads chapters and starts the banner download. The islands are built only when that
		// download calls back.
		setup();

		resetTouch();
		button.gameObject.SetActive(true);

		mainUIController.playTutorial();

		AudioController.PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick Main UI Music");

		modeButton.Play("showModeButton");

		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);

		currentPage = MainUIController.MainUIPage.SELECTISLAND;
	}

	/// <summary>
	/// Only stops audio and deactivates content. islandList and its objects are kept, and the next
	/// downloadCallback reuses them.
	/// </summary>
	public override void Hide()
	{
		AudioController.StopBGM2();
		AudioController.StopBGMEffect();

		content.SetActive(false);
	}

	/// <summary>
	/// With no navigator menu pending, back closes one layer: confirm popup, friend select, stage
	/// select, or the page itself. With a menu pending, the open layers are torn down without
	/// animation and the chosen page is shown.
	/// </summary>
	public override void onClickBack()
	{
		if(mainUIController.clickedMenuButton == MainUIController.MainUIPage.NONE)
		{
			// back

			if(currentPage == MainUIController.MainUIPage.SELECTISLAND)
			{
				mainUIController.PageShow(MainUIController.MainUIPage.MAIN, true);
				modeButton.Play("hideModeButton");
			}
			else if(currentPage == MainUIController.MainUIPage.SELECTSTAGE)
			{
				hideStageSelect();
			}
			else if(currentPage == MainUIController.MainUIPage.FRIENDSELECT)
			{
				hideFriendSelect();
			}
			else if(currentPage == MainUIController.MainUIPage.FRIENDSELECTCONFIRM)
			{
				// Passing true returns currentPage to FRIENDSELECT, and then the friend list
				// itself is closed.
				hideConfirmPopup(true);
				hideFriendSelect();
			}
		}
		else
		{
			// navigator menu

			if(currentPage == MainUIController.MainUIPage.SELECTSTAGE)
			{
				hideStageSelect(true);
			}
			else if(currentPage == MainUIController.MainUIPage.FRIENDSELECT)
			{
				hideFriendSelect(true);
			}
			else if(currentPage == MainUIController.MainUIPage.SELECTISLAND)
			{
				modeButton.Play("hideModeButton");
			}
			else if(currentPage == MainUIController.MainUIPage.FRIENDSELECTCONFIRM)
			{
				hideConfirmPopup(true);
				hideFriendSelect(true);
			}

			mainUIController.PageShow(mainUIController.clickedMenuButton, true);
			// Cleared afterwards so the next back press takes the plain back path.
			mainUIController.clickedMenuButton = MainUIController.MainUIPage.NONE;
		}
	}

	/// <summary>
	/// Switches to night. The night background fades to full alpha over 1 s, or is set at once. The
	/// glow is hidden and each island takes its night look.
	/// </summary>
	public void showNightBg(bool withAnim = true)
	{
		if(withAnim)
		{
			float nightBgAnimTime = 1f;

			// A legacy clip built at runtime. r, g and b stay at 1 while alpha runs from its
			// current value to 1, so a fade started mid-way carries on from where it is.
			AnimationCurve curve = new AnimationCurve();
			AnimationCurve curveAlpha = new AnimationCurve();

			curve.AddKey(0f, 1f);
			curve.AddKey(nightBgAnimTime, 1f);

			curveAlpha.AddKey(0f, nightBg.color.a);
			curveAlpha.AddKey(nightBgAnimTime, 1f);

			AnimationClip clip = new AnimationClip();
			clip.legacy = true;
			clip.SetCurve("", typeof(SpriteRenderer), "m_Color.r", curve);
			clip.SetCurve("", typeof(SpriteRenderer), "m_Color.g", curve);
			clip.SetCurve("", typeof(SpriteRenderer), "m_Color.b", curve);
			clip.SetCurve("", typeof(SpriteRenderer), "m_Color.a", curveAlpha);

			nightBg.GetComponent<Animation>().AddClip(clip, "anim");
			nightBg.GetComponent<Animation>().Play("anim");
		}
		else
		{
			nightBg.color = new Color(1f, 1f, 1f, 1f);
		}

		godGlow.gameObject.SetActive(false);

		foreach(UIIsland island in islandList)
		{
			island.showNight(true, withAnim);
		}
	}

	/// <summary>
	/// Reverse of showNightBg: alpha runs to 0, the glow comes back and the islands leave their
	/// night look.
	/// </summary>
	public void hideNightBg(bool withAnim = true)
	{
		if(withAnim)
		{
			float nightBgAnimTime = 1f;

			AnimationCurve curve = new AnimationCurve();
			AnimationCurve curveAlpha = new AnimationCurve();

			curve.AddKey(0f, 1f);
			curve.AddKey(nightBgAnimTime, 1f);

			curveAlpha.AddKey(0f, nightBg.color.a);
			curveAlpha.AddKey(nightBgAnimTime, 0f);

			AnimationClip clip = new AnimationClip();
			clip.legacy = true;
			clip.SetCurve("", typeof(SpriteRenderer), "m_Color.r", curve);
			clip.SetCurve("", typeof(SpriteRenderer), "m_Color.g", curve);
			clip.SetCurve("", typeof(SpriteRenderer), "m_Color.b", curve);
			clip.SetCurve("", typeof(SpriteRenderer), "m_Color.a", curveAlpha);

			nightBg.GetComponent<Animation>().AddClip(clip, "anim");
			nightBg.GetComponent<Animation>().Play("anim");
		}
		else
		{
			nightBg.color = new Color(1f, 1f, 1f, 0f);
		}

		godGlow.gameObject.SetActive(true);

		foreach(UIIsland island in islandList)
		{
			island.showNight(false, withAnim);
		}
	}
	#endregion

	#region Update
	void Update()
	{
		// When aaaa is true and bbbb is non-zero, the islands scroll by bbbb once as if dragged,
		// and both fields are cleared.
		if(aaaa && bbbb != 0)
		{
			touching = false;
			moving = true;
			updateAllIsland(bbbb);

			aaaa = false;
			bbbb = 0;
		}
		
		if(!touching && checkUpdate)
		{
			// Example: a release with moveDis 20 moves by 20, 17, 14.45 and so on for about 19
			// frames before falling to 1. Past an end the factor is 0.68, and it stops in about 8
			// frames.
			if(moveDis > MIN_SPEED || moveDis < -MIN_SPEED)
			{
				updateAllIsland(moveDis);
				moveDis *= DEC_SPEED;

				// islandList[0] is the lowest island. If even it is above the centre, or the
				// highest island is below the centre, the list is past an end and brakes harder.
				if(islandList[0].transform.localPosition.y > islandPosData[MAIN_INDEX].position.y)
				{
					moveDis *= OVER_DEC_SPEED;
				}
				else if(islandList[islandList.Count-1].transform.localPosition.y < islandPosData[MAIN_INDEX].position.y)
				{
					moveDis *= OVER_DEC_SPEED;
				}
			}
			else
			{
				moveDis = 0f;
			}
			// Once the fling has died out, the island nearest the centre is eased onto it over
			// OVER_DEC_TIME. Clearing checkUpdate keeps Update from doing this again.
			if(moving && moveDis == 0f)
			{
				moving = false;
				
				// StopCoroutine with a name stops only runs started by name, and every focusIsland
				// run here is started that way.
				StopCoroutine("focusIsland");
				focusAnimTime = OVER_DEC_TIME;
				StartCoroutine("focusIsland", findClosestIsland());

				checkUpdate = false;
			}
		}
	}
	#endregion

	#region Smooth Position
	/// <summary>
	/// Picks the list index to centre. It returns 0 if every island is above the centre slot and
	/// the last index if every island is below it. Otherwise it returns the island whose y is
	/// nearest the centre's y, and the later index wins a tie. An empty list also gives 0.
	/// </summary>
	int findClosestIsland()
	{
		bool isOver = true;
		bool isLower = true;
		foreach(UIIsland island in islandList)
		{
			if(isOver)
			{
				isOver = island.transform.localPosition.y > islandPosData[MAIN_INDEX].position.y;
			}

			if(isLower)
			{
				isLower = island.transform.localPosition.y < islandPosData[MAIN_INDEX].position.y;
			}
		}

		if(isOver)
		{
			return 0;
		}

		if(isLower)
		{
			return islandList.Count-1;
		}

		int minIndex = -1;
		float distance = 100000000f; // Max distance
		float targetVal = islandPosData[MAIN_INDEX].position.y;
		for(int i = 0; i < islandList.Count; i++)
		{
			float d = 0f;
			float val = islandList[i].transform.localPosition.y;
			d = targetVal - val;

			if(d < 0)
			{
				d *= -1;
			}

			if(d <= distance)
			{
				minIndex = i;
				distance = d;
			}
		}
		return minIndex;
	}
	
	/// <summary>
	/// Coroutine that eases island i linearly in y onto the centre slot over focusAnimTime. Each
	/// frame it lays every other island out one slot per list step from island i. At the end it
	/// snaps all islands exactly onto slots and sets currentIsland to i.
	/// </summary>
	IEnumerator focusIsland(int i)
	{
		int fromIndex = getRangeIndex(islandList[i].transform.localPosition.y);
		float fromScale = getDistanceScale(i, fromIndex);

		int toIndex = MAIN_INDEX;
		float toScale = 0f;

		bool down = islandPosData[MAIN_INDEX].position.y < islandList[i].transform.localPosition.y;

		float scale = 0f;
		if(down)
		{
			// Gives the move in slot units, negative for downward. Example: an island at y = 54.55
			// has range 7 and fraction 0.5, so scale = 7 - 7 + 0 - 0.5 = -0.5 and d = -0.5 * 526 =
			// -263.
			scale = fromIndex - toIndex + toScale - fromScale;
		}
		else
		{
			scale = fromIndex - toIndex - 1 + (1f - fromScale + toScale);
		}

		// Starting in range 1 or 11, a parking range, adds two slot units to the move handed to
		// the wrap pass.
		if(fromIndex == 1 || fromIndex == islandPosData.Count-1)
		{
			scale += 2f;
		}

		float d = scale * islandDistance[MAIN_INDEX];

		float fromY = islandList[i].transform.localPosition.y;
		float toY = islandPosData[MAIN_INDEX].position.y;
		float time = 0;
		// The frame that reaches focusAnimTime breaks out before moving anything. The exact
		// placement after the loop covers that frame.
		while(time < focusAnimTime)
		{
			time += Time.deltaTime;

			if(time >= focusAnimTime)
			{
				break;
			}

			float _y = (toY - fromY)*time/focusAnimTime + fromY;

			int __fromIndex = getRangeIndex(islandList[i].transform.localPosition.y);
			int __toIndex = getRangeIndex(_y);
			float __toScale = getDistanceScale_y(_y, __toIndex);

			// Range index and fraction of _y reproduce exactly that y in setIslandPos, because
			// fraction * islandDistance[index-1] + slot y equals _y. fouse is set only for island
			// i, so it follows _y even through a parking range, while the others can still be
			// snapped to a parking slot.
			setIslandPos(i, __fromIndex, __toIndex, __toScale, true);

			for(int x = i+1; x < islandList.Count; x++)
			{
				int _fromIndex = getRangeIndex(islandList[x].transform.localPosition.y);
				int _toIndex = __toIndex - (x - i);

				setIslandPos(x, _fromIndex, _toIndex, __toScale);
			}

			for(int x = i-1; x >= 0; x--)
			{
				int _fromIndex = getRangeIndex(islandList[x].transform.localPosition.y);
				int _toIndex = __toIndex - (x - i);

				setIslandPos(x, _fromIndex, _toIndex, __toScale);
			}

			// The wrap pass gets the whole move's direction on every frame, so parked islands are
			// pulled in as room opens.
			updateAllIsland(scale*islandDistance[MAIN_INDEX], scale);

			yield return 0;
		}

		// Final placement: island i lands exactly on the centre slot (fraction 0), and every other
		// island lands exactly on a slot, one per list step.
		setIslandPos(i, fromIndex, MAIN_INDEX, 0f, true);
		for(int x = i+1; x < islandList.Count; x++)
		{
			int _fromIndex = getRangeIndex(islandList[x].transform.localPosition.y);
			int _toIndex = toIndex - (x - i);

			setIslandPos(x, _fromIndex, _toIndex, 0f);
		}

		for(int x = i-1; x >= 0; x--)
		{
			int _fromIndex = getRangeIndex(islandList[x].transform.localPosition.y);
			int _toIndex = toIndex - (x - i);

			setIslandPos(x, _fromIndex, _toIndex, 0f);
		}
		updateAllIsland(d, scale);

		// Set only when the coroutine runs to the end. A run stopped by a new touch leaves
		// currentIsland to findClosestIsland.
		currentIsland = i;
	}
	#endregion

	#region Island
	/// <summary>
	/// Drops chapters whose stage list is empty, so no island is made for them. Removal happens
	/// after the scan because a List cannot change while foreach walks it.
	/// </summary>
	void removeNoStageIsland()
	{
		List<ChapterStaticInfo> removeList = new List<ChapterStaticInfo>();

		foreach(ChapterStaticInfo chapterStatic in chaptersInfo)
		{
			// ตรงนี้มันคือไม่มีด่าน(ด่าน 0 ด่าน) เพราะมันยังเป็น chapter อยู่
			if(ServerConnection.GetInstance().GetChapterStages(chapterStatic.id).stage.Count == 0)
			{
				removeList.Add(chapterStatic);
			}
		}

		foreach(ChapterStaticInfo chapterStatic in removeList)
		{
			chaptersInfo.Remove(chapterStatic);
		}

		removeList.Clear();
	}

	/// <summary>
	/// Chooses the world, drops stageless chapters, decides which island starts centred, and starts
	/// the banner download.
	/// </summary>
	void setup()
	{
		bannerRetried = false;
		// The world picked on the chapter selection page is used only while the controller's
		// currentPage is CHAPTER_SELECTION. Otherwise the story world is used.
		chaptersInfo = ServerConnection.GetInstance().GetWorld(mainUIController.currentPage == MainUIController.MainUIPage.CHAPTER_SELECTION ? mainUIController.selectedWorldId : (int)World.WorldID.STORY_MODE).chapters;

		// Temporary fix to force tutorial island 0
		if(GlobalData.GetInstance().playerProfile.passTutorial == 0)
		{
			// While passTutorial is 0, the tutorial world's chapters replace the world picked
			// above.
			chaptersInfo = ServerConnection.GetInstance().GetWorld((int)World.WorldID.TUTORIAL_MODE).chapters;
		}

		removeNoStageIsland();

		islandCount = chaptersInfo.Count;
		lastIsland = islandCount - 1; // the world's last island, unless the one chosen before is of this world

		// The remembered selection is matched against chapter id in normal mode and hardId in hard
		// mode. If it is -1 or not found in this world, the last chapter stays centred.
		if(!mainUIController.isHardMode && mainUIController.selectedIslandId1 != -1)
		{
			// เปิดมาให้เล่นเกาะล่าสุด หรือเล่นจบบอส
			for(int j = 0 ; j < chaptersInfo.Count ; j++)
			{
				if(chaptersInfo[j].id == mainUIController.selectedIslandId1)
				{
					lastIsland = j;
					break;
				}
			}
		}
		else if(mainUIController.isHardMode && mainUIController.selectedIslandId2 != -1)
		{
			// เปิดมาให้เล่นเกาะล่าสุด หรือเล่นจบบอส
			for(int j = 0 ; j < chaptersInfo.Count ; j++)
			{
				if(chaptersInfo[j].hardId == mainUIController.selectedIslandId2)
				{
					lastIsland = j;
					break;
				}
			}
		}
		else
		{
			lastIsland = islandCount - 1;
		}
		// downloadCallback lays islands out around lastIsland, and scrolling measures from
		// currentIsland, so the two must start equal.
		currentIsland = lastIsland;

		downloadAsset();
	}
	
	/// <summary>
	/// Requests banners for each distinct chapterNo. The loading indicator is shown only when
	/// DownloadBanner returns true, and downloadCallback hides it.
	/// </summary>
	void downloadAsset()
	{
		// 必要な島の画像のみダウンロードＯＮ
		List<int> chapterIds = new List<int>();
		foreach(ChapterStaticInfo chapter in chaptersInfo)
		{
			if(!chapterIds.Contains(chapter.chapterNo))
			{
				chapterIds.Add(chapter.chapterNo);
			}
		}

		if(ServerConnection.GetInstance().DownloadBanner(chapterIds, new AssetBundleController.AssetBundleCallback(downloadCallback)))
		{
			uIController.showLoading();
		}
	}

	void downloadCallback(bool isSuccess)
	{
		// A first failure retries once. After that, the islands are built whether or not the
		// download succeeded.
		if(!isSuccess && !bannerRetried)
		{
			bannerRetried = true;
			downloadAsset();
			return;
		}

		uIController.hideLoading();

		if(islandList == null)
		{
			islandList = new List<UIIsland>();
		}
		// The template is active while it is cloned, so each clone starts active. It is hidden
		// again afterwards so only the clones show.
		tempIsland.gameObject.SetActive(true);
		for(int i = islandList.Count ; i < islandCount ; i++)
		{
			UIIsland temp = GameObject.Instantiate(tempIsland);
			temp.transform.SetParent(islandParent);
			// New clones go to the front of the list. Entries beyond islandCount, left over from a
			// world with more chapters, are destroyed from the end.
			islandList.Insert(0, temp);
		}
		for(int i = islandList.Count - 1 ; i >= islandCount ; i--)
		{
			// islands of a world shown before that has more chapters
			Destroy(islandList[i].gameObject);
			islandList.RemoveAt(i);
		}
		tempIsland.gameObject.SetActive(false);

		content.SetActive(true);
		// setup island
		for(int i = 1; i <= islandCount ; i++)
		{
			islandList[i-1].gameObject.SetActive(true);
			islandList[i-1].setup(i, chaptersInfo[i-1], ServerConnection.GetInstance().GetChapterStages(chaptersInfo[i-1].hardId));
			
			if(mainUIController.isHardMode)
			{
				islandList[i-1].showNight(true, false);
			}
			else
			{
				islandList[i-1].showNight(false, false);
			}

			// List index k gets slot MAIN_INDEX + lastIsland - k, clamped to 0..11. Example: with
			// lastIsland 2 and 5 chapters, k = 0..4 go to slots 9, 8, 7, 6, 5, so chapter 2 is
			// centred and later chapters sit higher.
			int index = MAIN_INDEX + lastIsland + 1 - i;
			if(index >= islandPosData.Count - 1)
			{
				index = islandPosData.Count - 1;
			}
			else if(index <= 0)
			{
				index = 0;
			}

			// Even list indices are mirrored to negative x, the same rule updateIsland applies, so
			// the islands alternate sides.
			if((i-1)%2 == 0)
			{
				islandList[i-1].transform.localPosition = new Vector3(-islandPosData[index].position.x, islandPosData[index].position.y, islandPosData[index].position.z);
			}
			else
			{
				islandList[i-1].transform.localPosition = islandPosData[index].position;
			}

			updateIsland(i-1); // update scale and color
		}
	}
	#endregion

	#region Update Position
	/// <summary>
	/// Moves all islands by drag distance d in track units, and returns at once when d is zero. d
	/// is turned into slot steps using the centre gap and applied to currentIsland. Every other
	/// island goes as many slots away as its list distance, with the same fraction, so the spacing
	/// never drifts. Example: with currentIsland centred (range 8, fraction 1.0), d = 263 gives 0.5
	/// steps, so toScale is 1.5, toIndex is 7, the fraction is 0.5 and y = 0.5 * 195.1 - 43 =
	/// 54.55.
	/// </summary>
	void updateAllIsland(float d)
	{
		if(d == 0)
		{
			return;
		}

		float distanceScale = d / islandDistance[MAIN_INDEX];

		// ui จะสวยงาม (可愛い）ที่สุดตอนมองผ่านกล้อง
		// แต่สุดท้าย ui จะวางตำแหน่งที่ y = 0 เป็นหลัก
		// เรามาขยับ ui ให้ถูกตำแหน่งกันเถอะ!
		// currentIsland ใช้ index เป็นหลัก
		// i ใน islandList เริ่มเงียบๆๆ 0

		// Current island
		int fromIndex = getRangeIndex(islandList[currentIsland].transform.localPosition.y);
		float fromScale = getDistanceScale(currentIsland, fromIndex);

		float toScale = fromScale + distanceScale;

		// The (int) cast truncates toward zero. For a total of -0.3, toIndex stays fromIndex and
		// the negative fraction places the island below that slot, using that slot's upper gap.
		int toIndex = fromIndex - (int)toScale;
		

		toScale -= (int)toScale;

		setIslandPos(currentIsland, fromIndex, toIndex, toScale);

		// Each higher list index goes one more slot up (toIndex minus the list distance), and each
		// lower index one more slot down.
		for(int i = currentIsland+1; i < islandList.Count; i++)
		{
			int _fromIndex = getRangeIndex(islandList[i].transform.localPosition.y);
			int _toIndex = toIndex - (i - currentIsland);
			setIslandPos(i, _fromIndex, _toIndex, toScale);
		}

		for(int i = currentIsland-1; i >= 0; i--)
		{
			int _fromIndex = getRangeIndex(islandList[i].transform.localPosition.y);
			int _toIndex = toIndex - (i - currentIsland);
			setIslandPos(i, _fromIndex, _toIndex, toScale);
		}

		// สุดท้าย check ด้วยว่า ร้อง เกินหรือไม่
		updateAllIsland(d, distanceScale);
	}

	/// <summary>
	/// Wrap pass after a move. For d &gt; 0 it looks for islands parked in the bottom range (11);
	/// otherwise it looks in the top range (1). It pulls the parked island next to the visible ones
	/// back to one slot from its neighbour once the gap has opened enough. Each pass handles one
	/// island, and up to 10 passes run while something keeps moving.
	/// </summary>
	void updateAllIsland(float d, float distanceScale)
	{
		if(d > 0)
		{
			// เช็ค lowest island ว่า limit หรือไป

			bool foundOver = true;
			float deadZone = 0f;
			while(foundOver && deadZone < 10)
			{
				deadZone++;
				foundOver = false;
				for(int i = islandList.Count-1; i >= 0; i--)
				{
					int toIndex = getRangeIndex(islandList[i].transform.localPosition.y);

					// Special case, set island 1 to last
					if(toIndex == islandPosData.Count - 1)
					{
						// When even the highest island is parked at the bottom, it is moved up to
						// slot 10 and then shifted by this move's steps.
						if(i == islandList.Count - 1)
						{
							// Last Island out of limit, move to position bottom
							islandList[i].transform.localPosition = islandPosData[toIndex - 1].position;
							updateIsland(i, toIndex - 1, distanceScale);
							foundOver = true;
						}
						else
						{
							float dis = islandList[(i+1)].transform.localPosition.y - islandList[i].transform.localPosition.y;

							// islandDistance[9] is 500. Once the island above is more than 500
							// higher, this island is placed one slot below it at the same fraction
							// of its gap.
							if(dis > islandDistance[toIndex - 2])
							{
								int bottomFromIndex = getRangeIndex(islandList[i+1].transform.localPosition.y);
								float bottomToScale = getDistanceScale(i+1, bottomFromIndex);
								int bottomToIndex = bottomFromIndex + 1;
								float y = bottomToScale*islandDistance[bottomToIndex - 1] + islandPosData[bottomToIndex].position.y;

								islandList[i].transform.localPosition = new Vector3(islandList[i].transform.localPosition.x, y, islandList[i].transform.localPosition.z);
								updateIsland(i);

								foundOver = true;
							}
						}

						// Setting i to -1 ends the scan after the first parked island is found.
						i = -1;
					}
				}
			}
		}
		else
		{
			// เช็ค highest island ว่า limit หรือไป

			bool foundOver = true;
			float deadZone = 0f;
			while(foundOver && deadZone < 10)
			{
				deadZone++;
				foundOver = false;
				for(int i = 0; i < islandList.Count; i++)
				{
					int toIndex = getRangeIndex(islandList[i].transform.localPosition.y);

					// Special case, set island 1 to last
					if(toIndex == 1)
					{
						// When even the lowest island is parked at the top, it moves to slot 2
						// plus the whole-slot part of this non-positive move, placed with fouse
						// set.
						if(i == 0)
						{
							// Last Island out of limit, move to position bottom
							islandList[i].transform.localPosition = islandPosData[toIndex + 1].position;
							setIslandPos(i, toIndex, toIndex + 1 + (int)distanceScale, 0f, true);
							foundOver = true;
						}
						else
						{
							// Gap to the island below, minus the first two slot gaps (10). Because
							// islandDistance[2] is 5, the island is released once the gap exceeds
							// 15 and is placed one slot above its lower neighbour.
							float dis = islandList[i].transform.localPosition.y - islandList[(i-1)].transform.localPosition.y - islandDistance[0] - islandDistance[1];

							if(dis > islandDistance[toIndex + 1])
							{
								int bottomFromIndex = getRangeIndex(islandList[i-1].transform.localPosition.y);
								float bottomToScale = getDistanceScale(i-1, bottomFromIndex);
								int bottomToIndex = bottomFromIndex - 1;
								float y = bottomToScale*islandDistance[bottomToIndex - 1] + islandPosData[bottomToIndex].position.y;

								islandList[i].transform.localPosition = new Vector3(islandList[i].transform.localPosition.x, y, islandList[i].transform.localPosition.z);
								updateIsland(i);

								foundOver = true;
							}
						}
						// Setting i to Count ends the scan after the first parked island is found.
						i = islandList.Count;
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves island i by distanceScale slot steps from its current range. It splits the move into
	/// whole slots and a fraction the same way updateAllIsland(d) does.
	/// </summary>
	void updateIsland(int i, int fromIndex, float distanceScale)
	{
		float resultScale = getDistanceScale(i, fromIndex);
		resultScale += distanceScale;
		int toIndex = fromIndex - (int)resultScale;
		resultScale -= (int)resultScale;

		setIslandPos(i, fromIndex, toIndex, resultScale);
	}

	/// <summary>
	/// Places island i a fraction toScale of the way up from slot toIndex toward slot toIndex - 1,
	/// then recomputes its x, scale and colour. Without fouse, an island already in range 1 or 11,
	/// or sent to a toIndex of 0 or less or of 11 or more, is snapped to the top or bottom parking
	/// slot instead. With fouse, toIndex must lie in 1..11 because it indexes both tables.
	/// </summary>
	void setIslandPos(int i, int fromIndex, int toIndex, float toScale, bool fouse = false)
	{
		if(fromIndex <= 1 && !fouse)
		{
			islandList[i].transform.localPosition = islandPosData[0].position;
		}
		else if(fromIndex > islandPosData.Count - 2 && !fouse)
		{
			islandList[i].transform.localPosition = islandPosData[islandPosData.Count-1].position;
		}
		else
		{
			if(toIndex <= 0 && !fouse)
			{
				islandList[i].transform.localPosition = islandPosData[0].position;
			}
			else if(toIndex >= islandPosData.Count-1 && !fouse)
			{
				islandList[i].transform.localPosition = islandPosData[islandPosData.Count-1].position;
			}
			else
			{
				islandList[i].transform.localPosition = new Vector3(islandList[i].transform.localPosition.x, toScale*islandDistance[toIndex-1] + islandPosData[toIndex].position.y, islandList[i].transform.localPosition.z);
			}
		}

		updateIsland(i);
	}

	/// <summary>
	/// Derives x, colour and scale from the island's current y alone; the side is chosen by even or
	/// odd list index. Callers that change y call this afterwards.
	/// </summary>
	void updateIsland(int i)
	{
		int index = getRangeIndex(islandList[i].transform.localPosition.y);

		islandList[i].transform.localPosition = getPosition(islandList[i].transform.localPosition, index, i%2 == 0);
		islandList[i].setColor(getColor(islandList[i].transform.localPosition, index));
		islandList[i].transform.localScale = getScale(islandList[i].transform.localPosition, index);
	}

	/// <summary>
	/// Returns the first slot from 1 onward that y is strictly above, so range k means y lies in
	/// (slot k, slot k-1]. It never returns 0, and anything at or below slot 10's y gives 11.
	/// Example: y = -43, the centre itself, gives 8; y = 0 gives 7.
	/// </summary>
	int getRangeIndex(float y)
	{
		for(int i = 1; i < islandPosData.Count; i++)
		{
			if(y > islandPosData[i].position.y)
			{
				return i;
			}
		}
		return islandPosData.Count - 1;
	}

	/// <summary>
	/// Fraction of the way island i has climbed from slot index toward slot index - 1: 0 at the
	/// slot, 1 at the slot above. Example: the centred island at y = -43 with range 8 gives (-43 +
	/// 569) / 526 = 1.0.
	/// </summary>
	float getDistanceScale(int i, int index)
	{
		if(index == 0)
		{
			return 0f; // error
		}

		float y = islandList[i].transform.localPosition.y; // current
		float resultScale = (y - islandPosData[index].position.y)/islandDistance[index-1];
		
		return resultScale;
	}

	/// <summary>
	/// Same fraction for a given y instead of an island's current one. focusIsland uses it for each
	/// frame's target.
	/// </summary>
	float getDistanceScale_y(float y, int index)
	{
		if(index == 0)
		{
			return 0f; // error
		}

		// y
		float resultScale = (y - islandPosData[index].position.y)/islandDistance[index-1];
		
		return resultScale;
	}

	/// <summary>
	/// Blends x linearly between slot index (t = 0) and slot index - 1 (t = 1), where t is how far
	/// y has climbed between them. Ranges 1 and 11 use the parking slots' x. Example: y = 54.55 in
	/// range 7 gives t = 0.5 and x = 18.5 + 32.5 * 0.5 = 34.75, or -34.75 on the left.
	/// </summary>
	Vector3 getPosition(Vector3 position, int index, bool isLeft)
	{
		Vector3 resultPos;

		if(index <= 1)
		{
			resultPos = new Vector3(islandPosData[0].position.x, position.y, position.z);
		}
		else if(index > islandPosData.Count - 2)
		{
			resultPos = new Vector3(islandPosData[islandPosData.Count-1].position.x, position.y, position.z);
		}
		else
		{
			float min = islandPosData[index-1].position.x;
			float max = islandPosData[index].position.x;

			float dis = max - islandPosData[index-1].position.x;

			float resultX = min + dis*(1f - (position.y - islandPosData[index].position.y)/(islandPosData[index-1].position.y - islandPosData[index].position.y));

			resultPos = new Vector3(resultX, position.y, position.z);
		}

		if(isLeft)
		{
			return new Vector3(-resultPos.x, resultPos.y, resultPos.z);
		}

		return resultPos;
	}

	/// <summary>
	/// Same blend for scale. Range 1 uses slot 1's scale of 0, and range 11 uses slot 10's scale,
	/// not slot 11's. Example: y = 54.55 gives 0.6 + 0.7 * 0.5 = 0.95.
	/// </summary>
	Vector3 getScale(Vector3 position, int index)
	{
		if(index <= 1)
		{
			return islandPosData[1].scale;
		}
		else if(index <= islandPosData.Count - 2)
		{
			float min = islandPosData[index-1].scale.x;
			float max = islandPosData[index].scale.x;

			float dis = max - islandPosData[index-1].scale.x;

			float resultScale = min + dis*(1f - (position.y - islandPosData[index].position.y)/(islandPosData[index-1].position.y - islandPosData[index].position.y));

			return new Vector3(resultScale, resultScale, 1f);
		}

		return islandPosData[islandPosData.Count-2].scale;
	}

	/// <summary>
	/// Same blend on all four colour channels, so islands fade in between slots 4 and 5 and take
	/// slot 8's tint below the centre. Ranges 1 and 11 use the colours of slots 1 and 10.
	/// </summary>
	Color getColor(Vector3 position, int index)
	{
		if(index <= 1)
		{
			return islandPosData[1].color;
		}
		else if(index <= islandPosData.Count - 2)
		{
			float alpha = 1f*(1f - (position.y - islandPosData[index].position.y)/(islandPosData[index-1].position.y - islandPosData[index].position.y));

			float r = islandPosData[index-1].color.r + (islandPosData[index].color.r - islandPosData[index-1].color.r)*alpha;
			float g = islandPosData[index-1].color.g + (islandPosData[index].color.g - islandPosData[index-1].color.g)*alpha;
			float b = islandPosData[index-1].color.b + (islandPosData[index].color.b - islandPosData[index-1].color.b)*alpha;
			float a = islandPosData[index-1].color.a + (islandPosData[index].color.a - islandPosData[index-1].color.a)*alpha;

			return new Color(r, g, b, a);
		}

		return islandPosData[islandPosData.Count-2].color;
	}

	#endregion

	#region Touch
	/// <summary>
	/// Handler for the full-screen drag button, active only on the island page. A single touch
	/// starts tracking on touch-down. Each later event turns vertical finger movement into track
	/// units and either drags live or, on release, hands the last step to Update as fling speed.
	/// More than one touch cancels the drag.
	/// </summary>
	void onTouchButton(tk2dButton sender)
	{
		if(currentPage != MainUIController.MainUIPage.SELECTISLAND)
		{
			return ;
		}

		if(Common.GetTouchCount() == 1)
		{
			if(!touching && Common.IsTouchDown(-1))
			{
				totalMoveDis = 0;
				touching = true;
				lastTouchPos = Common.GetTouchPosition(0); // index 0 เพราะเรามั่นใจว่าต้องเป็น 0 เท่านั้น เราเลย fix ไว้เลย Common ยัด index อะไรมาให้ก็ไม่ใช่ 0
				// Stops any running snap and anchors the drag on the island now nearest the
				// centre.
				StopCoroutine("focusIsland");
				currentIsland = findClosestIsland();
			}
			else
			{
				Vector2 mousePos = Common.GetTouchPosition(0); // index 0 เพราะเรามั่นใจว่าต้องเป็น 0 เท่านั้น เราเลย fix ไว้เลย Common ยัด index อะไรมาให้ก็ไม่ใช่ 0

				float dis = mousePos.y - lastTouchPos.y;
				// Example: on a screen 1280 pixels tall, a 10-pixel move becomes 640 / 1280 * 10 *
				// 2 = 10 units.
				dis = 640f/Screen.height*dis*2;	// 2 is offset

				totalMoveDis += dis;

				if(sender.touchEvent == tk2dButton.TouchEvent.UP)
				{
					resetTouch();
					
					// A release after more than 5 units of total travel becomes a fling using the
					// last frame's step. A smaller release starts nothing.
					if(totalMoveDis < -5 || totalMoveDis > 5f)
					{
						moveDis = dis;
						checkUpdate = true;

						totalMoveDis = 0;
					}
				}
				else
				{
					updateAllIsland(dis);
				}
				
				lastTouchPos = mousePos;
			}
		}
		else
		{
			// resetTouch sets moving and zeroes moveDis, so with checkUpdate set, the next Update
			// snaps the nearest island to the centre.
			sender.SetDisableOne();
			resetTouch();
			checkUpdate = true;
		}
	}

	/// <summary>
	/// moving is set true so the next settle in Update runs the snap even when no fling speed
	/// remains.
	/// </summary>
	void resetTouch()
	{
		touching = false;
		moveDis = 0;
		moving = true;
	}
	#endregion

	#region Button
	/// <summary>
	/// Tap on an island. It is ignored unless the island page is active, no fade is running and the
	/// last touch stayed within ±5 units. Tapping the centred island opens it; tapping any other
	/// island scrolls it to the centre instead.
	/// </summary>
	public void onClickButton(int chapterId, int hardChapterId, int islandIndex)
	{
		if(currentPage != MainUIController.MainUIPage.SELECTISLAND || mainUIController.fading
			|| totalMoveDis < -5f || totalMoveDis > 5f)
		{
			return ;
		}

		if(currentIsland == islandIndex)
		{
			// In hard mode the island opens only when the chapterId chapter is marked clear.
			if(mainUIController.isHardMode && ServerConnection.GetInstance().GetChapterStages(chapterId).clear != true)
			{
				return ;
			}

			AudioController.Play("Sounds/SFX Master/ogg/UI/General/stage_island_select");

			mainUIController.selectedIslandId1 = chapterId;
			mainUIController.selectedIslandId2 = hardChapterId;

			// focus
			Transform island = islandList[islandIndex].transform;
			modeButton.Play("hideModeButton");
			StartCoroutine("focusIslandAnimation", islandIndex);

			mainUIController.playTutorial();
		}
		else
		{
			// Cancels any drag or fling, so Update does not start a competing snap.
			touching = false;
			checkUpdate = false;

			StopCoroutine("focusIsland");
			focusAnimTime = FOCUS_ISLAND_TIME;
			StartCoroutine("focusIsland", islandIndex);
		}
	}

	/// <summary>
	/// Uses the same gating as onClickButton. The centred island opens its search popup, and any
	/// other island is scrolled to the centre first.
	/// </summary>
	public void onClickSearchButton(ChapterStaticInfo info, UIIsland uIIsland, int islandIndex, int hardRating)
	{
		if(currentPage != MainUIController.MainUIPage.SELECTISLAND || mainUIController.fading
			|| totalMoveDis < -5f || totalMoveDis > 5f)
		{
			return;
		}

		if(currentIsland == islandIndex)
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/stage_island_search_button");

			mainUIController.showIslandSearchPopup(info, uIIsland, hardRating);
		}
		else
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/stage_island_select");
			touching = false;
			checkUpdate = false;

			StopCoroutine("focusIsland");
			focusAnimTime = FOCUS_ISLAND_TIME;
			StartCoroutine("focusIsland", islandIndex);
		}
	}
	#endregion


	#region Island animation
	/// <summary>
	/// Opens island i. Setting currentPage to NONE makes input be ignored, and every other island
	/// is hidden. This island eases over 0.2 s to the fixed focus pose in full white, its old pose
	/// is saved for the reverse animation, and then stage select opens.
	/// </summary>
	IEnumerator focusIslandAnimation(int i)
	{
		// animation focus island
		currentPage = MainUIController.MainUIPage.NONE;
		currentIsland = i;

		mainUIController.hideTitle();

		islandList[i].islandNameBg.GetComponent<Animation>().Play("IslandNameFocus");

		for(int j = 0; j < islandList.Count; j++)
		{
			if(j != i)
			{
				islandList[j].gameObject.SetActive(false);
			}
		}

		UIIsland island = islandList[i];
		Vector3 fromPos = island.transform.localPosition;
		Vector3 toPos = new Vector3(FOCUS_ISLAND_POS_X, FOCUS_ISLAND_POS_Y, 0f);
		
		currentFromPos = fromPos;

		float fromScale = island.transform.localScale.x;
		float toScale = FOCUS_ISLAND_SCALE;

		currentFromScale = fromScale;

		Color fromColor = island.island.image.color;
		Color toColor = new Color(1f, 1f, 1f, 1f);
		
		currentFromColor = fromColor;

		float time = 0;
		// time advances after the yield, so the first frame draws s = 0. The loop can end short of
		// s = 1, and the exact assignment below covers that.
		while(time < 0.2f)
		{
			float s = time/0.2f;

			Vector3 _pos = new Vector3((toPos.x - fromPos.x)*s + fromPos.x, (toPos.y - fromPos.y)*s + fromPos.y, 0f);
			float _scale = (toScale - fromScale)*s + fromScale;
			Color _color = new Color((toColor.r - fromColor.r)*s + fromColor.r, (toColor.g - fromColor.g)*s + fromColor.g,
				(toColor.b - fromColor.b)*s + fromColor.b, (toColor.a - fromColor.a)*s + fromColor.a);

			island.transform.localPosition = _pos;
			island.transform.localScale = new Vector3(_scale, _scale, 1f);
			island.island.image.color = _color;

			yield return 0;

			time += Time.deltaTime;
			
		}

		island.transform.localPosition = toPos;
		island.transform.localScale = new Vector3(toScale, toScale, 1f);
		island.island.image.color = toColor;
		
		yield return 0;
		
		showStageSelect();

		if(!mainUIController.isTutorial)
		{
			// Outside the tutorial, the chosen chapter becomes the controller's current chapter,
			// after stage select has been shown.
			mainUIController.currentChapterInfo = chaptersInfo[i];
		}
	}

	/// <summary>
	/// Reverse of focusIslandAnimation for currentIsland. It waits OVER_DEC_TIME while stage select
	/// plays its hide animation, then eases the island back to the saved pose over 0.2 s. It then
	/// shows every island again and restores currentPage before hiding stage select.
	/// </summary>
	IEnumerator nonFocusIslandAnimation()
	{
		currentPage = MainUIController.MainUIPage.NONE;
		
		mainUIController.hideTitle();
		mainUIController.uIStageSelect.hideAnim();

		yield return new WaitForSeconds(OVER_DEC_TIME);

		islandList[currentIsland].islandNameBg.GetComponent<Animation>().Play("IslandNameNonFocus");

		UIIsland island = islandList[currentIsland];
		Vector3 fromPos = new Vector3(FOCUS_ISLAND_POS_X, FOCUS_ISLAND_POS_Y, 0f);
		Vector3 toPos = currentFromPos;

		float fromScale = FOCUS_ISLAND_SCALE;
		float toScale = currentFromScale;

		Color fromColor = new Color(1f, 1f, 1f, 1f);
		Color toColor = currentFromColor;
		
		float time = 0f;
		while(time < 0.2f)
		{
			float s = time/0.2f;

			Vector3 _pos = new Vector3((toPos.x - fromPos.x)*s + fromPos.x, (toPos.y - fromPos.y)*s + fromPos.y, 0f);
			float _scale = (toScale - fromScale)*s + fromScale;
			Color _color = new Color((toColor.r - fromColor.r)*s + fromColor.r, (toColor.g - fromColor.g)*s + fromColor.g,
				(toColor.b - fromColor.b)*s + fromColor.b, (toColor.a - fromColor.a)*s + fromColor.a);

			island.transform.localPosition = _pos;
			island.transform.localScale = new Vector3(_scale, _scale, 1f);
			island.island.image.color = _color;

			yield return 0;

			time += Time.deltaTime;
		}

		island.transform.localPosition = toPos;
		island.transform.localScale = new Vector3(toScale, toScale, 1f);
		island.island.image.color = toColor;
		
		for(int j = 0; j < islandList.Count; j++)
		{
			islandList[j].gameObject.SetActive(true);
		}
		currentPage = MainUIController.MainUIPage.SELECTISLAND;

		mainUIController.uIStageSelect.Hide();
		mainUIController.uIStageSelect.gameObject.SetActive(false);

		resetTouch();
		mainUIController.showTitle(StringDefine.TITLE_ISLAND1);
	}
	#endregion

	#region Stage select
	/// <summary>
	/// Disables the drag button and the centred island's island component, then shows stage select.
	/// </summary>
	public void showStageSelect()
	{
		button.gameObject.SetActive(false);

		currentPage = MainUIController.MainUIPage.SELECTSTAGE;
		islandList[currentIsland].island.enabled = false;

		// show Stage
		mainUIController.uIStageSelect.gameObject.SetActive(true);
		mainUIController.uIStageSelect.Show();
	}

	/// <summary>
	/// From a menu jump, stage select is hidden at once. From back, the drag button and mode button
	/// return and nonFocusIslandAnimation plays.
	/// </summary>
	public void hideStageSelect(bool clickedMenu = false)
	{
		islandList[currentIsland].island.enabled = true;
		
		if(clickedMenu)
		{
			mainUIController.uIStageSelect.Hide();
			mainUIController.uIStageSelect.gameObject.SetActive(false);
		}
		else
		{	
			button.gameObject.SetActive(true);
			
			StartCoroutine("nonFocusIslandAnimation");

			modeButton.Play("showModeButton");
		}
	}
	#endregion

	#region Friend select

	/// <summary>
	/// currentPage becomes FRIENDSELECTCONFIRM, so back closes the popup first.
	/// </summary>
	public void showConfrimPopup(int stageId, FriendData friendData = null, Team team = null)
	{
		currentPage = MainUIController.MainUIPage.FRIENDSELECTCONFIRM;
		mainUIController.ShowFriendSelectConfirm(stageId, friendData, team);
	}

	/// <summary>
	/// true returns to FRIENDSELECT and false to SELECTSTAGE; either way the controller hides the
	/// popup.
	/// </summary>
	public void hideConfirmPopup(bool isConfirm)
	{
		if(isConfirm)
		{
			currentPage = MainUIController.MainUIPage.FRIENDSELECT;
		}
		else
		{
			currentPage = MainUIController.MainUIPage.SELECTSTAGE;
		}
		mainUIController.HideFriendSelectConfirm();
	}

	/// <summary>
	/// Also resets the controller's selectedWorldId to the story world. The stage-select button and
	/// the focused island stay hidden while the friend list is open.
	/// </summary>
	public void showFriendSelect()
	{
		mainUIController.selectedWorldId = (int)World.WorldID.STORY_MODE;
		mainUIController.uIFriendSelect.gameObject.SetActive(true);

		mainUIController.uIStageSelect.button.gameObject.SetActive(false);

		mainUIController.uIIslandSelect.currentPage = MainUIController.MainUIPage.FRIENDSELECT;
		mainUIController.uIIslandSelect.islandList[mainUIController.uIIslandSelect.currentIsland].gameObject.SetActive(false);

		mainUIController.uIFriendSelect.gameObject.SetActive(true);
		mainUIController.uIFriendSelect.Show(false, mainUIController.isHardMode);
	}

	/// <summary>
	/// With clickedMenu, both pages are hidden and deactivated at once. Otherwise the stage-select
	/// button and focused island come back and stage select runs selectFriendBack. The popup list
	/// is cleared in both cases.
	/// </summary>
	void hideFriendSelect(bool clickedMenu = false)
	{
		if(clickedMenu)
		{
			mainUIController.uIStageSelect.Hide();
			mainUIController.uIFriendSelect.Hide();
			
			mainUIController.uIStageSelect.gameObject.SetActive(false);
			mainUIController.uIFriendSelect.gameObject.SetActive(false);
		}
		else
		{
			mainUIController.uIStageSelect.button.gameObject.SetActive(true);

			mainUIController.uIIslandSelect.islandList[mainUIController.uIIslandSelect.currentIsland].gameObject.SetActive(true);
			mainUIController.uIStageSelect.StartCoroutine("selectFriendBack");
			
			mainUIController.uIFriendSelect.Hide();
			
			mainUIController.uIFriendSelect.gameObject.SetActive(false);
		}

		mainUIController.RemovePopupList();
	}

	#endregion

	#region Mode

	/// <summary>
	/// Toggles hard mode unless a fade or drag is in progress. The flag flips first, then the
	/// matching coroutine plays the visual switch.
	/// </summary>
	public void switchMode()
	{
		if(mainUIController.fading
			|| totalMoveDis < -5f || totalMoveDis > 5f)
		{
			return ;
		}
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

		if(!mainUIController.isHardMode)
		{
			mainUIController.isHardMode = true;
			StartCoroutine(_SwitchHard());
		}
		else
		{
			mainUIController.isHardMode = false;
			StartCoroutine(_SwitchNormal());
		}
	}

	public IEnumerator _SwitchNormal()
	{
		
		AudioController.PlayBGMEffect("Sounds/SFX Master/ogg/UI/General/stage_sea_background_loop");
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back");
		mainUIController.uIIslandSelect.hideNightBg();
		modeButton.Play("hideModeButton");
		// Waits for the hide clip's length plus 0.05 s before swapping the buttons and showing the
		// mode button again.
		yield return new WaitForSeconds(modeButton.GetClip("hideModeButton").length + 0.05f);
		modeButton.Play("showModeButton");
		normalButton.SetActive(false);
		hardButton.SetActive(true);
	}

	/// <summary>
	/// Night counterpart of _SwitchNormal: it plays the night loop, fades in the night background
	/// and swaps hardButton for normalButton.
	/// </summary>
	public IEnumerator _SwitchHard()
	{
		AudioController.PlayBGMEffect("Sounds/SFX Master/ogg/UI/General/stage_night_background_loop");
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back");
		mainUIController.uIIslandSelect.showNightBg();
		modeButton.Play("hideModeButton");
		yield return new WaitForSeconds(modeButton.GetClip("hideModeButton").length + 0.05f);
		modeButton.Play("showModeButton");
		normalButton.SetActive(true);
		hardButton.SetActive(false);
		yield return 0;
	}

	#endregion

	#region Temp
	public bool aaaa;
	public float bbbb;
	#endregion
}
