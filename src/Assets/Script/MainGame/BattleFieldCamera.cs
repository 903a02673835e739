/*
 * Drives an orthographic battle camera and a UI camera whose orthographic sizes are kept equal.
 * Each frame in AUTO state, with targets and no lock, autoFocus frames the box around the tracked
 * Transforms and smooths both zoom and position. Otherwise a decaying moveSpeed keeps the camera
 * gliding after a pan flick. Touch input enters through checkUserMove, which sends single touches
 * to UserControlPan and multi touches to UserControlZoom, and lastTouchCount carries the gesture
 * kind between frames. fixPos and fixZoomSize clamp against the bounds and size limits that setup
 * computes. The event methods set the targets and the toUserSize and scaleMin flags, and most
 * return a fixed float.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleFieldCamera : MonoBehaviour {
    /// <summary>
    /// Update calls autoFocus only in AUTO. panning sets PAN. A user gesture or the end of panning
    /// sets NONE. checkUserMove accepts touches only in AUTO or NONE.
    /// </summary>
    public enum BattleCameraState {
        NONE = 0,
        PAN = 1,
        AUTO = 2,
    }
    
    
    /// <summary>
    /// One pan waypoint. size is passed through Resize before use. delay is added to the wait after
    /// the animation to this waypoint, so the delay of the first waypoint is never read.
    /// </summary>
    public struct CameraPanData
    {
        public CameraPanData(Vector2 position, float delay, float size)
        {
            this.position = position;
            this.delay = delay;
            this.size = size;
        }
        public Vector2 position;
        public float delay;
        public float size;
    }
    /// <summary>
    /// Also the height/width ratio above which Resize enlarges sizes. setup adds BORDER +
    /// BORDER_TOP to max x and subtracts BORDER + BORDER_BOTTOM from min x.
    /// </summary>
    private const float BORDER = 1.5f;           //視野大小與角色大小的比例
    private const float BORDER_TOP = 3f;
    private const float BORDER_BOTTOM = 2.5f;

    /// <summary>
    /// Added to every size fitted from a box, both in setup and in autoFocus.
    /// </summary>
    private const float ZOOM_EXTRA = 7;

    /// <summary>
    /// Tracked objects. The addTarget overloads keep entries unique. Destroyed (null) entries are
    /// pruned by autoFocus only when the first entry is null.
    /// </summary>
    public List<Transform> targetList;
    public Camera battleFieldCamera;            //遊戲場景的Camera
    public Camera battleFieldUICamera;          //UI場景的Camera
    private Vector2 edgeSize;                   //外牆的尺寸
    public Vector2 edgeMaxSize;                 //外牆外緣的最大座標
    public Vector2 edgeMinSize;                 //外牆外緣的最小座標
    public float cameraMaxSize;                 //camera的最大orthgraphics size
    public float cameraDefaultSize;                 //camera的預設orthgraphics size
    public float cameraMinSize;                 //camera的最小orthgraphics size
    /// <summary>
    /// The size a pinch leaves behind. autoFocus uses it when toUserSize is true, and
    /// practiceModeFocus overwrites it.
    /// </summary>
    public float cameraUserSize;
    /// <summary>
    /// Used by autoFocus in place of cameraUserSize while the UI flow is SKILL. heroReadyUseSkill
    /// sets it.
    /// </summary>
    [HideInInspector]
    public float cameraSkillSize;
    
    /// <summary>
    /// SmoothDamp state for x and y. SmoothDamp needs it to persist between frames.
    /// </summary>
    private Vector2 velocity = new Vector2();   //camera移動速度，用來smooth
    private float velocitySize = 0;             //camera視野大小速度，用來smooth
    
    /// <summary>
    /// When false, autoFocus fits the target box. When true, it starts from the user size or the
    /// skill size.
    /// </summary>
    private bool toUserSize = false;
    /// <summary>
    /// When false, autoFocus never lets the size drop, so the camera can only zoom out.
    /// </summary>
    private bool scaleMin = false;
    /// <summary>
    /// 0 means no gesture, 1 a pan and 2 a pinch. A change of value marks a new gesture so the
    /// anchors are re-taken.
    /// </summary>
    private int lastTouchCount = 0;  //上次取得的滑鼠輸入種類

    /// <summary>
    /// Anchors for the drag: the camera position and the world point under the finger, both taken
    /// at the last step.
    /// </summary>
    private Vector3 prevCameraPos = Vector3.zero;      //處理滑鼠的point
    private Vector2 prevTouchPos = Vector2.zero;
    private float prevDist = 0f;                       //處理二指縮放的距離

    private TempSceneController tempSceneController;

    public BattleCameraState battleCameraState = BattleCameraState.AUTO;

    /// <summary>
    /// Blocks both autoFocus and user input. startAnim and setCameraMoveEnable set it.
    /// </summary>
    private bool isLocked = false;

    /// <summary>
    /// Flick velocity in world units per frame. Update subtracts it from the position and
    /// multiplies it by 0.9 each frame.
    /// </summary>
    private Vector2 moveSpeed = Vector2.zero;
    private bool multiTouched = false;

    /// <summary>
    /// Cleared for 0.4 s by hero move or spawn events through setCameraUserMoveDisable.
    /// </summary>
    private bool userMoveEnable = true;
    /// <summary>
    /// When true, the next single-touch release gives no flick and clears the flag. A pinch release
    /// also clears it.
    /// </summary>
    public bool disableOnce = false;
    
    /// <summary>
    /// Set in Awake, so with several instances the last to wake wins.
    /// </summary>
    private static BattleFieldCamera instance; 
    /// <summary>
    /// With toUserSize true, autoFocus then takes the larger of the user size and the fitted size.
    /// Only practiceModeFocus and minigameModeFocus set it.
    /// </summary>
    private bool toTargetSizeIfBiggest = false;

    public static BattleFieldCamera getInstance()
    {
        return instance;
    }
    private void Awake()
    {
        // targetList is created here rather than at its declaration, so it exists before Start or
        // any event call.
        instance = this; 
        targetList = new List<Transform>();
    }

    private void Start()
    {
        // Cached for ResetHeroMoveInput, which is called when a gesture starts.
        tempSceneController = TempSceneController.GetInstance();
    }
    /// <summary>
    /// Pads the edge bounds and derives the size limits from them. Example: bounds (0,0) to (20,10)
    /// give max (24.5, 16.75) and min (-4, -12.8), a 28.5 x 29.55 box. On 1920x1080, 1920/28.5=67.4
    /// is not below 1080/29.55=36.5, so getCameraSize returns 14.775 and the max size is 21.775.
    /// </summary>
    public void setup(EdgeCollider2D edge)
    {
        edgeMaxSize = new Vector2(edge.bounds.max.x + BORDER + BORDER_TOP, edge.bounds.max.y + 6.75f);
        edgeMinSize = new Vector2(edge.bounds.min.x - BORDER - BORDER_BOTTOM, edge.bounds.min.y - 12.8f);

        edgeSize = getGridSize(edgeMinSize, edgeMaxSize);

        cameraMaxSize = getCameraSize(edgeSize) + ZOOM_EXTRA;
        cameraDefaultSize = 9f;
        cameraMinSize = cameraDefaultSize-2f;
        // A small arena can make the max size fall below 9. The default is then pulled down to it.
        if (cameraDefaultSize > getMaxSize())
        {
            cameraDefaultSize = cameraMaxSize;
        }
        // Keeps min below default, so fixZoomSize never sees min above max.
        if (cameraMinSize > cameraDefaultSize)
        {
            cameraMinSize = cameraDefaultSize - 0.5f;
        }
        cameraUserSize = cameraDefaultSize;

        // Centres on the unpadded edge bounds, and writes localPosition.
        battleFieldCamera.transform.localPosition = new Vector3((edge.bounds.max.x + edge.bounds.min.x) / 2, (edge.bounds.max.y + edge.bounds.min.y) / 2, battleFieldCamera.transform.localPosition.z);
        // The newbie stage opens at the default size. Every other stage opens fully zoomed out.
        if (GlobalData.GetInstance().currentStage == STAGE_TYPE.NEWBIE_NORMAL)
        {
            battleFieldCamera.orthographicSize = getDefaultSize();
            battleFieldUICamera.orthographicSize = getDefaultSize();
        }
        else
        {
            battleFieldCamera.orthographicSize = getMaxSize();
            battleFieldUICamera.orthographicSize = getMaxSize( );

        }
    }
    






    /// <summary>
    /// Zooms linearly from max to default size over 1 s after a 0.1 s wait, with autoFocus and
    /// input locked. Example: at time 0.5 with sizes 21.775 and 9, the size is 15.39. It places the
    /// camera at half of edgeSize, not at the arena centre.
    /// </summary>
    private IEnumerator startAnim()
    {
        isLocked = true;
        float fromSize = cameraMaxSize;
        float toSize = cameraDefaultSize;
        float startDelay = 0.1f;
        float animTime = 1.0f;
        float time = 0;
        battleFieldCamera.transform.localPosition = new Vector3(edgeSize.x / 2, edgeSize.y / 2, battleFieldCamera.transform.localPosition.z);
        yield return new WaitForSeconds(startDelay);
        while (time < animTime)
        {
            float _size = fromSize - (fromSize - toSize) * time / animTime;
            battleFieldCamera.orthographicSize = _size;
            battleFieldUICamera.orthographicSize = _size;
            yield return 0;
            time += Time.deltaTime;
        }
        isLocked = false;
    }
    private void Update()
    {

        // autoFocus zeroes moveSpeed, so a flick only glides while autoFocus is not running.
        if (battleCameraState == BattleCameraState.AUTO && targetList.Count > 0 && !isLocked)
        {
            autoFocus();
        }

        
        // Camera moves against the finger's world delta, so the world follows the finger. A speed
        // of 1 falls below 0.01 after about 44 frames (0.9^44 ≈ 0.0097), and then it snaps to
        // zero.
        if (moveSpeed != Vector2.zero)
        {

            Vector3 pos = battleFieldCamera.transform.position;
            // Clamped through fixPos, so a flick stops at the arena edge without bouncing.
            pos = fixPos(new Vector3(pos.x - moveSpeed.x, pos.y - moveSpeed.y, pos.z));

            battleFieldCamera.transform.position = pos;

            float speedX = moveSpeed.x * 0.9f;
            float speedY = moveSpeed.y * 0.9f;
            if (speedX < 0.01f && speedX > -0.01f && speedY < 0.01f && speedY > -0.01f)
            {
                moveSpeed = Vector2.zero;
            }
            else
            {
                moveSpeed = new Vector2(speedX, speedY);
            }
        }
    }
    /// <summary>
    /// force skips the gate below. Without force, input is refused in PAN, while disabled or
    /// locked, with no touch, or when the UI flow is not NORMAL. &amp;&amp; binds tighter than ||,
    /// so the first term means the state is neither AUTO nor NONE.
    /// </summary>
    public void checkUserMove(bool force = false)
    {
        if (!force)
        {
            if (battleCameraState != BattleCameraState.AUTO && battleCameraState != BattleCameraState.NONE || !userMoveEnable || isLocked || Common.GetTouchCount() == 0 || BattleUIController.getInstance().getCurrentFlow() != BattleUIController.BattleUIFlow.NORMAL)
            {
                // Resetting here makes the next accepted touch count as a fresh gesture.
                lastTouchCount = 0;
                return;
            }
        }
        if (Common.IsSingleTouch())
        {
            UserControlPan();
            lastTouchCount = 1;
        }
        else if (Common.IsMultiTouch()){
            UserControlZoom();
            lastTouchCount = 2;
        }
    }

    public void UserControlPan()
    {
        bool touchUp = Common.IsTouchUp();
        // A release that ends a pan turns the last world delta into flick speed. A release right
        // after a pinch (count 2) falls through and only re-anchors.
        if (touchUp && lastTouchCount != 2)
        {
            if (!disableOnce)
            {

                Vector2 touchPos = battleFieldCamera.ScreenToWorldPoint(Common.GetTouchPosition());
                moveSpeed = touchPos - prevTouchPos;
            }
            else
            {
                disableOnce = false;
            }
            lastTouchCount = 0;
            return;
        }
		Vector2 touchScreenPos = Common.GetTouchPosition();
		bool touchDown = Common.IsTouchDown();
		// New gesture: anchor the camera and the touch, stop any flick, and switch to NONE so
		// autoFocus stops pulling against the user.
		if (touchDown || lastTouchCount != 1)
		{
			moveSpeed = Vector2.zero;
			battleCameraState = BattleCameraState.NONE;
			prevCameraPos = battleFieldCamera.transform.position;
			prevTouchPos = battleFieldCamera.ScreenToWorldPoint(touchScreenPos);

			
			tempSceneController.userInputController.ResetHeroMoveInput();
		}
		else
		{
			// Moves the camera so the world point under the finger stays put. Example: anchor
			// (5,5) and finger now at world (6,5) move the camera from x 10 to 9.
			Vector2 touchWorldPos = battleFieldCamera.ScreenToWorldPoint(touchScreenPos);
			Vector2 distPos = touchWorldPos - prevTouchPos;
			Vector3 newPos = new Vector3(prevCameraPos.x - distPos.x, prevCameraPos.y - distPos.y, prevCameraPos.z);
			setCameraPos (newPos);

			

			// Re-read after the move because ScreenToWorldPoint depends on the new camera
			// position. The next delta is then measured in the moved view.
			prevTouchPos = battleFieldCamera.ScreenToWorldPoint(touchScreenPos);
			prevCameraPos = battleFieldCamera.transform.position;
		}
    }

    /// <summary>
    /// Every position written here is clamped to the arena by fixPos.
    /// </summary>
    public void setCameraPos(Vector3 pos)
    {
        pos = fixPos(pos);
        battleFieldCamera.transform.position = pos;
    }

    public void UserControlZoom()
    {
        bool touchUp = Common.IsTouchUp();
        // Ends the pinch: no flick, count reset, and disableOnce cleared.
        if (touchUp && lastTouchCount != 0)
        {
            moveSpeed = Vector2.zero;
            lastTouchCount = 0;
            disableOnce = false;
            return;
        }
        Vector2 pos_1 = Common.GetTouchPosition(0);
        Vector2 pos_2 = Common.GetTouchPosition(1);

        // Midpoint in screen space. Its world point is the anchor that the pinch keeps fixed.
        Vector2 center = (pos_1 + pos_2) / 2;
        float dist = Common.GetTouchDistance();

        bool touchDown = Common.IsTouchDown();

        if (touchDown || lastTouchCount != 2)
        {
            battleCameraState = BattleCameraState.NONE;
            prevCameraPos = battleFieldCamera.transform.position;
            prevTouchPos = battleFieldCamera.ScreenToWorldPoint(center);

            prevDist = dist;
            tempSceneController.userInputController.ResetHeroMoveInput();
            moveSpeed = Vector2.zero;

        }
        else
        {
            float zoomSize = battleFieldCamera.orthographicSize;


            // Spreading the fingers lowers the size, which zooms in, by 0.01 per unit of touch
            // distance. Example: distance 300 to 400 gives -100 and a size 1 smaller, then
            // clamped.
            float distDiff = prevDist - dist;
            float distRatio = distDiff * 0.01f;
            zoomSize += distRatio;
            zoomSize = fixZoomSize(zoomSize);

            battleFieldUICamera.orthographicSize = zoomSize;
            battleFieldCamera.orthographicSize = zoomSize;

            // Stored so that events with toUserSize true return to the user's zoom.
            cameraUserSize = zoomSize;

            prevDist = dist;

            // The world point is taken with the new size and the old position. Moving by its drift
            // keeps the world point under the pinch centre fixed, before clamping.
            Vector2 touchPos = battleFieldCamera.ScreenToWorldPoint(center);
            Vector2 distPos = touchPos - prevTouchPos;
            Vector3 newPos = new Vector3(prevCameraPos.x - distPos.x, prevCameraPos.y - distPos.y, prevCameraPos.z);
            //double check邊界不會被調到camera外
            newPos = fixPos(newPos);

            battleFieldCamera.transform.position = newPos;

            prevTouchPos = battleFieldCamera.ScreenToWorldPoint(center);
            prevCameraPos = newPos;

        }

    }

    /// <summary>
    /// Each overload skips entries already tracked. The List&lt;Heros&gt;, List&lt;Transform&gt;
    /// and array forms throw on a null list. The Monster and BattleObject list forms ignore a null
    /// list.
    /// </summary>
    public void addTarget(List<Heros> targetList)
    {

        for (int i = 0; i < targetList.Count; i++)
        {
            addTarget(targetList[i].transform);
        }
    }
    
    public void addTarget(List<Transform> targetList)
    {

        for (int i = 0; i < targetList.Count; i++)
        {
            addTarget(targetList[i]);
        }
    }
    public void addTarget(Transform[] targetList)
    {

        for (int i = 0; i < targetList.Length; i++)
        {
            addTarget(targetList[i]);
        }
    }
    public void addTarget(List<Monster> monsterList)
    {
        if (monsterList == null)
        {
            return;
        }
        foreach (Monster monster in monsterList)
        {
            addTarget(monster);
        }
    }
    public void addTarget(List<BattleObject> targetList)
    {
        if (targetList != null)
        {
            foreach (var monster in targetList)
            {
                addTarget(monster);
            }
        }
    }
    /// <summary>
    /// The Contains check is a linear scan, which is what keeps the list free of duplicates.
    /// </summary>
    public void addTarget(Transform target)
    {
        if (!targetList.Contains(target))
        {
            targetList.Add(target);
        }
    }
    /// <summary>
    /// Reads target.transform, so a null target throws.
    /// </summary>
    public void addTarget(BattleObject target)
    {
        Transform transform = target.transform;
        if (!targetList.Contains(transform))
        {
            targetList.Add(transform);
        }
    }

    public void removeAllTarget()
    {
        targetList.Clear();
    }
    
    /// <summary>
    /// Removes only when present. The list holds no duplicates, so one Remove clears the object
    /// fully.
    /// </summary>
    public void removeTarget(BattleObject target)
    {
        Transform transform = target.transform;
        if (targetList.Contains(transform))
        {
            targetList.Remove(transform);
        }
    }

    //camera隨目標移動的function
    
    private void autoFocus()
    {
        // The min and max are seeded from entry 0, so a null first entry triggers pruning. A null
        // later in the list is skipped by the loop's check instead.
        if (targetList[0] == null)
        {
            targetList.RemoveAll(t => t == null);
            if (targetList.Count == 0)
            {
                return;
            }
        }
        moveSpeed = Vector2.zero;
        //取得目標列表的x y最大值
        float minX = targetList[0].transform.position.x;
        float maxX = targetList[0].transform.position.x;
        float maxY = targetList[0].transform.position.y;
        float minY = targetList[0].transform.position.y;

        foreach (Transform target in targetList)
        {
            if (target != null)
            {
                Vector3 pos = target.position;
                minX = Mathf.Min(pos.x, minX);
                maxX = Mathf.Max(pos.x, maxX);
                maxY = Mathf.Max(pos.y, maxY);
                minY = Mathf.Min(pos.y, minY);
            }
        }
        //以目標中間點為中心

        float newSize = 0f;
        // Base size: the clamped skill size during the SKILL flow, otherwise the user size.
        if (BattleUIController.getInstance().getCurrentFlow() == BattleUIController.BattleUIFlow.SKILL)
        {
            newSize = fixZoomSize(cameraSkillSize);
        }
        else
        {
            newSize = cameraUserSize;
        }
        // Fit mode. Example on 1920x1080 with targets at (0,0) and (10,4): 192 < 270, so the size
        // is 10/1920*1080/2 = 2.81, plus 7 = 9.81, then clamped. A single target gives a zero box,
        // so the size is 0 + 7.
        if (toUserSize == false)
        {
            newSize = fixZoomSize(getCameraSize(getGridSize(new Vector2(minX, minY), new Vector2(maxX, maxY))) + ZOOM_EXTRA);
        }
        else if (toTargetSizeIfBiggest)
        {
            float tempSize = fixZoomSize(getCameraSize(getGridSize(new Vector2(minX, minY), new Vector2(maxX, maxY))) + ZOOM_EXTRA);
            if (tempSize > newSize)
            {
                newSize = tempSize;
            }
        }
        // Resize can grow the size on tall screens, so the size is clamped again after it.
        newSize = Resize(newSize);
        newSize = fixZoomSize(newSize);
        // Eases toward the goal over about 0.2 s, using velocitySize across frames.
        newSize = Mathf.SmoothDamp(battleFieldCamera.orthographicSize, newSize, ref velocitySize, 0.2f);
        
        // Compares the eased value: with scaleMin false, any drop is cancelled, so only zoom-out
        // happens.
        if (newSize < battleFieldCamera.orthographicSize)
        {
            if (!scaleMin)
                newSize = battleFieldCamera.orthographicSize;
        }
        
        battleFieldCamera.orthographicSize = newSize;
        battleFieldUICamera.orthographicSize = battleFieldCamera.orthographicSize;

        //移動camera
        Vector3 newPos = fixPos(new Vector3((minX + maxX) / 2, (minY + maxY) / 2, this.transform.position.z));
        // The box centre is clamped by fixPos using the size just set, then eased per axis. z
        // comes from this component's transform.
        float x = newPos.x;
        float y = newPos.y;
        float z = newPos.z;
        x = Mathf.SmoothDamp(this.transform.position.x, x, ref velocity.x, 0.2f);
        y = Mathf.SmoothDamp(this.transform.position.y, y, ref velocity.y, 0.2f);
        battleFieldCamera.transform.position = new Vector3(x, y, z);
    }
    /// <summary>
    /// The max is applied first and the min second, so the min wins if the limits cross. setup
    /// keeps the min below the max.
    /// </summary>
    public float fixZoomSize(float size)
    {
        size = Mathf.Min(size, getMaxSize()); //避免超過size超過最大size
        size = Mathf.Max(size, getMinSize());   //避免size超過最小size
        return size;
    }

    /// <summary>
    /// Keeps the visible rectangle inside the padded edge. Height is 2 × size and width is height ×
    /// width/height. Example: size 9 on 1920x1080 gives an 18 x 32 view, so with min x -4 the
    /// centre x cannot go below 12.
    /// </summary>
    public Vector3 fixPos(Vector3 pos)
    {
        //根據opgraphicSize取得camera的寬度
        float orthographicSize = battleFieldCamera.orthographicSize;
        // Screen.width is multiplied by a float first, so the division is floating point.
        float orthographicSizeY = orthographicSize * 2;
        float orthographicSizeX = orthographicSizeY * Screen.width / Screen.height;
        float posX = pos.x;
        //根據camera寬度移動camera位置，避免camera視野超出邊界
        float posMinX = edgeMinSize.x + orthographicSizeX / 2;
        float posMaxX = edgeMaxSize.x - orthographicSizeX / 2;
        // If the view is wider than the arena, posMinX exceeds posMaxX. Any x then lands in one
        // branch and is centred between the two.
        if (posX < posMinX)
        {
            posX = posMinX;
            if (posX > posMaxX)
            {
                posX = (posMinX + posMaxX) / 2; //避免edge范围過小，camera視野大於edge范围
            }
        }
        else if (posX > posMaxX)
        {
            posX = posMaxX;
            if (posX < posMinX)
            {
                posX = (posMinX + posMaxX) / 2;
            }
        }

        float posY = pos.y;
        //根據camera寬度移動camera位置
        float posMinY = edgeMinSize.y + orthographicSizeY / 2;
        float posMaxY = edgeMaxSize.y - orthographicSizeY / 2;
        // Same clamp as x, using the full view height.
        if (posY < posMinY)
        {
            posY = posMinY;
            if (posY > posMaxY)
            {
                posY = (posMinY + posMaxY) / 2; //避免edge范围過小，camera視野大於edge范围
            }
        }
        else if (posY > posMaxY)
        {
            posY = posMaxY;
            if (posY < posMinY)
            {
                posY = (posMinY + posMaxY) / 2;
            }
        }
        
        return new Vector3(posX, posY, pos.z);
    }

    /// <summary>
    /// Plain extents, max minus min. The Vector3 converts back to Vector2.
    /// </summary>
    public Vector2 getGridSize(Vector2 v1, Vector2 v2)
    {
        return new Vector3(v2.x - v1.x, v2.y - v1.y);
    }
    /// <summary>
    /// Returns the orthographic half-height that fits the box on screen. When width limits (fewer
    /// pixels per unit across), it is width × height/width / 2, otherwise height / 2. A zero box
    /// divides to infinity on both sides, and the size is 0.
    /// </summary>
    public float getCameraSize(Vector2 gridSize)
    {

        if ((Screen.width / gridSize.x) < (Screen.height / gridSize.y))
        {
            return (gridSize.x / (float)Screen.width * (float)Screen.height / 2f);
        }
        return gridSize.y / 2f;
    }
    /// <summary>
    /// Only screens taller than 1.5:1 are affected. Example: 1080x2340 has a ratio of 2.167, so
    /// sizes grow by 1.444 and 9 becomes 13.
    /// </summary>
    public static float Resize(float size)
    {
        if ((Screen.height / (float)Screen.width) > BORDER)
        {
            return size * (Screen.height / (float)Screen.width / BORDER);
        }
        return size;
    }
   
    /// <summary>
    /// Starts the pan by name and returns an estimate of 1 s per waypoint plus 0.03 s per unit
    /// between consecutive waypoints. Example: 3 waypoints with legs of 10 and 20 give 3 + 0.9 =
    /// 3.9 s. The real waits use each delay instead of 1 s.
    /// </summary>
    public float pan(List<CameraPanData> panData)
    { 
        battleCameraState = BattleCameraState.PAN;
        
        StartCoroutine("panning", panData);
        float panTime = panData.Count * 1.0f;
        for (int i = 1; i < panData.Count; i++)
        {
            panTime += 0.03f * Vector2.Distance(panData[i-1].position, panData[i].position);
        }
        return panTime;
    }
    /// <summary>
    /// Snaps to the first waypoint, then animates to each later one and waits for its animation
    /// length plus its delay. A null list skips straight to NONE. Ending in NONE means autoFocus
    /// stays off until an event sets AUTO.
    /// </summary>
    private IEnumerator panning(List<CameraPanData> panData)
    {
        if (panData != null)
        {
            moveSpeed = Vector2.zero;
            battleFieldCamera.transform.localPosition = new Vector3(panData[0].position.x, panData[0].position.y, battleFieldCamera.transform.position.z);
            battleFieldCamera.orthographicSize = Resize( panData[0].size);
            battleFieldUICamera.orthographicSize = battleFieldCamera.orthographicSize;

            for (int i = 1; i < panData.Count; i++)
            {

                yield return new WaitForSeconds(panData[i].delay + cameraAnim(panData[i].position,  Resize(panData[i].size)));
                
            }
        }
        battleCameraState = BattleCameraState.NONE;
    }

    public void setCameraMoveEnable(bool enable)
    {
        // Sets only the lock. The state and targets are untouched.
        isLocked = !enable;
    }
    public void setCameraUserMove(bool enable)
    {
        // Stops a pending timed disable, so its re-enable cannot override this call later.
        StopCoroutine("setCameraUserMoveDisable");
        _setCameraUserMove(enable);
    }
    private void _setCameraUserMove(bool enable)
    {
        userMoveEnable = enable;
    }

    /// <summary>
    /// Started and stopped by name, since StopCoroutine with a string only stops coroutines started
    /// with a string.
    /// </summary>
    private IEnumerator setCameraUserMoveDisable(float time)
    {
        _setCameraUserMove(false);
        yield return new WaitForSeconds(time);
        _setCameraUserMove(true);
    }
    
    /// <summary>
    /// Plays a legacy clip from the current size and local position to the target and returns its
    /// length. The UI camera gets only the size curve. Length is 0.03 s per unit of 2D distance, so
    /// 10 units take 0.3 s. Both cameras need an Animation component.
    /// </summary>
    private float cameraAnim(Vector2 toPos, float toSize)
    {
        Animation cameraAnimation = battleFieldCamera.GetComponent<Animation>();
        Animation uiCameraAnimation = battleFieldUICamera.GetComponent<Animation>();

        if (cameraAnimation.isPlaying)
        {
            cameraAnimation.Stop();
        }

        // The old clip is removed so the name "anim" can be reused by AddClip.
        if (cameraAnimation.GetClip("anim"))
        {
            cameraAnimation.RemoveClip("anim");
        }

        AnimationCurve orthoCurve = new AnimationCurve();
        AnimationCurve xCurve = new AnimationCurve();
        AnimationCurve yCurve = new AnimationCurve();
        AnimationCurve z_Curve = new AnimationCurve();

        float oldOrtho = battleFieldCamera.orthographicSize;
        Vector3 oldPos = battleFieldCamera.transform.localPosition;
        
        float animLength = 0.03f * Vector2.Distance(oldPos, toPos);

        orthoCurve.AddKey(0, oldOrtho);
        xCurve.AddKey(0, oldPos.x);
        yCurve.AddKey(0, oldPos.y);
        z_Curve.AddKey(0, oldPos.z);

        orthoCurve.AddKey(animLength, toSize);
        xCurve.AddKey(animLength, toPos.x);
        yCurve.AddKey(animLength, toPos.y);
        // z keeps its current value at both ends.
        z_Curve.AddKey(animLength, oldPos.z);

        AnimationClip clip = new AnimationClip();
        AnimationClip clip2 = new AnimationClip();
        clip.legacy = true;
        clip2.legacy = true;
        clip.SetCurve("", typeof(Camera), "orthographic size", orthoCurve);
        clip.SetCurve("", typeof(Transform), "m_LocalPosition.x", xCurve);
        clip.SetCurve("", typeof(Transform), "m_LocalPosition.y", yCurve);
        clip.SetCurve("", typeof(Transform), "m_LocalPosition.z", z_Curve);

        clip2.SetCurve("", typeof(Camera), "orthographic size", orthoCurve);


        cameraAnimation.AddClip(clip, "anim");
        cameraAnimation.Play("anim");


        uiCameraAnimation.AddClip(clip2, "anim");
        uiCameraAnimation.Play("anim");
        
        return animLength;

    }


    #region [public get,set Method]
    /// <summary>
    /// 取得遊戲最大縮放值
    /// </summary>
    /// <returns></returns>
    public float getMaxSize()
    {
        return cameraMaxSize;
    }
    public float getDefaultSize()
    {
        return cameraDefaultSize;
    }
    /// <summary>
    /// 取得遊戲最小縮放值
    /// </summary>
    /// <returns></returns>
    public float getMinSize()
    {
        return cameraMinSize;
    }
    /// <summary>
    /// 取得玩家可調整的尺寸，取同取得遊戲最小縮放值，取決於目前遊戲狀態與玩家縮放的偏好
    /// </summary>
    /// <returns></returns>
    public float getUserSize()
    {
        return cameraUserSize;
    }
#endregion
    #region [event Method]
    public float spawnMonster(List<Monster> monsterList)
    {
        // Replaces the targets with the monsters and fits them, with zoom-in allowed.
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        removeAllTarget();
        addTarget(monsterList);
        return 0.4f;
    }
    public float spawnNpc(List<HeroNpc> npcList)
    {
        // Changes the targets only. The state and flags stay as the last event left them.
        removeAllTarget();
        foreach (var npc in npcList)
        {
            addTarget(npc);
        }
        return 0.0f;
    }
    /// <summary>
    /// Follows the hero at the user size and blocks user movement for 0.4 s, restarting any earlier
    /// timer.
    /// </summary>
    public float heroReadyMove(Heros hero)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = true;
        scaleMin = true;
        removeAllTarget();
        addTarget(hero);
        StopCoroutine("setCameraUserMoveDisable");
        StartCoroutine("setCameraUserMoveDisable", 0.4f);
        return 0.0f;
    }
    public float spawnHero(Heros hero)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = true;
        scaleMin = true;
        removeAllTarget();
        addTarget(hero);
        StopCoroutine("setCameraUserMoveDisable");
        StartCoroutine("setCameraUserMoveDisable", 0.4f);
        return 0.0f;
    }
    public float spawnObject(BattleObject obj)
    {
        // The spawnObject overloads all replace the targets and fit them with zoom-in allowed.
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        removeAllTarget();

        addTarget(obj);
        return 0.4f;
    }
    public float spawnObject(List<BattleObject> objectList)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        removeAllTarget();

        addTarget(objectList);
        return 0.4f;
    }
    public float spawnObject(List<Transform> objectList)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        removeAllTarget();

        addTarget(objectList);
        return 0.4f;
    }
    public float spawnObject(Transform[] objectList)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        removeAllTarget();

        addTarget(objectList);
        return 0.4f;
    }
    public float spawnObject(Transform objectList)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        removeAllTarget();

        addTarget(objectList);
        return 0.4f;
    }

    public void objectMove(BattleObject battleObject)
    {
        // Adds without clearing, and with scaleMin false the camera can only widen to include the
        // mover.
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = false;
        addTarget(battleObject);
    }
    public float heroAttack(Heros hero, List<BattleObject> monsterList)
    {
        // Attack and skill events add to the current targets without clearing, so the box keeps
        // the earlier ones until a clearing event runs.
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        
        addTarget(hero);
        addTarget(monsterList);
        return 0.0f;
    }
    public float heroAttackHero(Heros hero, List<BattleObject> heroList)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        
        addTarget(hero);
        addTarget(heroList);
        return 0.0f;
    }
    public float monsterAttack(Monster monster, List<BattleObject> heroList)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        addTarget(monster);
        addTarget(heroList);
        return 0.4f;
    }
    public float objectAttack(BattleObject obj, List<BattleObject> attackList)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        addTarget(obj);
        addTarget(attackList);
        return 0.4f;
    }
    public float propsAttack(Props props, List<BattleObject> attackList)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        addTarget(props.transform);
        addTarget(attackList);
        return 0.4f;
    }
    public float propsAttack(Props props, Transform target)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        addTarget(props.transform);
        addTarget(target);
        return 0.4f;
    }
    public float propsMoveWall(Props props, Transform target)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        addTarget(props.transform);
        addTarget(target);
        return 0.4f;
    }
    public float SummonSkill(Heros hero, Transform target)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        addTarget(hero.transform);
        addTarget(target);
        return 0.4f;
    }
    public float objectAttack(Transform obj, Transform target)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        addTarget(obj);
        addTarget(target);
        return 0.4f;
    }
    public float objectAttack(Transform obj)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        addTarget(obj);
        return 0.4f;
    }
    public void heroReadyUseSkill(Heros hero,float size)
    {
        // -1 selects 85% of the max size, and 999 forces 15. Example: a max of 21.775 gives 18.51.
        // The value takes effect through autoFocus only while the UI flow is SKILL.
        if (size != -1)
        {
            cameraSkillSize = size;
        }
        else
        {
            float size_temp = cameraMaxSize ;
            cameraSkillSize = size_temp * 0.85f;
        }
        if (size == 999)
        {
            cameraSkillSize = 15f;
        }
		battleCameraState = BattleCameraState.AUTO;
		toUserSize = true;
		scaleMin = false;
		addTarget(hero);
    }
    public void heroReadyUseSkillMoved()
    {
		// NONE stops autoFocus, so the camera stays where it is.
		battleCameraState = BattleCameraState.NONE;
    }
    public float heroUseSkill(Heros hero, List<BattleObject> monsterList)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        
        addTarget(hero);
        addTarget(monsterList);
        return 0.2f;
    }
    public float heroUseSkill(Heros hero, Transform targetList)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        
        addTarget(hero);
        addTarget(targetList);
        return 0.2f;
    }
    public float monsterUseSkill(Monster monster)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        addTarget(monster);
        return 0.2f;
    }

    public float focusMonsterAction(Monster monster)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        addTarget(monster);
        return 0.2f;
    }

    public float monsterUseSkill(Monster monster, List<Transform> targetList)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        addTarget(monster);
        addTarget(targetList);
        return 0.2f;
    }
    public float monsterUseSkill(Monster monster, Transform target)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        addTarget(monster);
        addTarget(target);
        return 0.2f;
    }
    public float monsterUseSkill(Monster monster, List<BattleObject> heroList)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        addTarget(monster);
        if (heroList != null)
        {
            addTarget(heroList);
        }
        return 0.2f;
    }
    public float practiceModeFocus(BattleObject hero, Transform target, float size, bool scaleMin)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = true;
        toTargetSizeIfBiggest = true;
        this.scaleMin = scaleMin;
        removeAllTarget();
        addTarget(hero);
        addTarget(target);
        cameraUserSize = size;
        return 0.0f;
    }
    /// <summary>
    /// Same as practiceModeFocus for several targets. A null array throws in the foreach.
    /// </summary>
    public float minigameModeFocus(BattleObject hero, Transform[] target, float size, bool scaleMin)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = true;
        toTargetSizeIfBiggest = true;
        this.scaleMin = scaleMin;
        removeAllTarget();
        addTarget(hero);
        foreach (Transform t in target)
        {
            addTarget(t);
        }
        cameraUserSize = size;
        return 0.0f;
    }
    public float eventAction(List<BattleObject> list)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        addTarget(list);
        return 0.4f;
    }

  

    public void propsAction(Props props)
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        addTarget(props.transform);
    }
    #endregion
    #region [Item]
    /// <summary>
    /// Changes only the state and flags. The targets are unchanged.
    /// </summary>
    public float useItem()
    {
        battleCameraState = BattleCameraState.AUTO;
        toUserSize = false;
        scaleMin = true;
        return 0.0f;
    }

    #endregion
    #region [shake]
    public void shake(float time)
    {
        // Restarting by name means a new shake replaces a running one instead of stacking.
        StopCoroutine("_shake");
        StartCoroutine("_shake", time);
    }
    /// <summary>
    /// Jitters up to ±0.5 around the starting local position, then restores it. The counter falls
    /// by 0.5 × fixedDeltaTime each step, so a time of 1 lasts about 2 s (about 101 steps at 0.02).
    /// </summary>
    private IEnumerator _shake(float time)
    {
        float shake = time;
        float shakeAmount = 1f;
        float decreaseFactor = 0.5f;
        Vector3 pos = transform.localPosition;
        while (shake >= 0.0f)
        {
            Vector3 newPos = new Vector3(pos.x + UnityEngine.Random.value * shakeAmount - shakeAmount / 2f, pos.y + UnityEngine.Random.value * shakeAmount - shakeAmount / 2f, pos.z);
            transform.localPosition = newPos;
            shake -= Time.fixedDeltaTime * decreaseFactor;
            yield return new WaitForFixedUpdate();
        }
        transform.localPosition = pos;
    }
    #endregion
}
