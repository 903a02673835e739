/*
 * DownloadHandler holds one DLC file's source URL, disk path and result state, and raises progress
 * and finish events. Downloader is a throwaway GameObject. Its coroutine fetches the handler's URL
 * with UnityWebRequest, checks the bytes, writes them to disk and reports back through the
 * handler. A result is set with SetResultOK or SetResult before Finish fires onDownloadComplete.
 * After that the Downloader destroys its own GameObject, so listeners must subscribe to the
 * handler's events before StartDownload.
 */
using UnityEngine;
using System;
using System.Collections;
using DLC;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;
using UnityEngine.Networking;

namespace DLC
{
    public class DownloadHandler
    {
        public class DownloadUpdateEvent : UnityEngine.Events.UnityEvent<DownloadHandler, float> { }
        public class DownloadFinishEvent : UnityEngine.Events.UnityEvent<DownloadHandler> { }


        public DlContentSyncData dlcData { get; private set; }

        public string name = string.Empty;
        public string encodedName = string.Empty;
        public string wwwPath = string.Empty;
        public string diskPath = string.Empty;
        public bool isNonManageDLC = false;

        public DownloadUpdateEvent onDownloadUpdate = new DownloadUpdateEvent();
        public DownloadFinishEvent onDownloadComplete = new DownloadFinishEvent();

        public bool isError { get; private set; }
        public int responseCode { get; private set; }
        public string errorMessage { get; private set; }
        /// <summary>
        /// Stored only here; listeners receive the value through onDownloadUpdate.
        /// </summary>
        float progress = 0;//current progress

        public DownloadHandler(DlContentSyncData dlcData)
        {
            this.dlcData = dlcData;
            this.name = dlcData.file;
            // The file on disk is named by the getMd5Sum of the file name, not by the file name
            // itself.
            this.encodedName = DB.GetInstance().getMd5Sum(dlcData.file);

            this.diskPath = string.Format("{0}/{1}", ServerConnection.GetInstance().dlcDiskPath, encodedName);
            // With a platform set, the URL is resourcePath/platform/(dlFile, or file when dlFile
            // is empty). For example, platform "android" and file "a.png" give
            // ".../android/a.png".
            if (!string.IsNullOrEmpty(dlcData.platform))
            {//if platform IS setup
                this.wwwPath = string.Format("{0}/{1}/{2}", ServerConnection.GetInstance().resourcePath, dlcData.platform, 
                (string.IsNullOrEmpty(dlcData.dlFile) ? dlcData.file : dlcData.dlFile));
            }
            else
            {//if platform NOT setup
                this.wwwPath = string.Format("{0}/{1}", ServerConnection.GetInstance().resourcePath,
                (string.IsNullOrEmpty(dlcData.dlFile) ? dlcData.file : dlcData.dlFile));
                // Without a platform the URL has no platform segment. The handler is flagged
                // non-managed, which makes the downloader skip the size and hash check.
                this.isNonManageDLC = true;//non managed dlc, always download it for update dlc version
            }

            isError = false;
            // Stays -1 until a result is set; it is still -1 if wwwPath is empty and no request is
            // made.
            responseCode = -1;
            errorMessage = string.Empty;
        }

        public void SetResultOK()
        {
            this.isError = false;
            this.responseCode = 200;
            this.errorMessage = string.Empty;
        }

        /// <summary>
        /// Any call marks the handler as failed. Success goes only through SetResultOK.
        /// </summary>
        public void SetResult(int responseCode, string errorMessage)
        {
            this.isError = true;
            this.responseCode = responseCode;
            this.errorMessage = errorMessage;
        }

        public void SetProgress(float progress)
        {
            this.progress = progress;
            this.onDownloadUpdate.Invoke(this, progress);
        }

        public void Finish()
        {
            this.onDownloadComplete.Invoke(this);
        }
    }


    public class Downloader : iMono
    {
        DownloadHandler handler = null;

        public static Downloader Create(DownloadHandler handler)
        {
            Downloader downloader = iMono.CreateGameObject<Downloader>("[Downloader]" + handler.name);
            downloader.handler = handler;
            return downloader;
        }

        public void StartDownload()
        {
            this.StartCoroutine(DownloadFile());
        }

        IEnumerator DownloadFile()
        {
            // With an empty wwwPath, no request is made and Finish still fires with the initial,
            // non-error state.
            if (!string.IsNullOrEmpty(handler.wwwPath))
            {
                handler.SetProgress(0);
                yield return null;

                string url = handler.wwwPath;
                string query = "?";
                // The tick count is added as a query string, which makes each URL unique; together
                // with the no-cache headers, this keeps caches from serving a stale file.
                string preventCached = DateTime.Now.Ticks.ToString();
                UnityWebRequest request = UnityWebRequest.Get(url + query + preventCached);
                request.SetRequestHeader("Cache-Control", "max-age=0, no-cache, no-store");
                request.SetRequestHeader("Pragma", "no-cache");
                request.Send();
                // Polled once per frame, and each poll forwards downloadProgress to the handler's
                // listeners.
                while (!request.isDone)
                {
                    yield return new WaitForEndOfFrame();
                    handler.SetProgress(request.downloadProgress);
                }
                handler.SetProgress(1);

                yield return new WaitForEndOfFrame();

                if (!request.isError && request.responseCode == 200)
                {
                    // The size is compared first, and the hash is computed only when the sizes
                    // differ. For example, an expected size of 1000 and 1000 downloaded bytes are
                    // accepted without hashing.
                    bool isMatch = handler.dlcData.size == (int)request.downloadedBytes;
                    if (isMatch == false)
                    {
                        isMatch = handler.dlcData.hash == CheckHash(request.downloadHandler.data);
                    }

                    if (handler.isNonManageDLC || isMatch)
                    {//if non-manage-DLC, always treat downloaded data as matched(updated) data
                        try
                        {
                            if (!Directory.Exists(ServerConnection.GetInstance().dlcDiskPath))
                            {
                                Directory.CreateDirectory(ServerConnection.GetInstance().dlcDiskPath);
                            }
                            // FileMode.Create overwrites any earlier copy at diskPath.
                            FileStream fs = new FileStream(handler.diskPath, FileMode.Create);
                            fs.Write(request.downloadHandler.data, 0, (int)request.downloadedBytes);
                            fs.Close();

                            if (handler.isNonManageDLC)
                            {//update non-manage-DLC info
                                // A non-managed entry has no trusted metadata, so its name, hash
                                // and size are filled in from the bytes just saved.
                                handler.dlcData.name = handler.dlcData.file;
                                handler.dlcData.hash = CheckHash(request.downloadHandler.data);
                                handler.dlcData.size = (int)request.downloadedBytes;
                            }

                            handler.SetResultOK();
                        }
                        catch (Exception ex)
                        {
                            // Code 1002 marks a failure to save to disk. Code 1001 below marks
                            // data that fails both the size and the hash check, though its message
                            // reports only the sizes.
                            handler.SetResult(1002, "Error when saving file" + handler.name + "\n" + ex.Message);
                        }
                        yield return new WaitForEndOfFrame();
                    }
                    else
                    {
                        handler.SetResult(1001, string.Format("File size not match! Target: {0} | Actual: {1}", handler.dlcData.size, (int)request.downloadedBytes));
                    }
                }
                else
                {
                    // Transport failures carry request.error. Otherwise the status code is kept
                    // with a generic message.
                    if (!string.IsNullOrEmpty(request.error))
                    {
                        Debug.LogWarning("[" + request.responseCode + "]::" + handler.wwwPath + "\n" + request.error);
                        handler.SetResult((int)request.responseCode, request.error);
                    }
                    else
                    {
                        Debug.LogWarning("[" + request.responseCode + "]::" + handler.wwwPath);
                        handler.SetResult((int)request.responseCode, "Unknown HTTP Error");
                    }
                }

                request.Dispose();
            }
            // Waits one frame before Finish; the GameObject is then destroyed, but the handler and
            // its result outlive it.
            yield return null;
            handler.Finish();

            GameObject.DestroyObject(this.gameObject);
        }

        /// <summary>
        /// Returns the MD5 as 32 lowercase hex characters, the same form that is compared with
        /// dlcData.hash.
        /// </summary>
        public static string CheckHash(byte[] bytes)
        {
            MD5 md5 = MD5.Create();
            byte[] hash = md5.ComputeHash(bytes);

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }

            return sb.ToString();
        }
    }
}
