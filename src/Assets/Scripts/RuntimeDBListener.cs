using UnityEngine;

/// <summary>
/// Tells the screens when a data sync has changed the runtime DB, so their numbers and red dots refresh.
/// </summary>
public class RuntimeDBListener : MonoBehaviour
{
    private static RuntimeDBListener mInstance = null;

    public static void InitIfNotExists()
    {
        if (mInstance == null)
        {
            mInstance = new GameObject("RuntimeDBListener").AddComponent<RuntimeDBListener>();
            DontDestroyOnLoad(mInstance.gameObject);
            EventManager.GetInstance().addEventListener(ServerEvent.DATAS_SYNC, mInstance.gameObject, "OnDataSynced");
        }
    }

    void OnDataSynced(ServerEvent e)
    {
        if (e.result == ServerEvent.ServerResultCode.SUCCESS)
        {
            EventManager.GetInstance().dispatchEvent(new SyncEvent(SyncEvent.SYNC_USER_INFO));
            EventManager.GetInstance().dispatchEvent(new SyncEvent(SyncEvent.SYNC_RED_DOT_DISPLAY));
        }
    }
}
