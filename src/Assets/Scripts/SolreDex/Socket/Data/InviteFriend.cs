/*
 * Serializable invitation data: each entry names a user, a stage and a room, and InviteList pairs
 * the entries with the server time.
 */
using System;
using System.Collections.Generic;

namespace SolreDex.Socket.Data
{
	[Serializable]
	public class InviteFriend
	{
		public int userID = 0;
        public int stageID = 0;       // 房间所属的区域
		public string roomID; // 房间的唯一编号	
	}

    [Serializable]
    public class InviteList
    {
        public DateTime serverTime;
        public List<InviteFriend> list;
    }
}
