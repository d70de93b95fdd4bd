namespace GallaZo
{
    public enum FileLocation
    {
        /// <summary>
        /// Undefined is zero, so a default value means no location has been set yet.
        /// </summary>
        Undefined = 0,
        Online,
        LocalDisk
    }
}
