/*
 * Serializable district payloads: the district's hunting-boss list, and the lobby view with
 * remaining attempts, room count and invite count.
 */
using System;
using System.Collections.Generic;

namespace SolreDex.Socket.Data
{
    [Serializable]
    public class DistrictInfo
    {
        [UnityEngine.SerializeField]
        public List<HuntingBoss> huntingBoss = null;
    }

    [Serializable]
    public class DistrictInfoInsideLobby
    {
        public int remainTimes = 0;    // 剩余的打该区域掉落boss的次数
        public int roomCount;       // 当前共有的房间数量
        public int inviteCount;     // 当前好友的邀请次数
    }
}
