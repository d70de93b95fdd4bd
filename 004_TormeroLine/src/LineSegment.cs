namespace Tormero.Line
{
    using System;
    using System.Collections.Generic;
    using Tormero.Core;

    /// <summary>
    /// A straight segment from Vertex1 to Vertex2 whose stations run from StartStation along its
    /// length.
    /// </summary>
    public class LineSegment : IHorizontalSegment
    {
        public LineSegment(ILocation vertex1, ILocation vertex2)
        {
            Vertex1                 = vertex1;
            Vertex2                 = vertex2;
            UsesPreviousAzimuth     = false;
            StartStation            = EndStation = 0.0;
        }

        /// <summary>
        /// Builds Vertex2 as a copy of Vertex1 traversed by azimuth and distance, so the two
        /// vertices are separate objects.
        /// </summary>
        public LineSegment(ILocation vertex1, double azimuth, double distance)
        {
            Vertex1                 = vertex1;
            Vertex2                 = new Location (vertex1);
            Vertex2.Traverse (azimuth, distance, 0.0);
            UsesPreviousAzimuth     = false;
            StartStation            = EndStation = 0.0;
        }

        #region PROPERTIES / INDEXERS

        public ILocation Vertex1            { get; set; }
        public ILocation Vertex2            { get; set; }
        public double StartStation          { get; set; }
        public double EndStation            { get; set; }

        public double? Length
        {
            get { return Vertex1.HorizontalDistance (Vertex2); }
        }

        #endregion PROPERTIES / INDEXERS

        #region METHODS

        public bool IsEqual (ISegment lhs)
        {
            if (lhs is LineSegment)
            {
                if (!Vertex1.Compare (lhs.Vertex1, Constants.XYTolerance, Constants.XYTolerance))
                    return false;

                if (!Vertex2.Compare (lhs.Vertex2, Constants.XYTolerance, Constants.XYTolerance))
                    return false;

                if (!Validate.IsZeroDistance (StartStation - lhs.StartStation))
                    return false;

                if (!Validate.IsZeroDistance (EndStation - lhs.EndStation))
                    return false;

                // Unlike PointSegment, the azimuth flag must also match for two lines to be equal.
                if (UsesPreviousAzimuth != (lhs as LineSegment).UsesPreviousAzimuth)
                    return false;

                return true;
            }

            return false;
        }

        public bool VerifyNodes ()
        {
            if (Vertex1.LocationValid2D() && Vertex2.LocationValid2D())
                return true;

            return false;
        }

        public double? InitialAzimuth           { get { return Vertex1.Azimuth (Vertex2); } }
        /// <summary>
        /// A straight line keeps one direction, so the final azimuth equals the initial one.
        /// </summary>
        public double? FinalAzimuth             { get { return Vertex1.Azimuth (Vertex2); } }
        public bool? UsesPreviousAzimuth        { get; set; }

        /// <summary>
        /// Calculates the station of a horizontal point projection held by the segment.
        /// Returns the station value, offset, and segment projection if the point does
        /// project on to this segment.
        /// </summary>
        /// <param name="point">An ILocation object.</param>
        /// <param name="station">A nullable station value that is set if we return true.</param>
        /// <param name="offset">A nullable offset value that is set if we return true.</param>
        /// <param name="projection">An ILocation projection[Line/Arc Only] value that is set if we return true.</param>
        /// <returns>A Boolean value indicating if the point projects onto this segment.</returns>
        public bool StationOffsetOfPoint (ILocation point, out double? station, out double? offset,
                                          out ILocation projection)
        {
            station = null;
            offset = null;
            projection = null;

            // Points beyond either end fail here, so station and offset are only computed within
            // the segment.
            if (!VectorMath.ProjectsOnLine (point, Vertex1, Vertex2))
                return false;

            double? num;
            // Twice the area of the triangle formed by the point and both vertices; divided by the
            // length it gives the perpendicular distance. For Vertex1 (0,0), Vertex2 (10,0) and
            // point (4,3), ab is 30 and the offset is 30 / 10 = 3.
            double? ab = ((point.Y - Vertex1.Y) * (Vertex2.X - Vertex1.X)) - ((point.X - Vertex1.X) * (Vertex2.Y - Vertex1.Y));

            if (!ab.HasValue)
                return false;

            num = Math.Abs (ab.Value);
            offset = num / Length;

            // The magnitude is signed afterwards so left offsets stay positive and right offsets
            // negative.
            if (VectorMath.SideOfLine (point, Vertex1, Vertex2) == Side.Right)
                offset = -offset;

            double? d;
            // Pythagoras on the distance to Vertex1 and the offset gives the along-line distance:
            // with distance 5 and offset 3 it is sqrt(25 - 9) = 4.
            double? sq = (d = Vertex1.HorizontalDistance (point)) * d - offset * offset;

            // Rounding can push the square slightly below zero for points very near Vertex1, so
            // that case becomes station zero instead of NaN.
            station = (sq.HasValue && sq.Value >= 0.0) ? Math.Sqrt (sq.Value) : 0.0;

            station += StartStation;

            projection = Interpolate (station.Value);

            return true;
        }

        /// <summary>
        /// Preforms an intersection calulation between this and a bearing starting at
        /// the specified poing. Returns a null or zero length list if no intersection
        /// and one item at the point where the bearing crosses the segment.
        /// </summary>
        /// <param name="startPoint">An ILocation object.</param>
        /// <param name="azimuth">A double containing an azimuth in radians.</param>
        /// <returns>A generic list containing either 0 or 1 members.</returns>
        public IList<ILocation> Intersect (ILocation startPoint, double azimuth)
        {
            if (startPoint == null)
                throw new ArgumentNullException ("Cannot preform Compare on a null ILocation!");

            // A degenerate segment has no direction to cross, so null is returned.
            if (Vertex1.Compare (Vertex2, XYTolerance: Constants.XYTolerance))
                return null;

            Location end = new Location (startPoint.X, startPoint.Y);
            // A second point one unit along the azimuth defines the bearing line for the cross
            // products.
            end.Traverse (azimuth, 1.0, 0.0);

            double? s1, s2;
            // The signs of s1 and s2 tell which side of the bearing each vertex lies on; their
            // magnitudes are proportional to each vertex's distance from it.
            s1 = VectorMath.CrossProduct (Vertex1, startPoint, end);
            s2 = VectorMath.CrossProduct (Vertex2, startPoint, end);

            if (s1 == null || s2 == null)
                return new List<ILocation>();

            // Both vertices lie on the bearing, so the segment is collinear with it and no single
            // crossing point is reported.
            if (Math.Abs (s1.Value) < Constants.XYTolerance && Math.Abs (s2.Value) < Constants.XYTolerance)
                return new List<ILocation>();

            if (Math.Abs (s1.Value) < Constants.XYTolerance) // Vertex1 is on the bearing.
                return new List<ILocation> { Vertex1 };

            if (Math.Abs (s2.Value) < Constants.XYTolerance) // Vertex2 is on the bearing.
                return new List<ILocation> { Vertex2 };

            if (s1.Value > 0.0 && s2.Value > 0.0)            // Vertex1 and Vertex2 are on the same side of the bearing.
                return new List<ILocation>();

            if (s1.Value < 0.0 && s2.Value < 0.0)            // Vertex1 and Vertex2 are on the same side of the bearing.
                return new List<ILocation>();

            // There is an intersection!

            List<ILocation> locations = new List<ILocation>();

            // Interpolation starts from the vertex nearer the bearing. With |s1| 2 and |s2| 6 the
            // crossing lies 2 / 8 = 0.25 of the way from Vertex1.
            if (Math.Abs (s1.Value) > Math.Abs (s2.Value))
                locations.Add (VectorMath.LinearInterpolate (Vertex2, Vertex1, Math.Abs (s2.Value) / (Math.Abs (s1.Value) + Math.Abs (s2.Value))));
            else
                locations.Add (VectorMath.LinearInterpolate (Vertex1, Vertex2, Math.Abs (s1.Value) / (Math.Abs (s1.Value) + Math.Abs (s2.Value))));

            return locations;
        }

        /// <summary>
        /// Calculates the unit normals along the segment at the station of the provided location
        /// where direction is set positive to the left. If no location is provided "worldPoint"
        /// unit normals are calculated at the center of the segment. If a location is
        /// provided the location is projected onto the segment computing the unit normal at the
        /// projected point. If the location does not project we calculate the unit normals at the
        /// begining or end of the segment depending on the sides. [If the project location is close 
        /// to the edge of the segment we return the unit normals at the edges.]
        /// </summary>
        /// <param name="atLocation">An ILocation where we need unit normals.</param>
        /// <returns>The UnitNormals at the location.</returns>
        public UnitNormals GetUnitNormals (ILocation atLocation)
        {
            UnitNormals norms = new UnitNormals();

            double? dy = Vertex2.Y - Vertex1.Y;
            double? dx = Vertex2.X - Vertex1.X;

            if (!dy.HasValue || !dx.HasValue)
                return norms;

            // Division by dy below needs a nonzero dy, so a purely east or west line is handled
            // here. A zero-length line returns default normals.
            if (dy == 0.0) // Straight in east or west directions.
            {
                if (dx == 0.0)
                    return norms;

                norms.Y = dx > 0.0 ? 1.0 : -1.0;
                norms.X = 0.0;

                return norms;
            }

            // The vector (1, -dx/dy) is perpendicular to (dx, dy); dividing by sqrt(1 + dx^2/dy^2)
            // makes it unit length. For dx 3 and dy 4 that gives (0.8, -0.6).
            double? dh, f = 1.0 + (dx*dx)/(dy*dy);

            dh = SurveyMath.Sqrt (f);

            norms.X = 1.0 / dh;
            norms.Y = -(dx / dy) / dh;

            Location toCompareWith = new Location (Vertex1.X + norms.X, Vertex1.Y + norms.Y, 0.0);
            // The formula fixes no side, so the normal is flipped when it points right, keeping it
            // positive to the left.
            if (VectorMath.SideOfLine (toCompareWith, Vertex1, Vertex2) == Side.Right)
            {
                norms.X *= -1.0;
                norms.Y *= -1.0;
            }

            return norms;
        }

        public IHorizontalSegment OffsetSegment (double distance)
        {
            // A null location is enough because the normals do not depend on position along a
            // line.
            UnitNormals normals = this.GetUnitNormals (null);

            if (!normals.IsValid)
                return null;

            // Copies are moved so the original vertices are not changed by the offset.
            Location from = new Location (Vertex1.X, Vertex1.Y);
            Location to = new Location (Vertex2.X, Vertex2.Y);
            Location norms = new Location (normals.X * distance, normals.Y * distance);

            from = from + norms;
            to += norms;

            // The new segment gets default stations, so callers must set them if needed.
            return new LineSegment (from, to);
        }

        public ILocation Interpolate (double station)
        {
            // Turns the station into a fraction of the length; if that fails no point is returned.
            double? p = this.GetFractionalLength (station);

            if (!p.HasValue)
                return null;

            return VectorMath.LinearInterpolate (Vertex1, Vertex2, p.Value);
        }

        public IExtents Extents
        {
            get
            {
                return new Extents
                {
                    Top     = SurveyMath.Max (Vertex1.Y, Vertex2.Y),
                    Left    = SurveyMath.Min (Vertex1.X, Vertex2.X),
                    Bottom  = SurveyMath.Min (Vertex1.Y, Vertex2.Y),
                    Right   = SurveyMath.Max (Vertex1.X, Vertex2.X)
                };
            }
        }

        public void Draw (IMap map)
        {
            map.MoveTo (map.CurrentTransformer.WorldToDevice (Vertex1));
            map.LineTo (map.CurrentTransformer.WorldToDevice (Vertex2));
        }

        public bool Intersects (IExtents testRegion)
        {
            return this.Overlap (testRegion);
        }
        #endregion METHODS

        #region SELECTED

        public bool Selected { get; set; }

        #endregion SELECTED
    }
}
