using Tormero.Core;

namespace Tormero.DataExchange
{
    /// <summary>
    /// The order of the members matters wherever these enums are stored or compared as integers.
    /// </summary>
    public enum Directions { Unknown, North, East, South, West, Elevation, X, Y, Z }
    public enum DistanceUnits { Meters, InternationalFeet, UsFeet }
    public enum AreaUnits { Meters, Hectares, InternationalFeet, InternationalAcre, UsFeet, UsAcre }
    public enum AngleUnits { Degree, Grad, DecimalDegree, Mil }
    public enum TemperatureUnits { Celcius, Fahrenheit }
    public enum AirPressureUnits { MmHg, Hpa, InHg, Bars }
    public enum GridOrientations { NorthEast, NorthWest, SouthEast, SouthWest, GridLeft, GridRight, GridNorth, GridAz }
    /// <summary>
    /// Gives the order in which coordinate values are listed.
    /// </summary>
    public enum CoordinateOrders { NEZ, ENZ, XYZ, YXZ }
    public enum AzimuthFormats { North, South, Quadrants, Bearing }
}
