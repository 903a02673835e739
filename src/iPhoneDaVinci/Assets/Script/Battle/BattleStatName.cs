/// <summary>The names of the battle statistics StatisticController keeps (missions and achievements read them).</summary>
public class BattleStatName
{
	public const string ADD_STATUS = "ADD_STATUS";
	public const string Bomb_Hit = "Bomb_Hit";
	public const string Bomb_Hit_Monster = "Bomb_Hit_Monster";
	public const string COLLIDE_TOWER_FROZEN = "COLLIDE_TOWER_FROZEN";
	public const string COLLIDE_TOWER_LAVA = "COLLIDE_TOWER_LAVA";
	public const string COLLIDE_TOWER_THUNDER = "COLLIDE_TOWER_THUNDER";
	public const string Clean_Flower = "Clean_Flower";
	public const string Collide_With_Monster = "Collide_With_Monster";
	public const string Collide_With_Team = "Collide_With_Team";
	public const string Destroy_Object = "Destroy_Object";
	public const string Enemies_Moved = "Enemies_Moved";
	public const string Enemy_Hp_Object_Killed = "Enemy_Hp_Object_Killed";
	public const string Enemy_Land_On_Circle = "Enemy_Land_On_Circle";
	public const string Get_Item = "Get_Item";
	public const string Get_Object = "Get_Object";
	public const string Great_Land = "Great_Land";
	public const string Hero_Hp_Object_Killed = "Hero_Hp_Object_Killed";
	public const string Hero_Land_On_Circle = "Hero_Land_On_Circle";
	public const string Hit_By_Boss = "Hit_By_Boss";
	public const string Land_On_Circle = "Land_On_Circle";
	public const string Land_On_Lava = "Land_On_Lava";
	public const string Max_Chain = "Max_Chain";
	public const string Max_Number_Of_Accumulated_Combo = "Max_Number_Of_Accumulated_Combo";
	public const string Max_Number_Of_Combo = "Max_Number_Of_Combo";
	public const string Number_Of_Attacked = "Number_Of_Attacked";
	public const string Number_Of_BeingAttacked = "Number_Of_BeingAttacked";
	public const string Number_Of_Died = "Number_Of_Died";
	public const string Number_Of_Missed = "Number_Of_Missed";
	public const string Number_Of_Move = "Number_Of_Move";
	public const string Number_Of_NPC_Died = "Number_Of_NPC_Died";
	public const string Number_Of_Skill_Used = "Number_Of_Skill_Used";
	public const string Perfect_Land = "Perfect_Land";
	public const string Perfect_Melee = "Perfect_Melee";
	public const string Perfect_Range = "Perfect_Range";
	public const string Stop_At = "Stop_At";
	public const string Team_Bonus = "Team_Bonus";
	public const string Total_Combo = "Total_Combo";
	public const string Total_SP = "Total_SP";
	public const string Total_Wave = "Total_Wave";
}
