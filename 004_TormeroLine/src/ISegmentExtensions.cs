using Tormero.Core;
using System;

namespace Tormero.Line
{
    public class UnitNormals
    {
        public UnitNormals()
        {
            X = null;
            Y = null;
        }

        public double? X { get; set; }

        public double? Y { get; set; }

        public bool IsValid
        {
            get
            {
                if (X == null)
                {
                    return false;
                }
                if (Y == null)
                {
                    return false;
                }

                return true;
            }
        }
    }

    public static class ISegmentExtensions
    {
        /// <summary>
        /// Moves both vertices, and an arc's radius point, by the same azimuth and distance so the
        /// segment keeps its shape.
        /// </summary>
        public static void Translate(this ISegment modifiedSegment, double azimuth, double distance)
        {
            if (modifiedSegment == null)
            {
                throw new ArgumentNullException("Cannot preform Translate on a null ISegment!");
            }

            // IPoint vertices are refused, which keeps Translate from moving them through this
            // segment.
            if (modifiedSegment.Vertex1 is IPoint)
            {
                throw new ArgumentException("Cannot preform Translate when Vertex1 is an IPoint, this would have uninited side effects");
            }

            if (modifiedSegment.Vertex2 is IPoint)
            {
                throw new ArgumentException("Cannot preform Translate when Vertex2 is an IPoint, this would have uninited side effects");
            }

            if (modifiedSegment is ArcSegment)
            {
                if ((modifiedSegment as ArcSegment).RadiusPoint is IPoint)
                {
                    throw new ArgumentException("Cannot preform Translate when RadiusPoint is an IPoint, this would have uninited side effects");
                }

                (modifiedSegment as ArcSegment).RadiusPoint.Traverse(azimuth, distance);
            }

            modifiedSegment.Vertex1.Traverse(azimuth, distance);
            modifiedSegment.Vertex2.Traverse(azimuth, distance);
        }

        /// <summary>
        /// Throws when Length is null, and a zero-length segment contains no station.
        /// </summary>
        public static bool ContainsStation(this ISegment segment, double station)
        {
            if (segment == null)
            {
                throw new ArgumentNullException("Cannot preform ContainsStation on a null ISegment!");
            }

            if (!segment.Length.HasValue)
            {
                throw new InvalidOperationException("Cannot compute station on a null length segment!");
            }

            if ((segment.Length == 0) && (segment.Length.HasValue))
            {
                return false;
            }

            // A 0.000001 tolerance at both ends lets stations that land just past an end through
            // rounding still count as inside.
            if (station + 0.000001 < segment.StartStation)
            {
                return false;
            }

            if (station > segment.EndStation + 0.000001)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns where the station falls as a 0 to 1 fraction of the length, or null when the
        /// station is outside or the length is zero.
        /// </summary>
        public static double? GetFractionalLength(this ISegment segment, double station)
        {
            if (segment == null)
            {
                throw new ArgumentNullException("Cannot preform GetFractionalLength on a null ISegment!");
            }

            if (!segment.Length.HasValue)
            {
                throw new InvalidOperationException("Cannot compute station on a null length segment!");
            }

            if (!segment.ContainsStation(station))
            {
                return null;
            }

            double length = segment.Length.Value;
            double? retValue = null;
            if (length > 0)
            {
                retValue = (station - segment.StartStation) / length;
                // Clamping keeps stations inside the end tolerance within 0 to 1; for example
                // 1.0000005 becomes 1.0.
                retValue = Math.Min(1.0, retValue.Value);
                retValue = Math.Max(0.0, retValue.Value);
            }
            return retValue;
        }

        public static ILocation Midpoint(this IHorizontalSegment segment)
        {
            if (segment == null)
            {
                throw new ArgumentNullException("Cannot preform Midpoint on a null ISegment!");
            }
            double? distance = segment.Length / 2.0;

            double station = segment.StartStation;

            // A null Length makes this sum null, so null is returned instead of a midpoint.
            double? totalDistance = distance + station;
            if (totalDistance == null)
            {
                return null;
            }
            return segment.Interpolate(totalDistance.Value);         
        }

        public static bool Overlap(this IHorizontalSegment me, IExtents testRegion)
        {
            if (me == null)
            {
                throw new ArgumentNullException("Cannot preform Midpoint on a null ISegment!");
            }
            var intersections = new System.Collections.Generic.List<ILocation>();

            // Each corner is tested along a direction of 0 or pi/2, and any intersection inside
            // the region counts as an overlap.
            intersections.AddRange(me.Intersect(new Location { X = testRegion.Left, Y = testRegion.Top }, 0));
            intersections.AddRange(me.Intersect(new Location { X = testRegion.Left, Y = testRegion.Bottom }, 0));
            intersections.AddRange(me.Intersect(new Location { X = testRegion.Left, Y = testRegion.Bottom }, SurveyMath.PiOverTwo));
            intersections.AddRange(me.Intersect(new Location { X = testRegion.Right, Y = testRegion.Bottom }, SurveyMath.PiOverTwo));

            foreach (var intersect in intersections)
            {
                if (testRegion.HitTest(intersect))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Raises or lowers both vertex elevations by the same distance, so a straight segment
        /// keeps its grade.
        /// </summary>
        public static void TranslateElevation(this IVerticalSegment modifiedSegment, double distance)
        {
            if (modifiedSegment == null)
            {
                throw new ArgumentNullException("Cannot preform Translate on a null ISegment!");
            }

            if (modifiedSegment.Vertex1 is IPoint)
            {
                throw new ArgumentException("Cannot preform Translate when Vertex1 is an IPoint, this would have uninited side effects");
            }

            if (modifiedSegment.Vertex2 is IPoint)
            {
                throw new ArgumentException("Cannot preform Translate when Vertex2 is an IPoint, this would have uninited side effects");
            }

            // A null Z stays null after adding, so such a vertex is left unchanged.
            modifiedSegment.Vertex1.Z += distance;
            modifiedSegment.Vertex2.Z += distance;
        }
    }
}
