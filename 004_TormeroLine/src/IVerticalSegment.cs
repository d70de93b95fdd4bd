using Tormero.Core;

namespace Tormero.Line
{
	/// <summary>
	/// Represents a segment of a linear element in 3D-space (e.g. the line between two vertical elevateions or a parabola between three verticals).
	/// </summary>
	public interface IVerticalSegment : ISegment
	{
		#region Methods

		/// <summary>
		/// Returns the elevation of the segment at a given station
		/// </summary>
		/// <param name="station">The station.</param>
		/// <param name = "elevation">The elevation of the segment at the given station.</param>
		/// <param name = "grade">The grade of the segment at the given station.</param>
		/// <returns>True if the station is found in the segment. False if not.</returns>
		bool ElevationAndGradeAtStation(double station, out double? elevation, out double? grade);

		#endregion Methods
	}
}
