namespace Evmeria.Android
{
    /// <summary>
    /// Message ids the main screen, the login screen and the cloud activity list handle. Each is
    /// the AppService message that reports the event.
    /// </summary>
    public static class AppNotification
    {
        // The splash timer and the first login attempt end with a status change; it is the
        // message that takes the main screen past the splash.
        public const int InitialLoginCompleted = AppService.MESSAGE_STATUS_CHANGED;
        public const int LoginCompleted = AppService.MESSAGE_LOGIN_CHANGED;
        public const int LoginFailed = AppService.MESSAGE_LOGIN_FAILED;
        public const int AddedCloudActivity = AppService.MESSAGE_CLOUD_ACTIVITY_UPDATE;
        public const int LoadedNextCloudActivityPage = AppService.MESSAGE_CLOUD_ACTIVITY_MORE;
    }
}
