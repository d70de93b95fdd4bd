using System.Collections.Generic;
using System.Linq;
using Tormero.Core;

namespace Tormero.Line
{
	/// <summary>
	/// Represents a horizontal segment (i.e. straight line or circular arc) of a corridor center line.
	/// </summary>
	public interface IHorizontalSegment : ISegment, IDrawable
	{
		#region Properties

		/// <summary>
		/// Gets the initial forward azimuth (in radians, north based) of the segment where the segment starts.
		/// </summary>
		/// <value>The initial forward azimuth (in radians, north based) of the segment where the segment starts.</value>
		double? InitialAzimuth { get; }

		/// <summary>
		/// Gets the exit forward azimuth (in radians, north based) of the segment where the segment ends.
		/// </summary>
		/// <value>The exit forward azimuth (in radians, north based) of the segment where the segment ends.</value>
		double? FinalAzimuth { get; }

		/// <summary>
		/// Gets or sets a value indicating whether this segment uses the previous azimuth (tangency condition).
		/// </summary>
		/// <value><c>true</c> if this segment uses the previous segment's end azimuth; otherwise, <c>false</c>.</value>
		bool? UsesPreviousAzimuth { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Projects the point onto the segment to find its station and offset. The bool reports
		/// whether a projection was found.
		/// </summary>
		bool StationOffsetOfPoint(ILocation point, out double? station, out double? offset, out ILocation projection);
		/// <summary>
		/// Returns the points where a ray, given by a start point and an azimuth, crosses the
		/// segment. The list may be empty.
		/// </summary>
		IList<ILocation> Intersect(ILocation startPoint, double azimuth);

		/// <summary>
		/// Gets the unit normal vectors (at a segment end) by drawing a line parallel to the segment,
		/// offsetting by a small amount, and calculating the necessary vectors.
		/// </summary>
		/// <returns>UnitNormals.</returns>
		UnitNormals GetUnitNormals(ILocation atPoint);

		/// <summary>
		/// Offsets the segment a given distance.
		/// </summary>
		/// <param name="distance">The offset distance (positive is left of segment).</param>
		/// <returns>A parallel segment that is offset the given distance away from the original segment.</returns>
		IHorizontalSegment OffsetSegment(double distance);

		/// <summary>
		/// Gets the location of the segment at a given station.
		/// Returns null if none found.
		/// </summary>
		/// <param name="station">The station.</param>
		/// <returns>Returns the point associated with the station and null if none was found.</returns>
		ILocation Interpolate(double station);

		#endregion Methods
	}
}
