/*
 * Moves a wall prop between a closed and an open local position when switch props call it. setup
 * reads both positions and the speed from the prop parameters, lays out count copies of the wall
 * piece (count is read in setScale) and puts the prop at the closed coordinates. open and close
 * track which switch groups currently hold the wall open. On a state change they build a legacy
 * animation clip from wherever the wall is now to the target, play it, and run a looping move
 * sound for the clip's length. The open flag is carried through the save data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Props_MoveWall : Props {

    public Animation moveAnimation;
    public Transform wall;

    public bool isVertical;

    /// <summary>
    /// Seconds of travel per unit of distance rather than a velocity: clip length is distance times
    /// this value, so larger values move the wall more slowly.
    /// </summary>
    private float speed;

    /// <summary>
    /// Closed and open target local coordinates; the z values are derived from the y values by
    /// getZ, not read from parameters.
    /// </summary>
    private float closeX;
    private float closeY;
    private float closeZ;

    private float openX;
    private float openY;
    private float openZ;

    private bool allSwitch;
    /// <summary>
    /// Number of wall pieces, read in setScale; setup's layout loop uses it, so with count still 0
    /// no pieces are laid out or moved.
    /// </summary>
    private int count;

    private bool isOpen;

    private AudioClip loopSoundEffect;
    private AudioSource audioSource;


    public List<int> groupList = new List<int>();
    /// <summary>
    /// Groups of the switches currently holding the wall open; the wall closes only once this list
    /// is empty.
    /// </summary>
    public List<int> openGroupList = new List<int>();

    #region setup
    public override void setup(PropsServerData propsData)
    {
        base.setup(propsData);

        speed = this.getFloatParam(KEY_speed, 0.5f);
        closeY = this.getFloatParam(KEY_y1, 0);
        openY = this.getFloatParam(KEY_y2, 0);

        closeX = this.getFloatParam(KEY_x1, 0);
        openX = this.getFloatParam(KEY_x2, 0);

        //check to close z 
        closeZ = this.getZ(this.closeY);
        openZ  = this.getZ(this.openY);

        {
            // Falls back to group 0 when the parameter list is empty, so groupList has at least
            // one entry after setup.
            List<object> list = Common.getListObjectByKey(this.paramData, KEY_groupList);
            for ( int i = 0; i < list.Count; i++ ) {
                groupList.Add(Parser.JsonParse<int>(list[i]));
            }
            if ( groupList.Count == 0 ) {
                groupList.Add(0);
            }
        }

        this.allSwitch = getBoolParam(KEY_allSwitch, true);

        List<Transform> wallList = new List<Transform>();
        wallList.Add(this.wall);

        // Piece 0 is the serialized wall; further pieces are clones under the same parent with its
        // local scale, and every piece, including piece 0, is repositioned.
        for ( int i = 0; i < count; i ++ ) {
            if ( i >= wallList.Count ) {
                Transform newWall = (Transform)Transform.Instantiate(wallList[0]);
                newWall.SetParent(wallList[0].parent);
                newWall.localScale = wallList[0].localScale;
                wallList.Add( newWall );
            }
            
            if ( isVertical ) {
                float x = 0;
                // Simplifies to count/2 - i, stacking pieces downward: count 3 gives 1.5, 0.5,
                // -0.5. Each piece also steps 0.01 further in z so overlapping pieces get distinct
                // depths.
                x =  0.5f * (2-count)  + count - 1 - i; 
                wallList[i].localPosition = new Vector3 ( wallList[0].localPosition.x, x,  -0.01f*i);
            } else {
                float y = 0;
                // The value lands in local x and centres the row: count 3 gives -1, 0, 1, and
                // count 1 gives 0.
                y =  (count - 1) * -0.5f + i; 
                wallList[i].localPosition = new Vector3 ( y, wallList[0].localPosition.y, 0 );
            }
        }

        // The wall starts at the closed point, matching isOpen's default of false.
        this.setPosition(this.closeX, closeY);

    }//setup()

    protected override void setScale(float scale)
    {
        this.count = getIntParam(KEY_count, 1);
        scaleObject.localScale = new Vector3(scale, scale, 1f);

        // The collider spans all pieces along the wall's axis and half a unit across; vertical
        // with count 3 and scale 2 gives a 1 by 6 box centred on the prop.
        BoxCollider2D collider = this.GetComponent<BoxCollider2D>();

        if ( collider != null ) {
            if ( isVertical ) {
                collider.size = new Vector2(scale * 0.5f, scale * count );
                collider.offset = new Vector2(0, 0);
            } else {
                collider.size = new Vector2(scale * count , scale * 0.5f);
                collider.offset = new Vector2(0, 0);
            }
            
        }
        

    }//setScale()

    /// <summary>
    /// get the z to show in screen
    /// </summary>
    /// <returns>The z.</returns>
    /// <param name="y">posY.</param>
    private float getZ(float y) {
        //save the localPosition.z;
        float locationZ = transform.localPosition.z;

        // Depth from the row: -(map height + 3 - y). Height 10 and y 2 give -11, while y 5 gives
        // -8, so a higher y lands at a larger z.
        float z = -1f * (TempSceneController.GetInstance().mTileMap.height + 3 - y);
        // Local z is zeroed before converting so the result does not depend on the prop's current
        // z offset.
        transform.localPosition = new Vector3( transform.localPosition.x, 
                                                transform.localPosition.y, 
                                                0);

        z = transform.InverseTransformPoint( new Vector3(0,0,z) ).z;

        // The saved z is put back, so getZ leaves the transform as it found it.
        transform.localPosition = new Vector3( transform.localPosition.x, 
                                                transform.localPosition.y, 
                                                locationZ);
        return z;
    } //getZ()
    #endregion setup
    #region animation
    private void setCloseAnim() {
        AnimationCurve xCurve = new AnimationCurve();
        AnimationCurve yCurve = new AnimationCurve();
        AnimationCurve zCurve = new AnimationCurve();
        
        
        // Example: a distance of 4 from the current position to the closed point with speed 0.5
        // gives a 2 second clip. Keys start at the current position, so a close that interrupts an
        // opening move reverses from wherever the wall is.
        float time = Vector2.Distance(new Vector2(this.closeX, this.closeY), new Vector2(transform.localPosition.x, transform.localPosition.y)) * this.speed;
        
        xCurve.AddKey(0, this.transform.localPosition.x);
        yCurve.AddKey(0, this.transform.localPosition.y);
        zCurve.AddKey(0, this.transform.localPosition.z);
        
        xCurve.AddKey(time, this.closeX);
        yCurve.AddKey(time, this.closeY);
        zCurve.AddKey(time, this.closeZ );
        
        AnimationClip clip = new AnimationClip();
        clip.legacy = true;
        // With an empty path the curves drive the Transform of the object that owns moveAnimation.
        clip.SetCurve("", typeof(Transform), "localPosition.x", xCurve);
        clip.SetCurve("", typeof(Transform), "localPosition.y", yCurve);
        clip.SetCurve("", typeof(Transform), "localPosition.z", zCurve);
        
        this.moveAnimation.AddClip(clip, "close");
        StartCoroutine(WaitMoveTime(time));
    } //setCloseAnim()

    private void setOpenAnim() {
        AnimationCurve xCurve = new AnimationCurve();
        AnimationCurve yCurve = new AnimationCurve();
        AnimationCurve zCurve = new AnimationCurve();
        
        
        // This mirrors setCloseAnim, but aims at the open point and stores the clip as "open".
        float time = Vector2.Distance(new Vector2(transform.localPosition.x, transform.localPosition.y), new Vector2(this.openX, this.openY)) * this.speed;
        
        xCurve.AddKey(0, this.transform.localPosition.x);
        yCurve.AddKey(0, this.transform.localPosition.y);
        zCurve.AddKey(0, this.transform.localPosition.z);
        
        xCurve.AddKey(time, this.openX);
        yCurve.AddKey(time, this.openY);
        zCurve.AddKey(time, this.openZ );
        
        AnimationClip clip = new AnimationClip();
        clip.legacy = true;
        clip.SetCurve("", typeof(Transform), "localPosition.x", xCurve);
        clip.SetCurve("", typeof(Transform), "localPosition.y", yCurve);
        clip.SetCurve("", typeof(Transform), "localPosition.z", zCurve);
        
        this.moveAnimation.AddClip(clip, "open");
        StartCoroutine(WaitMoveTime(time));
    }//setOpenAnim()
    #endregion animation

    #region open / close
    /// <summary>
    /// 由 MoveWallSwitch 呼叫,進行開起的動作
    /// </summary>
    /// <param name="moveWallSwitch">Move wall switch.</param>
    public void open(Props_MoveWallSwitch moveWallSwitch) {

        // The group is recorded once even if the wall is already open, so close can tell that
        // another switch still holds it.
        if (!this.openGroupList.Contains(moveWallSwitch.group)) {
            this.openGroupList.Add(moveWallSwitch.group);
        }

        // Only the closed-to-open transition animates; an open call while already open just
        // records the group.
        if (!isOpen) {
            this.isOpen = true;
            this.setOpenAnim();
            this.moveAnimation.Play("open");
            // Stopping the named coroutine first ends the loop sound of a move still in progress;
            // stopping by name works because it was started by name.
            StopCoroutine("playMoveSound");
            StartCoroutine("playMoveSound", this.moveAnimation.GetClip("open").length);
        }
    }//open()

    /// <summary>
    /// 由 MoveWallSwitch 呼叫, 進行關閉的動作
    /// </summary>
    /// <param name="moveWallSwitch">Move wall switch.</param>
    public void close(Props_MoveWallSwitch moveWallSwitch) {
        if ( this.isOpen ) {
            // Example: groups 1 and 2 opened the wall; closing from group 1 leaves [2], so the
            // wall stays open until group 2 closes. A close call while already closed is ignored.
            if (this.openGroupList.Contains(moveWallSwitch.group)) {
                this.openGroupList.Remove(moveWallSwitch.group);
            }
            
            if ( this.openGroupList.Count == 0 ) {
                this.isOpen = false;
                this.setCloseAnim();
                this.moveAnimation.Play("close");
                StopCoroutine("playMoveSound");
                StartCoroutine("playMoveSound", this.moveAnimation.GetClip("close").length);
            }
        }
        
    }//close()

    #endregion open / close
    #region save / load
    protected override PropsSaveData getSaveData() {
        PropsSaveData data = base.getSaveData();
        
        //記錄是否為開啟狀態
        data.b1 = this.isOpen;
        
        return data;
    }//getSaveData()

    public override void load(PropsSaveData saveData)
    {
        base.load(saveData);

        // Restores only the flag written to b1; openGroupList is left as it is.
        this.isOpen = saveData.b1;

    }//load()
    #endregion save / load
    #region animation controller
    public IEnumerator WaitMoveTime(float time) {
        // Reports this wall and its transform to the camera; nothing follows the wait, so this
        // coroutine does not hold back the animation.
        BattleFieldCamera.getInstance().propsMoveWall( this , this.gameObject.transform );
        yield return new WaitForSeconds(time);
    }//WaitMoveTime()

    public IEnumerator playMoveSound( float moveAnimLeught ) {

        
        AudioController.Play( "Sounds/SFX Master/ogg/GamePlay/Utilities/stage_wall_move" );

        // The AudioSource and the loop clip are each created on the first move and reused after
        // that.
        if ( this.audioSource == null ) {
            this.audioSource = this.gameObject.AddComponent<AudioSource>();
        }

        if ( this.loopSoundEffect == null ) {
            this.loopSoundEffect = AudioController.GetInstance().getClip( "Sounds/SFX Master/ogg/GamePlay/Utilities/stage_wall_moving_loop", false );
            this.audioSource.clip = loopSoundEffect;
        }

        this.audioSource.Play();
        
        // If a new move stops this coroutine during the wait, the stop sound below is skipped for
        // the interrupted move.
        yield return new WaitForSeconds( moveAnimLeught );
        

        if ( this.audioSource != null ) {
            this.audioSource.Stop();
        }

        AudioController.Play( "Sounds/SFX Master/ogg/GamePlay/Utilities/stage_wall_stop" );

    } //playMoveSound()

    #endregion animation controller


}//Props_MoveWall
