namespace Tormero.Line
{
    using Tormero.Core;

    /// <summary>
    /// A zero-length segment that marks a single vertex. Both vertices hold the same location, so
    /// the extents collapse to a point and drawing moves and lines to the same device position.
    /// </summary>
    public class PointSegment : IHorizontalSegment
    {
        public PointSegment (ILocation vertex)
        {
            // Vertex2 is set to the same reference as Vertex1, so moving one through its setters
            // moves the other.
            Vertex1 = vertex;
            Vertex2 = vertex;
            StartStation = EndStation = 0.0;
        }

        #region PROPERTIES / INDEXERS

        public ILocation Vertex1            { get; set; }
        public ILocation Vertex2            { get; set; }
        public double StartStation          { get; set; }
        public double EndStation            { get; set; }

        /// <summary>
        /// Always zero regardless of the vertices; callers summing lengths can include this segment
        /// without changing the total.
        /// </summary>
        public double? Length { get { return 0.0; } }

        #endregion PROPERTIES / INDEXERS

        #region METHODS

        /// <summary>
        /// Only another PointSegment can match, and only Vertex1 is compared because both vertices
        /// start as the same location.
        /// </summary>
        public bool IsEqual (ISegment lhs)
        {
            return (lhs is PointSegment) && (Vertex1.Compare (lhs.Vertex1, Constants.XYTolerance, Constants.XYTolerance) &&
                       Validate.IsZeroDistance (StartStation - lhs.StartStation) &&
                       Validate.IsZeroDistance (EndStation - lhs.EndStation));
        }

        public bool VerifyNodes ()
        {
            return Vertex1.LocationValid2D();
        }

        /// <summary>
        /// Both azimuths are fixed at zero since a point has no direction.
        /// </summary>
        public double? InitialAzimuth           { get { return 0.0; } }
        public double? FinalAzimuth             { get { return 0.0; } }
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

            return false;
        }

        /// <summary>
        /// Preforms an intersection calulation between this and a bearing starting at
        /// the specified poing. Returns a null or zero length list if no intersection, 
        /// one item if the segment is tangent to the bearing, and two items of the 
        /// bearing is on the segment.
        /// </summary>
        /// <param name="startPoint">An ILocation object.</param>
        /// <param name="azimuth">A double containing an azimuth in radians.</param>
        /// <returns>A generic list containing either 0, 1 or 2 members.</returns>
        public System.Collections.Generic.IList<ILocation> Intersect (ILocation startPoint, double azimuth)
        {
            return null;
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
            return new UnitNormals ();
        }

        /// <summary>
        /// A point has no direction to offset along, so this always returns null.
        /// </summary>
        public IHorizontalSegment OffsetSegment (double distance)
        {
            return null;
        }

        public ILocation Interpolate (double station)
        {
            return null;
        }

        /// <summary>
        /// Both overloads do nothing; stations and vertices stay as constructed.
        /// </summary>
        public void Realign (IHorizontalSegment previous) {}
        public void Realign (ILocation pob) {}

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
