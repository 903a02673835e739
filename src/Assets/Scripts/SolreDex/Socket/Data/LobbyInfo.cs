/*
 * Serializable lobby payload that combines the lobby-side district counters with the hunting-boss
 * list; both fields stay null unless filled.
 */
using System;
using System.Collections.Generic;

namespace SolreDex.Socket.Data
{
    [Serializable]
    public class LobbyInfo
    {
        [UnityEngine.SerializeField]
        public DistrictInfoInsideLobby districtInfo = null;
        [UnityEngine.SerializeField]
        public List<HuntingBoss> huntingBoss = null;

    }
}
