using System.Collections.Generic;

using Tormero.Core;
using Tormero.DataExchange;

namespace GallaZo
{
    /// <summary>
    /// Inverse between two located points: direction and distances from the begin point to the end
    /// point.
    /// </summary>
    public class CalcInverse : Calculation
    {
        public ParameterLocation Point1 { get; protected set; }
        public ParameterLocation Point2 { get; protected set; }

        public CalcInverse(int imageId)
            : base(imageId)
        {
            Name = "Inverse Point to Point";
            BuildArgumentList();
        }

        protected void BuildArgumentList()
        {
            List<IDataExchange> calc = new List<IDataExchange>();
            Point1 = new ParameterLocation("Begin Point");
            calc.Add(Point1);
            ArgumentList.Add(calc);

            calc = new List<IDataExchange>();
            Point2 = new ParameterLocation("End Point");
            calc.Add(Point2);
            ArgumentList.Add(calc);
        }

        /// <summary>
        /// Results run from Point1 toward Point2; swapping the points reverses the azimuth.
        /// </summary>
        public override bool Solve()
        {
            if (!IsSolveable())
            {
                return false;
            }

            Point1.Value.Inverse(Point2.Value, out var horizDist, out var azimuth, out var northing,
                out var easting, out var vertDist);
            // Slope distance is asked for separately and is not derived from the horizontal and
            // vertical parts returned above.
            var slopeDist = Point1.Value.SlopeDistance(Point2.Value);

            ResultList = new List<IDataExchange>();
            ResultList.Add(new ParameterAzimuth("Azimuth", azimuth));
            ResultList.Add(new ParameterHorizDistance("Horiz Dist", horizDist));
            ResultList.Add(new ParameterVertDistance("Vert Dist", vertDist));

            ResultList.Add(new ParameterSlopeDistance("Slope Dist", slopeDist));
            return true;
        }
    }
}
