using Tormero.Core;

namespace Tormero.Line
{
	/// <summary>
	/// Represents a portion of another object.
	/// </summary>
	public interface ISegment
	{
		#region Properties

		/// <summary>
		/// Gets or sets the first point..
		/// </summary>
		/// <value>The first point.</value>
		ILocation Vertex1 { get; set; }

		/// <summary>
		/// Gets or sets the last point..
		/// </summary>
		/// <value>The last point.</value>
		ILocation Vertex2 { get; set; }

		/// <summary>
		/// Gets or sets the starting station of the segment.
		/// </summary>
		/// <value>The starting station of the segment.</value>
		double StartStation { get; set; }

		/// <summary>
		/// Gets or sets the ending station of the segment.
		/// </summary>
		/// <value>The ending station of the segment.</value>
		double EndStation { get; set; }

		/// <summary>
		/// Gets the station length of the segment.
		/// </summary>
		/// <value>The station length of the segment.</value>
		double? Length { get; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Reports whether two segments are the same within the implementer's tolerances. The
		/// parameter is the other segment, despite its name.
		/// </summary>
		bool IsEqual(ISegment lhs);
		/// <summary>
		/// Reports whether the nodes carry the data the segment needs, for example the elevations
		/// that vertical segments require.
		/// </summary>
		bool VerifyNodes();

		#endregion Methods
	}
}
