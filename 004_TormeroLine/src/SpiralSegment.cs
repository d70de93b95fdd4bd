/*
 * Models one spiral of a horizontal alignment between a start radius and an end radius, with 0
 * standing for a straight end, and answers plan-geometry queries on it. Both constructors run
 * Init, which fixes StartsFlat, ExtensionLength and FinalAzimuth from the radii. Interpolate turns
 * a station into a point and a left normal. It picks a hand and an entry or exit case, then passes
 * through cogospiral_FollowSpiral, cogospiral_CalcNormalisedSpiral and cogospiral_CalcSpiral,
 * whose per-subtype series work in the start-tangent frame. Station and offset, the on-segment
 * test, line intersection, offsets, area, normals and drawing are all built on repeated
 * Interpolate calls. Egg spirals are solved as the tail of a longer spiral that starts from a
 * straight.
 */
using System;
using System.Collections.Generic;
using Tormero.Core;

namespace Tormero.Line
{
    /// <summary>
    /// The definition is held in public properties that callers may set directly. Init derives
    /// StartsFlat, ExtensionLength and FinalAzimuth from them, and no setter recomputes those, so
    /// values changed after construction are not reflected in them until Init runs again.
    /// </summary>
    public class SpiralSegment : IHorizontalSegment
    {

        #region CivilCAD code
        /// <summary>
        /// Selects the series used in cogospiral_CalcSpiral. Every subtype handles a spiral from a
        /// straight end. For egg spirals only Clothoid, Cubic and NSWCubicParabola fill the sums;
        /// Bloss and KoreanCubicParabola reach the null checks there and throw.
        /// </summary>
        public enum SpiralSubType
        {
            Clothoid,
            Cubic,
            Bloss,
            KoreanCubicParabola,
            NSWCubicParabola
        }

        /// <summary>
        /// Init and Interpolate choose an entry member when StartsFlat is true and an exit member
        /// when it is false; Left or Right comes from TurnDirection.
        /// </summary>
        public enum cogospiral_Direction
        {
            COGOSPIRAL_RightHandExitSpiral = 0,
            COGOSPIRAL_RightHandEntrySpiral = 1,
            COGOSPIRAL_LeftHandEntrySpiral = 2,
            COGOSPIRAL_LeftHandExitSpiral = 3
        }

        #region Constructors

        /// <summary>
        /// Radii are taken as given, with 0 meaning a straight end. Init rejects two zero radii or
        /// two equal nonzero ones and works out which end is flat from their sizes, so the order of
        /// radiusStart and radiusEnd decides the shape. A zero length throws before Init runs.
        /// </summary>
        public SpiralSegment( SpiralSubType eSpiral,
                              ILocation vertex1, ILocation vertex2,
                              double length,
                              double radiusStart, double radiusEnd,
                              double startAzimuth,
                              CurveDirection leftOrRight )
        {
            if ( Validate.IsZeroDistance( length ) )
            {
                throw new ArgumentNullException( "Spiral length is null!" );
            }

            Init( eSpiral, vertex1, vertex2, length, radiusStart, radiusEnd, leftOrRight, startAzimuth );

        }

        /// <summary>
        /// Builds a spiral with one straight end, where radiusStart is the only curved radius and
        /// bStartsFlat decides which end gets it. With bStartsFlat true and radiusStart 300, the
        /// result has RadiusStart 0 and RadiusEnd 300; with false it has 300 and 0. A zero radius
        /// or zero length throws before Init runs.
        /// </summary>
        public SpiralSegment( SpiralSubType eSpiral,
                              ILocation start, ILocation end, double startAzimuth,
                              double length,
                              double radiusStart,
                              bool bStartsFlat,
                              CurveDirection leftOrRight )
        {
            if ( Validate.IsZeroDistance( radiusStart ) )
            {
                throw new ArgumentNullException( "Spiral radiusStart is null!" );
            }

            if ( Validate.IsZeroDistance( length ) )
            {
                throw new ArgumentNullException( "Spiral length is null!" );
            }

            Init( eSpiral, start, end, length, ( bStartsFlat ? 0.0 : radiusStart ),
                  ( bStartsFlat ? radiusStart : 0.0 ), leftOrRight, startAzimuth );

        }

        #endregion Constructors

        /// <summary>
        /// Interpolate traverses every point from Vertex1. Vertex2 is read by Intersect,
        /// OffsetSegment, Extents, IsEqual and Draw, but not by Interpolate.
        /// </summary>
        public ILocation Vertex1 { get; set; }

        public ILocation Vertex2 { get; set; }

        /// <summary>
        /// Init sets both stations to 0. Interpolate measures distance along the spiral from
        /// StartStation, while Intersect searches from StartStation to EndStation as stored.
        /// </summary>
        public double StartStation { get; set; }

        public double EndStation { get; set; }

        /// <summary>
        /// True when the start is the flatter end, either a straight start or an egg whose start
        /// radius is the larger one. It decides the entry or exit case and which radius counts as
        /// small.
        /// </summary>
        public bool StartsFlat { get; set; }

        public double? Length => DefinedLength;

        private SpiralSubType SpiralType { get; set; }

        /// <summary>
        /// A value of 0 stands for a straight end. cogospiral_CalcSpiral treats a large radius that
        /// is 0, negative or double.MaxValue as straight.
        /// </summary>
        public double? RadiusStart { get; set; }

        public double? RadiusEnd { get; set; }

        /// <summary>
        /// For an egg spiral, this is the length of the longer base spiral from its straight start
        /// up to the point where its radius equals the larger radius. It is 0 whenever either end
        /// is straight.
        /// </summary>
        public double ExtensionLength { get; set; }

        /// <summary>
        /// The start tangent as an azimuth. Interpolate converts it to the math angle π/2 − Azimuth
        /// before following the spiral.
        /// </summary>
        public double Azimuth { get; set; }

        /// <summary>
        /// The arc length of the spiral itself, without ExtensionLength. StartStation plus this
        /// value is the last station that Interpolate, SegmentArea and PointIsOnSegment use.
        /// </summary>
        public double DefinedLength { get; set; }

        public CurveDirection TurnDirection { get; set; }

        /// <summary>
        /// An egg spiral runs between two curved radii, so both must be positive; a 0 end means one
        /// side is straight. Throws instead of answering when either radius is null.
        /// </summary>
        public bool IsEggSpiral()
        {
            if ( RadiusStart == null || RadiusEnd == null )
            {
                throw new InvalidOperationException( "RadiusStart and/or RadiusEnd null" );
            }

            if ( RadiusStart > 0 && RadiusEnd > 0 )
            {
                return true;
            }

            return false;

        }

        #region UsesPreviousAzimuth, InitialAzimuth, FinalAzimuth

        public double? InitialAzimuth => Azimuth;

        /// <summary>
        /// Init sets this to the tangent that cogospiral_FollowSpiral returns at full length: the
        /// startAzimuth that Init passes, plus the total signed deflection, reduced by Mod2Pi.
        /// </summary>
        public double? FinalAzimuth { get; set; }

        public bool? UsesPreviousAzimuth { get; set; }

        #endregion UsesPreviousAzimuth, InitialAzimuth, FinalAzimuth

        /// <summary>
        /// Finds the foot of the perpendicular from point by bisecting the station range, then
        /// reports that station and a signed offset. The offset is positive on the side of
        /// Interpolate's left normal and negative on the other side. Returns false, with all
        /// outputs null, when PointIsOnSegment rejects the point or the last interpolated point is
        /// not valid in 2D.
        /// </summary>
        public bool StationOffsetOfPoint( ILocation point, out double? station, out double? offset,
                                          out ILocation projectionPoint )
        {
            projectionPoint = null;
            station = null;
            offset = null;

            if ( !PointIsOnSegment( point ) )
            {
                return false;
            }

            double dPX1, dPY1, dMidSt, dAzNormal, dTol;
            double? dDist, dCosTheta;
            double dLBoundSt, dUBoundSt;

            // start at the beginning of the spiral
            dPX1 = dPY1 = 0.0;
            dMidSt = StartStation;

            // Turning the left normal a quarter turn gives a reference line along the tangent. The
            // branches below treat a positive projection on it as lying toward higher stations.
            dAzNormal = Math.PI / 2.0;
            // The search stops once the bracket is a tenth of the XY tolerance wide. Each pass
            // halves the bracket, so a spiral of length L needs about log2(10·L / XYTolerance)
            // passes.
            dTol = Constants.XYTolerance * 0.1;

            dLBoundSt = StartStation;
            dUBoundSt = StartStation + DefinedLength;

            while ( ( dUBoundSt - dLBoundSt ) > dTol )
            {
                if ( !( dLBoundSt < dUBoundSt ) )
                {
                    throw new ArithmeticException( "dLBoundSt not less than dUBoundSt!" );
                }

                // Bisect the station interval
                dMidSt = ( dLBoundSt + dUBoundSt ) * 0.5;

                // dPX1 and dPY1 receive the unit left normal at the mid station. They are kept
                // after the loop for the final side test.
                Interpolate( dMidSt, out projectionPoint, out dPX1, out dPY1 );

                // Normal to the spiral at the mid station
                ILocation temploc = new Location( projectionPoint );
                temploc.Offset( 1.0, dPX1, dPY1 );
                temploc.RotateAround( projectionPoint, dAzNormal );

                dDist = point.HorizontalDistance( projectionPoint );

                // A point lying on the curve at this station ends the search, with dMidSt as its
                // station. Without this break the cosine below would divide by zero.
                if ( Validate.IsZeroDistance( dDist ) )
                {
                    break;
                }

                // Compute the dot product of point with the normal we computed
                dCosTheta = VectorMath.DotProduct( point, projectionPoint, temploc ) / dDist;
                // Close to the spiral the point lies almost along the tangent, where rounding can
                // carry the cosine just past 1; it is clamped.
                dCosTheta = dCosTheta.HasValue ? Math.Clamp( dCosTheta.Value, -1.0, 1.0 ) : null;

                // The point lies to the higher station
                if ( 0.0 < dCosTheta )
                {
                    // A positive cosine puts the point ahead of the perpendicular at the mid
                    // station, so the foot lies in the upper half.
                    dLBoundSt = dMidSt;
                }
                // The point lies to the lower station
                else if ( 0.0 > dCosTheta )
                {
                    dUBoundSt = dMidSt;
                }
                else
                {
                    // A cosine of exactly 0 means the point sits on the perpendicular at dMidSt,
                    // which is therefore the foot.
                    break;
                }

                if ( !( 1.0 >= SurveyMath.Abs( dCosTheta ) ) )
                {
                    throw new ArithmeticException( "dCosTheta not less than 1.0!" );
                }

            }   // while...

            if ( projectionPoint.LocationValid2D() )
            {
                // dMidSt is the last station tried, so it lies within the final bracket width of
                // the true foot.
                station = dMidSt;
                offset = point.HorizontalDistance( projectionPoint );

                // the dot product is indetermined if offset is zero
                if ( 0.0 != offset )
                {
                    // The side is decided by projecting onto the unrotated left normal. A negative
                    // projection means the point is on the right, so the offset becomes negative;
                    // a point 2 units to the right gives −2.
                    ILocation temploc = new Location( projectionPoint );
                    temploc.Offset( 1.0, dPX1, dPY1 );

                    dCosTheta = VectorMath.DotProduct( point, projectionPoint, temploc ) / offset;

                    if ( 0.0 > dCosTheta )
                    {
                        offset = -offset;
                    }
                }

                return true;

            }

            return false;
        }

        /// <summary>
        /// the x / y values are not in world coordinates
        /// </summary>
        public void SolveXY( ILocation startLocation, double length, out double? X, out double? Y )
        {
            // Measures on the spiral that starts from a straight. For an egg, ExtensionLength is
            // added in front, so the point is taken on that longer base spiral. X receives the
            // along output of cogospiral_CalcSpiral and Y the across output.
            double lengthPointOfCurvature = ExtensionLength;

            // An egg that starts flat, with the larger radius first, drops the extension and is
            // solved with its real radii; largeRadius is passed only when the extension is zero.
            if ( RadiusStart > 0 && RadiusEnd > 0 && StartsFlat && RadiusStart > RadiusEnd )
            {
                lengthPointOfCurvature = 0.0;
            }
            else if ( RadiusStart > 0 && RadiusEnd > 0 && StartsFlat && RadiusStart < RadiusEnd )
            {
                // An egg that starts flat with the smaller radius first is accepted only for
                // Clothoid or Cubic. Init never produces this combination, so it arises only when
                // StartsFlat or the radii are set directly.
                if ( ( SpiralType != SpiralSubType.Clothoid ) &&
                     ( SpiralType != SpiralSubType.Cubic ) )
                {
                    throw new InvalidOperationException( "spiral's type invalid for this function!" );
                }
            }

            // Lengths within 0.0005 of zero snap to exactly zero, so that rounding noise lands in
            // the zero-distance branch of cogospiral_CalcSpiral.
            if ( SurveyMath.Abs( length ) < FloatingPointZeroZeroZeroFive && length != 0.0 )
            {
                length = 0.0;
            }

            // A length within 0.0005 of the full base length snaps onto it. For example, with
            // DefinedLength 100 and extension 50, a length of 149.9996 becomes 150.
            if ( SurveyMath.Abs( length - ( DefinedLength + lengthPointOfCurvature ) ) < FloatingPointZeroZeroZeroFive )
            {
                if ( SurveyMath.Abs( length - ( DefinedLength + lengthPointOfCurvature ) ) != 0.0 )
                {
                    length = DefinedLength + lengthPointOfCurvature;
                }
            }

            X = Y = null;

            double? largeRadius = null, smallRadius = null;

            // Which radius counts as small depends only on StartsFlat. TurnDirection does not
            // change it here, because the result stays in the unsigned local frame with no hand
            // applied.
            if ( ( CurveDirection.Left == TurnDirection ) && StartsFlat )
            {
                smallRadius = RadiusEnd;
                largeRadius = RadiusStart;
            }
            else if ( ( CurveDirection.Left == TurnDirection ) && !StartsFlat )
            {
                smallRadius = RadiusStart;
                largeRadius = RadiusEnd;
            }
            else if ( ( CurveDirection.Left != TurnDirection ) && StartsFlat )
            {
                smallRadius = RadiusEnd;
                largeRadius = RadiusStart;
            }
            else if ( ( CurveDirection.Left != TurnDirection ) && !StartsFlat )
            {
                smallRadius = RadiusStart;
                largeRadius = RadiusEnd;
            }

            // Only a null small radius throws here. A small radius of 0 passes, and
            // cogospiral_CalcSpiral then returns zeros for it.
            if ( smallRadius == null )
            {
                throw new ArgumentNullException( "spiral's smallRadius cannot be zero!" );
            }

            double? lengthTotal = null, deltaAngle, yDeflection;

            // With an extension, the base spiral is solved from its straight start (large radius
            // 0) over DefinedLength + ExtensionLength. Its constant, smallRadius times that total,
            // equals the egg's variableK: radii 200 and 400 with length 100 give extension 100,
            // and 200·200 = 40000 = 200·400·100/200. A spiral that does not start flat is measured
            // from the far end, as total − length.
            cogospiral_CalcSpiral( smallRadius,
                                   ( Validate.IsZeroDistance( lengthPointOfCurvature ) ? largeRadius : 0.0 ),
                                   DefinedLength + lengthPointOfCurvature,
                                   ( StartsFlat ? length : DefinedLength + lengthPointOfCurvature - length ),
                                   COGO_Tiny, out lengthTotal, out deltaAngle, out yDeflection, SpiralType );

            X = deltaAngle;
            Y = yDeflection;

        }

        /// <summary>
        /// Returns null instead of throwing when the station is rejected or the length is zero.
        /// </summary>
        public ILocation Interpolate( double station )
        {
            if ( Interpolate( station, out ILocation loc, out _, out _ ) )
            {
                return loc;
            }

            return null;

        }

        /// <summary>
        /// Computes the point at dStation and the unit normal to the left of travel in ux, uy. It
        /// first solves the whole spiral to get the end deflection and the end's along and across
        /// values, which exit spirals are measured back from. It then places the point from Vertex1
        /// with cogospiral_FollowSpiral. Nothing is cached, so every call repeats both series sums.
        /// </summary>
        public bool Interpolate( double dStation, out ILocation location, out double ux, out double uy )
        {
            location = null;
            ux = uy = 0.0;

            if ( Validate.IsZeroDistance( DefinedLength ) )
            {
                return false;
            }

            // For a station that ContainsStation rejects, location stays null and ux, uy stay 0.
            if ( !this.ContainsStation( dStation ) )
            {
                return false;
            }

            // These checks confirm the radii match the egg or straight-ended shape that the branch
            // implies. IsEggSpiral throws if either radius is null.
            if ( RadiusStart > 0 && RadiusEnd > 0 && StartsFlat && RadiusStart > RadiusEnd )
            {
                if ( !IsEggSpiral() )
                {
                    throw new InvalidOperationException( "Egg spiral has wrong parameters!" );
                }
            }
            else if ( Validate.IsZeroDistance( RadiusStart ) )
            {
                if ( IsEggSpiral() )
                {
                    throw new InvalidOperationException( "This shouldn't be an Egg spiral!" );
                }
            }
            else if ( Validate.IsZeroDistance( RadiusEnd ) && IsEggSpiral() )
            {
                throw new InvalidOperationException( "This shouldn't be an Egg spiral!" );
            }

            double spiralDist = dStation - StartStation;

            // Distances within 0.0005 of either end snap onto it. On a 100-long spiral,
            // StartStation + 99.9997 is solved at exactly 100.
            if ( SurveyMath.Abs( spiralDist ) < FloatingPointZeroZeroZeroFive && spiralDist != 0.0 )
            {
                spiralDist = 0.0;
            }

            if ( SurveyMath.Abs( spiralDist - DefinedLength ) < FloatingPointZeroZeroZeroFive &&
                 SurveyMath.Abs( spiralDist - DefinedLength ) != 0.0 )
            {
                spiralDist = DefinedLength;
            }

            if ( Vertex1 == null )
            {
                throw new ArgumentNullException( "Vertex1 is null!" );
            }

            ILocation start = Vertex1;
            double grade = 0.0;
            double? deltaZero, xZero, yZero;
            double? smallRadius, largeRadius;
            cogospiral_Direction direction;

            // Entry cases start flat, so their small radius is at the end; exit cases start on the
            // sharp end. A right turn from a straight into radius 300 (RadiusStart 0, RadiusEnd
            // 300, StartsFlat true) is RightHandEntrySpiral with small radius 300 and large radius
            // 0.
            if ( CurveDirection.Left == TurnDirection && StartsFlat )
            {
                direction = cogospiral_Direction.COGOSPIRAL_LeftHandEntrySpiral;
                smallRadius = RadiusEnd;
                largeRadius = RadiusStart;
            }
            else if ( CurveDirection.Left == TurnDirection && !StartsFlat )
            {
                direction = cogospiral_Direction.COGOSPIRAL_LeftHandExitSpiral;
                smallRadius = RadiusStart;
                largeRadius = RadiusEnd;
            }
            else if ( TurnDirection == CurveDirection.Right && StartsFlat )
            {
                direction = cogospiral_Direction.COGOSPIRAL_RightHandEntrySpiral;
                smallRadius = RadiusEnd;
                largeRadius = RadiusStart;
            }
            else if ( TurnDirection == CurveDirection.Right && !StartsFlat )
            {
                direction = cogospiral_Direction.COGOSPIRAL_RightHandExitSpiral;
                smallRadius = RadiusStart;
                largeRadius = RadiusEnd;
            }
            else
            {
                throw new InvalidOperationException( "Unknown case!" );
            }

            // The outputs come in the order deflection, along, across. So deltaZero is the total
            // deflection, and xZero and yZero are the end point's along and across values.
            cogospiral_CalcSpiral( smallRadius, largeRadius, DefinedLength, DefinedLength, COGO_Tiny,
                                   out deltaZero, out xZero, out yZero, SpiralType );

            // The azimuth is passed as a math angle. cogospiral_FollowSpiral turns it back with
            // π/2 − angle before traversing.
            cogospiral_FollowSpiral( direction, start, Math.PI / 2.0 - Azimuth, smallRadius, largeRadius,
                                     DefinedLength, grade, COGO_Tiny, spiralDist, deltaZero, xZero, yZero,
                                     out location, out double? tangentAtPoint, SpiralType );

            // The unit normal to the left of travel, the side on which positive offsets are
            // applied. The deflection added to the start tangent turns like an azimuth (positive
            // for right hands), so the tangent azimuth here is Azimuth plus that deflection, and
            // its left normal is (-cos, sin) with X east and Y north.
            double? tangentAzimuth = Azimuth + ( tangentAtPoint - ( Math.PI / 2.0 - Azimuth ) );

            // For example, a tangent azimuth of 0 (north) gives ux = −1 and uy = 0: a normal
            // pointing west, which is left of northward travel.
            ux = -SurveyMath.Cos( tangentAzimuth ) ?? 0.0;
            uy = SurveyMath.Sin( tangentAzimuth ) ?? 0.0;

            return true;
        }

        /// <summary>
        /// Accepts any point between the perpendiculars at the two ends: on or ahead of the start
        /// one (cosStart ≥ 0) and on or behind the end one (cosEnd ≤ 0). The distance from the
        /// curve is not limited, and a point exactly at either end point returns true at once.
        /// </summary>
        public bool PointIsOnSegment( ILocation point )
        {
            double ux, uy;
            double? cosStart, cosEnd;
            double azNormal = Math.PI / 2.0;
            double station = StartStation;

            // The normal turned a quarter turn serves as the tangent reference, the same
            // construction StationOffsetOfPoint uses.
            Interpolate( station, out ILocation onSpiral, out ux, out uy );
            ILocation normal = new Location( onSpiral );
            normal.Offset( 1.0, ux, uy );
            normal.RotateAround( onSpiral, azNormal );

            double? distance = point.HorizontalDistance( onSpiral );

            if ( distance == 0.0 )
            {
                return true;
            }

            cosStart = VectorMath.DotProduct( point, onSpiral, normal ) / distance;

            station = StartStation + DefinedLength;

            Interpolate( station, out onSpiral, out ux, out uy );
            normal = new Location( onSpiral );
            normal.Offset( 1.0, ux, uy );
            normal.RotateAround( onSpiral, azNormal );

            distance = point.HorizontalDistance( onSpiral );

            if ( distance == 0.0 )
            {
                return true;
            }

            cosEnd = VectorMath.DotProduct( point, onSpiral, normal ) / distance;

            // A null cosine, which follows from a null distance, makes the nullable comparison
            // false and rejects the point.
            return 0.0 <= cosStart && 0.0 >= cosEnd;
        }

        /// <summary>
        /// Samples 11 stations, splitting the range into 10 equal steps, and appends the lower
        /// station of each step that the line through locPoint at dAzimuth may cross; dIncrement
        /// returns the step. Over 0 to 100, a crossing near 45 adds 40. New entries are appended to
        /// whatever the list already holds, and the result is true whenever the list is non-empty.
        /// </summary>
        public bool FindIntersectedIntervals( double dStartStation, double dEndStation, out double dIncrement,
                                              ref ILocation locPoint, double dAzimuth,
                                              ref IList<double> ListOfIntervals )
        {
            int numIntervals = 10;
            dIncrement = ( dEndStation - dStartStation ) / numIntervals;

            ILocation prevLocation = null;
            double prevUx = 0.0;
            double prevUy = 0.0;

            for ( int i = 0; i <= numIntervals; i++ )
            {
                double station = dStartStation + i * dIncrement;

                Interpolate( station, out ILocation location, out double ux, out double uy );

                if ( i != 0 )
                {
                    // Coincident samples have no chord. Their step counts only when a sample lies
                    // on the line (zero cross product), and the scan then stops with that single
                    // interval.
                    if ( prevLocation.Compare( location, Constants.XYTolerance, null ) )
                    {
                        ILocation linePoint1 = locPoint;
                        ILocation linePoint2 = new Location( locPoint );
                        linePoint2.Traverse( dAzimuth, 1.0, 0.0 );

                        if ( Validate.IsZeroDistance( SurveyMath.Abs( VectorMath.CrossProduct( prevLocation, linePoint1, linePoint2 ) ) ) ||
                             Validate.IsZeroDistance( SurveyMath.Abs( VectorMath.CrossProduct( location, linePoint1, linePoint2 ) ) ) )
                        {
                            ListOfIntervals.Add( station - dIncrement );
                            return true;
                        }
                    }
                    else
                    {
                        // Interpolate built the normal as (−cos t, sin t) from the tangent angle
                        // t, so these calls read t back at each sample.
                        double? dAzimuth1 = SurveyMath.RobustAtan2( prevUy, -prevUx );
                        double? dAzimuth2 = SurveyMath.RobustAtan2( uy, -ux );

                        if ( dAzimuth1 == null || dAzimuth2 == null )
                        {
                            throw new InvalidOperationException( "dAzimuth1/dAzimuth2 is/are null!" );
                        }

                        // The two end tangents meet at a point that bounds the curve between the
                        // samples. A line crossing one leg (and so the chord) or both legs enters
                        // that triangle and may cut the curve.
                        ILocation tangentsCross = VectorMath.LineXLine( prevLocation, dAzimuth1.Value, location,
                                                                        dAzimuth2.Value );

                        // The leg test is used only when the tangents meet at a valid point
                        // distinct from both samples. Parallel tangents, or a meeting point at a
                        // sample, fall back to the plain chord.
                        if ( tangentsCross != null && tangentsCross.LocationValid2D() &&
                             !prevLocation.Compare( tangentsCross, Constants.XYTolerance, null ) &&
                             !location.Compare( tangentsCross, Constants.XYTolerance, null ) )
                        {
                            LineSegment firstLeg = new LineSegment( prevLocation, tangentsCross );
                            LineSegment secondLeg = new LineSegment( location, tangentsCross );

                            IList<ILocation> firstHits = firstLeg.Intersect( locPoint, dAzimuth );
                            IList<ILocation> secondHits = secondLeg.Intersect( locPoint, dAzimuth );

                            if ( firstHits != null && firstHits.Count > 0 || secondHits != null && secondHits.Count > 0 )
                            {
                                // station − dIncrement is the lower station of the flagged step,
                                // which Intersect uses to start its next pass.
                                ListOfIntervals.Add( station - dIncrement );
                            }
                        }
                        else
                        {
                            LineSegment chord = new LineSegment( prevLocation, location );
                            IList<ILocation> hits = chord.Intersect( locPoint, dAzimuth );

                            if ( hits != null && hits.Count > 0 )
                            {
                                ListOfIntervals.Add( station - dIncrement );
                            }
                        }
                    }
                }

                prevLocation = location;
                prevUx = ux;
                prevUy = uy;
            }

            return ListOfIntervals.Count > 0;
        }

        /// <summary>
        /// Narrows the intervals by re-sampling tenfold each pass until the step is under 0.01, then
        /// takes the crossing with the chord. At most two separate crossings are followed; the
        /// second interval is set aside and handled after the first.
        /// </summary>
        public IList<ILocation> Intersect( ILocation startPoint, double azimuth )
        {
            if ( startPoint == null )
            {
                throw new ArgumentNullException( "Cannot preform Compare on a null ILocation!" );
            }

            // A segment whose vertices coincide returns null, not an empty list.
            if ( Vertex1.Compare( Vertex2, Constants.XYTolerance, null ) )
            {
                return null;
            }

            IList<double> intervals = new List<double>();
            double increment = 0.0;
            // The search range is StartStation to EndStation as stored, not StartStation +
            // DefinedLength.
            double lowStation = StartStation;
            double highStation = EndStation;
            // At most one extra interval is ever set aside. Intervals found between the first and
            // the last in a pass are dropped by the Clear calls.
            bool hasSecondInterval = false;
            bool secondIntervalDone = false;
            double secondLowStation = 0.0;
            double secondHighStation = 0.0;
            List<ILocation> result = new List<ILocation>();
            bool found = false;

            // The loop runs while the current range yields intervals, and, once one yields none,
            // runs again for a stored second interval. For a 100-long range, the first pass steps
            // by 10 and flags [30,40] and [70,80]; [70,80] is stored and [30,40] is stepped by 1,
            // then 0.1, and so on.
            while ( ( found = FindIntersectedIntervals( lowStation, highStation, out increment, ref startPoint, azimuth,
                                                        ref intervals ) ) || hasSecondInterval && !secondIntervalDone )
            {
                // The current range found nothing, so the search moves to the stored interval and
                // marks it done, whether or not the first range produced a hit.
                if ( !found )
                {
                    lowStation = secondLowStation;
                    highStation = secondHighStation;
                    secondIntervalDone = true;
                }
                else
                {
                    // The last interval of the first pass that found several is stored. Its upper
                    // end is its lower end plus this pass's step.
                    if ( intervals.Count > 1 && !hasSecondInterval )
                    {
                        hasSecondInterval = true;
                        secondLowStation = intervals[intervals.Count - 1];
                        intervals.RemoveAt( intervals.Count - 1 );
                        secondHighStation = secondLowStation + increment;
                    }

                    // The first interval becomes the range for the next pass, ten times finer.
                    lowStation = intervals[0];
                    intervals.RemoveAt( 0 );
                    highStation = lowStation + increment;

                    // Each pass shrinks the step tenfold. It stops at a step under 0.01, while the
                    // samples still lie well apart: legs within the tolerance of the line count as
                    // lying on it and would lose the interval.
                    if ( SurveyMath.Abs( increment ) < 100.0 * Constants.XYTolerance )
                    {
                        // A zero step means both samples coincide, so the point at the interval's
                        // own station is the hit.
                        if ( Validate.IsZeroDistance( SurveyMath.Abs( increment ) ) )
                        {
                            Interpolate( lowStation, out ILocation location, out _, out _ );
                            result.Add( location );
                        }
                        else
                        {
                            Interpolate( lowStation, out ILocation location1, out _, out _ );
                            Interpolate( lowStation + increment, out ILocation location2, out _, out _ );

                            // Over so short a step the chord stands for the curve, so the hit is
                            // where the line crosses the chord; a chord parallel to it gives location1.
                            double? chordAzimuth = location1.Azimuth( location2 );
                            ILocation intersection = ( chordAzimuth == null ? null :
                                VectorMath.LineXLine( location1, chordAzimuth.Value, startPoint, azimuth ) ) ?? location1;

                            // A sample lying on the line flags the intervals on both sides of it,
                            // which give the same hit.
                            if ( !result.Exists( hit => hit.Compare( intersection, Constants.XYTolerance, null ) ) )
                            {
                                result.Add( intersection );
                            }
                        }

                        intervals.Clear();

                        // Once the first crossing is resolved, the stored interval, if any and not
                        // yet done, is searched starting from its coarse range.
                        if ( hasSecondInterval && !secondIntervalDone )
                        {
                            lowStation = secondLowStation;
                            highStation = secondHighStation;
                            secondIntervalDone = true;
                        }
                        else
                        {
                            return result;
                        }
                    }
                    else
                    {
                        // The step is still too coarse, so the list is cleared and the next pass
                        // collects only intervals inside the new range.
                        intervals.Clear();
                    }
                }
            }

            // Reached when a range stops yielding intervals before its step gets small. The result
            // may then be an empty list, never null.
            return result;
        }

        /// <summary>
        /// Unit normal to the left of the spiral at atPoint, taken at the point's station. A point
        /// off the segment's station range returns the default normals.
        /// </summary>
        public UnitNormals GetUnitNormals( ILocation atPoint )
        {
            UnitNormals normals = new UnitNormals();

            // Works through StationOffsetOfPoint, so a point outside the end perpendiculars also
            // gets the default normals. Only the station is used; the point's offset from the
            // curve is ignored.
            if ( StationOffsetOfPoint( atPoint, out double? station, out _, out _ ) &&
                 Interpolate( station.Value, out _, out double ux, out double uy ) )
            {
                normals.X = ux;
                normals.Y = uy;
            }

            return normals;
        }

        /// <summary>
        /// Builds a spiral at distance from this one, positive toward Interpolate's left normal.
        /// The vertices move along their end normals, the length scales by offset chord over
        /// original chord, and each curved radius changes by distance. Returns null for a zero
        /// length, an offset chord of zero, or an offset that reaches the point where the end
        /// normals meet.
        /// </summary>
        public IHorizontalSegment OffsetSegment( double distance )
        {
            if ( Validate.IsZeroDistance( DefinedLength ) )
            {
                return null;
            }

            ILocation newStart = new Location( Vertex1 );
            newStart.Z = null;

            ILocation newEnd = new Location( Vertex2 );
            newEnd.Z = null;

            // The returned location object is reused as a vector: its X and Y are overwritten with
            // the normal scaled by distance. A normal of (−1, 0) with distance 5 moves the start 5
            // units west.
            Interpolate( StartStation, out ILocation startNormal, out double startUx, out double startUy );
            startNormal.X = startUx * distance;
            startNormal.Y = startUy * distance;
            newStart.X = newStart.X + startNormal.X;
            newStart.Y = newStart.Y + startNormal.Y;

            Interpolate( StartStation + DefinedLength, out ILocation endNormal, out double endUx, out double endUy );
            endNormal.X = endUx * distance;
            endNormal.Y = endUy * distance;
            newEnd.X = newEnd.X + endNormal.X;
            newEnd.Y = newEnd.Y + endNormal.Y;

            // The two scaled normals give the directions of the lines through Vertex1 and Vertex2
            // that are intersected below.
            double? az1 = SurveyMath.RobustAtan2( startNormal.X, startNormal.Y );
            double? az2 = SurveyMath.RobustAtan2( endNormal.X, endNormal.Y );

            if ( az1 == null || az2 == null )
            {
                throw new InvalidOperationException( "az1/az2 is/are null!" );
            }

            ILocation intersection = VectorMath.LineXLine( Vertex1, az1.Value, Vertex2, az2.Value );

            if ( intersection != null )
            {
                // If the normals meet no farther from a vertex than that vertex's offset point,
                // the offset reaches or passes their meeting point, and no spiral is built.
                if ( Vertex1.HorizontalDistance( intersection ) <= Vertex1.HorizontalDistance( newStart ) )
                {
                    return null;
                }

                if ( Vertex2.HorizontalDistance( intersection ) <= Vertex2.HorizontalDistance( newEnd ) )
                {
                    return null;
                }
            }

            double? chord = Vertex1.HorizontalDistance( Vertex2 );
            double? offsetChord = newStart.HorizontalDistance( newEnd );

            if ( Validate.IsZeroDistance( offsetChord ) )
            {
                return null;
            }

            // For example, chord 100 and offset chord 95 give a ratio of 0.95, so a 120-long
            // spiral becomes 114. For a right hand with distance 5, radius 300 becomes 305, while
            // a 0 end stays 0.
            double? ratio = offsetChord / chord;
            // Positive offsets go left, away from the centre of a right hand, so its radii grow
            // by distance; a left hand's shrink. A radius of 0 (straight end) stays straight.
            double? grow = TurnDirection == CurveDirection.Right ? distance : -distance;
            double? radiusEnd = Validate.IsZeroDistance( RadiusEnd ) ? 0.0 : RadiusEnd + grow;
            double? radiusStart = Validate.IsZeroDistance( RadiusStart ) ? 0.0 : RadiusStart + grow;
            double? dLength = DefinedLength * ratio;

            if ( dLength.HasValue )
            {
                // The new segment keeps Azimuth, subtype and hand. Its constructor runs Init,
                // which resets its stations to 0 and recomputes StartsFlat and ExtensionLength
                // from the new radii.
                return new SpiralSegment( SpiralType, newStart, newEnd, dLength.Value, radiusStart ?? 0.0,
                                          radiusEnd ?? 0.0, Azimuth, TurnDirection );
            }

            throw new InvalidOperationException( "dLength is null!" );
        }

        /// <summary>
        /// Area between the spiral and its chord, positive like ArcSegment's. It is half the
        /// integral of x dy - y dx along the spiral from Vertex1, by Simpson's rule over the
        /// stations; the chord back to Vertex1 adds nothing.
        /// </summary>
        public double? SegmentArea
        {
            get
            {
                // Simpson's rule needs an even number of steps. With 64 steps, the 65 samples are
                // weighted 1, 4, 2, 4, …, 2, 4, 1.
                const int steps = 64;
                double step = DefinedLength / steps;
                double? sum = 0.0;

                for ( int i = 0; i <= steps; i++ )
                {
                    // Any failed sample, such as a station that ContainsStation rejects, makes the
                    // whole area null.
                    if ( !Interpolate( StartStation + i * step, out ILocation location, out double ux, out double uy ) )
                    {
                        return null;
                    }

                    // The tangent is (uy, -ux), so x dy - y dx is -(x ux + y uy).
                    double? cross = -( ( location.X - Vertex1.X ) * ux + ( location.Y - Vertex1.Y ) * uy );
                    sum += ( i == 0 || i == steps ? 1 : ( i % 2 == 1 ? 4 : 2 ) ) * cross;
                }

                // The weighted sum is multiplied by step/3 and halved, then Abs makes the area
                // non-negative for either hand.
                return SurveyMath.Abs( 0.5 * sum * step / 3.0 );
            }
        }

        /// <summary>
        /// Another SpiralSegment matches only if every check passes. Vertices are compared with
        /// XYTolerance for both tolerance arguments of Compare, and stations, radii, lengths and
        /// extension within zero distance. The start azimuth must agree within zero angle, and
        /// subtype, StartsFlat, hand and UsesPreviousAzimuth must be identical. Any other segment
        /// type is unequal.
        /// </summary>
        public bool IsEqual( ISegment lhs )
        {
            if ( lhs is SpiralSegment other )
            {
                if ( Vertex2 == null )
                {
                    throw new ArgumentNullException( "Vertex1 cannot be null " );
                }

                if ( Vertex2 == null )
                {
                    throw new ArgumentNullException( "Vertex2 cannot be null " );
                }

                if ( !Vertex1.Compare( lhs.Vertex1, Constants.XYTolerance, Constants.XYTolerance ) )
                {
                    return false;
                }

                if ( !Vertex2.Compare( lhs.Vertex2, Constants.XYTolerance, Constants.XYTolerance ) )
                {
                    return false;
                }

                if ( !Validate.IsZeroDistance( StartStation - lhs.StartStation ) )
                {
                    return false;
                }

                if ( !Validate.IsZeroDistance( EndStation - lhs.EndStation ) )
                {
                    return false;
                }

                if ( UsesPreviousAzimuth != other.UsesPreviousAzimuth )
                {
                    return false;
                }

                if ( !Validate.IsZeroDistance( RadiusStart - other.RadiusStart ) )
                {
                    return false;
                }

                if ( !Validate.IsZeroDistance( RadiusEnd - other.RadiusEnd ) )
                {
                    return false;
                }

                if ( !Validate.IsZeroDistance( DefinedLength - other.DefinedLength ) )
                {
                    return false;
                }

                if ( !Validate.IsZeroDistance( ExtensionLength - other.ExtensionLength ) )
                {
                    return false;
                }

                if ( !Validate.IsZeroAngle( Azimuth - other.Azimuth ) )
                {
                    return false;
                }

                if ( SpiralType != other.SpiralType )
                {
                    return false;
                }

                if ( StartsFlat != other.StartsFlat )
                {
                    return false;
                }

                if ( TurnDirection != other.TurnDirection )
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when both end vertices are valid in 2D; the curve between them is not checked.
        /// </summary>
        public bool VerifyNodes()
        {
            if ( Vertex1.LocationValid2D() && Vertex2.LocationValid2D() )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The box spans only the two end vertices; points of the curve between them are not
        /// sampled.
        /// </summary>
        public IExtents Extents => new Extents
        {
            Top = SurveyMath.Max( Vertex1.Y, Vertex2.Y ),
            Left = SurveyMath.Min( Vertex1.X, Vertex2.X ),
            Bottom = SurveyMath.Min( Vertex1.Y, Vertex2.Y ),
            Right = SurveyMath.Max( Vertex1.X, Vertex2.X )
        };

        public bool Intersects( IExtents testRegion )
        {
            return this.Overlap( testRegion );
        }

        /// <summary>
        /// Draws a 41-piece polyline. It moves to Vertex1, draws to the points at StartStation +
        /// step up to StartStation + Length, then to Vertex2; a length of 82 steps by 2. A null or
        /// zero length draws nothing.
        /// </summary>
        public void Draw( IMap map )
        {
            const int numberOfSteps = 41;

            if ( Length == null || Length == 0.0 )
            {
                return;
            }

            map.MoveTo( map.CurrentTransformer.WorldToDevice( Vertex1 ) );

            double step = Length.Value / numberOfSteps;
            double station = StartStation;

            for ( int i = 0; i < numberOfSteps; i++ )
            {
                station += step;
                ILocation location = Interpolate( station );
                map.LineTo( map.CurrentTransformer.WorldToDevice( location ) );
            }

            map.LineTo( map.CurrentTransformer.WorldToDevice( Vertex2 ) );
        }

        public bool Selected { get; set; }

        /// <summary>
        /// Shared setup for both constructors. It validates the radii and length, stores them,
        /// decides StartsFlat and ExtensionLength, and follows the whole spiral once to set
        /// FinalAzimuth. It also stores startAzimuth as Azimuth, resets StartStation and EndStation
        /// to 0, and sets UsesPreviousAzimuth to false.
        /// </summary>
        public void Init( SpiralSubType eSpiral, ILocation vertex1, ILocation vertex2, double length,
                          double radiusStart, double radiusEnd, CurveDirection leftOrRight, double startAzimuth )
        {
            if ( Validate.IsZeroDistance( radiusStart ) && Validate.IsZeroDistance( radiusEnd ) )
            {
                throw new ArgumentNullException( "Zero RadiusStart and RadiusEnd!" );
            }

            if ( Validate.IsZeroDistance( length ) )
            {
                throw new ArgumentNullException( "Zero spiral length!" );
            }

            SpiralType = eSpiral;
            DefinedLength = length;
            RadiusStart = radiusStart;
            RadiusEnd = radiusEnd;
            TurnDirection = leftOrRight;
            Vertex1 = vertex1;
            Vertex2 = vertex2;

            // Min and Max sort the radii whichever end holds them; when one end is straight, its 0
            // sorts as the smaller.
            double? smallRadius = Math.Min( radiusStart, radiusEnd );
            double? largeRadius = Math.Max( radiusStart, radiusEnd );

            StartsFlat = true;

            // With a straight end, the start is flat when it holds the 0: RadiusStart 0 with
            // RadiusEnd 300 gives StartsFlat true, while 300 with 0 gives false.
            if ( RadiusStart <= 0 || RadiusEnd <= 0 )
            {
                if ( smallRadius == RadiusStart )
                {
                    StartsFlat = true;
                }
                else
                {
                    StartsFlat = false;
                }
            }
            else if ( !Validate.IsZeroDistance( RadiusStart ) && !Validate.IsZeroDistance( RadiusEnd ) )
            {
                if ( RadiusStart == RadiusEnd )
                {
                    throw new ArgumentNullException( "This is an arc, not a spiral!" );
                }

                // For an egg, the larger radius is the flatter end: 400 at the start and 200 at
                // the end gives StartsFlat true.
                if ( RadiusStart < RadiusEnd )
                {
                    StartsFlat = false;
                }
                else
                {
                    StartsFlat = true;
                }
            }
            else
            {
                throw new ArgumentNullException( "Problem with RadiusStart and/or RadiusEnd!" );
            }

            if ( RadiusStart > 0 && RadiusEnd > 0 )
            {
                // An egg is treated as the tail of a spiral from a straight with constant
                // variableK = radius × distance. For radii 200 and 400 with length 100, variableK
                // = 200·400·100/200 = 40000. The base spiral reaches radius 200 at 40000/200 =
                // 200, so ExtensionLength = 200 − 100 = 100, the part before radius 400.
                double extension = smallRadius.Value * largeRadius.Value * DefinedLength /
                                   ( largeRadius.Value - smallRadius.Value );
                ExtensionLength = Math.Abs( extension / smallRadius.Value ) - DefinedLength;
            }
            else
            {
                ExtensionLength = 0.0;

                if ( Validate.IsZeroDistance( SurveyMath.Max( RadiusStart, RadiusEnd ) ) )
                {
                    throw new ArgumentNullException( "Zero RadiusStart and RadiusEnd!" );
                }
            }

            Azimuth = startAzimuth;
            EndStation = StartStation = 0.0;
            UsesPreviousAzimuth = false;

            double? deltaZero, xZero, yZero;
            cogospiral_Direction direction;

            if ( CurveDirection.Left == TurnDirection && StartsFlat )
            {
                direction = cogospiral_Direction.COGOSPIRAL_LeftHandEntrySpiral;
                smallRadius = RadiusEnd;
                largeRadius = RadiusStart;
            }
            else if ( CurveDirection.Left == TurnDirection && !StartsFlat )
            {
                direction = cogospiral_Direction.COGOSPIRAL_LeftHandExitSpiral;
                smallRadius = RadiusStart;
                largeRadius = RadiusEnd;
            }
            else if ( TurnDirection == CurveDirection.Right && StartsFlat )
            {
                direction = cogospiral_Direction.COGOSPIRAL_RightHandEntrySpiral;
                smallRadius = RadiusEnd;
                largeRadius = RadiusStart;
            }
            else if ( TurnDirection == CurveDirection.Right && !StartsFlat )
            {
                direction = cogospiral_Direction.COGOSPIRAL_RightHandExitSpiral;
                smallRadius = RadiusStart;
                largeRadius = RadiusEnd;
            }
            else
            {
                throw new InvalidOperationException( "Unknown case!" );
            }

            // Solving the whole spiral gives the end values that cogospiral_CalcNormalisedSpiral
            // needs for exit cases.
            cogospiral_CalcSpiral( smallRadius, largeRadius, length, length, COGO_Tiny,
                                   out deltaZero, out xZero, out yZero, eSpiral );

            // Follows the full DefinedLength from Vertex1 with startAzimuth as given. The location
            // is discarded and only the end tangent is kept.
            cogospiral_FollowSpiral( direction, Vertex1, startAzimuth, smallRadius, largeRadius, DefinedLength, 0.0,
                                     COGO_Tiny, DefinedLength, deltaZero, xZero, yZero, out _,
                                     out double? tangentAtEnd, SpiralType );

            if ( tangentAtEnd.HasValue )
            {
                FinalAzimuth = tangentAtEnd.Value;
                return;
            }

            throw new ArgumentNullException( "Failed to compute spiral's Azimuth!" );
        }

        #endregion CivilCAD code

        #region CogoSpiral functions, to assign into components that need it

        #region Internal iteration count constants

        /// <summary>
        /// These cap the number of series terms per subtype; each loop also stops once a term falls
        /// to the resolution. Because the loops test n &lt; cap, Clothoid adds up to 29 terms after
        /// the first, Cubic 9, Bloss 2, Korean 1 and NSW 4.
        /// </summary>
        private readonly int NumberSeriesIterationsForClothoid = 30;
        private readonly int NumberSeriesIterationsForCubic = 10;
        private readonly int NumberSeriesIterationsForBloss = 3;
        private readonly int NumberSeriesIterationsForKoreanCubicParabola = 2;
        private readonly int NumberSeriesIterationsForNSWCubicParabola = 5;

        #endregion Internal iteration count constants

        #region Common Constants

        /// <summary>
        /// Snap tolerance used in Interpolate and SolveXY: distances within 0.0005 of a spiral end
        /// are moved onto it.
        /// </summary>
        private readonly double FloatingPointZeroZeroZeroFive = 0.0005;
        /// <summary>
        /// Resolution for the series sums and convergence tolerance for the NSW iterations.
        /// </summary>
        private readonly double COGO_Tiny = 1e-07;
        private readonly double CONSTANT_180OverPi = 180.0 / Math.PI;
        private readonly double CONSTANT_PiOver180 = Math.PI / 180.0;
        /// <summary>
        /// One second of arc in radians; cogoarc_AboutEqual uses a hundredth of it.
        /// </summary>
        private readonly double CONSTANT_OneSecondOfArc = 0.00000484813681109536;

        #endregion Common Constants

        //
        // All Clothoid formula from AASHTO 1994 A Policy on Geometric Design of Highways and Streets, Chapter 2
        //
        private void cogospiral_CalcSpiralXY( double? spiralDist, double? variableK, double? resolution, out double? across,
                                              out double? along, SpiralSubType spiralType )
        {
            if ( spiralDist == null )
            {
                throw new ArgumentNullException( "spiralDist is null!" );
            }

            if ( variableK == null )
            {
                throw new ArgumentNullException( "variableK is null!" );
            }

            if ( resolution == null )
            {
                throw new ArgumentNullException( "resolution is null!" );
            }

            double? alpha1;
            double? deflectionAlphaN, var2K;

            // Returns across (the offset from the start tangent) and along (the distance along it)
            // for a spiral from a straight, with variableK = radius × total length. Bloss and NSW
            // are not handled here and leave both at 0.
            along = across = 0.0;

            // With θ = s²/(2·variableK), the deflection at s, alpha1 equals −θ², the factor shared
            // by successive terms of both series.
            var2K = spiralDist * spiralDist;

            // Ratio between successive terms of the series
            alpha1 = ( -1.0 * ( var2K / ( 2.0 * variableK ) ) ) * ( var2K / ( 2.0 * variableK ) );

            if ( spiralType == SpiralSubType.Clothoid )
            {
                // Approximating the X distance
                deflectionAlphaN = ( var2K * spiralDist ) / ( 6.0 * variableK );

                // The across series is sθ/3 − sθ³/42 + …, each term being the previous one times
                // −θ²·(4n−1)/((4n+3)·n·(4n+2)). With s 100 and variableK 40000, θ is 0.125 and
                // across ≈ 4.1667 − 0.0047 = 4.1620.
                across = deflectionAlphaN;

                for ( int n = 1; n < NumberSeriesIterationsForClothoid &&
                                 SurveyMath.Abs( deflectionAlphaN ) > resolution; n++ )
                {
                    double denominator = ( 4 * n + 3 ) * n * ( 4 * n + 2 );
                    deflectionAlphaN = deflectionAlphaN * ( alpha1 * ( ( 4 * n - 1 ) / denominator ) );
                    across += ( deflectionAlphaN );
                }

                // Approximating the Y distance
                deflectionAlphaN = spiralDist;
                // The along series is s − sθ²/10 + sθ⁴/216 − …; for the same example, 100 −
                // 0.15625 + 0.00011 ≈ 99.8439.
                along = deflectionAlphaN;

                for ( int n = 1; n < NumberSeriesIterationsForClothoid && SurveyMath.Abs( deflectionAlphaN ) > resolution;
                      n++ )
                {
                    double denominator = ( 4 * n + 1 ) * n * ( 4 * n - 2 );
                    deflectionAlphaN = deflectionAlphaN * ( alpha1 * ( ( 4 * n - 3 ) / denominator ) );

                    along += ( deflectionAlphaN );
                }
            }

            // *** End of spiralType == Clothoid ***

            if ( spiralType == SpiralSubType.Cubic )
            {
                deflectionAlphaN = ( var2K * spiralDist );
                deflectionAlphaN = deflectionAlphaN / ( 6.0 * variableK );
                // Cubic keeps only the first across term, s³/(6·variableK), but sums the along
                // series with up to nine corrections.
                across = deflectionAlphaN;
                deflectionAlphaN = spiralDist;
                along = deflectionAlphaN;

                for ( int n = 1; n < NumberSeriesIterationsForCubic && SurveyMath.Abs( deflectionAlphaN ) > resolution;
                      n++ )
                {
                    double denominator = ( 4 * n + 1 ) * n * ( 4 * n - 2 );

                    deflectionAlphaN = deflectionAlphaN * ( alpha1 * ( ( 4 * n - 3 ) / denominator ) );

                    along += ( deflectionAlphaN );
                }
            }

            if ( spiralType == SpiralSubType.KoreanCubicParabola )
            {
                // The Korean type adds only one along correction, then sets across to
                // along²·s/(6·variableK).
                deflectionAlphaN = spiralDist;
                along = deflectionAlphaN;

                for ( int n = 1; n < NumberSeriesIterationsForKoreanCubicParabola &&
                                 SurveyMath.Abs( deflectionAlphaN ) > resolution; n++ )
                {
                    double denominator = ( 4 * n + 1 ) * n * ( 4 * n - 2 );

                    deflectionAlphaN = deflectionAlphaN * ( alpha1 * ( ( 4 * n - 3 ) / denominator ) );

                    along += ( deflectionAlphaN );
                }

                deflectionAlphaN = ( along * along );
                deflectionAlphaN = deflectionAlphaN / ( ( 6.0 * variableK ) / spiralDist );
                across = deflectionAlphaN;
            }
        } // *** End of cogospiral_CalcSpiralXY

        private void cogospiral_CalcNSWSpiralLength( double? spiralXC, double? spiralM, double? resolution,
                                                     out double? spiralLength )
        {
            if ( spiralXC == null )
            {
                throw new ArgumentNullException( "spiralXC is null!" );
            }

            if ( spiralM == null )
            {
                throw new ArgumentNullException( "spiralM is null!" );
            }

            if ( resolution == null )
            {
                throw new ArgumentNullException( "resolution is null!" );
            }

            // Gives the arc length from the origin to along = spiralXC on the curve across =
            // spiralM·along³. It is xc plus a series in u = (spiralM·xc²)²: the first term is
            // 0.9·u·xc, and later terms use the coefficients below with alternating signs.
            double? deflectionSum, deflectionAlpha1, ratio;
            double coefficient = 0.0;
            double? xc2 = spiralXC * spiralXC;

            deflectionSum = ( spiralM * xc2 ) * ( spiralM * xc2 );
            ratio = -deflectionSum;

            deflectionAlpha1 = spiralXC;
            spiralLength = deflectionAlpha1;

            int n = 1;

            while ( SurveyMath.Abs( deflectionAlpha1 ) > resolution && n < NumberSeriesIterationsForNSWCubicParabola )
            {
                switch ( n )
                {
                case 1: coefficient = 0.9; break;
                case 2: coefficient = 1.125; break;
                case 3: coefficient = 3.5048076923076925; break;
                case 4: coefficient = 15.075827205882353; break;
                }

                deflectionAlpha1 = deflectionSum * coefficient * spiralXC;

                // Keep track of the length of the terms
                spiralLength += deflectionAlpha1;

                deflectionSum *= ratio;

                n++;
            } // loop for n iteration
        } // *** End of void cogospiral_CalcNSWSpiralLength

        private double? cogospiral_CalcNSWSpiralDeflection( double? spiralXC, double? smallRadius )
        {
            if ( spiralXC == null )
            {
                throw new ArgumentNullException( "spiralXC is null!" );
            }

            if ( smallRadius == null )
            {
                throw new ArgumentNullException( "smallRadius is null!" );
            }

            // Callers set spiralM = tan(result)/(3·xc²), which makes the curve's slope
            // 3·spiralM·xc² at xc equal that tangent. The steps are: acos of
            // −3√3·xc/(4·smallRadius), divided by 3 in degrees, plus 240°, then asin of (2/√3)·cos
            // of the sum, in radians.
            double? CosCalc, retVal;

            CosCalc = 2.0 / SurveyMath.Sqrt( 3.0 );

            retVal = ( -3.0 * SurveyMath.Sqrt( 3.0 ) * spiralXC ) / ( 4.0 * smallRadius );
            retVal = SurveyMath.Acos( retVal );
            retVal = retVal * CONSTANT_180OverPi / 3.0 + 240.0;
            retVal *= CONSTANT_PiOver180;

            retVal = SurveyMath.Cos( retVal );
            retVal = CosCalc * retVal;

            return SurveyMath.Asin( retVal );
        } // *** End of double? cogospiral_CalcNSWSpiralDeflection

        private double? cogospiral_CalcNSWSpiralRadiusAtTanLen( double? spiralXC, double? spiralM )
        {
            if ( spiralXC == null )
            {
                throw new ArgumentNullException( "spiralXC is null!" );
            }

            if ( spiralM == null )
            {
                throw new ArgumentNullException( "spiralM is null!" );
            }

            // Radius of curvature of across = spiralM·along³ at along = spiralXC: (1 +
            // (3m·x²)²)^1.5 / (6m·x), from slope 3m·x² and second derivative 6m·x.
            double? numerator, denominator;

            numerator = SurveyMath.Pow( 1.0 + ( 9.0 * ( spiralM * spiralM ) ) * SurveyMath.Pow( spiralXC, 4.0 ), 1.5 );

            denominator = 6.0 * spiralM;
            denominator = denominator * spiralXC;

            return numerator / denominator;
        } // *** End of double? cogospiral_CalcNSWSpiralRadiusAtTanLen

        private double? cogospiral_CalcNSWRadiusAtDistance( double? smallRadius, double? largeRadius, double? length,
                                                            double? spiralDist, double? spiralXC,
                                                            out double? across, out double? along )
        {
            if ( smallRadius == null )
            {
                throw new ArgumentNullException( "smallRadius is null!" );
            }

            if ( length == null )
            {
                throw new ArgumentNullException( "length is null!" );
            }

            if ( spiralDist == null )
            {
                throw new ArgumentNullException( "spiralDist is null!" );
            }

            if ( spiralXC == null )
            {
                throw new ArgumentNullException( "spiralXC is null!" );
            }

            double spToler = 0.0001; // tolerance has to be a bit looser

            // spiralM is fixed by the curve reaching smallRadius at xc. From a straight,
            // spiralDist is measured from the curve's origin. For an egg the spiral ends at xc, so
            // the point lies at arc length locLength − (length − spiralDist) from the origin.
            double? spiralM, locLength, deflection, curvatureTerm;

            spiralM = SurveyMath.Tan( cogospiral_CalcNSWSpiralDeflection( spiralXC, smallRadius ) ) /
                      ( 3.0 * spiralXC * spiralXC );

            if ( largeRadius == 0.0 || largeRadius == null )
            {
                cogospiral_CalcNSWSpiralXY( spiralDist, spiralM, spToler, out across, out along );
            }
            else
            {
                cogospiral_CalcNSWSpiralLength( spiralXC, spiralM, spToler, out locLength );

                deflection = locLength - ( length - spiralDist );

                cogospiral_CalcNSWSpiralXY( deflection, spiralM, spToler, out across, out along );
            } // if...else...

            // This is the same radius formula as cogospiral_CalcNSWSpiralRadiusAtTanLen, using the
            // along value just found; the square root of the cube is the 1.5 power.
            curvatureTerm = 1.0 + 9.0 * spiralM * spiralM * along * along * along * along;

            return SurveyMath.Sqrt( curvatureTerm * curvatureTerm * curvatureTerm ) /
                   ( 6.0 * spiralM * along );
        } // *** End of double? cogospiral_CalcNSWRadiusAtDistance

        private double? cogospiral_CalcNSWDeflectionAtDistance( double? smallRadius, double? largeRadius,
                                                                double? length, double? spiralDist, double? spiralXC )
        {
            if ( spiralDist == null )
            {
                throw new ArgumentNullException( "spiralDist is null!" );
            }

            if ( length == null )
            {
                throw new ArgumentNullException( "length is null!" );
            }

            if ( spiralXC == null )
            {
                throw new ArgumentNullException( "spiralXC is null!" );
            }

            // The result is the curve's tangent angle at spiralDist minus its angle at the
            // spiral's start. That start angle is 0 from a straight; for an egg it is taken from
            // the along value and radius at distance 0.
            double? deflection, tanRadius, locAcross, locAlong, retDeflection;

            if ( largeRadius == 0.0 || largeRadius == null )
            {
                deflection = 0.0;
            }
            else
            {
                tanRadius = cogospiral_CalcNSWRadiusAtDistance( smallRadius, largeRadius, length, 0.0, spiralXC,
                                                                out locAcross, out locAlong );
                deflection = cogospiral_CalcNSWSpiralDeflection( locAlong, tanRadius );
            }

            // Distances below COGO_Tiny return 0. The full length uses xc and smallRadius directly
            // instead of solving the radius again.
            if ( spiralDist < COGO_Tiny )
            {
                return 0.0;
            }

            if ( SurveyMath.Abs( length - spiralDist ) < COGO_Tiny )
            {
                retDeflection = cogospiral_CalcNSWSpiralDeflection( spiralXC, smallRadius ) - deflection;
            }
            else
            {
                tanRadius = cogospiral_CalcNSWRadiusAtDistance( smallRadius, largeRadius, length, spiralDist, spiralXC,
                                                                out locAcross, out locAlong );
                retDeflection = cogospiral_CalcNSWSpiralDeflection( locAlong, tanRadius ) - deflection;
            } // if...else...

            return retDeflection;
        } // *** End of double? cogospiral_CalcNSWDeflectionAtDistance

        private double? cogospiral_CalcNSWSpiralXc( double? length, double? smallRadius, double? largeRadius,
                                                    double? resolution )
        {
            if ( length == null )
            {
                throw new ArgumentNullException( "length is null!" );
            }

            if ( resolution == null )
            {
                throw new ArgumentNullException( "resolution is null!" );
            }

            // Solves for xc, the along value where the curve reaches smallRadius, so that the
            // spiral's arc length equals length. Each loop stops at COGO_Tiny or after 100 passes,
            // and returns its last estimate either way.
            double? xc, spiralM, locLength;

            if ( largeRadius == null ||
                 Validate.IsZeroDistance( largeRadius ) ||
                 largeRadius == double.MaxValue )
            { // Tangent
                int numIterations = 0;

                // From a straight the arc runs from the origin to xc, so xc starts just under
                // length and is rescaled by length/arc on each pass. For length 100, an arc of 101
                // at xc 99 gives xc = 99·100/101.
                xc = length * 0.99;

                do
                {
                    spiralM = SurveyMath.Tan( cogospiral_CalcNSWSpiralDeflection( xc, smallRadius ) ) /
                              ( 3.0 * ( xc * xc ) );

                    cogospiral_CalcNSWSpiralLength( xc, spiralM, resolution, out locLength );

                    xc = ( xc * length ) / locLength;

                    numIterations++;
                } while ( SurveyMath.Abs( locLength - length ) > COGO_Tiny && numIterations < 100 );

                return xc;
            } // if tangent
            else
            { // curve
                int numIterations = 0;
                double? xc1, rangeAtTan, longXC1, longXC;

                // For an egg, xc starts at 0.68·smallRadius. Each pass finds xc1, where the radius
                // equals largeRadius, and rescales xc so that the arc from xc1 to xc matches
                // length.
                xc = smallRadius * 0.68;

                do
                {
                    spiralM = SurveyMath.Tan( cogospiral_CalcNSWSpiralDeflection( xc, smallRadius ) ) /
                              ( 3.0 * ( xc * xc ) );

                    // For a gentle slope the radius is about 1/(6·spiralM·x), which gives the
                    // first guess for xc1. The inner loop scales that guess by radius/largeRadius
                    // until the two agree.
                    xc1 = 1.0 / ( ( 6.0 * spiralM ) * largeRadius );

                    int numIterations2 = 0;
                    do
                    {
                        rangeAtTan = cogospiral_CalcNSWSpiralRadiusAtTanLen( xc1, spiralM );
                        xc1 = ( xc1 * rangeAtTan ) / largeRadius;
                        numIterations2++;
                    } while ( ( SurveyMath.Abs( rangeAtTan - largeRadius ) > COGO_Tiny ) && ( numIterations2 < 100 ) );

                    cogospiral_CalcNSWSpiralLength( xc1, spiralM, resolution, out longXC1 );

                    cogospiral_CalcNSWSpiralLength( xc, spiralM, resolution, out longXC );

                    xc = ( xc * length ) / ( longXC - longXC1 );
                    numIterations++;
                } while ( ( SurveyMath.Abs( ( longXC - longXC1 ) - length ) > COGO_Tiny ) && ( numIterations < 100 ) );

                return xc;
            }
        } // End of cogospiral_CalcNSWSpiralXc

        private void cogospiral_CalcBlossSpiralXY( double? smallRadius, double? length, double? spiralDist,
                                                   double? resolution, out double? across, out double? along )
        {
            if ( smallRadius == null )
            {
                throw new ArgumentNullException( "smallRadius is null!" );
            }

            if ( length == null )
            {
                throw new ArgumentNullException( "length is null!" );
            }

            if ( spiralDist == null )
            {
                throw new ArgumentNullException( "spiralDist is null!" );
            }

            if ( resolution == null )
            {
                throw new ArgumentNullException( "resolution is null!" );
            }

            // With termJ = s³/(R·L²) and termK = termJ·s/L, across is s·(termJ/4 − termK/10) plus
            // a second term, and along is s plus up to two corrections. termJ − termK/2 equals the
            // Bloss deflection in cogospiral_CalcSpiral. With s = L = 100 and R = 200, termJ =
            // termK = 0.5, the deflection is 0.25 and the first across term is 7.5.
            double? termJ, termK, delta1, term;

            termJ = SurveyMath.Pow( spiralDist, 3.0 ) / ( smallRadius * ( length * length ) );
            termK = ( termJ * spiralDist ) / length;

            delta1 = 0.0;
            term = spiralDist;

            across = 0.0;

            for ( int n = 1; n < NumberSeriesIterationsForBloss && SurveyMath.Abs( term ) > resolution; n++ )
            {
                switch ( n )
                {
                case 1: delta1 = termJ / 4.0 - termK / 10.0; break;
                case 2: delta1 = ( -1.0 * SurveyMath.Pow( termJ, 3.0 ) / 60.0 + ( termJ * termJ ) * termK / 44.0 )
                                 - termJ * ( termK * termK ) / 96.0 + SurveyMath.Pow( termK, 3.0 ) / 624.0; break;
                }

                term = spiralDist * delta1;

                across += term;
            }

            term = spiralDist;

            along = term;

            for ( int n = 1; n < NumberSeriesIterationsForBloss && SurveyMath.Abs( term ) > resolution; n++ )
            {
                switch ( n )
                {
                case 1: delta1 = ( -( termJ * termJ ) / 14.0 + termJ * termK / 16.0 ) - termK * termK / 72.0; break;
                case 2: delta1 = ( ( SurveyMath.Pow( termJ, 4.0 ) / 312.0 - SurveyMath.Pow( termJ, 3.0 ) * termK / 168.0 )
                                   + ( termJ * termJ ) * ( termK * termK ) / 240.0 )
                                 - termJ * SurveyMath.Pow( termK, 3.0 ) / 768.0
                                 + SurveyMath.Pow( termK, 4.0 ) / 6528.0; break;
                }

                term = spiralDist * delta1;

                along += term;
            } // loop
        } // *** End of  cogospiral_CalcBlossSpiralXY

        private void cogospiral_CalcNSWSpiralXY( double? spiralDist, double? spiralM, double? resolution,
                                                 out double? across, out double? along )
        {
            if ( spiralDist == null )
            {
                throw new ArgumentNullException( "spiralDist is null!" );
            }

            if ( spiralM == null )
            {
                throw new ArgumentNullException( "spiralM is null!" );
            }

            if ( resolution == null )
            {
                throw new ArgumentNullException( "resolution is null!" );
            }

            // Works the other way from cogospiral_CalcNSWSpiralLength. From arc length s it sums
            // along = s·(1 − 0.9·u + …) with u = (spiralM·s²)², the signs alternating from
            // negative, then sets across = spiralM·along³.
            double? deflectionSum, deflectionAlpha1, ratio, spiralDist2;
            double coefficient = 0.0;

            spiralDist2 = spiralDist * spiralDist;

            deflectionSum = ( -1.0 * ( spiralM * spiralDist2 ) ) * ( spiralM * spiralDist2 );
            ratio = deflectionSum;

            deflectionAlpha1 = spiralDist;
            along = deflectionAlpha1;

            int n = 1;
            while ( SurveyMath.Abs( deflectionAlpha1 ) > resolution && n < NumberSeriesIterationsForNSWCubicParabola )
            {
                switch ( n )
                {
                case 1: coefficient = 0.9; break;
                case 2: coefficient = 5.175; break;
                case 3: coefficient = 43.1948; break;
                case 4: coefficient = 426.0564; break;
                }

                deflectionAlpha1 = ( deflectionSum * coefficient ) * spiralDist;

                // Keep track of the length of the terms
                along += deflectionAlpha1;

                deflectionSum *= ratio;

                n++;
            } // loop for n iteration

            across = spiralM * SurveyMath.Pow( along, 3.0 );
        } // cogospiral_CalcNSWSpiralXY()

        private bool cogoarc_AboutEqual( double? angle1, double? angle2 )
        {
            if ( angle1 == null )
            {
                throw new ArgumentNullException( "angle1 is null!" );
            }

            if ( angle2 == null )
            {
                throw new ArgumentNullException( "angle2 is null!" );
            }

            // Angles count as equal within a hundredth of an arc second, about 4.8e-8 radians. No
            // wrap-around is applied, so 0 and 2π differ.
            double? temp;
            temp = angle1 - angle2;

            return temp != null && ( SurveyMath.Abs( temp ) < ( CONSTANT_OneSecondOfArc / 100 ) );
        } // *** End of bool cogoarc_AboutEqual

        private void cogoarc_ArcLengthToAngle( double? radius, double? arcLength, out double? theAngle )
        {
            if ( radius == null )
            {
                throw new ArgumentNullException( "radius is null!" );
            }

            if ( arcLength == null )
            {
                throw new ArgumentNullException( "arcLength is null!" );
            }

            // The angle is arcLength / radius. Radii of 0.001 or less give null. An angle about
            // equal to 2π stays 2π rather than wrapping to 0, angles beyond ±2π give null, and the
            // rest pass through Mod2Pi. Radius 100 with arc 50 gives 0.5.
            theAngle = null;

            if ( !radius.HasValue || radius <= 0.001 || !arcLength.HasValue )
            {
                return;
            }

            theAngle = arcLength / radius;

            if ( cogoarc_AboutEqual( theAngle, 2.0 * Math.PI ) )
            {
                theAngle = 2.0 * Math.PI;
                return;
            }

            if ( theAngle < -2.0 * Math.PI || theAngle > 2.0 * Math.PI )
            {
                theAngle = null;
                return;
            }

            theAngle = SurveyMath.Mod2Pi( theAngle );
        } // *** End of void cogoarc_ArcLengthToAngle

        private void cogospiral_CalcSpiral( double? smallRadius, double? largeRadius, double? totalSpiralLength,
                                            double? spiralDist, double? resolution,
                                            out double? deflection, out double? along, out double? across,
                                            SpiralSubType spiralType )
        {
            if ( smallRadius == null )
            {
                throw new ArgumentNullException( "smallRadius is null!" );
            }

            if ( totalSpiralLength == null )
            {
                throw new ArgumentNullException( "totalSpiralLength is null!" );
            }

            if ( spiralDist == null )
            {
                throw new ArgumentNullException( "spiralDist is null!" );
            }

            if ( resolution == null )
            {
                throw new ArgumentNullException( "resolution is null!" );
            }

            // For the point spiralDist from the spiral's flatter end, returns the tangent's turn
            // (deflection) and the point's along and across distances in the frame of the tangent
            // at that end. There are three cases: a straight flatter end, an egg between two
            // radii, and equal radii, which are treated as an arc.
            along = across = deflection = null;

            // A zero distance or a zero small radius gives the origin, with no turn.
            if ( Validate.IsZeroDistance( spiralDist ) || Validate.IsZeroDistance( smallRadius ) )
            {
                deflection = 0.0;
                along = 0.0;
                across = 0.0;

                return;
            }

            if ( largeRadius <= 0 ||
                 Validate.IsZeroDistance( largeRadius ) ||
                 largeRadius == double.MaxValue )
            {
                if ( spiralType == SpiralSubType.Clothoid ||
                     spiralType == SpiralSubType.Cubic ||
                     spiralType == SpiralSubType.KoreanCubicParabola )
                {
                    double? variableK;

                    // variableK = R·L, so the radius at s is variableK/s and reaches smallRadius
                    // at s = L. With R 200, L 100 and s 100, the deflection is 100²/(2·20000) =
                    // 0.25 radians.
                    variableK = smallRadius * totalSpiralLength;
                    cogospiral_CalcSpiralXY( spiralDist, variableK, resolution, out across, out along, spiralType );
                    if ( spiralType == SpiralSubType.Clothoid || spiralType == SpiralSubType.Cubic )
                    {
                        deflection = ( spiralDist * spiralDist ) / ( 2.0 * variableK );
                    }
                    else
                    {
                        // The Korean type takes its deflection from along rather than from s:
                        // atan(along/(2R)).
                        deflection = SurveyMath.Atan( along / ( 2.0 * smallRadius ) );
                    }
                } // if ( clothoid || cubic || koreanparabola )

                if ( spiralType == SpiralSubType.Bloss )
                {
                    cogospiral_CalcBlossSpiralXY( smallRadius, totalSpiralLength, spiralDist, resolution, out across,
                                                  out along );

                    deflection = SurveyMath.Pow( spiralDist, 3.0 ) /
                                 ( smallRadius * ( totalSpiralLength * totalSpiralLength ) )
                                 - SurveyMath.Pow( spiralDist, 4.0 ) /
                                 ( ( 2.0 * smallRadius ) * SurveyMath.Pow( totalSpiralLength, 3.0 ) );
                }

                if ( spiralType == SpiralSubType.NSWCubicParabola )
                {
                    // NSW Spiral is a little different in the determining of the spiral.
                    double? spiralXC, spParaDeflection, spiralM;

                    // The NSW curve needs xc first; spiralM then follows from the tangent angle at
                    // xc.
                    spiralXC = cogospiral_CalcNSWSpiralXc( totalSpiralLength, smallRadius, largeRadius, resolution );

                    spParaDeflection = cogospiral_CalcNSWSpiralDeflection( spiralXC, smallRadius );

                    deflection = cogospiral_CalcNSWDeflectionAtDistance( smallRadius, largeRadius, totalSpiralLength,
                                                                         spiralDist,
                                                                         spiralXC );

                    spiralM = SurveyMath.Tan( spParaDeflection ) / ( 3.0 * ( spiralXC * spiralXC ) );

                    cogospiral_CalcNSWSpiralXY( spiralDist, spiralM, resolution, out across, out along );
                }

                return;
            } // large radius checks

            if ( largeRadius != smallRadius )
            {
                double? startDeflectionX = null, startDeflectionY = null;
                double? prevLengthX = null, prevLengthY = null;
                double? localDistX = null, localDistY = null;
                double? prevLength, totalLength, startAngle;

                if ( spiralType == SpiralSubType.Clothoid || spiralType == SpiralSubType.Cubic )
                {
                    // Egg spiral: treat as the remainder of a longer spiral that starts flat
                    double? variableK = ( smallRadius * largeRadius * totalSpiralLength ) / ( largeRadius - smallRadius );

                    // prevLength is the lead-in from the straight, the same value as
                    // ExtensionLength in Init. The point sits at totalLength on the base spiral,
                    // and its deflection is measured from the base tangent at prevLength. For
                    // radii 200 and 400 with length 100: variableK 40000, prevLength 100,
                    // startAngle 0.125, and at spiralDist 100 the deflection is 200²/80000 − 0.125
                    // = 0.375.
                    prevLength = SurveyMath.Abs( variableK / smallRadius ) - totalSpiralLength;
                    totalLength = prevLength + spiralDist;

                    startAngle = ( prevLength * prevLength ) / ( 2.0 * variableK );
                    startDeflectionX = SurveyMath.Cos( startAngle );
                    startDeflectionY = SurveyMath.Sin( startAngle );

                    deflection = ( totalLength * totalLength ) / ( 2.0 * variableK ) - startAngle;

                    // cogospiral_CalcSpiralXY returns across first, then along, so the Y names
                    // hold across values and the X names hold along values on the base spiral.
                    cogospiral_CalcSpiralXY( prevLength, variableK, resolution, out prevLengthY, out prevLengthX,
                                             spiralType );

                    cogospiral_CalcSpiralXY( totalLength, variableK, resolution, out localDistY, out localDistX,
                                             spiralType );
                }

                if ( spiralType == SpiralSubType.NSWCubicParabola )
                {
                    double? spiralXC, spParaDeflection, spiralM;

                    spiralXC = cogospiral_CalcNSWSpiralXc( totalSpiralLength, smallRadius, largeRadius, resolution );

                    spParaDeflection = cogospiral_CalcNSWSpiralDeflection( spiralXC, smallRadius );

                    deflection = cogospiral_CalcNSWDeflectionAtDistance( smallRadius, largeRadius, totalSpiralLength,
                                                                         spiralDist, spiralXC );

                    spiralM = SurveyMath.Tan( spParaDeflection ) / ( 3.0 * ( spiralXC * spiralXC ) );

                    // The full arc to xc minus the spiral length gives the NSW lead-in. The start
                    // angle is the curve's slope angle atan(3·spiralM·x²) at the lead-in's along
                    // value.
                    cogospiral_CalcNSWSpiralLength( spiralXC, spiralM, resolution, out totalLength );

                    prevLength = totalLength - totalSpiralLength;
                    totalLength = prevLength + spiralDist;

                    cogospiral_CalcNSWSpiralXY( totalLength, spiralM, resolution, out localDistY, out localDistX );
                    cogospiral_CalcNSWSpiralXY( prevLength, spiralM, resolution, out prevLengthY, out prevLengthX );

                    startAngle = SurveyMath.Atan( ( 3.0 * spiralM ) * ( prevLengthX * prevLengthX ) );
                    startDeflectionX = SurveyMath.Cos( startAngle );
                    startDeflectionY = SurveyMath.Sin( startAngle );
                }

                // Bloss and KoreanCubicParabola eggs set none of these values and throw here.
                if ( localDistX == null )
                {
                    throw new ArgumentNullException( "localDistX is null!" );
                }

                if ( localDistY == null )
                {
                    throw new ArgumentNullException( "localDistY is null!" );
                }

                if ( prevLengthX == null )
                {
                    throw new ArgumentNullException( "prevLengthX is null!" );
                }

                if ( prevLengthY == null )
                {
                    throw new ArgumentNullException( "prevLengthY is null!" );
                }

                // The difference from the lead-in end to the point, in the base frame, is split
                // into the part along the tangent at startAngle and the remainder across it.
                double? diffX = localDistX - prevLengthX;
                double? diffY = localDistY - prevLengthY;

                if ( startDeflectionX == null )
                {
                    throw new ArgumentNullException( "startDeflectionX is null!" );
                }

                if ( startDeflectionY == null )
                {
                    throw new ArgumentNullException( "startDeflectionY is null!" );
                }

                along = diffX * startDeflectionX + diffY * startDeflectionY;

                diffX = diffX - along * startDeflectionX;
                diffY = diffY - along * startDeflectionY;

                // Across comes from a square root, so it is never negative; the hand's sign is
                // applied later, in cogospiral_CalcNormalisedSpiral.
                across = SurveyMath.Sqrt( diffX * diffX + diffY * diffY );

                return;
            }

            // Equal radii: a circular arc
            cogoarc_ArcLengthToAngle( smallRadius, spiralDist, out deflection );

            // Arc case: along = R·sin δ and across = R − R·cos δ. With R 100 and distance 50, δ is
            // 0.5, along ≈ 47.94 and across ≈ 12.24.
            along = SurveyMath.Sin( deflection ) * smallRadius;
            across = smallRadius - SurveyMath.Cos( deflection ) * smallRadius;
        } // *** End of cogospiral_CalcSpiral

        private void cogospiral_CalcNormalisedSpiral( cogospiral_Direction direction, double? smallRadius,
                                                      double? largeRadius,
                                                      double? length, double? spiralDist, double? resolution,
                                                      double? deltaZero, double? xZero, double? yZero,
                                                      out double? delta, out double? x, out double? y,
                                                      SpiralSubType spiralType )
        {
            if ( smallRadius == null )
            {
                throw new ArgumentNullException( "smallRadius is null!" );
            }

            if ( length == null )
            {
                throw new ArgumentNullException( "length is null!" );
            }

            if ( spiralDist == null )
            {
                throw new ArgumentNullException( "spiralDist is null!" );
            }

            if ( resolution == null )
            {
                throw new ArgumentNullException( "resolution is null!" );
            }

            if ( deltaZero == null )
            {
                throw new ArgumentNullException( "deltaZero is null!" );
            }

            if ( xZero == null )
            {
                throw new ArgumentNullException( "xZero is null!" );
            }

            if ( yZero == null )
            {
                throw new ArgumentNullException( "yZero is null!" );
            }

            // Maps a distance from the segment's start into the start-tangent frame for the given
            // case. deltaZero, xZero and yZero must be the full-length cogospiral_CalcSpiral
            // results for the same radii and subtype. Left hands get a negative deflection and
            // across. Beyond length, an entry spiral continues straight along its end tangent.
            double? dX, dY, deltaDist, across, angle;

            y = x = delta = null;

            // If the distance is 0, don't do anything.
            if ( Validate.IsZeroDistance( spiralDist ) )
            {
                y = x = delta = 0.0;

                return;
            }

            // If the distance is < 0. Don't do anything
            if ( spiralDist < 0.0 )
            {
                // The point goes straight back along the start tangent: x = spiralDist, with y and
                // deflection at 0.
                y = delta = 0.0;
                x = spiralDist;

                return;
            }

            dX = dY = deltaDist = across = angle = null;

            if ( spiralDist > length )
            {
                // We will have to travel outside the spiral as well.
                if ( direction == cogospiral_Direction.COGOSPIRAL_LeftHandEntrySpiral ||
                     direction == cogospiral_Direction.COGOSPIRAL_RightHandEntrySpiral )
                {
                    // Want to continue from the last arc running along the first spiral
                    x = xZero;
                    y = yZero;
                    delta = deltaZero;
                }
                else
                {
                    // Want to continue from the last arc running along the second spiral
                    y = x = delta = 0.0;
                }

                // Find the XY offset for the remaining distance of travel
                dX = ( spiralDist - length ) * SurveyMath.Cos( delta );
                dY = ( spiralDist - length ) * SurveyMath.Sin( delta );
            }

            if ( spiralDist > 0.0 && spiralDist <= length )
            {
                if ( direction == cogospiral_Direction.COGOSPIRAL_LeftHandExitSpiral ||
                     direction == cogospiral_Direction.COGOSPIRAL_RightHandExitSpiral )
                {
                    // Exit spirals start on the sharp end, so they are solved on the standard
                    // spiral at length − spiralDist, counted from the flat end, and mapped back
                    // below. With length 100 and spiralDist 30, the solve is at 70.
                    deltaDist = length - spiralDist;
                }
                else
                {
                    deltaDist = spiralDist;
                }

                // calculate standard initial spiral
                cogospiral_CalcSpiral( smallRadius, largeRadius, length, deltaDist, resolution, out delta, out x, out y,
                                       spiralType );

                // Point lies on the spiral itself, no travel outside of it
                dX = dY = 0.0;
            }

            if ( dX == null )
            {
                throw new ArgumentNullException( "dX is null!" );
            }

            if ( dY == null )
            {
                throw new ArgumentNullException( "dY is null!" );
            }

            switch ( direction )
            {
            // Left entry mirrors the right-hand result across the start tangent, so deflection and
            // across change sign.
            case cogospiral_Direction.COGOSPIRAL_LeftHandEntrySpiral:
                delta = -( delta );
                x = x + dX;
                y = -( y + dY );

                break;
            case cogospiral_Direction.COGOSPIRAL_RightHandEntrySpiral:
                x += dX;
                y += dY;

                break;
            case cogospiral_Direction.COGOSPIRAL_RightHandExitSpiral:
            case cogospiral_Direction.COGOSPIRAL_LeftHandExitSpiral:
                // The exit point is re-expressed from the sharp end. Its deflection is deltaZero
                // minus its own, and the chord from it to the standard spiral's end is measured
                // against deltaZero to give its along and across values. A deflection past
                // deltaZero yields nulls, which cogospiral_FollowSpiral turns into an exception.
                if ( delta > deltaZero )
                {
                    y = x = delta = null;
                    return;
                }

                delta = deltaZero - delta;

                across = SurveyMath.Sqrt( ( xZero - x ) * ( xZero - x ) + ( yZero - y ) * ( yZero - y ) );

                angle = deltaZero - SurveyMath.RobustAtan2( yZero - y, xZero - x );

                x = across * SurveyMath.Cos( angle ) + dX;
                y = across * SurveyMath.Sin( angle ) + dY;

                if ( direction == cogospiral_Direction.COGOSPIRAL_LeftHandExitSpiral )
                {
                    delta = -( delta );
                    y = -( y );
                }

                break;

            default:
                throw new InvalidOperationException( "Unknown spiral type." );
            } // switch
        } // *** End of cogospiral_CalcNormalisedSpiral

        private void cogospiral_FollowSpiral( cogospiral_Direction direction, ILocation start,
                                              double? startAzimuth, double? smallRadius, double? largeRadius,
                                              double? length,
                                              double? grade, double? resolution, double? spiralDist, double? deltaZero,
                                              double? xZero, double? yZero,
                                              out ILocation spiralPoint,
                                              out double? tangentAtPoint, SpiralSubType spiralType )
        {
            if ( startAzimuth == null )
            {
                throw new ArgumentNullException( "startAzimuth is null!" );
            }

            if ( smallRadius == null )
            {
                throw new ArgumentNullException( "smallRadius is null!" );
            }

            if ( length == null )
            {
                throw new ArgumentNullException( "length is null!" );
            }

            if ( grade == null )
            {
                throw new ArgumentNullException( "grade is null!" );
            }

            if ( resolution == null )
            {
                throw new ArgumentNullException( "resolution is null!" );
            }

            if ( spiralDist == null )
            {
                throw new ArgumentNullException( "spiralDist is null!" );
            }

            if ( deltaZero == null )
            {
                throw new ArgumentNullException( "deltaZero is null!" );
            }

            if ( xZero == null )
            {
                throw new ArgumentNullException( "xZero is null!" );
            }

            if ( yZero == null )
            {
                throw new ArgumentNullException( "yZero is null!" );
            }

            // Lays off along and across from start, using the values from
            // cogospiral_CalcNormalisedSpiral. The returned tangent is startAzimuth plus the
            // signed deflection, reduced by Mod2Pi.
            double? delta, along, across;

            spiralPoint = null;
            tangentAtPoint = null;

            cogospiral_CalcNormalisedSpiral( direction, smallRadius, largeRadius, length, spiralDist, resolution,
                                             deltaZero, xZero, yZero, out delta, out along, out across, spiralType );

            if ( delta == null || along == null || across == null || startAzimuth == null )
            {
                throw new ArgumentNullException( "deflection/along/across/startAzimuth is/are null!" );
            }

            // Travel along the start tangent
            ILocation temp = new Location( start );
            temp.Traverse( Math.PI / 2.0 - startAzimuth.Value, along.Value, 0.0 );
            // Z is cleared, so returned points carry only a plan position.
            temp.Z = null;

            // Across is always laid off at azimuth + 90°, to the right of travel; startAzimuth is
            // the math angle here, so that is startAzimuth - 90°. For left hands, across arrives
            // already negative, which puts the point on the other side.
            double? perpendicularAzimuth = SurveyMath.Mod2Pi( startAzimuth - Math.PI / 2.0 );

            // Then perpendicular to it
            ILocation point = new Location( temp );
            point.Traverse( Math.PI / 2.0 - perpendicularAzimuth.Value, across.Value, 0.0 );
            point.Z = null;

            spiralPoint = point;

            // The tangent uses the same convention as startAzimuth: a right hand with startAzimuth
            // 1.0 and deflection 0.25 returns 1.25, and a left hand would return 0.75.
            tangentAtPoint = startAzimuth + delta;
            tangentAtPoint = SurveyMath.Mod2Pi( tangentAtPoint );

        }  // *** End of cogospiral_FollowSpiral

        #endregion CogoSpiral functions, to assign into components that need it
    }
}
