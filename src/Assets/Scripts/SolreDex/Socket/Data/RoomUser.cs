/*
 * Serializable per-player room data: identity, level, chosen team, heroes, rewards and the ready,
 * moved, kicked and like state. StageHero adds nothing to BagHeroes, so it only gives the type its
 * own name.
 */
using System;
using System.Collections.Generic;

namespace SolreDex.Socket.Data
{
    /// <summary>
    /// 玩家在区域中的抽象类
    /// </summary>
	[Serializable]
	public class RoomUser
	{
		public int userID = 0;
		public int baseID = 0;
		public int level = 0;
		public int teamID = 0;		//编辑队伍ID
		public string name = string.Empty;
		[UnityEngine.SerializeField]
		public List<StageHero> stageHero = null;
        [UnityEngine.SerializeField]
        public List<object> rewards = null;
		public bool ready = false;		//是否准备
		public bool moved = false;
        public bool isKicked = false;
        public int likeCount = 0;
	}
    
    /// <summary>
    /// 区域中英雄的抽象类
    /// </summary>
	[Serializable]
	public class StageHero : BagHeroes
	{
	}
}
