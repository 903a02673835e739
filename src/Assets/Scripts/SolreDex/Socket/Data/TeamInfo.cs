/*
 * Serializable team payload: the team list plus a flag telling whether a room already exists.
 */
using System.Collections.Generic;

namespace SolreDex.Socket.Data
{
    [System.Serializable]
    public class TeamInfo
    {
        // 存储在本地的队伍列表
        [UnityEngine.SerializeField]
        public List<Team> teams;
        public bool hasExistRoom;
    }
}
