using Tormero.Core;
using System;
using System.Linq;

namespace Tormero.Line
{
    /// <summary>
    /// A symmetric parabolic vertical curve whose grade changes linearly from StartGrade to
    /// EndGrade across its length.
    /// </summary>
    public class ParabolicCurveSegment : IVerticalSegment
    {
        /// <summary>
        /// Vertex2 is used for equality, extents and drawing, while interpolated elevations come
        /// from Vertex1 and the grades.
        /// </summary>
        public ParabolicCurveSegment(ILocation v1, ILocation v2, double startGrade, double endGrade)
        {
            this.Vertex1 = v1;
            this.Vertex2 = v2;
            this.StartGrade = startGrade;
            this.EndGrade = endGrade;
            // Stations start at zero, so the curve has zero length until both stations are set.
            this.StartStation = 0;
            this.EndStation = 0;
        }

        public double StartGrade
        {
            get;
            set;
        }

        public double EndGrade
        {
            get;
            set;
        }

        #region IVerticalSegment Interface
        public ILocation Vertex1
        {
            get;
            set;
        }

        public ILocation Vertex2
        {
            get;
            set;
        }
        #endregion

        #region ISegment Inferface
        public double StartStation
        {
            get;
            set;
        }

        public double EndStation
        {
            get;
            set;
        }

        public double? Length
        {
            get
            {
                return Math.Abs(this.EndStation - this.StartStation);
            }
        }

        public bool IsEqual(ISegment lhs)
        {
            if (lhs is ParabolicCurveSegment)
            {
                if (!this.Vertex1.Compare(lhs.Vertex1, 0.001, 0.001))
                {
                    return false;
                }

                if (!this.Vertex2.Compare(lhs.Vertex2, 0.001, 0.001))
                {
                    return false;
                }

                if (!Validate.IsZeroDistance(this.StartStation - lhs.StartStation))
                {
                    return false;
                }

                if (!Validate.IsZeroDistance(this.EndStation - lhs.EndStation))
                {
                    return false;
                }

                // Grades are compared within 0.0001, finer than the 0.001 tolerance used for the
                // vertices.
                if (!Validate.IsWithinTolerance(this.StartGrade - (lhs as ParabolicCurveSegment).StartGrade, 0.0001))
                {
                    return false;
                }

                if (!Validate.IsWithinTolerance(this.EndGrade - (lhs as ParabolicCurveSegment).EndGrade, 0.0001))
                {
                    return false;
                }

                return true;
            }
            return false;
        }

        public bool VerifyNodes()
        {
            if (this.Vertex1.Z == null)
            {
                return false;
            }

            if (this.Vertex2.Z == null)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region IVerticalSegment Interface
        public bool ElevationAndGradeAtStation(double station, out double? elevation, out double? grade)
        {
            elevation = null;
            grade = null;

            // ContainsStation rejects zero-length curves, which keeps the division by Length below
            // from dividing by zero.
            if (!this.ContainsStation(station))
            {
                return false;
            }


            double g2MinusG1 = this.EndGrade - this.StartGrade;
            // The rate of grade change per unit station; for example grades from -0.02 to 0.02
            // over 400 give 0.0001.
            double a = g2MinusG1 / this.Length.Value;

            double xmx0 = station - this.StartStation;


            // The parabola y = a/2 x^2 + g1 x, taken from Vertex1. With the numbers above at x =
            // 200 this gives 2 - 4 = -2 below Vertex1, the low point.
            double aOver2Xx0MinusXPlusVOne = 0.5 * a * xmx0 * xmx0 + this.StartGrade * xmx0;
            elevation = aOver2Xx0MinusXPlusVOne + this.Vertex1.Z;
            // The grade equals StartGrade at the start and reaches EndGrade at full length.
            grade = a * xmx0 + this.StartGrade;
            return true;
        }
        #endregion
        #region IDrawable Interface

        public IExtents Extents
        {
            get
            {
                return new Extents
                {
                    Top = SurveyMath.Max(this.Vertex1.Z, this.Vertex2.Z),
                    Left = this.StartStation,
                    Bottom = SurveyMath.Min(this.Vertex1.Z, this.Vertex2.Z),
                    Right = this.EndStation
                };
            }
        }

        /// <summary>
        /// The curve is drawn as a single chord between its end vertices, so the parabola's shape
        /// is not shown.
        /// </summary>
        public void Draw(IMap map)
        {

            map.MoveTo(map.CurrentTransformer.WorldToDevice(new Location
            {
                X = this.StartStation,
                Y = this.Vertex1.Z
            }));
            map.LineTo(map.CurrentTransformer.WorldToDevice(new Location
            {
                X = this.EndStation,
                Y = this.Vertex2.Z
            }));
        }

        public bool Selected { get; set; }
        #endregion

    }
}
