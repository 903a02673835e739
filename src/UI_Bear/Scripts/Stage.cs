/// <summary>
/// Groups the enums that describe stage content and rules: tiles, props and obstacles, functional
/// ground areas, rewards, restrictions, spawn and wave modes, stage status and type, and ranking
/// settings. It also holds a static lava damage amount. No logic runs here. Most enums number their
/// members by position, so inserting a member shifts every later value. RewardType, TileType and
/// GetType carry explicit numbers, and some other enums fix only their first member at 0.
/// </summary>
public class Stage
{
	/// <summary>
	/// A mutable static rather than a const, so code can change it at runtime and every later
	/// reader sees the new amount.
	/// </summary>
	public static float LavaDamage = 100f;

	public enum BubbleType
	{
		NONE,
		HEALING,
		ATTACK_BUFF,
		DEFENSE_BUFF,
		POISON,
	}
	
	public enum ResponseObstacleType
	{
		SPIKED,
		MUSHROOM,
		SPRING
	}

	/// <summary>
	/// NONE comes first, so a default FunctionalAreaType is NONE; BubbleType above starts with NONE
	/// the same way.
	/// </summary>
	public enum FunctionalAreaType{
		NONE,
		HEALING,       //给所有角色回血
		ATTACK_UP,     //地表强化,所有角色强化
		DEFENSE_BUFF,  //不同角色受不同防御特性增强的影响
		POISON,		   //使队员身体状态变差（减少体力）
		FLOWER_POWDER, //花粉干扰，使队员命中率降低
		BUG,		   //使队伍视野受到严重干扰
		DEBUG,         //方便策划测试用的tile，随机出现属性和剩余回合数
		RANDOM_ATTACK_UP,   //地面随机的攻击加成地块
		MOON_WOMAN_ATTACK_UP,//该效果触发后将会随机选择一个角色翻倍翻十倍攻击力
		MOON_WOMAN_HEALING,  //该效果触发后将会随机选择一个角色回满血量
		RANDOM_SP_FULL,      //随机选择所以有队员中的一个回满SP条
		RANDOM_HEALING_FULL,  //随机选择所以有队员中的一个回满HP条
		ELEMENT_ATTACK_UP_HEAL,  //相同属性方块攻击强化，不同属性方块则回血
		ELEMENT_DAMAGE_DOWN_HEAL, //相同属性方块防御强化，不同属性方块则回血
		CACTUS,  //仙人掌，闪开有伤害。
		SUPER_ATTACK_UP,  //大火炉
		HEALING_FULL,     //回满HP
		SP_FULL,    //回满MP
		SIXSTARCIRCLE,	//六芒星
		SIXSTARCIRCLEPROPS,	//全选
		PULL,	//吸力
		PUSH,	//排斥力
		ATTACK,	//获得啄的权利
	}

    /// <summary>
    /// Values run from 1 to 4 with no member for 0, so default(GetType) is not a named value.
    /// </summary>
    public enum GetType
    {
        ALL = 1,        // 关卡贡献总星星数/投票排名的属性产生的值的会指定这个类型；
        LEADER = 2,     // 指定只有获得时长领导奖的英雄触发的效果或者是投票用的值；
        MEMBER = 3,     // 指定只有获得时长成员奖的英雄触发的效果或者是投票用的值；
        LAST = 4,       // 指定只有最后记录得的英雄触发的效果或者是投票用的值。票;
    }

	/// <summary>
	/// Only peace has an explicit value and every later member is numbered by position, so deleting
	/// or moving a member, including those marked deprecated, changes the numbers of all members
	/// after it.
	/// </summary>
	public enum PropsType
	{
		peace = 0,
		unknown,
		BUG_DAMAGE_CIRCLE,	// 会随时间变化的伤害区域
		BUG_DAMAGE_CIRCLE_SWITCH, // 开关式的伤害区域
		HERO_NPC,	// 英雄NPC,英雄变成类似石头人之类的东西，会阻挡移动，并且不能经常其所占的格子。（暂时没有写属性，和怪物属于同一类型）
		HP_OBJECT,	// HP恢复/突获物。表面有一个卡门贝尔图片。
		MAGIC_CIRCLE, // 可以是BOSS的一部分，用于攻击BOSS，魔法阵能量将会被平均分给所有相连魔法阵
		COLLIDE_TOWER_THUNDER, // 碰撞开关，碰到就触发开。
		COLLIDE_TOWER_FROZEN, // 碰撞开关，碰到就触发开。
		COLLIDE_TOWER_LAVA, // 碰撞开关，碰到就触发开。
		SPAWN_MONSTER, // 都会生产的灵体结晶，会反复产生怪物，对战胜利条件有影响。！可能会弃用。
		MOVE_BLOCK,  // 移动障碍物
		MOVE_DOOR,	// 移动门，作为移动障碍物使用
		MOVE_DOOR_SWITCH,	// 开关次数有限的门，开关是十字形循环
		MAGIC_CIRCLE_SWITCH,	// 开关类魔法阵，在这次更新中将要弃用
		CIRCLE,	// 将要弃用
		ON_OFF_CONST, // 一直保持开启或者关闭的机器，最佳搭档时会使用
		EGG, // 儿童版专用蛋
		ON_OFF_CIRCLE, // 弃用。
		ON_OFF_TOWER, // 弃用。
		WALL, // 弃用。
		COLLIDER_DAMAGE, // 碰撞触发的伤害障碍物
		HP_DAMAGE,	// 一直存在与场景上的伤害物品。（暂时只有一种样子，以后像场景一样可以由策划组直接提供随机生成器方案）
        HUNTER_PORTAL, //瀑布
        HUNTER_PORTAL_BUTTON_SWITCH, //控制台
        HUNTER_PORTAL_COLL_SWITCH, //碰撞开关
        CANNON,  //大炮
        ICE_BLOCK_CONTROLLER, //动态生成的冰块的生成器
        BLACK_HOLE, //黑洞
        MONSTER_DISAPPEAR, //消失器
        CATCH_ANIMAL_CONTROLLER, //关卡中收集动物道具生成器
        CATCH_ANIMAL, //关卡中需要收集的道具
        TRANSLATE_POINT_CONTROLLER,//动态传送点控制器
        TRANSLATE_POINT, //动态传送点
        ALL_ROUND_CANNON, //全方向大炮
        EMPTY_POINT,//空位
        ICE_BLOCK,	//冰块
        SPRING, //弹簧
        PULL_CIRCLE_CONTROLLER,	//吸力种子池
        BOUNCE, //反弹
        TUTOR_TIPS_CIRCLE,	//攻击教学塔
        PUSH_CIRCLE_CONTROLLER,	//排斥力种子池
        BOMB,   //塔类型炸弹
	}
		
	public enum RankStageType
	{
		NO,
		COMBO,
		MOVE,
		MIX,
		COOPERATION		
	}
	
	public enum RankObjectiveType
	{
		NO,
		MOVE,
		SPGAIN,
		KIL_LMONSTER,
		PREFECT,
	}
	
	public enum RankRewardType
	{
		NO,
		RANK,
		PERSONAL,
		FRIEND,
		ALL
	}
	
	/// <summary>
	/// Every member has an explicit number from 0 to 34, so reordering lines keeps the values
	/// stable; a new member needs a number not yet used.
	/// </summary>
	public enum RewardType
	{
		NONE = 0,
		COINS = 1,
		EXP = 2,
		HERO = 3,
		EQUIPMENT = 4,
		DIAMOND = 5,
		ENERGY = 6,
		PAL = 7,
		CANDY = 8,
        PVP = 9,
        GUILD = 10,
		EXPLORERKEY = 11,
		MYSTERYBAG = 12,
		TITLE = 13,
		BASE = 14,
		REBIRTH = 15,
		BOMBTICKET = 16,
		MYSTERYBAGEQUIP = 17,
		BAGSLOT = 18,
		EQUIPSLOT = 19,
		FRIENDSLOT = 20,
		CONTINUE = 21,
		ENERGYTICKET = 22,
		TIMESTICKET = 23,
		REWARDSLOT = 24,
		GACHA = 25,
        CLEANTICKET = 26,
        SKILLUP = 27,
        SP = 28,
        SHIELD = 29,
        HP = 30,
        DOUBLE_TICKET = 31,
        BATTLE_TICKET = 32,
        GAME_TICKET = 33,
        MYSTERYBAGGOLD_TICKET = 34,
	}
	
	public enum SpawnType
	{
		DEFAULT = 0,
		JUMP_FROM_OUTSIDE,
		JUMP_FROM_TOP,
	}
	
	/// <summary>
	/// NO is explicitly 0 and is therefore the default; the MIN and MAX members come in pairs for
	/// total cost, total level and user level.
	/// </summary>
	public enum StageRestrictionType
	{
		NO = 0,
		ELEMENT,
		RACE,
		AOE_TYPE,
		SIZE,
		MIN_TOTAL_COST,
		MAX_TOTAL_COST,
		MIN_TOTAL_LEVEL,
		MAX_TOTAL_LEVEL,
		MIN_USER_LEVEL,
		MAX_USER_LEVEL,
	}
	
	
	public enum StageStatus
	{
		NO,
		OPEN,
		CLOSE
	}
	
	public enum StageType
	{
		NO,
		STORY,
		DAILY,
		PERIOD,
		DAILYPERIOD,
		RANKING
	}
	/// <summary>
	/// Explicit numbers run from 0 to 11, and EMPTY is 0, which makes it the default TileType.
	/// </summary>
	public enum TileType{
		EMPTY=0,
		GRASS=1,
		SAND=2,
		WOOD_PLANK=3,
		LINOLEUM=4,
		SLATE=5,
		SEA=6,
		CAVE=7,
		LAVA=8,
		UWANT=9,
		ICE=10,
		GRASS_BLOCK_TELEPORT=11
	}
	
	/// <summary>
	/// DEFAULT is 0 and the default; BY_TURN and BY_PLAYER_POSITION follow as 1 and 2.
	/// </summary>
	public enum WaveType
	{
		DEFAULT = 0,
		BY_TURN,
		BY_PLAYER_POSITION
	}
}
