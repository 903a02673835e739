/*
 * Spike trap that registers with ObstacleControl and switches between shown and hidden at each
 * round end, unless it is set to always show. A Coins entering while the spikes are up takes
 * DAMAGE, except in the HEROSTART round state. Each qualifying entrant stays in hitedList until it
 * leaves. When the spikes appear, showAnimationEnd damages every tracked living Coins once and
 * clears the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Obstacle_Spiked : ResponseObstacleBase {
	
	private bool isAlwaysShow;
	public Animation animation;
	private bool canAttack;
	private List<Coins> hitedList;
	private float DAMAGE = 50;

	private void Awake () {
		ObstacleControl.getInstance().add(this);
	}
	
	public override void setup(){
		hitedList = new List<Coins>();
		
		type = Stage.ResponseObstacleType.SPIKED;
		
		showing = false;
		canAttack = false;

		// z is -1 plus one hundredth of y: y 10 gives z -0.9, and y -20 gives z -1.2.
		transform.position = new Vector3(transform.position.x, transform.position.y, -1+transform.position.y*0.01f);

		// A zero value from the scene controller keeps the default damage of 50.
		if(TempSceneController.GetInstance().spikedDamage != 0){
			DAMAGE = TempSceneController.GetInstance().spikedDamage;
		}
		if(TempSceneController.GetInstance().spikedAlwaysShow){
			isAlwaysShow = TempSceneController.GetInstance().spikedAlwaysShow;
			show();
		}		
	}
	
	public override void onEndRound(){
		if(isAlwaysShow) return;
		if(showing){
			hide();
		}else{
			show();
		}
	}
	
	private void show(){
		showing = true;
		animation.Play("SpikedAppear");
		StartCoroutine("showAnimationEnd");
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/stage_spikes_pops_up");	
	}
	
	private IEnumerator showAnimationEnd(){
		if(hitedList == null){
			setup();
		}
		//dmage
		for(int i = 0;i<hitedList.Count;i++){
			if(!hitedList[i].isDie()){
				hitedList[i].DirectDamage(DAMAGE,false,DamageText.DamageType.NORMAL);
			}	
		}
		hitedList.Clear();
		
		canAttack = true;
		yield break;
	}
	
	private void hide(){
		showing = false;
		canAttack = false;
		animation.Play("SpikedDisappear");
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/stage_spikes_go_down");	
	}
	
	void OnTriggerEnter2D(Collider2D collision)
	{
		if(hitedList == null){
			setup();
		}
		//dmage
		Coins coins = collision.gameObject.GetComponent<Coins>();
		// Dead or flying Coins, ones already tracked, and heroes in their revive round are skipped
		// and not tracked.
		if(coins == null || coins.isDie() || hitedList.Contains(coins) || coins.isFlying || coins is Heros && (coins as Heros).mReviveRound) return;
		
		if(showing && !coins.isDie() && TempSceneController.GetInstance().roundState != BattleProcess.RoundStates.HEROSTART){
			coins.DirectDamage(DAMAGE,false,DamageText.DamageType.NORMAL);
			coins.HpBar.UpdateHpBarWithoutAnim(coins);
			
			if(coins is Heros && coins.hP <= 0) BattleUIController.getInstance().setIconNormal(coins as Heros);
		}
		
		// Entrants are tracked even when not damaged, so spikes that rise while they stand here
		// hit them in showAnimationEnd.
		hitedList.Add(coins);
	}
	
	void OnTriggerExit2D(Collider2D collision)
	{
		Coins coins = collision.gameObject.GetComponent<Coins>();
		if(coins == null || coins.isDie() || !hitedList.Contains(coins)) return;
		hitedList.Remove(coins);
	}
	
	/// <summary>
	/// Null data leaves the setup state as is, and only saved showing data raises the spikes.
	/// </summary>
	public override void LoadData(ResponseObstacleBaseData data)
	{
		if(data == null){
			return;
		}
		if(data.showing){
			show();
		}
	}
}
