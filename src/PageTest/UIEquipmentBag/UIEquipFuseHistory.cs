/// <summary>
/// Records one fusion step. equipA is the first pick; unless it is at max level, predictedEquip is
/// the same equipment one level higher and cost is its upgrade price. A second piece is accepted
/// only when equipA.CanFuseWith it. targetEquip is equipB when that piece is equipped or
/// favourited, otherwise equipA, and resolveEquip is the other, consumed piece.
/// </summary>
public class UIEquipFuseHistory
{
	public bool isSkipped;
	
	public UIEquipFuseHistory( UIEquipmentData equipA )
	{
		this.equipA = equipA;
		if( !equipA.isMaxLevel )
		{
			this.predictedEquip = UIEquipmentData.Create( equipA.equipmentID, equipA.level + 1  );
			this.cost = equipA.GetUpgradeCost();
		}
	}
	
	public UIEquipmentData equipA { get; private set; }
	public UIEquipmentData equipB { get; private set; }
	public UIEquipmentData predictedEquip { get; private set; }
	public int cost { get; private set; }

	public UIEquipmentData targetEquip { get { return this.equipB != null && (this.equipB.isEquipped || this.equipB.isFavourited)? this.equipB : this.equipA; } }
	public UIEquipmentData resolveEquip { get { return this.equipB == null? null : this.equipA.bagID == this.targetEquip.bagID? this.equipB : this.equipA; } }

	public bool canFusion { get { return this.equipA != null && this.equipB != null; } }
	
	public bool AddAnotherEquip( UIEquipmentData equipB, bool isSkipped = false )
	{
		if( !this.equipA.CanFuseWith( equipB ) )
		{
			return false;
		}
		
		this.isSkipped = isSkipped;
		
		this.equipB = equipB;
		
		return true;
	}
}
