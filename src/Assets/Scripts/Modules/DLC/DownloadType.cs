namespace DLC
{
    public enum DownloadType
    {
        SHORT_DOWNLOAD,
        LONG_DOWNLOAD,
        SILENT
    }
}
