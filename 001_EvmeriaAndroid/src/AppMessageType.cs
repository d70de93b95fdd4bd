namespace Evmeria.Android
{
    /// <summary>
    /// Message ids the point and record details handle. Each is the AppService message that
    /// reports the event; the file-link messages carry the link's "CloudPath".
    /// </summary>
    public static class AppMessageType
    {
        public const int DOC_LOADED = AppService.MESSAGE_DOWNLOAD_OPEN_SURVEY_SUCCESS;
        public const int PRODUCTION_DAY_UPDATED = AppService.MESSAGE_STATUS_CHANGED;
        public const int FILE_LINK_OPENED = AppService.MESSAGE_DOWNLOAD_OPEN_NONSURVEY_SUCCESS;
        public const int FILE_LINK_COPY_STARTED = AppService.MESSAGE_DOWNLOAD_OPEN_START;
        public const int FILE_LINK_ERROR = AppService.MESSAGE_LINKED_FILE_ERROR;
        public const int FILE_LINK_SKIPPED = AppService.MESSAGE_LINKED_FILE_DELETED;
    }
}
