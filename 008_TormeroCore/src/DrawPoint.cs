namespace Tormero.Core
{
    /// <summary>
    /// A point in device units (pixels).
    /// </summary>
    public class DrawPoint
    {
        public DrawPoint(float x, float y)
        {
            this.X = x;
            this.Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }
    }
}
