/*
 * Options for StartDownload: the download type, the sync data of files to fetch, and whether to
 * animate.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DLC
{
    public class DownloadSetting
    {
        public DownloadType downloadType = DownloadType.LONG_DOWNLOAD;
        public List<DlContentSyncData> dlcDatas = new List<DlContentSyncData>();
        public bool showAnimation = true;
    }
}
