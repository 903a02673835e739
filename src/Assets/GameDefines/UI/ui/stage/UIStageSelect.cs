/*
 * Drives a vertically scrolling stage list in which each UIStage slides through a fixed table of
 * thirteen slots, taking its x, scale and tint by interpolating between the two slots around its
 * y. Touch drags on one button call updateAllStage, which moves the anchor stage (currentStage) by
 * the drag measured in slot units and lays every other stage one slot apart from it. The
 * two-argument overload then pulls stages out of the parked piles at either end. After release,
 * Update applies decaying inertia and then starts focusStage, which animates the nearest stage
 * onto the main slot. Awake must build the slot table and setup must build stageList before any of
 * this runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UIStageSelect : MainUI
{
	/// <summary>
	/// Slot record holding the local position, scale and tint color for one fixed position in the
	/// list.
	/// </summary>
	private struct StagePosData
	{
		public Vector3 position;
		public Vector3 scale;
		public Color color;

		public StagePosData(Vector3 position, Vector3 scale, Color color)
		{
			this.position = position;
			this.scale = scale;
			this.color = color;
		}
	} 

	/// <summary>
	/// Slot that holds the focused stage; with the table in Awake it is the slot at y -57.69 with
	/// scale 1 and a zero-alpha tint.
	/// </summary>
	private const int MAIN_INDEX = 7;

	/// <summary>
	/// Per-frame inertia factor in Update: moveDis is multiplied by it once per frame, or twice
	/// when the list is scrolled past an end.
	/// </summary>
	private const float DEC_SPEED = 0.8f;
	private const float MIN_SPEED = 1f;

	private const float OVER_DEC_SPEED = 0.8f;
	/// <summary>
	/// Duration in seconds of the snap that Update starts through focusStage once inertia ends.
	/// </summary>
	private const float OVER_DEC_TIME = 0.1f;

	/// <summary>
	/// Duration of the snap started when a stage that is not the current one is tapped.
	/// </summary>
	private const float FOCUS_STAGE_TIME = 0.25f;

	/// <summary>
	/// Template that setup clones for each missing stage; it is left inactive.
	/// </summary>
	public UIStage tempStage;


	public Transform stageParent;
	public tk2dButton button;


	MainUIController mainUIController;

	/// <summary>
	/// Thirteen slots ordered from top (highest y) to bottom; setStagePos and getRangeIndex treat
	/// the top range (index 1 or less) and the last index as parking areas.
	/// </summary>
	private List<StagePosData> stagePosData;
	/// <summary>
	/// Stage widgets; a higher list index sits higher on screen, one slot above the previous one,
	/// and the last active entry starts on MAIN_INDEX.
	/// </summary>
	public List<UIStage> stageList;
	/// <summary>
	/// stageDistance[k] is the y gap between slot k and slot k+1, so it has one entry fewer than
	/// stagePosData.
	/// </summary>
	private List<float> stageDistance;
	
	/// <summary>
	/// Set when a fling or a multi-touch ends, so that Update runs inertia and then the snap.
	/// </summary>
	private bool checkUpdate;
	private bool touching;
	/// <summary>
	/// Sum of the y deltas of the current touch; stage taps are ignored while it exceeds 5 in
	/// either direction.
	/// </summary>
	private float totalMoveDis;

	private Vector2 lastTouchPos = Vector2.zero; // 마지막으로 손가락이 닿았던곳

	/// <summary>
	/// Anchor stage that updateAllStage moves; every other stage is laid out relative to it.
	/// </summary>
	private int currentStage;
	private int stageCount;
	private int lastStage;
	private float moveDis; // 움직이기 시작하는 거리
	/// <summary>
	/// Set true by resetTouch; Update clears it when inertia reaches zero and starts the snap, so
	/// the snap runs only once per release.
	/// </summary>
	private bool moving;

	/// <summary>
	/// Set just before focusStage starts, which reads it as its duration.
	/// </summary>
	private float focusAnimTime;

	private bool isClear;

	ChapterStaticInfo chapterStaticInfo;
	ChapterStaticInfo hardChapterStaticInfo;

	public bool aaaa;
	public float bbbb;

	void Awake()
	{
		base.Awake ();

		stagePosData = new List<StagePosData>();
		// Slot y values fall from 319 to -600; scale grows toward MAIN_INDEX and tint alpha falls
		// from 0.5 to 0 there, so stages above the focused slot look smaller and dimmer.
		stagePosData.Add(new StagePosData(new Vector3(677, 319, 0), new Vector3(0.5f, 0.5f, 1f), new Color(0f, 0f, 0.2f, 0.5f)));
		stagePosData.Add(new StagePosData(new Vector3(677, 299, 0), new Vector3(0.5f, 0.5f, 1f), new Color(0f, 0f, 0.2f, 0.5f)));
		stagePosData.Add(new StagePosData(new Vector3(677, 279, 0), new Vector3(0.5f, 0.5f, 1f), new Color(0f, 0f, 0.2f, 0.5f)));
		stagePosData.Add(new StagePosData(new Vector3(527, 259, 0), new Vector3(0.5f, 0.5f, 1f), new Color(0f, 0f, 0.2f, 0.5f)));
		
		stagePosData.Add(new StagePosData(new Vector3(404.4f, 230.2f, 0), new Vector3(0.5f, 0.5f, 1f), new Color(0f, 0f, 0.2f, 0.5f)));
		stagePosData.Add(new StagePosData(new Vector3(350.4f, 166.4f, 0), new Vector3(0.6f, 0.6f, 1f), new Color(0f, 0f, 0.2f, 0.3f)));
		stagePosData.Add(new StagePosData(new Vector3(330, 65.4f, 0), new Vector3(0.75f, 0.75f, 1f), new Color(0f, 0f, 0.2f, 0.2f)));
		stagePosData.Add(new StagePosData(new Vector3(310, -57.69f, 0), new Vector3(1, 1, 1), new Color(0f, 0f, 0f, 0f)));
		
		stagePosData.Add(new StagePosData(new Vector3(329.25f, -203.5f, 0), new Vector3(0.9f, 0.9f, 1f), new Color(0f, 0f, 0f, 0f)));
		stagePosData.Add(new StagePosData(new Vector3(341.8f, -329.2f, 0), new Vector3(0.8f, 0.8f, 1f), new Color(0f, 0f, 0f, 0f)));
		stagePosData.Add(new StagePosData(new Vector3(403.5f, -443, 0), new Vector3(0.8f, 0.8f, 1f), new Color(0f, 0f, 0f, 0f)));
		stagePosData.Add(new StagePosData(new Vector3(461, -553, 0), new Vector3(0.8f, 0.8f, 1f), new Color(0f, 0f, 0f, 0f)));
		stagePosData.Add(new StagePosData(new Vector3(461, -600, 0), new Vector3(0.8f, 0.8f, 1f), new Color(0f, 0f, 0f, 0f)));

		stageDistance = new List<float>();
		// Example: stageDistance[6] = 65.4 - (-57.69) = 123.09 and stageDistance[MAIN_INDEX] =
		// -57.69 - (-203.5) = 145.81, the value used to convert drag distance into slot units.
		for(int i=0; i<stagePosData.Count - 1; i++)
		{
			stageDistance.Add(stagePosData[i].position.y - stagePosData[i + 1].position.y);
		}

		mainUIController = UIController.getInstance() as MainUIController;
		// Assigns the controller's camera as the list button's view camera.
		button.viewCamera = mainUIController.mCamera;
	}

	public override void Show()
	{
		// Loads the normal chapter from selectedIslandId1 and the hard chapter from
		// selectedIslandId2; setup picks one of the two stage lists depending on isHardMode.
		chapterStaticInfo = ServerConnection.GetInstance().GetChapterStages(mainUIController.selectedIslandId1);
		hardChapterStaticInfo = ServerConnection.GetInstance().GetChapterStages(mainUIController.selectedIslandId2);


		mainUIController.uIIslandSelect.currentPage = MainUIController.MainUIPage.NONE;
		// Starts the stage container at x 720; the StageShow animation started by the show
		// coroutine plays on this object.
		stageParent.transform.localPosition = new Vector3(720, 0, 0);
		resetTouch();

		isClear = chapterStaticInfo.clear;
		// 하드 한번도 클리어 한적 없으면

		if(!mainUIController.isHardMode)
		{
			StartCoroutine (_ShowNormal(false));
		}
		else
		{
			if(isClear)
			{
				StartCoroutine (_ShowHard(false));
			}
			else
			{
				// The normal chapter is not cleared, so hard mode is switched off before setup
				// runs and setup reads the normal stage list.
				mainUIController.isHardMode = false;
				mainUIController.uIIslandSelect.hideNightBg(true);

				StartCoroutine (_ShowNormal(false));
			}
		}
		// The coroutine has already run up to its first yield, so its audio and activation come
		// before the layout built here.
		setup ();

		mainUIController.playTutorial();

	}

	public override void Hide()
	{
		
	}

	// the page of its own (the main page's map; from the islands page, the islands page takes back): back to the main page
	public override void onClickBack()
	{
		mainUIController.PageShow(MainUIController.MainUIPage.MAIN, true);
	}

	/// <summary>
	/// Plays the day background loop, then keeps the page at NONE for 0.2 seconds so onClickButton
	/// and onClickDetail reject taps while StageShow starts; isSwitch true skips setting the title.
	/// </summary>
	public IEnumerator _ShowNormal(bool isSwitch = false)
	{
		AudioController.PlayBGM("Sounds/SFX Master/ogg/UI/General/stage_sea_background_loop");
		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back", 0.3f);


		mainUIController.uIIslandSelect.currentPage = MainUIController.MainUIPage.NONE;
		
		stageParent.gameObject.SetActive (true);
		stageParent.GetComponent<Animation> ().Play ("StageShow");

		
		button.gameObject.SetActive(true);
		yield return new WaitForSeconds (0.2f);
		mainUIController.uIIslandSelect.currentPage = MainUIController.MainUIPage.SELECTSTAGE;
		

		if(!isSwitch)
		{
			if (mainUIController.isHardMode) {
				mainUIController.showTitle(StringDefine.TITLE_STAGE_HARD);
			} else {
				mainUIController.showTitle(StringDefine.TITLE_STAGE_NORMAL);
			}
		}
	}

	/// <summary>
	/// Same sequence as _ShowNormal except that it plays the night background loop.
	/// </summary>
	public IEnumerator _ShowHard(bool isSwitch = false)
	{
		AudioController.PlayBGM("Sounds/SFX Master/ogg/UI/General/stage_night_background_loop");
		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back", 0.3f);

		mainUIController.uIIslandSelect.currentPage = MainUIController.MainUIPage.NONE;
		
		stageParent.gameObject.SetActive (true);
		stageParent.GetComponent<Animation> ().Play ("StageShow");
		
		button.gameObject.SetActive(true);
		yield return new WaitForSeconds (0.2f);
		mainUIController.uIIslandSelect.currentPage = MainUIController.MainUIPage.SELECTSTAGE;

		if(!isSwitch)
		{
			if (mainUIController.isHardMode) {
				mainUIController.showTitle(StringDefine.TITLE_STAGE_HARD);
			} else {
				mainUIController.showTitle(StringDefine.TITLE_STAGE_NORMAL);
			}
		}
	}



	/// <summary>
	/// Returns from the friend selection page: hides the title and friend page, waits 0.2 seconds
	/// before replaying StageShow, then reopens input and restores the title for the current mode.
	/// </summary>
	public IEnumerator selectFriendBack()
	{
		mainUIController.hideTitle();
		mainUIController.uIIslandSelect.currentPage = MainUIController.MainUIPage.NONE;
		mainUIController.uIFriendSelect.hideAnim();


		stageParent.gameObject.SetActive (true);


		yield return new WaitForSeconds (0.2f);
		stageParent.GetComponent<Animation> ().Play ("StageShow");

		button.gameObject.SetActive(true);
		mainUIController.uIIslandSelect.currentPage = MainUIController.MainUIPage.SELECTSTAGE;

		if (mainUIController.isHardMode) {
			mainUIController.showTitle(StringDefine.TITLE_STAGE_HARD);
		} else {
			mainUIController.showTitle(StringDefine.TITLE_STAGE_NORMAL);
		}
	}

	/// <summary>
	/// Plays only the hide animation; ListOutAnimation waits for it before deactivating the
	/// container.
	/// </summary>
	public void hideAnim()
	{
		stageParent.GetComponent<Animation> ().Play ("StageHide");
	}





	void Update()
	{
		// When aaaa is set with a nonzero bbbb, scrolls once by bbbb as if it were a drag delta,
		// marks moving, and clears both fields.
		if (aaaa && bbbb != 0) {
			touching = false;
			moving = true;
			updateAllStage( bbbb );
			aaaa = false;
			bbbb = 0;
		}
		// Inertia after release: each frame scrolls by moveDis and shrinks it; without overscroll
		// 20 becomes 16, 12.8 and so on, reaching 1 or less after 14 frames, after which it is
		// zeroed.
		if(!touching && checkUpdate)
		{
			if(moveDis > 1 || moveDis < -1)
			{
				updateAllStage(moveDis);

				moveDis *= DEC_SPEED;
				// stageList[0] is the lowest stage, so it being above the main slot, or the last
				// stage being below it, means the list is past an end; damping is then 0.64 per
				// frame.
				if(stageList[0].transform.localPosition.y > stagePosData[MAIN_INDEX].position.y)
				{
					moveDis *= DEC_SPEED;
				}
				else if(stageList[stageList.Count - 1].transform.localPosition.y < stagePosData[MAIN_INDEX].position.y)
				{
					moveDis *= DEC_SPEED;
				}
			}
			else
			{
				moveDis = 0;
			}

			// Inertia has stopped, so the nearest stage is snapped to the main slot; the coroutine
			// is started by name so that StopCoroutine with the same name can cancel it.
			if(moving && moveDis == 0)
			{
				moving = false;

				StopCoroutine("focusStage");
				focusAnimTime = OVER_DEC_TIME;
				StartCoroutine("focusStage", findClosestStage());

				checkUpdate = false;
				
			}
		}
	}

	/// <summary>
	/// If every stage in stageList is above the main slot it returns 0, the lowest one; if every
	/// stage is below, the last active index; otherwise the stage with the smallest absolute y
	/// distance to the main slot, ties going to the higher index because of &lt;=.
	/// </summary>
	private int findClosestStage()
	{
		bool overTop = true;
		bool overBottom = true;
		
		foreach(UIStage stage in stageList)
		{
			if(overTop)
				overTop = stage.transform.localPosition.y > stagePosData[MAIN_INDEX].position.y;
			if(overBottom)
				overBottom = stage.transform.localPosition.y < stagePosData[MAIN_INDEX].position.y;
		}
		
		// 다 오버했으면 제일 위엔것 리턴
		if(overTop)
			return 0;
		if(overBottom)
			return stageCount - 1;
		
		int closestIndex = -1;
		float minDistance = 100000000;
		float stdY = stagePosData[MAIN_INDEX].position.y;

		// 가운데 있는 스테이지랑 정가운데랑 제일 가까운 스테이지 찾음.
		for(int i=0; i<stageCount; i++)
		{
			float _distance = 0;
			float y = stageList[i].transform.localPosition.y;
			_distance = stdY - y;

			if(_distance < 0)
				_distance *= -1;
			
			if(_distance <= minDistance)
			{
				closestIndex = i;
				minDistance = _distance;			
			}
		}

		return closestIndex;
	}

	/// <summary>
	/// Animates stage i onto MAIN_INDEX over focusAnimTime seconds: each frame it moves a target y
	/// linearly toward the main slot y, turns it into a slot and fraction, forces stage i there,
	/// lays the others one slot apart, then lets the two-argument updateAllStage refill the ends.
	/// </summary>
	private IEnumerator focusStage(int i)
	{
		int fromIndex = getRangeIndex(stageList[i].transform.localPosition.y);
		float fromScale = getDistanceScale(i, fromIndex);

		int toIndex = MAIN_INDEX;
		float toScale = 0;

		// scale is the signed offset to the main slot in slot units, negative when moving down.
		// E.g. stage at y 0: fromIndex 7, fromScale 57.69 / 123.09 ≈ 0.469, down is true, scale ≈
		// -0.469; stage at y -100: fromIndex 8, fromScale 103.5 / 145.81 ≈ 0.71, scale = 8 - 7 - 1
		// + (1 - 0.71) ≈ 0.29.
		bool down = stagePosData[MAIN_INDEX].position.y < stageList[i].transform.localPosition.y;
		float scale = 0;
		if(down)
		{
			scale = fromIndex - toIndex + toScale - fromScale;
		}
		else
		{
			scale = fromIndex - toIndex - 1 + (1 - fromScale + toScale);
		}
		
		// Starting from a parked range adds 2 slots to the offset; the sign of scale decides which
		// end updateAllStage refills.
		if(fromIndex == 1 || fromIndex == stagePosData.Count - 1)
		{
			scale += 2;
		}

		// d = scale × 145.81, used only by the final updateAllStage call after the loop.
		float d = scale * stageDistance[MAIN_INDEX];
		

		float fromY = stageList[i].transform.localPosition.y;
		float toY = stagePosData[MAIN_INDEX].position.y;
		
		float time = 0;
		while(time < focusAnimTime)
		{
			time += Time.deltaTime;
			// The frame that reaches the duration breaks out without positioning, leaving the
			// exact final placement to the code after the loop.
			if(time >= focusAnimTime)
				break;
			
			float _y = (toY - fromY) * time / focusAnimTime + fromY;
			
			int __fromIndex = getRangeIndex(stageList[i].transform.localPosition.y);
			int __toIndex = getRangeIndex(_y);

			float __toScale = getDistanceScale_y(_y, __toIndex);
			
			// Forced, so stage i is placed at the computed y even while it is still in a parked
			// range.
			setStagePos(i, __fromIndex, __toIndex, __toScale, true);
			
			for(int _i=i+1; _i<stageList.Count; _i++)
			{
				int _fromIndex = getRangeIndex(stageList[_i].transform.localPosition.y);
				// Stages above i in the list go one slot higher each and stages below one slot
				// lower, all sharing the same fraction.
				int _toIndex = __toIndex - (_i - i);
				
				setStagePos(_i, _fromIndex, _toIndex, __toScale);
				
			}
			
			for(int _i=i-1; _i>=0; _i--)
			{
				int _fromIndex = getRangeIndex(stageList[_i].transform.localPosition.y);
				int _toIndex = __toIndex - (_i - i);
				
				setStagePos(_i, _fromIndex, _toIndex, __toScale);
				
			}

			updateAllStage(scale * stageDistance[MAIN_INDEX], scale);

			yield return 0;
		}
		
		// 마지막에 위치 바로 셋팅.
		setStagePos(i, fromIndex, MAIN_INDEX, 0, true);
		
		// With stage i exactly on MAIN_INDEX, its neighbours get whole-slot offsets with fraction
		// 0, and those past the table ends are parked by setStagePos.
		for(int _i=i+1; _i<stageList.Count; _i++)
		{
			int _fromIndex = getRangeIndex(stageList[_i].transform.localPosition.y);
			int _toIndex = toIndex - (_i - i);
			
			setStagePos(_i, _fromIndex, _toIndex, 0);
		}
		
		for(int _i=i-1; _i>=0; _i--)
		{
			int _fromIndex = getRangeIndex(stageList[_i].transform.localPosition.y);
			int _toIndex = toIndex - (_i - i);
			
			setStagePos(_i, _fromIndex, _toIndex, 0);
		}
		
		updateAllStage(d, scale);

		// Plays the toggle sound only when the focus changes, and makes i the anchor for later
		// drags.
		if(i != currentStage)
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/stage_stage_toggle");

			currentStage = i;
		}
	}

	/// <summary>
	/// Builds the list for the current mode; currentStage starts as the last stage.
	/// </summary>
	private void setup()
	{
		List<StageStaticInfo> tempStagestaticInfo = null;
		if(!mainUIController.isHardMode)
		{
			// 노말모드
			tempStagestaticInfo = chapterStaticInfo.stage;
		}
		else
		{
			tempStagestaticInfo = hardChapterStaticInfo.stage;
		}
		stageCount = tempStagestaticInfo.Count;
		lastStage = stageCount - 1;
		currentStage = lastStage;

		// 없는것 생성 하고
		if(stageList == null)
		{
			stageList = new List<UIStage>();
		}
		// The template is active only while cloning, so each clone starts active; it is
		// deactivated again afterwards.
		tempStage.gameObject.SetActive(true);
		for(int i=stageList.Count; i<stageCount; i++)
		{
			UIStage newStage = Instantiate(tempStage);
			newStage.transform.SetParent(stageParent);
			// New clones are inserted at the front, so widgets already in the list shift to higher
			// indexes.
			stageList.Insert(0,newStage);
		}
		tempStage.gameObject.SetActive(false);

		// 개수에 맞게 셋팅
		for(int i=0; i<stageList.Count; i++)
		{
			// Widgets beyond stageCount left over from a longer chapter are hidden, not destroyed.
			stageList[i].gameObject.SetActive(i < stageCount);
		}

		// 초기화
		for(int i=1; i<=stageCount; i++)
		{
			stageList[i-1].setup(i-1, tempStagestaticInfo[i-1], false); // 인덱스는 0부터 시작하게

			// The last stage starts on MAIN_INDEX and each earlier one a slot lower. E.g. with 10
			// stages, stage 9 is on slot 7, stage 5 on slot 11, and stages 0 to 4 clamp to slot
			// 12, the bottom parking slot; no stage starts above the main slot.
			int rangeIndex = MAIN_INDEX + (lastStage - (i-1));
			if(rangeIndex >= stagePosData.Count - 1)
				rangeIndex = stagePosData.Count - 1;
			else if(rangeIndex <= 0)
				rangeIndex = 0;

			stageList[i-1].transform.localPosition = stagePosData[rangeIndex].position;

			updateStage(i-1);
		}
	}

	/// <summary>
	/// Scrolls the whole list by d local units. d is divided by 145.81, added to the anchor's
	/// fraction within its slot, and split into a whole-slot step and a remainder. E.g. an anchor
	/// exactly on MAIN_INDEX reads as slot 8 with fraction 1; d 73 gives 1.5, so toIndex 7 and
	/// fraction 0.5, y = 0.5 × 123.09 - 57.69 ≈ 3.86. Positive d moves stages up.
	/// </summary>
	private void updateAllStage(float d)
	{
		if(d != 0)
		{
			float distanceScale = d/stageDistance[MAIN_INDEX];

			int fromIndex = getRangeIndex(stageList[currentStage].transform.localPosition.y);
			float fromScale = getDistanceScale(currentStage, fromIndex);

			float scale = fromScale + distanceScale;

			// (int) truncates toward zero, so a negative total keeps a negative remainder and
			// places the stage below slot toIndex.
			int toIndex = fromIndex - (int)scale;
			scale -= (int)scale;

			setStagePos(currentStage, fromIndex, toIndex, scale);

			// Each stage uses its own fromIndex for the parking checks in setStagePos but shares
			// the anchor's offset and fraction.
			for(int i=currentStage+1; i<stageList.Count; i++)
			{
				int _fromIndex = getRangeIndex(stageList[i].transform.localPosition.y);
				int _toIndex = toIndex - (i - currentStage);
				
				setStagePos(i, _fromIndex, _toIndex, scale);
			}

			for(int i=currentStage-1; i>=0; i--)
			{
				int _fromIndex = getRangeIndex(stageList[i].transform.localPosition.y);
				int _toIndex = toIndex - (i - currentStage);
				
				setStagePos(i, _fromIndex, _toIndex, scale);
			}

			// Then brings in stages that stayed parked at the end the list is moving away from.
			updateAllStage(d, distanceScale);
		}
	}

	/// <summary>
	/// Releases parked stages after a move, repeating up to 10 passes while any pass changed
	/// something; each pass handles only the first parked stage it meets.
	/// </summary>
	private void updateAllStage(float d, float distanceScale)
	{
		if(d > 0)
		{
			// 아래로 이동
			bool checkOver = true;
			float i = 0;
			while(checkOver && i < 10)
			{
				i++;
				checkOver = false;
				for(int j=stageList.Count-1; j>=0; j--)
				{
					int oldIndex = getRangeIndex(stageList[j].transform.localPosition.y);
					
					// Only a stage in the last range, the bottom pile, is considered while d is
					// positive.
					if(oldIndex == stagePosData.Count - 1)
					{
						// The last stage in the list is parked at the bottom, so it is moved to
						// slot 11 and shifted by distanceScale.
						if(j == stageList.Count-1)
						{
							stageList[j].transform.localPosition = stagePosData[oldIndex-1].position;
							
							updateStage(j, oldIndex-1, distanceScale);
							
							checkOver = true;
						}
						else
						{
							float distance = stageList[j+1].transform.localPosition.y - stageList[j].transform.localPosition.y;
							
							// stageDistance[oldIndex-2] is the gap between slots 10 and 11 (110);
							// once the stage above is farther away than that, this stage is put
							// one slot below it with the same fraction.
							if(distance > stageDistance[oldIndex-2])
							{
								int index = getRangeIndex(stageList[j+1].transform.localPosition.y);
								float scale = getDistanceScale(j+1, index);
								
								int newRangeIndex = index + 1;
								float newY = scale * stageDistance[newRangeIndex-1] + stagePosData[newRangeIndex].position.y;
								
								stageList[j].transform.localPosition = new Vector3(stageList[j].transform.localPosition.x, newY, stageList[j].transform.localPosition.z);
								
								updateStage(j);
								
								checkOver = true;
							}
							
						}
						
						
						// Ends the scan after the first parked stage; the while loop runs another
						// pass if it moved one.
						j=-1;
					}
				}
			}
		}
		else
		{
			// 위로 이동
			bool checkOver = true;
			float i = 0;
			while(checkOver && i < 10)
			{
				i++;
				checkOver = false;
				for(int j=0; j<stageList.Count; j++)
				{
					int oldIndex = getRangeIndex(stageList[j].transform.localPosition.y);
					
					// Only a stage above slot 1, where getRangeIndex returns 1, is considered
					// while d is zero or negative.
					if(oldIndex == 1)
					{
						if(j == 0)
						{
							// Stage 0 parked at the top is moved to slot 2, then forced to slot 2
							// plus the whole part of distanceScale.
							stageList[j].transform.localPosition = stagePosData[oldIndex+1].position;
							
							setStagePos(j, oldIndex, oldIndex+1 + (int)distanceScale, 0f, true);
							
							checkOver = true;
						}
						else
						{
							// Gap to the stage below, less the two top slot gaps (20 + 20); when
							// it exceeds the slot 2 to 3 gap of 20, this stage is put one slot
							// above the stage below.
							float distance = stageList[j].transform.localPosition.y - stageList[j-1].transform.localPosition.y - stageDistance[0] - stageDistance [1];
							
							if(distance > stageDistance[oldIndex+1])
							{
								int index = getRangeIndex(stageList[j-1].transform.localPosition.y);
								float scale = getDistanceScale(j-1, index);
								
								int newRangeIndex = index - 1;
								float newY = scale * stageDistance[newRangeIndex-1] + stagePosData[newRangeIndex].position.y;
								
								stageList[j].transform.localPosition = new Vector3(stageList[j].transform.localPosition.x, newY, stageList[j].transform.localPosition.z);
								
								updateStage(j);
								
								checkOver = true;
							}
						}

						// Ends the scan after the first parked stage, as in the other branch.
						j = stageList.Count;
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves one stage by distanceScale slot units from its fraction within fromIndex, splitting
	/// the total into a slot step and a remainder the same way the one-argument updateAllStage
	/// does.
	/// </summary>
	private void updateStage(int i, int fromIndex, float distanceScale, bool fouse = false)
	{
		float scale = getDistanceScale(i, fromIndex);
		
		scale += distanceScale;
		
		int toIndex = fromIndex - (int)scale;
		
		scale -= (int)scale;
		
		setStagePos(i, fromIndex, toIndex, scale, fouse);
	}

	/// <summary>
	/// Places stage i at fraction toScale above slot toIndex, i.e. y = slot[toIndex].y + toScale ×
	/// the gap to slot toIndex-1. Unless fouse is true, a stage whose current range is the top or
	/// last one, or whose target is slot 0 or the last slot or beyond, is snapped to that end slot
	/// instead. Always finishes with updateStage(i).
	/// </summary>
	private void setStagePos(int i, int fromIndex, int toIndex, float toScale, bool fouse = false)
	{
		// 설정 범위에서 벗어낫을때는 끝 위치로 셋팅
		if(fromIndex <= 1 && !fouse)
		{
			stageList[i].transform.localPosition = stagePosData[0].position;	
		}
		else if(fromIndex > stagePosData.Count - 2  && !fouse)
		{
			stageList[i].transform.localPosition = stagePosData[stagePosData.Count - 1].position;	
		}
		else if(toIndex <= 0 && !fouse)
		{
			stageList[i].transform.localPosition = stagePosData[0].position;	
		}
		else if(toIndex >= stagePosData.Count - 1 && !fouse)
		{
			stageList[i].transform.localPosition = stagePosData[stagePosData.Count - 1].position;	
		}
		else
		{
			// 셋팅
			stageList[i].transform.localPosition = new Vector3(stageList[i].transform.localPosition.x, toScale * stageDistance[toIndex - 1] + stagePosData[toIndex].position.y, stageList[i].transform.localPosition.z);			
		}

		updateStage(i);
	}

	/// <summary>
	/// Derives x, tint and scale from the stage's current y; y itself is left unchanged.
	/// </summary>
	private void updateStage(int i)
	{
		int index = getRangeIndex(stageList[i].transform.localPosition.y);
		
		stageList[i].transform.localPosition = getPosition(stageList[i].transform.localPosition, index);
		
		stageList[i].setColor(getColor(stageList[i].transform.localPosition, index));
		
		stageList[i].transform.localScale = getScale(stageList[i].transform.localPosition, index);
	}

	/// <summary>
	/// Returns the first slot below y, scanning from slot 1, so y lies between slot index-1 and
	/// slot index. It never returns 0; y above slot 1 gives 1, and y at or below the last slot
	/// gives the last index. A y exactly on a slot counts as above the next one: -57.69 gives 8,
	/// not 7.
	/// </summary>
	private int getRangeIndex(float y)
	{
		for(int i=1; i<stagePosData.Count; i++)
		{
			if(y > stagePosData[i].position.y)
			{
				return i;
			}
		}
		return stagePosData.Count - 1;
	}

	/// <summary>
	/// Fraction of the way from slot index up to slot index-1: 0 at slot index, 1 at slot index-1;
	/// e.g. y 0 with index 7 gives 57.69 / 123.09 ≈ 0.469.
	/// </summary>
	private float getDistanceScale(int i, int index)
	{
		if(index == 0)
			return 0;

		float y = stageList[i].transform.localPosition.y;
		float scale = (y - stagePosData[index].position.y) / stageDistance[index -  1];
		
		return scale;
	}
	/// <summary>
	/// Same formula for a bare y, used by focusStage for its interpolated target.
	/// </summary>
	private float getDistanceScale_y(float y, int index)
	{
		if(index == 0)
			return 0;
		
		float scale = (y - stagePosData[index].position.y) / stageDistance[index -  1];
		
		return scale;
	}

	/// <summary>
	/// Interpolates x between slot index-1 and slot index; f = 1 - fraction, so f of 1 gives slot
	/// index's x. The top range uses slot 0's x and the last range the last slot's x.
	/// </summary>
	private Vector3 getPosition(Vector3 position, int index)
	{
		Vector3 _position;
		
		if(index <= 1)
		{
			_position = new Vector3(stagePosData[0].position.x, position.y, position.z);
		}
		else if(index > stagePosData.Count - 2)
		{
			_position = new Vector3(stagePosData[stagePosData.Count - 1].position.x, position.y, position.z);
		}
		else
		{
			_position = new Vector3(stagePosData[index-1].position.x + ((stagePosData[index].position.x - stagePosData[index - 1].position.x) * (1f -  ((position.y - stagePosData[index].position.y) / (stagePosData[index - 1].position.y - stagePosData[index].position.y)))), position.y, position.z);
		}
				
		return _position;
	}

	/// <summary>
	/// Same interpolation for scale; the top range uses slot 1's scale and the last range slot
	/// 11's, not slot 12's.
	/// </summary>
	private Vector3 getScale(Vector3 position, int index)
	{
		if(index <= 1)
		{
			return stagePosData[1].scale;
		}
		
		if(index <= stagePosData.Count - 2)
		{
			float scale = stagePosData[index-1].scale.x + ((stagePosData[index].scale.x - stagePosData[index - 1].scale.x) * (1f -  ((position.y - stagePosData[index].position.y) / (stagePosData[index - 1].position.y - stagePosData[index].position.y))));
			
			return new Vector3(scale, scale, 1f);
		}
		
		return stagePosData[stagePosData.Count - 2].scale;
	}

	/// <summary>
	/// Interpolates each channel between the two slots; the end ranges follow the same rule as
	/// getScale.
	/// </summary>
	private Color getColor(Vector3 position, int index)
	{
		if(index <= 1)
		{
			return stagePosData[1].color;
		}
		
		if(index <= stagePosData.Count - 2)
		{
			float f = (1f -  ((position.y - stagePosData[index].position.y) / (stagePosData[index - 1].position.y - stagePosData[index].position.y)));
			
			
			float r = stagePosData[index-1].color.r + ((stagePosData[index].color.r - stagePosData[index - 1].color.r) * f);
			float g = stagePosData[index-1].color.g + ((stagePosData[index].color.g - stagePosData[index - 1].color.g) * f);
			float b = stagePosData[index-1].color.b + ((stagePosData[index].color.b - stagePosData[index - 1].color.b) * f);
			float a = stagePosData[index-1].color.a + ((stagePosData[index].color.a - stagePosData[index - 1].color.a) * f);
			
			return new Color(r, g, b, a);
		}
		
		return stagePosData[stagePosData.Count - 2].color;
	}


	/// <summary>
	/// With one finger, the first down event anchors the drag on the closest stage; later events
	/// scroll by the y delta since the previous event, and on release a drag of more than 5 seeds
	/// inertia with the last delta. More than one finger cancels the drag and lets Update snap to
	/// the closest stage.
	/// </summary>
	private void onTouchButton(tk2dButton sender)
	{
		if(mainUIController.isTutorial)
			return;



		if(Common.GetTouchCount() == 1) // 손가락 한개만 감지
		{
			if(!touching && Common.IsTouchDown(-1)) // 손이 눌리면 한번만 실행
			{
				totalMoveDis = 0;
				touching = true;
				lastTouchPos = Common.GetTouchPosition(0);

				// Stops a running snap and re-anchors, so a drag started during a snap continues
				// from where the list is.
				StopCoroutine("focusStage");
				currentStage = findClosestStage();
			}
			else
			{
				Vector2 tempPos = Common.GetTouchPosition(0);
				float dis = tempPos.y - lastTouchPos.y;

				totalMoveDis += dis;
				
				if(sender.touchEvent == tk2dButton.TouchEvent.UP) // Touch End 순간
				{
					resetTouch();
					//만약 거리가 5 초과이면.
					if(totalMoveDis < -5 || totalMoveDis > 5)
					{
						// Inertia starts from the final per-event delta, not from the total.
						moveDis = dis;
						checkUpdate = true;
						totalMoveDis = 0;
					}
				}
				else
				{
					updateAllStage(dis);
				}

				// 마지막 손가락의 위치 다시 저장.
				lastTouchPos = tempPos;
			}
		}
		else // 손가락 여러개 이면
		{
			// 탭 다 풀어주고 touch 값 초기화 및 Focus Stage 실행
			sender.SetDisableOne();
			// checkUpdate with moveDis 0 and moving true makes the next Update start focusStage
			// straight away.
			resetTouch();
			checkUpdate = true;
		}
	}

	/// <summary>
	/// Clears inertia and re-arms moving, so the next Update that sees zero inertia with
	/// checkUpdate set starts the snap.
	/// </summary>
	private void resetTouch()
	{
		touching = false;
		moveDis = 0;
		moving = true;
	}

	/// <summary>
	/// Ignored while the page is not SELECTSTAGE, during a fade, or after a drag over 5. Tapping
	/// the focused stage selects it and leaves the page; tapping another stops inertia and snaps
	/// that stage to the main slot over 0.25 seconds.
	/// </summary>
	public void onClickButton(int stageId, int stageIndex)
	{
		if(mainUIController.uIIslandSelect.currentPage != MainUIController.MainUIPage.SELECTSTAGE || mainUIController.fading)
			return;
		
		if(totalMoveDis < -5 || totalMoveDis > 5)
			return;

		GlobalData.GetInstance().stageTitle = stageList[stageIndex].titleStageId;


		if(currentStage == stageIndex)
		{
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/stage_island_select");
			
			mainUIController.selectedStageId = stageId;
			
			mainUIController.playTutorial();
			
			StartCoroutine(ListOutAnimation(stageIndex));
		}
		else
		{
			touching = false;
			checkUpdate = false;
			
			StopCoroutine("focusStage");
			focusAnimTime = FOCUS_STAGE_TIME;
			StartCoroutine("focusStage", stageIndex);
		}
	}

	/// <summary>
	/// Same guards as onClickButton; opens the confirmation popup for stageId without changing the
	/// focus.
	/// </summary>
	public void onClickDetail(int stageId, int stageIndex)
	{
		if(mainUIController.uIIslandSelect.currentPage != MainUIController.MainUIPage.SELECTSTAGE || mainUIController.fading)
			return;
		
		if(totalMoveDis < -5 || totalMoveDis > 5)
			return;

		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		mainUIController.uIIslandSelect.showConfrimPopup(stageId);
	}

	/// <summary>
	/// Blocks input, waits 0.4 seconds for StageHide, deactivates the container and opens the
	/// partner selection page with the selected stage's data.
	/// </summary>
	IEnumerator ListOutAnimation(int stageIndex)
	{
		mainUIController.uIIslandSelect.currentPage = MainUIController.MainUIPage.NONE;
		
		
		currentStage = stageIndex;
		
		
		mainUIController.hideTitle();
		hideAnim();
		yield return new WaitForSeconds(0.4f);
		
		stageParent.gameObject.SetActive(false);

		mainUIController.PageShow(MainUIController.MainUIPage.PARTNER_SELECTION, true, UIStageData.Get(mainUIController.selectedStageId));
	}


}
