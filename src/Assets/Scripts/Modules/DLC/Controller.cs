/*
 * Keeps a queue of asset files that still need downloading and hands that queue to a DLCCanvas for
 * download. The first read of instance builds a persistent GameObject, and Init reconciles the
 * stored download records with the configured preload resources and then saves them. Callers queue
 * assets with AddAsset and then call StartDownload. StartDownload empties the queue, keeps only
 * the files whose server entry differs from the stored record, and opens the canvas only when at
 * least one file is left. The completion callback receives an empty list on every path.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using DLC;

namespace DLC
{
    public class Controller : iMono
    {
        static Controller __instance = null;
        public static Controller instance
        {
            get
            {
                // Created lazily on first access, so Init runs once and before any caller can use
                // the records; DontDestroyOnLoad keeps the object across scene loads.
                if (__instance == null)
                {
                    __instance = iMono.CreateGameObject<Controller>("[DLC Controller]");
                    __instance.Init();
                    DontDestroyOnLoad(__instance);
                }
                return __instance;
            }
        }

        /// <summary>
        /// Filled by _StartDownload for every pending asset before any download is attempted, and
        /// never cleared, so later AddAsset calls for those names are ignored.
        /// </summary>
        private List<string> downloadedAssetNames = new List<string>();
        private List<Asset> pendingAssets = new List<Asset>();
        public DownloadRecordCollection downloadRecordCollection;

		void Init()
		{
			downloadRecordCollection = DownloadRecordCollection.Read();
			foreach (var item in Game.config.preloadResources.resources.ToList())
			{
				// A record whose type is NONE marks a preload resource that has no stored entry
				// yet; the branches below choose how each existing entry is refreshed.
				var record = downloadRecordCollection.FindRecord(item.fileName);
				if (record.type == DownloadRecordData.Type.NONE)
				{
					record = new DownloadRecordData(item.fileName);
					record.SetupByPreloadResources(item);
					downloadRecordCollection.AddRecord(record, false);
				}
				else
                if (record.type == DownloadRecordData.Type.DLC && record.hash == item.hash)
				{ //update local record for updating PreloadResources for same DLC ver.
                    record.SetupByPreloadResources(item);
				}
                else if (record.type == DownloadRecordData.Type.RESOURCE && record.IsMatchPreloadResourceRecord(item) == false)
                {
                    Debug.LogWarning("==>" + item.resourceName);
                    record.SetupByPreloadResources(item);
                }
                else if (record.type == DownloadRecordData.Type.NON_MANAGE)
                {
                    record.SetupByPreloadResources(item);
                }
			}
			// Saved once after the loop, so every added or refreshed record is written together.
			downloadRecordCollection.Save();
		}

        public static void AddAsset(Asset asset)
        {
            instance._AddAsset(asset);
        }

        public static void AddAsset(List<Asset> assets)
        {
            foreach (var item in assets)
            {
                AddAsset(item);
            }
        }

        public static void StartDownload(Action<List<Asset>> onCompleted, DownloadType downloadType = DownloadType.SHORT_DOWNLOAD)
        {
            instance._StartDownload(onCompleted, downloadType);
        }

        void _AddAsset(Asset asset)
        {
            // Invalid assets are dropped without any message.
            if (asset.isValid == false)
            {
                return;
            }

            if (pendingAssets == null)
            {
                pendingAssets = new List<Asset>();
            }

            // Removes duplicates by fileName across both lists. For example, adding "a.png" twice
            // before StartDownload queues it once, and adding it after StartDownload queues
            // nothing.
            if (!downloadedAssetNames.Contains(asset.fileName) && !pendingAssets.Exists(x => x.fileName == asset.fileName))
            {
                pendingAssets.Add(asset);
            }
        }

        void _StartDownload(Action<List<Asset>> onCompleted, DownloadType downloadType = DownloadType.SHORT_DOWNLOAD)
        {
            // With nothing queued, the callback runs immediately and synchronously.
            if (pendingAssets == null || pendingAssets.Count <= 0)
            {
                onCompleted(new List<Asset>());
            }
            else
            {
                var db =  DB.GetInstance() ;
                var dlcs = db.GetAllDLContent();

                List<DlContentSyncData> dlcDatas = new List<DlContentSyncData>();
                foreach (Asset asset in pendingAssets)
                {
                    DlContentSyncData matchedDLC = dlcs.Find(x => x.file == asset.fileName);
                    // A file unknown to the server list is requested with only its name set, but
                    // only if no local record exists either; otherwise it is skipped.
                    if (matchedDLC == null)
                    {
                        var record = downloadRecordCollection.FindRecord(asset.fileName);
                        if (record.type == DownloadRecordData.Type.NONE)
                        {
                            Debug.LogWarning("[DLC] Requesting download non-existing DLC: " + asset.fileName);
                            dlcDatas.Add(new DlContentSyncData() { file = asset.fileName });
                        }
                    }
                    else
                    {
                        // Known server entries are compared against the record collection held on
                        // Game.runtimeData.db, and only mismatches are downloaded.
                        if (!Game.runtimeData.db.downloadRecordCollection.IsMatchRecord(matchedDLC))
                        {
                            dlcDatas.Add(matchedDLC);
                        }
                    }

                    downloadedAssetNames.Add(asset.fileName);

                }

                // The queue is replaced before the download starts, so assets added while the
                // canvas is running wait for the next StartDownload.
                pendingAssets = new List<Asset>();

                if (dlcDatas.Count > 0)
                {
                    DownloadSetting downloadSetting = new DownloadSetting();
                    downloadSetting.downloadType = downloadType;
                    downloadSetting.dlcDatas = dlcDatas;
                    downloadSetting.showAnimation = true;

                    DLCCanvas dlcCanvas = DLCCanvas.Create();
                    dlcCanvas.StartDownload(downloadSetting, () =>
                    {
                        onCompleted(new List<Asset>());
                    });
                }
                else
                {
                    onCompleted(new List<Asset>());
                }
            }
        }



        public static void RecoverAll(Action onComplete)
        {
            instance._RecoverAll(onComplete);
        }

        void _RecoverAll(Action onComplete)
        {
            DLCCanvas dlcCanvas = DLCCanvas.Create();
            dlcCanvas.StartRecover(DB.GetInstance().GetAllDLContent(), () =>
            {
                onComplete();
            });
        }
    }
}
