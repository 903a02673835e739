/*
 * Gives a hero a soul-link buff. Its attack, defence and recovery rise by another hero's stats
 * scaled by buffValue. The second constructor computes these bonuses from the adder, and the first
 * restores them through load. OnInstall resets the holder's soul-link factors before adding, so
 * only this link's bonus counts, and OnUninstall subtracts it. ReLoad draws a line between the two
 * heroes through the shared CollisionLineControl, and OnEndRound hides and releases the lines. The
 * scale and bonuses are saved in f1 to f4.
 */
using UnityEngine;
using System.Collections.Generic;
public class StatusSoulLink : CoinsStatus
{
		public float buffValue;
		public float SoulLinkAtk;
		public float SoulLinkDef;
		public float SoulLinkRec;
		public Coins Adder;
		/// <summary>
		/// Keeps the list object taken from the CollisionLineControl singleton when the status is
		/// created; OnEndRound walks it to hide the lines.
		/// </summary>
		public List<SixStarCollisionLineCorntrol> link=CollisionLineControl.GetInstance().Sixlinelist;
		public StatusSoulLink (Coins coin, CoinsStatusData data)
		{
				load (data);
				mMaster = coin;
		}
	
		public StatusSoulLink (Coins myMaster, Coins adder, float buffValue, int lifeCircle)
		{
				mStatus = status.SoulLink;
				mRemain = lifeCircle;
				mMaster = myMaster;
				this.buffValue = buffValue;
				Adder = adder;
				// Example: an adder attack of 100 with buffValue 0.2 gives SoulLinkAtk 20; defence
				// and recovery scale the same way.
				SoulLinkAtk = (Adder as Heros).attack * buffValue;
				SoulLinkDef = (Adder as Heros).defence * buffValue;
				SoulLinkRec = (Adder as Heros).recover * buffValue;
				soullinkadder = (int)(Adder as Heros).teamID;
		}

		public override void  ReLoad()
		{
		
				List<Heros>newheroesList=new List<Heros>();
				newheroesList=TempSceneController.GetInstance().heroesList;

				// The heroes are looked up by using teamID as an index into heroesList, both for
				// the holder and for the adder.
				CollisionLineControl.GetInstance().requireLineSix(newheroesList[(int)(mMaster as Heros).teamID].transform,newheroesList[soullinkadder].transform,1);
		}
		

		public override void OnInstall ()
		{
				mMaster.showStatusIcon(status.AtkUp);
				mMaster.showStatusIcon(status.DefUp);
				mMaster.showStatusIcon(status.RecUp);

				(mMaster as Heros).StatusSoulLinkAttackFactor = 0;
				(mMaster as Heros).StatusSoulLinkDefenceFactor = 0;
				(mMaster as Heros).StatusSoulLinkrecoverFactor = 0;
				
				(mMaster as Heros).StatusSoulLinkAttackFactor += SoulLinkAtk;
				(mMaster as Heros).StatusSoulLinkDefenceFactor += SoulLinkDef;
				(mMaster as Heros).StatusSoulLinkrecoverFactor += SoulLinkRec;
				
		}

		public override void OnUninstall ()
		{
				(mMaster as Heros).StatusSoulLinkAttackFactor -= SoulLinkAtk;
				(mMaster as Heros).StatusSoulLinkDefenceFactor -= SoulLinkDef;
				(mMaster as Heros).StatusSoulLinkrecoverFactor -= SoulLinkRec;
				
		}
		
		
		
		public override void OnEndRound ()
		{
				UpdateStatus();
				if (link != null && link.Count > 0) {
						for (int i = 0; i < link.Count; i++) {
								(link [i]).gameObject.SetActive (false);
								
						}
						CollisionLineControl.GetInstance ().releaseAllLine ();
				}
		}
		
		
		
		public override CoinsStatusData save ()
		{
				
				CoinsStatusData data = base.save ();
				data.f1 = buffValue;		
				data.f2 = SoulLinkAtk;
				data.f3 = SoulLinkDef;
				data.f4 = SoulLinkRec;
				return data;
		}
		
		public override void load (CoinsStatusData data)
		{
				base.load (data);
				this.buffValue = data.f1;
				SoulLinkAtk = data.f2;
				SoulLinkDef = data.f3;
				SoulLinkRec = data.f4;
				
		}
		
}
