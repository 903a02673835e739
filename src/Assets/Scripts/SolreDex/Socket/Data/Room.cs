/*
 * Serializable room state: the stage, room ID, leader, member list and start/join flags, plus a
 * separate room-count wrapper.
 */
using System;
using System.Collections.Generic;

namespace SolreDex.Socket.Data
{
	[Serializable]
	public class Room
	{
		public int stageID = 0;        // 房间所属的区域
		public string roomID = string.Empty; // 房间的唯一编号	
		public int leader = 0;		//房间创建者
		[UnityEngine.SerializeField]
		public List<RoomUser> users = null;
        public bool started = false;
        public bool canJoin = false;
        public bool midJoin = false;
	}

    [Serializable]
    public class RoomCount
    {
        public int roomCount = 0;
    }
}
