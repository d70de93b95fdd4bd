namespace Evmeria.Android
{
    /// <summary>
    /// Message ids the file browser handles. Each is the AppService message that reports the event.
    /// </summary>
    public static class AppMessages
    {
        public const int FileListActivityHandlerMessageDocListChanged = AppService.MESSAGE_FILELISTUPDATE;
        public const int ActivityHandlerMessageChangeGPSFixState = AppService.MESSAGE_STATUS_CHANGED;
        public const int AppServiceMessageDownloadFileDone = AppService.MESSAGE_DOWNLOAD_MULTIPLE_UPDATE;
        public const int AppServiceMessageOpenMultipleFilesError = AppService.MESSAGE_DOWNLOAD_MULTIPLE_FAILED;
        public const int AppServiceMessageOpenMultipleFilesFinished = AppService.MESSAGE_DOWNLOAD_MULTIPLE_FINISH;
        // AppService reports a cancelled download as failed and sends no message of its own for
        // it, so this id is one no AppService message uses.
        public const int AppServiceMessageOpenMultipleFilesCancelled = -1;
        public const int AppServiceMessageDownloadAndViewSurveyFile = AppService.MESSAGE_DOWNLOAD_OPEN_SURVEY_SUCCESS;
        public const int AppServiceMessageDownloadAndViewNonSurveyFile = AppService.MESSAGE_DOWNLOAD_OPEN_NONSURVEY_SUCCESS;
        public const int FileViewerActivityHandlerMessageDownloadFileError = AppService.MESSAGE_DOWNLOAD_OPEN_FAILED;
        public const int AppServiceMessageLogonResult = AppService.MESSAGE_LOGIN_FAILED;
    }
}
