namespace Evmeria.Enums
{
    /// <summary>
    /// AppService message ids, for handlers that switch on them as an enum.
    /// </summary>
    public enum EvmeriaAppServiceMessages
    {
        FullTextPointSearchFinished = Evmeria.Android.AppService.MESSAGE_SEARCH_FINISHED,
    }
}
