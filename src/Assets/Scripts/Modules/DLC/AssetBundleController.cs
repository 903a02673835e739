using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Loads the asset bundles of the game's content (stages, monsters, effects) and hands out their assets. The
/// bundles' prefabs are the game's own, loaded from its resources by their names.
/// </summary>
public class AssetBundleController : MonoBehaviour
{
    public delegate void AssetBundleCallback(bool isSuccess);

    /// <summary>The kinds of content file (the older DLC index keeps them by number).</summary>
    public enum AssetType { ASSET_BUNDLE, IMAGE, TEXT, JSON }

    private static AssetBundleController mInstance = null;

    /// <summary>The content queued for the next StartDownload, until its download is over.</summary>
    public List<DLC.Asset> assetStack = new List<DLC.Asset>();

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

    /// <summary>Queues a banner picture for the next StartDownload.</summary>
    public void LoadBanner(string bannerName)
    {
        assetStack.Add(new DLC.RawAsset(bannerName));
    }

    /// <summary>
    /// Downloads the queued content that is not on the device yet (the download screen shows when
    /// showProgress), then calls back.
    /// </summary>
    public void StartDownload(bool showProgress, AssetBundleCallback callback)
    {
        List<DLC.Asset> assets = new List<DLC.Asset>(assetStack);
        DLC.Controller.AddAsset(assets);
        DLC.Controller.StartDownload((downloaded) =>
        {
            assetStack.RemoveAll(x => assets.Contains(x));
            callback(true);
        }, showProgress ? DLC.DownloadType.LONG_DOWNLOAD : DLC.DownloadType.SHORT_DOWNLOAD);
    }

    /// <summary>The text of a downloaded JSON file of the game's content, in the player's language.</summary>
    public string GetJSText(string fileName)
    {
        return DLC.Loader.GetJsonText(fileName + ServerConnection.GetInstance().GetSuffix());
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
