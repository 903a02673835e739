/*
 * Keeps a single monetization component for the whole run. GetInstance caches a component already
 * in the scene, or creates a host object and adds one when none exists. Awake marks that host
 * object to survive scene loads.
 */
using UnityEngine;
using System;

public class JalnorexMonetization : MonoBehaviour
{
    private static JalnorexMonetization mInstance = null;

    public static JalnorexMonetization GetInstance()
    {
        if (mInstance == null)
        {
            JalnorexMonetization comp = FindObjectOfType<JalnorexMonetization>();
            if (comp != null)
            {
                mInstance = comp;
            }
            else
            {
                GameObject obj = new GameObject("JalnorexMonetization");
                mInstance = obj.AddComponent<JalnorexMonetization>();
            }
        }

        return mInstance;
    }

    bool isAdcolonyAvailable = false;

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    public void Init()
    {

    }

    /// <summary>
    /// Returns a one-element array that holds only the iOS zone id.
    /// </summary>
    public string[] GetVideoZoneIdsAsStringArray()
    {
        string[] zoneIds = new string[1];
        zoneIds[0] = JalnorexConfig.AD_COLONY_IOS_ZONE_ID;
        return zoneIds;
    }

    public bool isPlayable
    {
        get
        {
            // Always false, so video playback is always reported as unavailable.
            return false;
        }
    }

    public void OnDestroy()
    {

    }

    void OnV4VCResult(bool success, string name, int amount)
    {
        
    }

    void OnVideoStarted()
    {
        
    }

    public void ShowRewardedAd()
    {

    }

    private void HandleResult(bool result)
    {

    }

    private Action<bool> __callback;
    public void PlayVideo(Action<bool> callback)
    {

    }
}
