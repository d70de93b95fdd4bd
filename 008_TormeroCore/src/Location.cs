namespace Tormero.Core
{
    /// <summary>
    /// A plain location: X east, Y north, Z elevation.
    /// </summary>
    public class Location : ILocation
    {
        public Location()
        {
        }

        public Location(ILocation copy)
        {
            this.X = copy.X;
            this.Y = copy.Y;
            this.Z = copy.Z;
        }

        public Location(double? x, double? y, double? z = null)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public double? X { get; set; }

        public double? Y { get; set; }

        public double? Z { get; set; }

        /// <summary>
        /// Component-wise sum; a component unknown on either side is unknown in the sum.
        /// </summary>
        public static Location operator +(Location a, Location b)
        {
            return new Location(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }
    }

    /// <summary>
    /// A named location.
    /// </summary>
    public class Point : Location, IPoint
    {
        public Point()
        {
        }

        public string Name { get; }

        public string Description { get; }

        public string Code { get; }
    }
}
