using Tormero.Core;
using System;
using System.Linq;

namespace Tormero.Line
{
    /// <summary>
    /// A straight-grade vertical segment whose elevation changes linearly from Vertex1 at
    /// StartStation to Vertex2 at EndStation.
    /// </summary>
    public class GradeSegment : IVerticalSegment
    {
        /// <summary>
        /// Positive grade = up
        /// </summary>
        public GradeSegment(ILocation v1, ILocation v2)
        {
            // Stations start at zero, so Length is zero and Grade and interpolation return
            // null/false until both stations are set.
            Vertex1 = v1;
            Vertex2 = v2;
            StartStation = 0;
            EndStation = 0;
        }

        public double? Grade
        {
            get
            {
                // A zero-length segment has no defined grade, so null is returned here instead of
                // dividing by zero.
                if (Validate.IsZeroDistance(this.Length))
                {
                    return null;
                }
                // Grade is a ratio of rise over station distance; for example a 2.0 rise over
                // 100.0 stations gives 0.02.
                return (this.Vertex2.Z - this.Vertex1.Z) / this.Length;
            }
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
                // The absolute value keeps Length non-negative even if EndStation is set below
                // StartStation.
                return Math.Abs(this.EndStation - this.StartStation);
            }
        }

        public bool IsEqual(ISegment lhs)
        {
            if (lhs is GradeSegment)
            {
                // Vertices match within 0.001 tolerance, so tiny rounding differences still count
                // as equal.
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
        /// <summary>
        /// Returns false with both outputs null when the segment has no length or the station falls
        /// outside it.
        /// </summary>
        public bool ElevationAndGradeAtStation(double station, out double? elevation, out double? grade)
        {
            elevation = null;
            grade = null;
            //////////////////////////////////////////////////////
            //Can't interpolate on null or zero length curves
            if (this.Length == null)
            {
                return false;
            }
            if (this.Length == 0.0)
            {
                return false;
            }

            //////////////////////////////////////////////////////
            if (!this.ContainsStation(station))
            {
                return false;
            }

            // Linear interpolation, for example start 100, length 50, elevations 10 to 12 at
            // station 125 gives fraction 0.5 and elevation 11.
            double relativeDistance = station - this.StartStation;
            double? fraction = relativeDistance / this.Length;
            double? diff = this.Vertex2.Z - this.Vertex1.Z;
            double? comp = fraction * diff;
            elevation = this.Vertex1.Z + comp;

            // Grade is constant along a straight segment, so it does not depend on the station.
            grade = diff / this.Length;
            return true;
        }
        #endregion

        #region IDrawable Interface

        public IExtents Extents
        {
            get
            {
                // Stations map to the horizontal axis and elevations to the vertical axis of the
                // profile view.
                return new Extents
                {
                    Top = SurveyMath.Max(this.Vertex1.Z, this.Vertex2.Z),
                    Left = this.StartStation,
                    Bottom = SurveyMath.Min(this.Vertex1.Z, this.Vertex2.Z),
                    Right = this.EndStation
                };
            }
        }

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
