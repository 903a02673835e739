/*
 * Represents one circular functional area on the stage. It is configured from server data, shown
 * and hidden through the Animation on its first child, tested against coins that land near it, and
 * copied to and from a flat MagicCircleData record. The server setup parses the JSON param string
 * for start and end wave or move and for reSpawn, then parks the object inactive until show()
 * activates it and resets remainTurn. Subclasses supply behaviour through the empty virtual hooks.
 * save and load copy the same set of fields in each direction.
 */
using System;
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

[Serializable]
public class MagicCircleData {
	public bool active;
	public float x;
	public float y;
	public float z;
	public float sx;
	public float sy;
	public float sz;
	public int id;
	public Stage.FunctionalAreaType type;
	public float radius;
	public int turn;
	public int remainTurn;
	public bool showing;
	public bool waitForHide;
	public Nature.Element element;
	public float effectParam1;
	public float effectParam2;
	public float value;
	public string param;
	public int startWave;
	public int endWave;
	public int startMove;
	public int endMove;
	public bool reSpawn;
	public bool magicCircleHided;
	public int sixTeamID;
}

public class MagicCircle : MonoBehaviour {
	
	public int id;
	public Stage.FunctionalAreaType type;
	public Vector3 position;
	public float radius;
	public int turn;
	public int remainTurn;
	public Nature.Element element;
	public float value;
	public float effectParam1;
	public float effectParam2;
	public string param;
	public int startWave;
	//开始阵法的recore
	public int endWave;
	//结束阵法的recore
	public int startMove;
	//开始阵法的回合数
	public int endMove;
	//最后显示红色阵法的回合数
	public bool reSpawn;
	//过波后是否保留  默认为false
	public bool magicCircleHided;
	//法阵是否隐藏在地面下面
	public float percentage;
	
	protected TempSceneController tempSceneController;
	
	protected UnityEngine.Animation animation;
	
	public bool showing;
	public bool waitForHide;

	public bool isRandom;

	public int sixTeamID;
	public Heros SIXSUM;

	public Dictionary<string, object> _param;
	
	public virtual void setup(
		FunctionalAreaServerData data,
		Nature.Element element,
		float effectParam1,
		float effectParam2
	) {
		// Runs first so the controller and animation references exist before show() or hide() can
		// be called.
		setup();
		showing = false;
		position = data.position;
		type = data.type;
		radius = data.radius;
		id = data.id;
		turn = data.affectTurns;
		value = data.value;
		param = data.param;
		// The server sends a whole-number percent, so 50 becomes 0.5.
		percentage = data.percentage / 100f;
		this.element = element;
		this.effectParam1 = effectParam1;
		this.effectParam2 = effectParam2;
		magicCircleHided = false;
		// _param stays null both for an empty string and for JSON that is not an object, and both
		// cases take the no-param branch.
		_param = string.IsNullOrEmpty(data.param) ? null : Json.Deserialize(data.param) as Dictionary<string, object>;
		if (null == _param)
		{
			// Only a zero startWave is raised to 1; a startWave already set on this component is
			// kept.
			if (startWave == 0)
			{
				startWave = 1;
			}
			reSpawn = false;
		}
		else
		{
			// startMove takes precedence: {"startMove":3,"startWave":2} sets only startMove to 3
			// and leaves startWave untouched.
			if (_param.ContainsKey("startMove"))
			{
				this.startMove = Convert.ToInt32(_param["startMove"]);
			}
			else if (_param.ContainsKey("startWave"))
			{
				this.startWave = Convert.ToInt32(_param["startWave"]);
			}
			else
			{
				this.startWave = 1;
			}

			// If neither end key is present, endMove and endWave keep whatever values they already
			// had.
			if (_param.ContainsKey("endMove"))
			{
				this.endMove = Convert.ToInt32(_param["endMove"]);
			}
			else if (_param.ContainsKey("endWave"))
			{
				this.endWave = Convert.ToInt32(_param["endWave"]);
			}

			if (_param.ContainsKey("reSpawn"))
			{
				// The cast requires a JSON boolean; a number or string here throws
				// InvalidCastException.
				this.reSpawn = (bool)_param["reSpawn"];
			}
			else
			{
					this.reSpawn = false;
			}
		}
		gameObject.SetActive(false);
		
		Vector3 temPosition = position;
		// z is fixed at -1 and only x and y come from the server, so radius 2 gives a scale of
		// (2,2,1).
		temPosition.z = -1;
		transform.position = temPosition;
		transform.localScale = new Vector3(radius,radius,1);
		transform.localRotation = Quaternion.Euler(0f,0f,0f);
	} 
	
	private void setup() {
		tempSceneController = TempSceneController.GetInstance();
		// Needs at least one child transform carrying an Animation component.
		animation = transform.GetChild(0).GetComponent<UnityEngine.Animation>();
	}
	
	protected virtual bool canApplyEffect(Coins coin) {
		// Element NO matches coins of any element; otherwise the elements must be equal, and the
		// range test from Ranger must pass as well.
		return (element == Nature.Element.NO || element == coin.element) && Ranger.CheckInRange(coin,this);	
	}

	public virtual void beforeAttack(Coins coin) {
	
	}

	public virtual void beforeAttack_monster(Coins coin) {

	}

	public virtual void beforeMonsterAttack(Coins coin) {

	}
	
	public virtual void endAction(Coins coin) {
	}
	
	protected virtual void inRange(Coins coin) {
		// Counts the landing under this circle's type before the subclass effect and the global
		// visual run.
		StatisticController.GetInstance().AddToBattleStatSub(BattleStatName.Land_On_Circle, (int)type, 1);

		applyEffect(coin);
		
		playGlobalInRangeEffect();
	}

	
	protected virtual void inRangeCheck(Coins coin) {
		// Distance is measured in the XY plane only and divided by radius/2. With radius 4: a
		// distance of 0.3 gives 0.15, which is perfect; 1 gives 0.5, which is great; 1.2 or more
		// gives 0.6 or more, which is good. No distance is rejected here.
		float half_2_3_radius = radius / 2;
		Vector2 my_coin = new Vector2 (transform.position.x,transform.position.y);
		Vector2 other_coin = new Vector2 (coin.transform.position.x,coin.transform.position.y);
		float distance = Vector2.Distance (my_coin, other_coin);
		//取到半径的比例
		float percent = distance / (half_2_3_radius );
		if (percent < 0.2f) {
			//perfect
			inRangePrefect(coin);
		} else if( percent < 0.6f){
			//great
			inRangeGreat(coin);
		} else {
			//good
			inRangeGood(coin);
		}
	}
	
	protected virtual void inRangePrefect(Coins coin) {
		AttackEffectController.getInstance().playPerfectEffect(coin, AttackEffectController.AttackEffectStep.PERFECT);
		StatisticController.GetInstance().AddToBattleStat(BattleStatName.Perfect_Land, 1) ;
	}
	protected virtual void inRangeGreat(Coins coin) {
		AttackEffectController.getInstance().playPerfectEffect(coin, AttackEffectController.AttackEffectStep.GREAT);
		StatisticController.GetInstance().AddToBattleStat(BattleStatName.Great_Land, 1) ;
	}
	/// <summary>
	/// Unlike perfect and great, a good landing adds no battle stat.
	/// </summary>
	protected virtual void inRangeGood(Coins coin) {
		AttackEffectController.getInstance().playPerfectEffect(coin, AttackEffectController.AttackEffectStep.GOOD 
		);
	}
	
	protected virtual void applyEffect(Coins coin) {
	}
	
	public virtual void showAgain(){
		Debug.Log("show again ");
		show();
	}
	/// <summary>
	/// Reactivates the object if needed and resets remainTurn to the full turn count on every show.
	/// </summary>
	public virtual void show() {
		if(!gameObject.activeSelf){
			gameObject.SetActive(true);
		}
		animation.Play("AttackMagicCircleShow");
		showing = true;
		waitForHide = false;
		remainTurn = turn;
	}

	/// <summary>
	/// Leaves the GameObject active; only the animation and the flags change.
	/// </summary>
	public virtual void hide() {
		animation.Play("AttackMagicCircleHide");
		magicCircleHided = true;
		showing = false;
	}
	
	public virtual void onHeroEnd(){ }
	
	/// <summary>
	/// The default passes damage through unchanged; subclasses may scale it.
	/// </summary>
	public virtual float onHeroBeforeDamage(Coins coin,float damage, Nature.Element element) {return damage;}

	public virtual void onRoundEnd() { }
	
	protected void playGlobalInRangeEffect() {
		AttackEffectController.getInstance().playGlobalMagicCircleEffect(transform.position);
	}

	public MagicCircleData save()
	{
		MagicCircleData data = new MagicCircleData();
	
			// Position and scale are read from the transform rather than from the position and
			// radius fields, so the saved z is the -1 set during setup.
			data.x = transform.position.x;
			data.y = transform.position.y;
			data.z = transform.position.z;
			data.sx = transform.localScale.x;
			data.sy = transform.localScale.y;
			data.sz = transform.localScale.z;
			data.radius = radius;
			data.effectParam1 = effectParam1;
			data.effectParam2 = effectParam2;
			data.value = value;
			data.active = gameObject.activeSelf;
			data.showing = showing;
			data.waitForHide = waitForHide;
			data.id = this.id;
			data.turn = this.turn;
			data.remainTurn = this.remainTurn;
			data.element = this.element;
			data.type = this.type;
			data.param = this.param;
			data.startWave = this.startWave;
			data.endWave = this.endWave;
			data.startMove = this.startMove;
			data.endMove = this.endMove;
			data.magicCircleHided = this.magicCircleHided;
			data.reSpawn = this.reSpawn;
			data.sixTeamID = this.sixTeamID;
		return data;
	}
	public void load(MagicCircleData data)
	{
		// Re-acquires the controller and animation references, because a loaded circle may never
		// have gone through the server setup.
		setup ();
			transform.position = new Vector3 (data.x,data.y,data.z);
			transform.localScale = new Vector3 (data.sx,data.sy,data.sz);
			radius = data.radius;
			effectParam1 = data.effectParam1;
			effectParam2 = data.effectParam2;
			value = data.value;
			showing = data.showing;
			waitForHide = data.waitForHide;
			id = data.id;
			turn = data.turn;
			remainTurn = data.remainTurn;
			element = data.element;
			type = data.type;
			param = data.param;
			startWave = data.startWave;
			endWave = data.endWave;
			startMove = data.startMove;
			endMove = data.endMove;
			magicCircleHided = data.magicCircleHided;
			reSpawn = data.reSpawn;
			sixTeamID = data.sixTeamID;
			// Whether the object is active follows the saved showing flag, not the saved active
			// flag.
			gameObject.SetActive (data.showing);
	}
}
