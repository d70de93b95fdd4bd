namespace Evmeria.Android
{
    /// <summary>
    /// Keys and message ids of the cloud activity details. Each id is the AppService message that
    /// reports the event; the linked file and folder messages carry CLOUD_PATH.
    /// </summary>
    public static class EvmeriaMain
    {
        public const string CLOUD_EVENT_KEY = StringConstants.CloudEventKey;
        public const string CLOUD_PATH = StringConstants.CloudPath;

        public const int STATE_CHANGED_ID = AppService.MESSAGE_STATUS_CHANGED;
        public const int FILE_ADDED_ID = AppService.MESSAGE_DOWNLOAD_OPEN_SURVEY_SUCCESS;
        public const int FILE_CHANGED_ID = AppService.MESSAGE_DOWNLOAD_OPEN_NONSURVEY_SUCCESS;
        public const int CLOUD_FILE_DELETED_ID = AppService.MESSAGE_LINKED_FILE_DELETED;
        public const int CLOUD_FILE_MISSING_ID = AppService.MESSAGE_LINKED_FILE_ERROR;
        public const int SHOW_FILE_BROWSER_ID = AppService.MESSAGE_LINKED_OPEN_FOLDER;

        // AppService sends nothing for folder synchronization, so these are ids no AppService
        // message uses.
        public const int SYNCHRONIZATION_PROGRESS_ID = -1;
        public const int FOLDER_SYNCHRONIZED_ID = -2;
    }
}
