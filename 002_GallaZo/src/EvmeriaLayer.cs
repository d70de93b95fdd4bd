namespace GallaZo
{
    /// <summary>
    /// Map layer display entry; layers start hidden until Visible is set.
    /// </summary>
    public class EvmeriaLayer
    {
        public string Name { get; set; }

        public bool Visible { get; set; } = false;
    }
}
