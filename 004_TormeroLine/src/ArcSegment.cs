using System;
using System.Collections.Generic;
using Tormero.Core;


namespace Tormero.Line
{
    /// <summary>
    /// An Arc Segment.  Which is part of an alignment (segment).  
    /// <para>Serializetion example xml text format:</para>
    /// <example>
    /// <Arc VertexID="2" X="25201.0735230491" Y="25237.050237537" RadiusX="25291.2470596792" RadiusY="25117.4480235349" X2="25396.9482925109" Y2="25229.5473514951" StartStation="909.249387597101" EndStation="997.448567068832" CreateFlags="Parameter1Radius Parameter2Delta" CreateParameter1="129.232374380045" CreateParameter2="0.721942366876306" />
    /// </example>
    /// </summary>
    public class ArcSegment : IHorizontalSegment
    {
        #region Constructor

        public ArcSegment( ILocation pointofcurvature, ILocation radiuspoint, ILocation pointoftangent, CurveDirection direction )
        {
            Vertex1 = pointofcurvature;
            Vertex2 = pointoftangent;
            RadiusPoint = radiuspoint;

            TurnDirection = direction;

            StartStation = 0d;
            EndStation = 0d;
            this.UsesPreviousAzimuth = false;

            // The radius is measured from the point of curvature only; the point of tangent is
            // assumed to lie the same distance from the center.
            Radius = pointofcurvature.HorizontalDistance(radiuspoint);


            CreateFlags = CreationFlags.Parameter1Radius | CreationFlags.Parameter2Delta;
            CreateParameter1 = this.Radius;
            // Delta is read after Radius and RadiusPoint are set, because it is derived from the
            // three points and the turn direction.
            CreateParameter2 = this.Delta;
        }

        public ArcSegment( ILocation pointofcurvature, double azimuth, double radius, double delta, CurveDirection direction )
        {
            Vertex1 = pointofcurvature;
            Radius = radius;
            TurnDirection = direction;

            StartStation = 0d;
            EndStation = 0d;
            this.UsesPreviousAzimuth = false;

            // ------ get center
            RadiusPoint = new Location( pointofcurvature);
            // The center lies a quarter turn from the back tangent: to the right for a right
            // curve, to the left for a left curve.
            RadiusPoint.Traverse(  azimuth + (( direction == CurveDirection.Right ) ? Math.PI / 2d : -(Math.PI / 2d) ), radius, 0d );

            // get pt2
            Vertex2 = new Location(pointofcurvature);
            // The end point is the start rotated about the center by delta, with the sign chosen
            // from the turn direction, so delta is in radians.
            this.Vertex2.RotateAround( RadiusPoint, ( direction == CurveDirection.Right ) ? delta : -delta ); 


            CreateFlags = CreationFlags.Parameter1Radius | CreationFlags.Parameter2Delta;
            CreateParameter1 = radius;
            CreateParameter2 = delta;
        }

        #endregion

        #region Arc Geometry



        /// <summary>
        /// For large angles, this is the smallest positive angle from either leg to the other.  Use it with SurveyMath.mod2pi() to get the correct direction.
        /// </summary>
        public double? Delta
        {
            get
            {
                // The corner angle is taken at the center between the two radius lines to the end
                // points.
                var ca = SurveyMath.CornerAngle(Vertex1, RadiusPoint, Vertex2);
                if( ca.AngleLeft == null )
                {
                    return null;
                }

                // Both corner angles together make a full turn, so choosing the larger or smaller
                // one selects the arc that is more or less than half a circle.
                if( IsLarge )
                    return Math.Max( ca.AngleLeft.Value, ca.AngleRight.Value );
                else
                    return Math.Min( ca.AngleLeft.Value, ca.AngleRight.Value );
            }
        }

        /// <summary>
        /// when they intersect on is more than half circule
        /// </summary>
        public bool IsLarge
        {
            get
            {
                // The large test compares which side of the chord from start to end the center
                // lies on with the turn direction: a right curve whose center is right of the
                // chord is the short way round.
                Side s = VectorMath.SideOfLine(RadiusPoint, Vertex1, Vertex2);

                if( ( s == Side.Right && TurnDirection == CurveDirection.Right ) || ( s == Side.Left && TurnDirection == CurveDirection.Left ) )
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public double? SectorArea
        {
            get
            {
                double? sect = VectorMath.IncludedAngle(Vertex1, RadiusPoint, Vertex2);

                if( IsLarge)
                {
                    // The included angle never exceeds a half turn, so for a large arc it is
                    // replaced by its complement; for example 1.0 becomes about 5.283 radians.
                    sect = 2d * Math.PI - sect;
                }

                // Sector area is half the radius squared times the swept angle; with radius 10 and
                // angle 1.0 it is 50.
                return Radius * Radius * 0.5 * sect;
            }
        }


        public double? SegmentArea
        {
            get
            {
                double? sect = VectorMath.IncludedAngle(Vertex1, RadiusPoint, Vertex2);
                if( sect == null)
                {
                    return null;
                }

                if (IsLarge)
                {
                    sect = 2d * Math.PI - sect;
                }

                // Segment area is the sector less the triangle to the chord, 0.5 r squared (θ
                // minus sin θ); with radius 10 and θ = 1.0 it is about 7.93.
                return (Radius * Radius * 0.5) * (sect - Math.Sin(sect.Value) );
            }
        }


        #region Creation Parameters
        /// <summary>
        /// Direction the arc turns
        /// </summary>
        public CurveDirection TurnDirection { get; set; }

        /// <summary>
        /// Radius
        /// </summary>
        public double? Radius { get; set; }

        /// <summary>
        /// The arc center
        /// </summary>
        public ILocation RadiusPoint { get; set; }

        public CreationFlags CreateFlags { get; set; } 

        public double? CreateParameter1 { get; set; }

        public double? CreateParameter2 { get; set; }

        [Flags]
        public enum CreationFlags
        {
            Parameter1Mask = 0x0F00,
            Parameter1Default = 0x0000,     // default to radius + delta or if not curve a straight line defined by the two poitns
            Parameter1Radius = 0x0100,      // Value is the radius of the curve
            Parameter1Delta = 0x0200,       // value is the delta angle
            Parameter1DegreeArc = 0x0300,   // value is the Degree Arc
            Parameter1DegreeChord = 0x0400, // value is the Degree Chord

            Parameter2Mask = 0xF000,
            Parameter2NotUsed = 0x0000,     // the input value is the first value of the mask not used
            Parameter2Delta = 0x1000,       // value is the delta angle
            Parameter2Length = 0x2000,      // value is the arc length
            Parameter2Chord = 0x3000,       // value is the chord length
            Parameter2Tangent = 0x4000,     // value is the tangent length
            Parameter2Midordinal = 0x5000,  // value is the mid ordinal lenth
            Parameter2External = 0x6000,    // value is the external distance

            // How the arc was fitted, as a survey file's segment records it.
            CenterKnownRadius = 0x10000,
            CenterKnownChord = 0x20000,
            ChordKnown = 0x40000,
            MidPC = 0x80000,
            MidPT = 0x100000,
            TangencyInPtOutPt = 0x200000,
            TangencyInPtInTan = 0x400000,
            TangencyInPtOutTan = 0x800000,
            TangencyInTanOutTan = 0x1000000,
            TangencyOutTan = 0x2000000,
            TangencyInTan = 0x4000000,

        };

        /// <summary>
        /// set the parameters which describe how this curve is to be constructed.
        /// </summary>
        /// <param name="flags"></param>
        /// <param name="parameter1"></param>
        /// <param name="parameter2"></param>
        public void SetCreateParamters( CreationFlags flags, double? parameter1, double? parameter2 )
        {
            // determine how to create curve - can not add other required paramters.  Adding paramters requires that they are calculated again and the values here updated             
            if( (flags & CreationFlags.Parameter1Mask) == CreationFlags.Parameter1Default )
            {
                // When the flags passed in name no first parameter, they are replaced and radius is
                // used as the first parameter.
                this.CreateFlags = CreationFlags.Parameter1Radius;
                // Delta is added as the second parameter only when the start vertex is not an
                // IPoint.
                if (!(this.Vertex1 is IPoint))
                {
                    this.CreateFlags |= CreationFlags.Parameter2Delta;
                }
            }
            else
            {
                this.CreateFlags = flags;
            }

            // When both values are supplied they are stored as given and the solver is skipped, so
            // they are not checked against the current radius or delta.
            if (parameter1 != null && parameter2 != null)
            {
                this.CreateParameter1 = parameter1;
                this.CreateParameter2 = parameter2;
            }
            else
            {
                var c = new CurveSolver { Radius = this.Radius, Delta = this.Delta };
                if (c.Solve())
                {
                    if (parameter1 == null)
                    {
                        // A flag with no matching case leaves CreateParameter1 unchanged.
                        switch (this.CreateFlags & CreationFlags.Parameter1Mask)
                        {
                            case CreationFlags.Parameter1Radius:
                                this.CreateParameter1 = c.Radius;
                                break;

                            case CreationFlags.Parameter1Delta:
                                this.CreateParameter1 = c.Delta;
                                break;

                            case CreationFlags.Parameter1DegreeArc:
                                this.CreateParameter1 = c.DegreeArc;
                                break;

                            case CreationFlags.Parameter1DegreeChord:
                                this.CreateParameter1 = c.DegreeChord;
                                break;
                        }
                    }

                    if (parameter2 == null)
                    {
                        switch (this.CreateFlags & CreationFlags.Parameter2Mask)
                        {
                            case CreationFlags.Parameter1Default:
                                this.CreateParameter2 = 0d;
                                break;

                            case CreationFlags.Parameter2Delta:
                                this.CreateParameter2 = c.Delta;
                                break;

                            case CreationFlags.Parameter2Length:
                                this.CreateParameter2 = c.Length;
                                break;

                            case CreationFlags.Parameter2Chord:
                                this.CreateParameter2 = c.Chord;
                                break;

                            case CreationFlags.Parameter2Tangent:
                                this.CreateParameter2 = c.Tangent;
                                break;

                            case CreationFlags.Parameter2Midordinal:
                                this.CreateParameter2 = c.MidOrdinate;
                                break;

                            case CreationFlags.Parameter2External:
                                this.CreateParameter2 = c.External;
                                break;
                        }
                    }                                                                                                                                    
                }
            }
        }

        #endregion

        /// <summary>
        /// Point on maps to a point on the arc.  
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool ProjectsOn( ILocation point, out bool flip )
        {

            // quick test to see if this segment
            if( RadiusPoint == null )
            {
                throw new System.InvalidOperationException("Radius Point is null, no calculations can be preformed");
            }

            if( point == null )
            {
                throw new System.ArgumentNullException("point cannot be null ");
            }


            // The dot products tell whether a point lying on a radius line falls on the ray
            // through the end point or on the opposite ray behind the center.
            double? baseDot = VectorMath.DotProduct( point, RadiusPoint, Vertex1 );
            double? endDot = VectorMath.DotProduct( point, RadiusPoint, Vertex2 );

            // We need to determine what direction the arc is turning to determine wheither they are valid or not.  expcecially for points that
            //fall within the cone .  If the point is outside the cone we have to flip the test.  The equation below determines if the
            //point is between the radius endpoints (rays), but we also need to pay attention to the direction of the curve - 
            //if a right turning curve and its outside the cone, it's valid, otherwise its NOT.
            Side BaseSide = VectorMath.SideOfLine( point, RadiusPoint, Vertex1 );
            Side EndSide = VectorMath.SideOfLine( point, RadiusPoint, Vertex2 );

            flip = false;
            // A point behind a bounding ray, with respect to the turn direction, projects through
            // the far side of the center, so its scale factor is reversed later. A small arc is
            // left behind either ray; a large arc leaves uncovered only the gap behind both.
            // A point exactly on a radius line counts as behind it only when the dot product is
            // negative and not within the zero-distance tolerance.
            bool baseOnBehind = BaseSide == Side.On && (baseDot < 0 ? true : false) && !Validate.IsZeroDistance(baseDot);
            bool endOnBehind = EndSide == Side.On && (endDot < 0 ? true : false) && !Validate.IsZeroDistance(endDot);
            bool behindBase = ( CurveDirection.Right == TurnDirection ? BaseSide == Side.Left : BaseSide == Side.Right ) || baseOnBehind;
            bool behindEnd = ( CurveDirection.Right == TurnDirection ? EndSide == Side.Right : EndSide == Side.Left ) || endOnBehind;
            flip = IsLarge ? ( behindBase && behindEnd ) : ( behindBase || behindEnd );

            // A large arc covers more than half the circle, so any direction from the center is
            // accepted and only the flip flag picks which side is used.
            if( IsLarge )
            {
                return true;
            }
            else
            {
                // For an arc under half a circle the point lies in the cone between the two radius
                // lines only when it is on different sides of them.
                return BaseSide != EndSide; // if they differ it's true else false 
            }
            
        }

        #endregion

        #region Base Implenenation OF ISegment

        public ILocation Vertex1 { get; set; }

        public ILocation Vertex2 { get; set; }

        public double StartStation { get; set; }

        public double EndStation { get; set; }

        public double? Length
        {
            get
            {

                // Arc length is the radius times the swept angle; with radius 100 and swept angle
                // 0.5 it is 50.
                double? sect = VectorMath.IncludedAngle(Vertex1, RadiusPoint, Vertex2);

                if( IsLarge )
                {
                    sect = 2d * Math.PI - sect;
                }

                return Radius * sect;
            }
        }



        /// <summary>
        /// Do these two curves appear to be identical
        /// </summary>
        /// <param name="lhs"></param>
        /// <returns></returns>
        public bool IsEqual(ISegment lhs)
        {
            if (lhs is ArcSegment)
            {
                // test nodes
                if (!Vertex1.Compare(lhs.Vertex1, Constants.XYTolerance, Constants.XYTolerance))
                {
                    return false;
                }

                if (!Vertex2.Compare(lhs.Vertex2, Constants.XYTolerance, Constants.XYTolerance))
                {
                    return false;
                }

                // The center is compared with a single tolerance, unlike the vertices, which are
                // given separate horizontal and vertical tolerances.
                if (!RadiusPoint.Compare((lhs as ArcSegment).RadiusPoint, Constants.XYTolerance))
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

                // test information
                if(this.UsesPreviousAzimuth != (lhs as ArcSegment).UsesPreviousAzimuth)
                {
                    return false;
                }
                if (TurnDirection != (lhs as ArcSegment).TurnDirection)
                {
                    return false;
                }
                if (!Validate.IsZeroDistance(this.Radius - (lhs as ArcSegment).Radius))
                {
                    return false;
                }
                if (this.CreateFlags != (lhs as ArcSegment).CreateFlags)
                {
                    return false;
                }
                if (!Validate.IsWithinTolerance(this.CreateParameter1 - (lhs as ArcSegment).CreateParameter1, Constants.XYTolerance))
                {
                    return false;
                }
                if (!Validate.IsWithinTolerance(this.CreateParameter2 - (lhs as ArcSegment).CreateParameter2, Constants.XYTolerance))
                {
                    return false;
                }

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Verify that the nodes look valid
        /// </summary>
        /// <returns></returns>
        public bool VerifyNodes()
        {
            if (!(Vertex1 as ILocation).LocationValid2D())
            {
                return false;
            }

            if (!(Vertex2 as ILocation).LocationValid2D())
            {
                return false;
            }

            if (!(RadiusPoint as ILocation).LocationValid2D())
            {
                return false;
            }

            return true;
        }
        #endregion

        #region Base Implenetation of Horizontal Segment

        public double? InitialAzimuth
        {
            get
            {
                double? v = RadiusPoint.Azimuth(Vertex1);

                // The tangent azimuth is the radial azimuth turned a quarter circle in the turn
                // direction.
                return this.TurnDirection == CurveDirection.Right ? v + Math.PI / 2d : v - Math.PI / 2d;
            }
        }

        public double? FinalAzimuth
        {
            get
            {
                double? v = RadiusPoint.Azimuth(Vertex2);

                return this.TurnDirection == CurveDirection.Right ? v + Math.PI / 2d : v - Math.PI / 2d;
            }
        }

        public bool? UsesPreviousAzimuth { get; set; } = false;



        /// <summary>
        /// Compute the projection , offset and station of the given point.    
        /// </summary>
        /// <param name="point"></param>
        /// <param name="station"></param>
        /// <param name="offset"></param>
        /// <param name="projection"></param>
        /// <returns></returns>
        public bool StationOffsetOfPoint(ILocation point, out double? station, out double? offset, out ILocation projection)
        {
            if (point == null)
            {
                throw new System.ArgumentNullException("point cannot be null ");
            }

            // These defaults are returned when the point lies on the center.
            station = this.StartStation;
            offset = this.Radius;

            // create a grid transform from of the input in the coords relative to the arc
            Location translation = new Location(
                point.X - this.RadiusPoint.X,
                point.Y - this.RadiusPoint.Y,
                point.Z - this.RadiusPoint.Z);


            // distance from the center to the point
            double? tangentlen = point.HorizontalDistance(this.RadiusPoint);

            // At the center every direction is equally near, so the start vertex is taken as the
            // projection and the offset is the radius, made negative for a right curve.
            if (Validate.IsZeroDistance(tangentlen))
            {
                // the point is on the center
                projection = new Location(this.Vertex1);
                if (CurveDirection.Right == TurnDirection)
                {
                    offset = -offset;
                }
                return true;
            }

                // Test Valid Projections / calc the projected distance of the point
            bool flip = false;
            if (!this.ProjectsOn(point, out flip))
            {
                station = null;
                offset = null;
                projection = null;
                return false;
            }

            // on 2d projection we need to flip the sign on dx, dy
            double? cos = this.Radius / tangentlen;

            if (flip)
            {
                // A reversed factor projects through the center to the opposite side of the
                // circle.
                cos = -cos;
            }

            // scale the vector from the center to the point onto the circle
            projection = new Location(this.RadiusPoint.X + (translation.X * cos), this.RadiusPoint.Y + (translation.Y * cos), this.RadiusPoint.Z + (translation.Z * cos));

            // calc the offset 
            offset = projection.HorizontalDistance(point);

            // dot product n1 - n2
            double? dot = VectorMath.DotProduct(point, projection, this.RadiusPoint);

            // A positive dot product means the point lies toward the center from the projection,
            // which is the inside of a right curve, so the offset is made negative.
            if (CurveDirection.Right == TurnDirection && dot > 0d)      // its inside for a forward curve
            {
                offset = -offset;   // reverse sign
            }

            // A left curve takes a negative offset when the dot product is negative, which is the
            // opposite test to the right curve.
            if (TurnDirection == CurveDirection.Left && dot < 0d)       // its inside for a backward curve
            {
                offset = -offset;   // reverse sign
            }

            // calc the angle along the arc
            double? leftaz = VectorMath.IncludedAngle(Vertex1, RadiusPoint, projection);

            if (leftaz == null)
            {
                // can we even compare the azimuths - back sight or forsight is undefined
                station = null;
                offset = null;
                projection = null;
                return false;
            }

            // On a large arc a projection beyond the half turn would give the short angle, so it
            // is replaced by the full turn minus that angle.
            if (this.IsLarge)
            {
                if (CurveDirection.Right == TurnDirection && Side.Left == VectorMath.SideOfLine(projection, RadiusPoint, Vertex1))
                {
                    leftaz = 2d * Math.PI - leftaz;
                }

                if (this.TurnDirection == CurveDirection.Left && Side.Right == VectorMath.SideOfLine(projection, RadiusPoint, Vertex1))
                {
                    leftaz = 2d * Math.PI - leftaz;
                }
            }

            // The station is the start station plus the arc length to the projection.
            station = this.Radius * leftaz + StartStation;

            return true;
        }


        /// <summary>
        /// Compute the intersection points.  returns 0 to 2 intersections  of the segment and the
        /// arc.
        /// 
        /// Basicly you want to know where the passed line/azimuth intersects the arc.
        /// </summary>
        /// <param name="startPoint">start point</param>
        /// <param name="azimuth">intersection azimuth</param>
        /// <returns>zero, one, or two intersection point</returns>
        public IList<ILocation> Intersect(ILocation startPoint, double azimuth)
        {
            if (startPoint == null)
            {
                throw new System.ArgumentNullException("startPoint cannot be null ");
            }

            // create the second point
            Location nextPoint = new Location(startPoint);
            // A second point one unit along the azimuth fixes the line for the distance test: with
            // a unit-long line the cross product is the distance from the center to the line.
            nextPoint.Traverse(azimuth, 1d, 0d);
            double? d1 = VectorMath.CrossProduct(this.RadiusPoint, startPoint, nextPoint);


            // A line farther from the center than the radius plus tolerance cannot meet the
            // circle, so an empty list is returned.
            if (!d1.HasValue || Math.Abs(d1.Value) > this.Radius + Constants.XYTolerance)
            {
                return new List<ILocation>(0);
            }

            // intersect the line with a perpindiciluar line through the center
            ILocation pt = VectorMath.LineXLine(startPoint, azimuth, this.RadiusPoint, azimuth + Math.PI / 2d);
            if (pt == null)
            {
                throw new System.InvalidOperationException("xLoc is null!");
            }
            double theta1;
            double theta2;

            // A line through the center meets the circle along its own azimuth and its reverse.
            if (pt.Compare(this.RadiusPoint, Constants.XYTolerance))
            {
                theta1 = SurveyMath.Mod2Pi(azimuth).Value;
                theta2 = SurveyMath.Mod2Pi(azimuth + Math.PI).Value;
            }
            else
            {
                double? theta = RadiusPoint.Azimuth(pt);

                double? d = RadiusPoint.HorizontalDistance(pt);

                double aa = 0d;

                // Acos is used only when the foot point is inside the circle; a tangent line,
                // where d is about equal to the radius, keeps an angle of zero and gives two equal
                // points.
                if (Math.Abs(d.Value) < this.Radius)
                {
                    aa = Math.Acos(d.Value / this.Radius.Value);

                }
                // The two circle hits are found by turning from the foot-point azimuth by plus and
                // minus the half angle; d = 6 with radius 10 gives an angle of about 0.927.
                theta1 = SurveyMath.Mod2Pi((theta + aa)).Value;
                theta2 = SurveyMath.Mod2Pi((theta - aa)).Value;
            }


            // using the angles compute the the intersection points
            Location loc1 = new Location(this.RadiusPoint);
            loc1.Traverse(theta1, this.Radius.Value, 0d);

            Location loc2 = new Location(this.RadiusPoint);
            loc2.Traverse(theta2, this.Radius.Value, 0d);

            // but wait are they valid.
            List<ILocation> ret = new List<ILocation>();

            double? stat;
            double? offset;
            ILocation projection;
            // A circle hit counts only when it projects onto this arc with an offset inside
            // tolerance, which drops points on the part of the circle outside the arc.
            this.StationOffsetOfPoint(loc1, out stat, out offset, out projection);
            if (offset != null && Math.Abs(offset.Value) < Constants.XYTolerance)
            {
                ret.Add(loc1);
            }

            this.StationOffsetOfPoint(loc2, out stat, out offset, out projection);
            if (offset != null && Math.Abs(offset.Value) < Constants.XYTolerance)
            {
                ret.Add(loc2);
            }

            return ret;            
        }


        /// <summary>
        /// Compute the unit normals at the given point.  For an Arc the normal points along the radius.
        /// </summary>
        public UnitNormals GetUnitNormals(ILocation atPoint)
        {

            if (atPoint == null)
            {
                throw new System.ArgumentNullException("atPoint cannot be null ");
            }

            // the normal is the vector from the center to the point divided by the radius

            UnitNormals ret = new UnitNormals();

            var dx = atPoint.X - this.RadiusPoint.X;
            var dy = atPoint.Y - this.RadiusPoint.Y;

            if (dx == null || dy == null)
            {
                // no null or zero normails
                return ret;
            }

            if (dy == 0d && dx == 0d)
            {
                // no null or zero normails
                return ret;
            }

            // Dividing by the radius gives unit length only for points on the circle.
            ret.X = dx / this.Radius;
            ret.Y = dy / this.Radius;

            // The normal is reversed on left curves so that a positive offset moves the same way
            // relative to travel for both turn directions.
            if (TurnDirection == CurveDirection.Left)
            {
                ret.X = -ret.X;
                ret.Y = -ret.Y;
            }

            return ret;
        }


        /// <summary>
        /// Create an offset curve.  
        /// Each end point is moved along its unit normal by the offset distance.
        /// </summary>
        /// <param name="distance">Dist CW from center line (at any point) to offset curve.</param>
        /// <returns>The offset curve. Returns null on error</returns>
        public IHorizontalSegment OffsetSegment(double distance)
        {
            //
            // offset test - a curve has radius and a center.  Offset towards the center has to be less then the radius 
            if ((CurveDirection.Right == TurnDirection) && ((distance) < (0d)) ||
                (CurveDirection.Left  == TurnDirection) && ((distance) > (0d))    )
            {
                if (Math.Abs(distance) >= this.Radius)
                {
                    return null; // no solution
                }
            }

            Location pt1 = new Location(Vertex1);
            // Z is cleared so the offset curve is horizontal only.
            pt1.Z = null;                                           // horizontal only

            Location pt2 = new Location(Vertex2);
            pt2.Z = null;

            var norms = GetUnitNormals(Vertex1);
            if (!norms.IsValid)
            {             // compute the normial at pt1 - 
                return null;
            }

            pt1.X += norms.X * distance;
            pt1.Y += norms.Y * distance;

            norms = GetUnitNormals(Vertex2);
            if (!norms.IsValid)
            {             // compute the normial at pt2 - 
                return null;
            }

            // apply the normials to the point.
            pt2.X += norms.X * distance;
            pt2.Y += norms.Y * distance;

            // the offset end points must not coincide
            if (pt1.Compare(pt2, Constants.XYTolerance))
            {
                return null;
            }


            // The offset arc keeps the same center, so its radius is the original radius changed
            // by the offset distance.
            ArcSegment arc = new ArcSegment(pt1, RadiusPoint, pt2, TurnDirection );

            return arc;
        }

        /// <summary>
        /// Interpolate a point on the arc.
        /// </summary>
        /// <param name="station"></param>
        /// <returns></returns>
        public ILocation Interpolate(double station)
        {
            // The fraction of the length at the given station scales the swept angle.
            double? sf = this.GetFractionalLength(station);

            // A zero radius or a station that gives no fraction leaves no point to return.
            if (this.Radius == 0d || sf == null )
            {
                return null;
            }

            double? angle = VectorMath.IncludedAngle(Vertex1, RadiusPoint, Vertex2);
            if (angle == null )
            {
                return null;
            }

            if (IsLarge)
            {
                angle = 2d * Math.PI - angle;
            }

            angle *= sf;

            // The rotation is negated for left curves, matching the rotation sign used in the
            // constructor.
            if (TurnDirection == CurveDirection.Left)
            {
                angle = -angle;
            }

            Location start = new Location(Vertex1);
            start.RotateAround(RadiusPoint, angle.Value );
            return start;
        }
        #endregion

        #region IExtents Methods - and By Pass
        public IExtents Extents
        {
            get
            {
                if (this.RadiusPoint == null)
                {
                    throw new System.InvalidOperationException("Radius Point is null, no calculations can be preformed");
                }

                Extents ext = new Extents();
                // The extents are the bounding box of the full circle, so they can be larger than
                // the arc itself.
                ext.Top = this.RadiusPoint.Y + this.Radius;
                ext.Left = this.RadiusPoint.X - this.Radius;
                ext.Bottom = this.RadiusPoint.Y - this.Radius;
                ext.Right = this.RadiusPoint.X + this.Radius;

                return ext;
            }
        }

        public void Draw(IMap map)
        {
            // build an aproximation of the arc

            if (this.Length == null || this.Length == 0d)
            {
                return; // nothing to display
            }

            map.MoveTo(map.CurrentTransformer.WorldToDevice(this.Vertex1));

            // we are goint to select 41 points along the arc to to make the arc
            double dl = this.Length.Value / 41d;

            double station = this.StartStation;
            for(int i = 0; i < 41; i++)
            {
                // increment stationn
                station += dl;
                ILocation l = this.Interpolate(station);

                map.LineTo(map.CurrentTransformer.WorldToDevice(l));
            }

            map.LineTo(map.CurrentTransformer.WorldToDevice(this.Vertex2));

        }

        /// <summary>
        /// Test of the overlap
        /// </summary>
        /// <param name="testRegion"></param>
        /// <returns></returns>
        public bool Intersects(IExtents testRegion )
        {
            return this.Overlap(testRegion);
        }
        #endregion


#region Maps2 Selectable
        public bool Selected { get; set; } = false;

#endregion
    }
}
