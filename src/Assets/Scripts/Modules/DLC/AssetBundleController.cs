using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Loads the asset bundles of the game's content (stages, monsters, effects) and hands out their assets. The
/// bundles' prefabs are the game's own, loaded from its resources by their names.
/// </summary>
public class AssetBundleController : MonoBehaviour
{
    private static AssetBundleController mInstance = null;

    private List<string> loadedBundles = new List<string>();

    public static AssetBundleController GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new GameObject("AssetBundleController").AddComponent<AssetBundleController>();
            DontDestroyOnLoad(mInstance.gameObject);
        }
        return mInstance;
    }

    /// <summary>Loads the bundles (once each), then calls onLoaded.</summary>
    public void LoadAssetBundle(List<string> bundleNames, Action onLoaded)
    {
        foreach (string bundleName in bundleNames)
        {
            if (!loadedBundles.Contains(bundleName))
            {
                loadedBundles.Add(bundleName);
            }
        }
        if (onLoaded != null)
        {
            onLoaded();
        }
    }

    public T GetAsset<T>(string bundleName, string assetName) where T : UnityEngine.Object
    {
        return Resources.Load<T>(assetName);
    }

    public void ReleaseAsset(string bundleName)
    {
        loadedBundles.Remove(bundleName);
    }
}
