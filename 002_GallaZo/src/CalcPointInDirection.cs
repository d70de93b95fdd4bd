using System.Collections.Generic;

using Tormero.Core;
using Tormero.DataExchange;

namespace GallaZo
{
    /// <summary>
    /// Places a new point from a starting point (POB) by azimuth, horizontal distance and an
    /// optional vertical distance.
    /// </summary>
    public class CalcPointInDirection : Calculation
    {
        public ParameterLocation PointPob { get; protected set; }
        public ParameterAzimuth Azimuth { get; protected set; }
        public ParameterHorizDistance HorizDist { get; protected set; }
        public ParameterVertDistance VertDist { get; protected set; }

        public CalcPointInDirection(int imageId)
            : base(imageId)
        {
            Name = "Point in Direction";
            BuildArgumentList();
        }

        protected void BuildArgumentList()
        {
            List<IDataExchange> calc = new List<IDataExchange>();
            PointPob = new ParameterLocation("POB");
            calc.Add(PointPob);
            ArgumentList.Add(calc);

            calc = new List<IDataExchange>();
            Azimuth = new ParameterAzimuth("Azimuth");
            calc.Add(Azimuth);
            ArgumentList.Add(calc);

            calc = new List<IDataExchange>();
            HorizDist = new ParameterHorizDistance("Horiz Distance");
            calc.Add(HorizDist);
            ArgumentList.Add(calc);

            calc = new List<IDataExchange>();
            // Only the vertical distance may be left empty; the other three groups need a value to
            // solve.
            VertDist = new ParameterVertDistance("Vert Distance")
            {
                CanBeNull = true
            };
            calc.Add(VertDist);
            ArgumentList.Add(calc);
        }

        public override bool Solve()
        {
            if (Solveable == false)
            {
                return false;
            }

            // An empty vertical distance is treated as no change in elevation.
            var dZ = VertDist.Value ?? 0.0;

            // Traverse is applied to a new Location built from the POB, not to PointPob.Value
            // itself.
            var location = new Location(PointPob.Value);
            location.Traverse(Azimuth.Value.Value, HorizDist.Value.Value, dZ);

            ResultList = new List<IDataExchange>();
            ResultList.Add(new ParameterLocation("Location", location));
            return true;
        }
    }
}
