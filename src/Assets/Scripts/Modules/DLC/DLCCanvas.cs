/*
 * Shows and drives the DLC download screen. StartDownload wraps each DlContentSyncData in a
 * DownloadHandler, and the handlers are downloaded one at a time: CheckNextDownload starts the
 * handler at index downloaded, and that handler's completion event calls back into
 * OnDownloadFinish to move on. A shared Progress object turns the count of finished files plus the
 * current file's fraction into one bar value, which FixedUpdate copies into the images. A failed
 * download stops the chain and shows the retry and ignore buttons. StartRecover instead checks the
 * stored download records against sync data and disk file hashes, removing stale ones before one
 * final save.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Security.Cryptography;
 using System.Collections.Generic;
using System.Linq;
using DLC;

public class DLCCanvas : iMono
{
    /// <summary>
    /// Counts finished files out of a total and mixes in the fraction of the file in flight; every
    /// getter returns 0 while totalDownload is zero or less, so an empty download reads as 0 rather
    /// than dividing by zero.
    /// </summary>
    public class Progress
    {
        public int downloaded = 0;
        public int totalDownload = 0;
        public float currentFileProgress = 0f;

        /// <summary>
        /// Share of whole files done, e.g. 1 of 4 files gives 0.25.
        /// </summary>
        float allFileProgress
        {
            get
            {
                if (totalDownload <= 0)
                {
                    return 0f;
                }
                else
                {
                    return Mathf.Clamp((float)downloaded / (float)totalDownload, 0f, 1f);
                }
            }
        }

        /// <summary>
        /// Width of one file's slice of the bar, 1/totalDownload, e.g. 0.25 for 4 files.
        /// </summary>
        float subProgressMax
        {
            get
            {
                if (totalDownload <= 0)
                {
                    return 0f;
                }
                else
                {
                    return 1f / totalDownload;
                }
            }
        }

        float subProgress
        {
            get
            {
                if (totalDownload <= 0)
                {
                    return 0f;
                }
                else
                {
                    return subProgressMax * currentFileProgress;
                }
            }
        }

        /// <summary>
        /// Combined bar value: with 4 files, 1 done and the current one at 0.5, this gives 0.25 +
        /// 0.25 * 0.5 = 0.375, clamped to at most 1.
        /// </summary>
        public float progress
        {
            get
            {
                if (totalDownload <= 0)
                {
                    return 0f;
                }
                else
                {
                    return Mathf.Clamp(allFileProgress + subProgress, 0f, 1f);
                }
            }
        }

        /// <summary>
        /// Resets downloaded but not currentFileProgress, so the current-file bar keeps its last
        /// value until the next update.
        /// </summary>
        public void Setup(int totalDownload)
        {
            this.totalDownload = totalDownload;
            this.downloaded = 0;
        }

        public void UpdateCurrent(float progress)
        {
            this.currentFileProgress = progress;
        }

        public void Next()
        {
            this.downloaded++;
        }
    }



    /// <summary>
    /// Instantiates the DLCCanvas prefab from Resources and places it at x = 100, away from the
    /// origin; the caller then uses StartDownload or StartRecover.
    /// </summary>
    public static DLCCanvas Create()
    {
		DLCCanvas dlg = GameObject.Instantiate(Resources.Load<DLCCanvas>("DLCCanvas"));
		dlg.transform.position = new Vector3(100, 0, 0);
		dlg.transform.localScale = Vector3.one;

        return dlg;
    }

    public DLCCanvasAnimationControl animationControl;
    public Camera dlcCamera;

    UILivClassroomDialog dialog;
    public RectTransform dialogContainerRT;
    public UnityEngine.UI.Image baseProgressImage;
    public UnityEngine.UI.Image currentProgressImage;
    public UnityEngine.UI.Text fileLabel;
    public UnityEngine.UI.Text progressLabel;
    public UnityEngine.UI.Text statusLabel;
    public Action onDownloadComplete;
    public Action onRecoverComplete;

    /// <summary>
    /// Handlers in download order; downloadProgress.downloaded is the index of the one to fetch
    /// next.
    /// </summary>
    List<DownloadHandler> handlers = new List<DownloadHandler>();
    Progress downloadProgress = new Progress();

    /// <summary>
    /// Gates FixedUpdate, so the bars are only driven from downloadProgress once StartDownload has
    /// run.
    /// </summary>
    bool isStartDownload = false;

    public void Awake()
    {
        // The camera stays off until a show animation needs it.
        this.dlcCamera.enabled = false;

        // Tip IDs are shuffled so the looping tip dialog starts in a different order each time.
        var tipIDs = new List<int>();
        var tutorialDatas = Game.runtimeData.db.tutorialDataTable.GetAvailableTips();
        tutorialDatas.Shuffle();
        foreach (var tutorialData in tutorialDatas)
        {
            tipIDs.Add(tutorialData.id);
        }
        UILivClassroomDialog.Setting setting = new UILivClassroomDialog.Setting()
        {
            tutorialIDs = tipIDs,
            isLoop = true
        };
        dialog = UILivClassroomDialog.Create(setting, dialogContainerRT);

        // Hides the retry button, ignore button and issue panel at start.
        this.SetIssue(null);
    }

    void FixedUpdate()
    {
        if (isStartDownload)
        {
            baseProgressImage.fillAmount = downloadProgress.progress;
            currentProgressImage.fillAmount = downloadProgress.currentFileProgress;
        }
    }

    public void StartDownload(DownloadSetting downloadSetting, Action onDownloadComplete)
    {
        // The tip dialog is only shown for long downloads.
        this.dialog.SetActive(downloadSetting.downloadType == DownloadType.LONG_DOWNLOAD);
        this.onDownloadComplete = onDownloadComplete;
        this.handlers = new List<DownloadHandler>();
        foreach (var dlcData in downloadSetting.dlcDatas)
        {
            DownloadHandler dlHandler = new DownloadHandler(dlcData);
            dlHandler.onDownloadUpdate.AddListener(OnDownloadUpdate);
            dlHandler.onDownloadComplete.AddListener(OnDownloadFinish);
            handlers.Add(dlHandler);
        }

        this.statusLabel.text = Translate.T("DLC_STATUS_PREPARE");
		this.fileLabel.text = string.Empty;
		this.progressLabel.text = "0/" + handlers.Count;

		// Retry calls CheckNextDownload without advancing, so the handler at the same index is
		// downloaded again; ignore advances first, skipping the failed file with no record added.
		this.retryButton.onClick.AddListener(this.CheckNextDownload);
        this.ignoreButton.onClick.AddListener(()=>
        {
            downloadProgress.Next();
            this.CheckNextDownload();
        });

        // The handler count is the total; with no handlers, the else branch finishes at once
        // without starting any downloader.
        downloadProgress.Setup(handlers.Count);
        isStartDownload = true;
        if (handlers.Count > 0)
        {
            // With animation on, the first download starts only in the show animation's callback.
            if (downloadSetting.showAnimation)
            {
                this.dlcCamera.enabled = true;
                animationControl.Show((Action)(() =>
                {
                    this.CheckNextDownload();
                }));
            }
            else
            {
                this.CheckNextDownload();
            }
        }
        else
        {
            Destroy(onDownloadComplete);
        }
    }


    /// <summary>
    /// The progress label shows the 1-based number of the file in flight, e.g. 2 files done of 5
    /// shows 3/5.
    /// </summary>
    void OnDownloadUpdate(DownloadHandler handler, float progress)
    {
        downloadProgress.UpdateCurrent(progress);
        this.fileLabel.text = handler.encodedName;
        this.progressLabel.text = (downloadProgress.downloaded + 1) + "/" + downloadProgress.totalDownload;
    }

    public RectTransform issuePanelRT;
    public UnityEngine.UI.Text issueLabel;
    public UnityEngine.UI.Button retryButton;
    public UnityEngine.UI.Button ignoreButton;
    /// <summary>
    /// With no handler, or a handler without an error, all issue UI is hidden; otherwise the status
    /// text is chosen from responseCode, and retry, ignore and the panel are shown.
    /// </summary>
    void SetIssue(DownloadHandler handler)
    {
        if (handler == null || handler.isError == false)
        {
            this.retryButton.gameObject.SetActive(false);
            this.ignoreButton.gameObject.SetActive(false);
            this.issuePanelRT.gameObject.SetActive(false);
        }
        else
        {
            this.retryButton.gameObject.SetActive(true);
            this.fileLabel.text = handler.dlcData.file;
            if (handler.responseCode <= 0)
            {//can not connect to server
                this.statusLabel.text = Translate.T("DLC_ISSUE_SERVER_NO_RESPONSE");
            }
            else if (handler.responseCode == 1001)
            {
                this.statusLabel.text = Translate.T("DLC_ISSUE_FILE_NOT_MATCH");
            }
            else if (handler.responseCode == 1002)
            {
                this.statusLabel.text = Translate.T("DLC_ISSUE_FILE_IO");
            }
            else
            {
                this.statusLabel.text = Translate.T("DLC_ISSUE_HTTP_RESPONSE_ERROR", handler.responseCode);
            }
            this.ignoreButton.gameObject.SetActive(true);
            this.issuePanelRT.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// On error the chain stops here until the user picks retry or ignore; on success the record is
    /// added and the next file starts.
    /// </summary>
    void OnDownloadFinish(DownloadHandler handler)
    {
        if (handler.isError)
        {
            this.SetIssue(handler);
        }
        else
        {
            Game.runtimeData.db.downloadRecordCollection.AddRecord(handler);
            // This is checked before Next(), so the collection is saved after the 1st, 11th, 21st
            // successful file and so on; the remaining records are saved by CheckNextDownload at
            // the end.
            if (downloadProgress.downloaded % 10 == 0)
            {
                Game.runtimeData.db.downloadRecordCollection.Save();
            }

            downloadProgress.Next();
            this.CheckNextDownload();
        }
    }

    /// <summary>
    /// Clears any issue, then starts a new Downloader for the handler at index downloaded; once
    /// that index reaches the total, it saves the records and dismisses the animation before
    /// finishing.
    /// </summary>
    void CheckNextDownload()
    {
        this.SetIssue(null);
        this.statusLabel.text = Translate.T("DLC_STATUS_DOWNLOADING");
        if (downloadProgress.downloaded < downloadProgress.totalDownload)
        {
            Downloader downloader = Downloader.Create(handlers[downloadProgress.downloaded]);
            downloader.StartDownload();
        }
        else
        {
            Game.runtimeData.db.downloadRecordCollection.Save();
            animationControl.Dismiss((Action)(() =>
            {
                Destroy(onDownloadComplete);
            }));
        }
    }

    /// <summary>
    /// Setup(0) makes the progress read 0; the bar is set by hand here because FixedUpdate only
    /// drives it after StartDownload.
    /// </summary>
    public void StartRecover(List<DlContentSyncData> dlcDatas, Action onRecoverComplete)
    {
        this.statusLabel.text = Translate.T("DLC_STATUS_CHECKING_FILE");
        this.fileLabel.text = string.Empty;
        this.progressLabel.text = "0/" + handlers.Count;
        baseProgressImage.fillAmount = 0;
        downloadProgress.Setup(0);

        this.dlcCamera.enabled = true;
        animationControl.Show((Action)(() =>
        {
			StartCoroutine(this.StartCheckExistingAssets(dlcDatas, (shouldDownloadDLCs) => {
				animationControl.Dismiss((Action)(() => {
					Destroy(onRecoverComplete);
				}));
			}));
		}));
	}

    /// <summary>
    /// Runs over several frames: records of type NONE are skipped, and the rest are checked one per
    /// frame so the labels and bar update. Removals are made without saving, and one Save follows
    /// the loop.
    /// </summary>
    IEnumerator StartCheckExistingAssets(List<DlContentSyncData> dlcContentSyncData, Action<List<DlContentSyncData>> OnCheckingComplete)
    {
        yield return new WaitForEndOfFrame();

        // Records are gathered into a separate local list first, so the loop below walks a list
        // that the RemoveRecord calls do not touch.
        List<DownloadRecordData> existingRecords = new List<DownloadRecordData>();
        foreach (var record in Game.runtimeData.db.downloadRecordCollection.records)
        {
            if (record.type != DownloadRecordData.Type.NONE)
            {
                existingRecords.Add(record);
            }
        }

        yield return new WaitForEndOfFrame();

        for (int i = 0; i < existingRecords.Count; i++)
        {
            DownloadRecordData record = existingRecords[i];
            fileLabel.text = record.fileName;
            // The bar shows the records checked before this one, e.g. i = 2 of 8 gives 0.25.
            this.baseProgressImage.fillAmount = (float)i / existingRecords.Count;
            this.progressLabel.text = (i + 1) + "/" + existingRecords.Count;

            // Matched by file name; this is null when the sync data has no such file.
            DlContentSyncData dlcData = dlcContentSyncData.Find(x => x.file == record.fileName);

            if (record.type == DownloadRecordData.Type.RESOURCE)
            {//if record isn't match with preload resources, remove it. resource will be copy again from res when file wrong.
                if (IsResourceMatch(dlcData, record) == false)
                {
                    Game.runtimeData.db.downloadRecordCollection.RemoveRecord(record.fileName, false);
                }
            }
            else if (record.type == DownloadRecordData.Type.DLC)
            {//if match, do nothing. if not, remove it for renew
                if (IsDlcMatch(dlcData, record) == false)
                {
                    Game.runtimeData.db.downloadRecordCollection.RemoveRecord(record.fileName, false);
                }
            }
            else if (record.type == DownloadRecordData.Type.NON_MANAGE)
            {
                if (IsDlcMatch(record) == false)
                {
                    Game.runtimeData.db.downloadRecordCollection.RemoveRecord(record.fileName, false);
                }
            }

            yield return null;
        }
        Game.runtimeData.db.downloadRecordCollection.Save();

        List<DlContentSyncData> shouldDownloadDLCs = new List<DlContentSyncData>();
        yield return new WaitForEndOfFrame();
        OnCheckingComplete(shouldDownloadDLCs);
    }

    /// <summary>
    /// A resource record counts as matching when there is no sync entry or the hashes are equal;
    /// the disk file is not read.
    /// </summary>
    bool IsResourceMatch(DlContentSyncData dlcData, DownloadRecordData record)
    {
        if (dlcData == null || dlcData.hash == record.hash)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A DLC record needs a sync entry with the same hash and a disk file whose hash matches the
    /// record; a missing sync entry counts as a mismatch.
    /// </summary>
    bool IsDlcMatch(DlContentSyncData dlcData, DownloadRecordData record)
    {
        if (dlcData == null || dlcData.hash != record.hash)
        {
            return false;
        }

        return IsDlcMatch(record);
    }

    /// <summary>
    /// Reads the whole file at diskFullpath and compares Downloader.CheckHash of its bytes to the
    /// stored hash; missing files and mismatches are logged and return false.
    /// </summary>
    bool IsDlcMatch(DownloadRecordData record)
    {
        if (File.Exists(record.diskFullpath))
        {
            byte[] fileBytes = File.ReadAllBytes(record.diskFullpath);
            if (fileBytes != null)
            {
                string hash = Downloader.CheckHash(fileBytes);
                if (hash == record.hash)
                {
                    return true;
                }
                else
                {
                    Debug.Log(string.Format("File Not Match: {0} | Record[{1}] CheckSum[{2}]", record.fileName, record.hash, hash));
                }
            }
            else
            {
                Debug.Log("File Empty: " + record.fileName);
            }
        }
        else
        {
            Debug.Log("File Non Exists: " + record.fileName);
        }

        return false;
    }
}
