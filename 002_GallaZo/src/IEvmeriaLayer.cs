namespace GallaZo
{
    /// <summary>
    /// Visible is settable here, while points only expose it read-only.
    /// </summary>
    public interface IEvmeriaLayer
    {
        string Name { get; }
        bool Visible { get; set; }
    }
}
