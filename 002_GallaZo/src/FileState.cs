namespace GallaZo
{
    /// <summary>
    /// Opening is zero, so a default value reads as Opening rather than Closed.
    /// </summary>
    public enum FileState
    {
        Opening = 0,
        Open = 1,
        Closed = 2
    }
}
