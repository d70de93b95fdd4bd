namespace GallaZo
{
    /// <summary>
    /// Unknown is zero, so an unset or default value of this enum reads as Unknown.
    /// </summary>
    public enum EvmeriaDocType
    {
        Unknown = 0,
        Generic,
        Survey,
    }
}
