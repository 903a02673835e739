/*
 * Plans a chain of equipment fusions over the server's equipment list without sending anything.
 * Each confirmed step is a UIEquipFuseHistory in histories, and currentHistory is the pair still
 * being picked. Refresh rebuilds equipmentDataList from ServerConnection and replays the histories
 * over it: each target gets its predicted stats and each consumed piece is dropped. Apply,
 * ApplyAll and Undo change histories and then call Refresh, while Select only edits
 * currentHistory. totalCost and hasEnoughCoins add up the confirmed steps only.
 */
using System.Collections.Generic;
using System;

public class UIEquipFuseData
{
	/// <summary>
	/// Its equipmentID decides which pieces Refresh lists while shouldMatchTarget is true.
	/// </summary>
	private EquipBagSyncData targetEquipment;
	
	public List<UIEquipmentData> equipmentDataList = new List<UIEquipmentData>();
	
	public List<UIEquipFuseHistory> histories = new List<UIEquipFuseHistory>();
	public UIEquipFuseHistory currentHistory;
	
	/// <summary>
	/// When false, Refresh lists every piece instead of only the target's equipmentID and wild
	/// cards.
	/// </summary>
	public bool shouldMatchTarget = true;
	
	public UIEquipFuseData( EquipBagSyncData targetEquipment )
	{
		this.targetEquipment = targetEquipment;
		
		// Refresh must run first because Select looks the bag ID up in equipmentDataList; the
		// target then starts out as equipA of a new currentHistory.
		this.Refresh();
		this.Select( targetEquipment.equipBagID );
	}
	
	public bool haveHistories { get { return this.histories != null && this.histories.Count > 0; } }
	
	public bool haveCurrentHistory { get { return currentHistory != null && currentHistory.equipA != null; } }
	
	public int totalCost 
	{
		get 
		{
			int cost = 0;
			foreach( UIEquipFuseHistory history in this.histories )
			{
				cost += history.cost;
			}

			return cost;
		}
	}
	
	public bool hasEnoughCoins { get { return GlobalData.GetInstance().playerProfile.coin >= this.totalCost; } }
	
	/// <summary>
	/// -1 when nothing is picked.
	/// </summary>
	public int currentSelectedEquipmentBagId { get { return this.haveCurrentHistory? this.currentHistory.targetEquip.bagID : -1; } }
	
	public void Apply()
	{
		if( this.currentHistory == null || !this.currentHistory.canFusion )
		{
			return;
		}
		// Refreshing after the push drops the consumed piece from the list and shows the target
		// with its predicted stats.
		this.histories.Add( this.currentHistory );
		this.currentHistory = null;
		this.Refresh();
	}


	public bool canApplyAll
	{
		get
		{
			// Refused when the first piece is favourited, equipped or at maxLevel. Otherwise at
			// least one other piece with the same equipmentID and level that is neither favourited
			// nor equipped is needed.
			if( this.currentHistory == null || this.currentHistory.equipA.isFavourited || this.currentHistory.equipA.isEquipped || this.currentHistory.equipA.level == this.currentHistory.equipA.maxLevel )
			{
				return false;
			}
			
			int count = equipmentDataList.FindAll( x => 
			                                      x.equipmentID == this.currentHistory.equipA.equipmentID && 
			                                      x.bagID != this.currentHistory.equipA.bagID && 
			                                      x.level == this.currentHistory.equipA.level &&
			                                      !x.isFavourited &&
			                                      !x.isEquipped
			                                      ).Count;
			
			return count >= 1;
		}
	}
	
	public void ApplyAll()
	{
		if( this.currentHistory == null )
		{
			return;			
		}
		
		int equipId = this.currentHistory.equipA.equipmentID;
		int equipLevel = this.currentHistory.equipA.level;
		
		// Pairs matching pieces two at a time. Example: with A picked and B..E matching in list
		// order, it records A+B, then C+D, then finds no partner for E and stops with two new
		// histories.
		while( this.currentHistory != null )
		{
			int index = equipmentDataList.FindIndex( x =>
                                                     x.equipmentID == equipId && 
			                                         x.bagID != this.currentHistory.equipA.bagID && 
                                                     x.level == equipLevel &&
			                                         !x.isFavourited &&
			                                         !x.isEquipped 
			                                       );
			if( index >= 0 )
			{
				// Batch steps are marked skipped so that one Undo removes them together.
				this.currentHistory.AddAnotherEquip( this.equipmentDataList[index], true );
				this.histories.Add( this.currentHistory );
				
				// Both pieces leave the local list directly rather than through Refresh, so the
				// loop cannot pick them again.
				this.equipmentDataList.RemoveAll( x => x.bagID == this.currentHistory.equipA.bagID || x.bagID == this.currentHistory.equipB.bagID );
				
				int nextIndex = this.equipmentDataList.FindIndex( x => 
				                                                 x.equipmentID == equipId && 
				                                                 x.level == equipLevel &&
				                                                 !x.isFavourited &&
				                                                 !x.isEquipped 
				                                               );
				if( nextIndex >= 0 )
				{
					this.currentHistory = new UIEquipFuseHistory( this.equipmentDataList[nextIndex] );
				}
				else
				{
					this.currentHistory = null;
				}
			}
			else
			{
				this.currentHistory = null;
			}
		}
		
		if( this.histories != null && this.histories.Count > 0 )
		{
			// The last step stays unmarked. Undo pops it, then pops the marked steps below it, and
			// stops at the previous unmarked step.
			this.histories[this.histories.Count-1].isSkipped = false;
		}
		this.Refresh();
	}
	
	public bool Undo()
	{
		// A pending pick is discarded first, and confirmed steps are left alone.
		if( this.currentHistory != null )
		{
			this.currentHistory = null;
			this.Refresh();
			return true;
		}
		
		if( this.histories.Count > 0 )
		{		
			int currentBagID = this.histories[this.histories.Count-1].targetEquip.bagID;
			
			this.histories.RemoveAt( this.histories.Count-1 );
			
			if( this.histories.Count > 0 )
			{
				int uniqueIndex = this.histories.Count-1;
				// When the loop ends, currentBagID holds the target of the earliest step removed,
				// and that piece is picked again as equipA below.
				while( this.histories[uniqueIndex].isSkipped )
				{
					currentBagID = this.histories[uniqueIndex].targetEquip.bagID;
					
					this.histories.RemoveAt( uniqueIndex );
					if( this.histories.Count > 0 )
					{
						uniqueIndex = this.histories.Count-1;
					}
					else
					{
						break;
					}
				}
			}

			this.Refresh();
			this.Select( currentBagID );
			this.Refresh();
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns true for a first pick, for clearing by re-picking equipA, or for a partner accepted
	/// by AddAnotherEquip, which replaces any earlier equipB. Returns false for an unknown bag ID,
	/// a wild card as first pick, or a rejected partner.
	/// </summary>
	public bool Select( int equipBagID )
	{
		UIEquipmentData equipData = equipmentDataList.Find( x => x.bagID == equipBagID );
		
		if( equipData != null )
		{
			if( this.haveCurrentHistory )
			{
				if( equipData.bagID == this.currentHistory.equipA.bagID )
				{
					this.currentHistory = null;
					return true;
				}
				
				if( this.currentHistory.AddAnotherEquip( equipData ) )
				{
					return true;
				}
			}
			else
			{
				if( equipData.isWildCard )
				{
					return false;
				}

				this.currentHistory = new UIEquipFuseHistory( equipData );
				return true;
			}
		}
		
		return false;
	}
	
	public void Refresh()
	{
		List<UIEquipmentData> equipDataList = new List<UIEquipmentData>();
		
		foreach( EquipBagSyncData syncData in ServerConnection.GetInstance().GetEquipmentList() )
		{
			UIEquipmentData data = new UIEquipmentData( syncData );
			if( data.equipmentID == this.targetEquipment.equipmentID || data.isWildCard || !shouldMatchTarget )
			{
				equipDataList.Add( data );
			}
		}
		
		// Histories are replayed in order, and each one finds its target by bagID, which the
		// replaced entry keeps.
		foreach( UIEquipFuseHistory history in this.histories )
		{
			int index = equipDataList.FindIndex( x => x.bagID == history.targetEquip.bagID );
			if( index >= 0  )
			{
				EquipBagSyncData original = equipDataList[index].equipmentServerData;
				EquipBagSyncData upgraded = history.predictedEquip.equipmentServerData;
				
				// Identity, text, favourite and equipped flags, level range, date and cards come
				// from the owned piece; stats, skill, price, rarity and level come from the
				// prediction.
				equipDataList[index] = new UIEquipmentData( new EquipBagSyncData( original.equipBagID, original.equipmentID, original.equipmentNo, original.fullName, original.fullDescription, original.origName, original.origDescription,original.param,
			                                                                     upgraded.hp, upgraded.def, upgraded.atk, upgraded.rcv, upgraded.skill, upgraded.critical, upgraded.sellPrice, upgraded.resourceID, upgraded.type, upgraded.value, upgraded.rarity, upgraded.level,
			                                                                     original.favourite, original.isEquipped, original.teamOrder, original.minLevel, original.maxLevel, original.getDate, original.cards ) );
				
				equipDataList.RemoveAll( x => x.bagID == history.resolveEquip.bagID );
			}
		}
		
		equipmentDataList = new List<UIEquipmentData>();
		foreach( UIEquipmentData data in equipDataList )
		{
			equipmentDataList.Add( data );
		}
		
		// Each CompareTo here yields -1, 0 or 1, and each weight exceeds the sum of all smaller
		// ones, so the first key that differs decides. The order is: non-wild cards, equipped and
		// favourited, equipped, favourited, then ascending equipmentID, ascending level,
		// descending bagID. Example: x is a wild card and y is not, giving 64 plus at most 63
		// either way, so x sorts after y.
		this.equipmentDataList.Sort( ( UIEquipmentData x, UIEquipmentData y ) => 
		                     {
									return 
										64 * x.isWildCard.CompareTo( y.isWildCard ) +
										32 * (y.isEquipped && y.isFavourited).CompareTo( x.isEquipped && x.isFavourited ) +
										16 * y.isEquipped.CompareTo( x.isEquipped ) + 
										 8 * y.isFavourited.CompareTo( x.isFavourited ) + 
										 4 * x.equipmentID.CompareTo(y.equipmentID) +
										 2 * x.level.CompareTo(y.level) + 
										 1 * y.bagID.CompareTo(x.bagID);
		                     } );
	}
}
