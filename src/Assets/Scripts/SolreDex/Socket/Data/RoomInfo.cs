/*
 * Serializable wrapper that holds a single Room, null until filled.
 */
namespace SolreDex.Socket.Data
{
    [System.Serializable]
    public class RoomInfo
    {
        [UnityEngine.SerializeField]
        public Room room = null;
    }
}
