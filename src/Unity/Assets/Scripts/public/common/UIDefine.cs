using UnityEngine;

public class UIDefine : MonoBehaviour {

	//共通
	public const int _MAXPARTY = 5;
	public const int _POWERUPPRICE = 100;
	public const float _BUTTONDIM = 0.7f;
	//リスト filter order

	//コインアニメーション
	public const float _COINCOUNTANIMTIME = 0.5f;

	//フェード共通
	public const float _FADETIME = 0.2f;

	public const float POPUP_TIME = 0.26f;
	public const float POPDOWN_TIME = 0.2f;
	public const float DELAY_TIME = 0.03f;

	public const float COMPONENT_FADEOUT = 0.26f;
	public const float COMPONENT_FADEIN = 0.2f;

	public enum ListOrder{NO, FAV, RANK, ACTIVE, ADDED, USE, RARE, COST, HP, ATK, DEF, RCV, SIZE, LEVEL, LATEST, NUM, EVO, RACE, AOE_TYPE, FEED_EXP, SELL_COIN, TEAM, FRIEND, GET, ELEMENT, PRICING, SKILL_LEVEL}
	public enum ListFilter{NO, ACTIVE, FRIEND, USER,
		HERO_TYPE,    	//一般  
		EQUIPMENT, 		//装備	
		PASSIVE_SKILL,	//受身スキル	
		ELEMENTS_FIRE,		//すべて属性火  
		ELEMENTS_WATER,	//すべて属性水	
		ELEMENTS_WOOD,		//すべて属性木	
		ELEMENTS_LIGHT,	//すべて属性光	
		ELEMENTS_DARK,		//すべて属性闇	
		AOE_MELEE,		//攻撃範囲一列
		AOE_RANGE,		//攻撃範囲直線
		AOE_MAGE,		//攻撃範囲範囲
		SIZE_SMALL,		//サイズ小
		SIZE_MIDDLE,		//サイズ中
		SIZE_BIG,		//サイズ大
		RACE_MYTHICAL,	//神話	
		RACE_LEGEND,	//伝説	
		RACE_HERO,		//英雄	
		RACE_CHAOS,		//混沌	
		RACE_GROUP,	//組織	
		RACE_WILD,		//野生	
		RACE_EXP,		//お経験値
		RACE_EVO,		//進化素材	
		RACE_STA,		//ステータス上昇 
		RACE_GOLD,		//金稼ぐ	
	}
	public enum StageFeatureType{NONE, MAGIC_CIRCLE, TOWER, RECOVER, FLOWER_POWDER, BUGINFLECT, DESTROYABLE_OBJECT, REMOVE_ENEMY_BUFF, LAVA, REMOVE_BUG, DOOR_AND_POLE, WIND, BOMB}
}
