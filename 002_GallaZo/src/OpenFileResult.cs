namespace GallaZo
{
    /// <summary>
    /// Fail is zero, so a default value reads as failure; NotHandled is distinct from failure.
    /// </summary>
    public enum OpenFileResult
    {
        Fail = 0,
        FailDownload,
        FailFileSystem,
        FailLoadDocument,
        FailFileDeleted,
        Success,
        NotHandled
    }
}
