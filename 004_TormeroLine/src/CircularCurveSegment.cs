using System;
using Tormero.Core;

namespace Tormero.Line
{
	/// <summary>
	/// Represents a simple circular arc.
	/// </summary>
	public class CircularCurveSegment : IVerticalSegment, IDrawable
	{
		#region Constructors

		public CircularCurveSegment(ILocation v1, ILocation vpi, ILocation v2, double startGrade, double endGrade, double radius)
		{
			Vertex1 = v1;
			Vertex2 = v2;
			StartGrade = startGrade;
			EndGrade = endGrade;
			Radius = radius;
			StartStation = 0;
			EndStation = 0;
			IntersectionPoint = vpi;
			RadiusPoint = new Location();
			RadiusPoint.Y = 0; // this should always be 0 on a vertical file!
			// Must run after IntersectionPoint and Radius are assigned, because the center is
			// found from them.
			CalculateCenterPoint();
		}

		public CircularCurveSegment(ILocation v1, ILocation v2, double startGrade, double endGrade, double radius)
		{
			Vertex1 = v1;
			Vertex2 = v2;
			StartGrade = startGrade;
			EndGrade = endGrade;
			Radius = radius;
			StartStation = 0;
			EndStation = 0;
			IntersectionPoint = new Location();
			RadiusPoint = new Location();
			// The IP has to exist before the center, since the center is measured from it.
			CalculateIntersectionPoint();
			RadiusPoint.Y = 0; // this should always be 0 on a vertical file!
			CalculateCenterPoint();
		}

		/// <summary>
		/// This overload takes the radius point as given and computes nothing. The caller must keep
		/// VPI and RP consistent with the vertices and grades.
		/// </summary>
		public CircularCurveSegment(ILocation v1, ILocation VPI, ILocation v2, ILocation RP, double startGrade, double endGrade, double radius)
		{
			Vertex1 = v1;
			Vertex2 = v2;
			StartGrade = startGrade;
			EndGrade = endGrade;
			Radius = radius;
			StartStation = 0;
			EndStation = 0;
			IntersectionPoint = VPI;
			RadiusPoint = RP;
		}

		#endregion Constructors

		#region Public properties

		/// <summary>
		/// Gets or sets the circular arc radius.
		/// </summary>
		/// <value>The circular arc radius..</value>
		public double Radius { get; set; }

		/// <summary>
		/// Gets or sets the circular arc beginning grade.
		/// </summary>
		/// <value>The circular arc beginning grade.</value>
		public double StartGrade { get; set; }

		/// <summary>
		/// Gets or sets the circular arc ending grade.
		/// </summary>
		/// <value>The circular arc ending grade.</value>
		public double EndGrade { get; set; }

		/// <summary>
		/// Get or set the first point in the segment.
		/// </summary>
		/// <value>The first point in the segment.</value>
		public ILocation Vertex1 { get; set; }

		/// <summary>
		/// Get or set the second point in the segment.
		/// </summary>
		/// <value>The second point in the segment.</value>
		public ILocation Vertex2 { get; set; }

		public ILocation IntersectionPoint { get; set; }

		public ILocation RadiusPoint { get; set; }

		/// <summary>
		/// Gets or sets the starting station of the segment.
		/// </summary>
		/// <value>The starting station of the segment.</value>
		public double StartStation { get; set; }

		/// <summary>
		/// Gets or sets the ending station of the segment.
		/// </summary>
		/// <value>The ending station of the segment.</value>
		public double EndStation { get; set; }

		/// <summary>
		/// Gets the station length of the segment.
		/// </summary>
		/// <value>The station length of the segment.</value>
		public double? Length => Math.Abs(EndStation - StartStation);

		/// <summary>
		/// If the grade rises from start to end, the curve sags and its center lies above the
		/// profile.
		/// </summary>
		public bool CenterAboveRoad()
		{
			return EndGrade > StartGrade;
		}

		/// <summary>
		/// Requires IntersectionPoint, both vertices and Radius to be set before the call. The
		/// result is written into the existing RadiusPoint object in place.
		/// </summary>
		public void CalculateCenterPoint()
		{
			if (IntersectionPoint == null)
			{
				throw new ArgumentNullException("IntersectionPoint cannot be null ");
			}
			if (Vertex2 == null)
			{
				throw new ArgumentNullException("Vertex2 cannot be null ");
			}
			var intersectionPoint_x = IntersectionPoint.X;
			var intersectionPoint_z = IntersectionPoint.Z;
			var ipTocenterDistance = GetIPToCenterDistance(intersectionPoint_x, intersectionPoint_z);
			var ipToCenterAzimuth = GetIPToCenterAzimuth();
			RadiusPoint.Y = 0; // this should always be 0 on a vertical file!
			RadiusPoint.X = intersectionPoint_x + ipTocenterDistance * SurveyMath.Sin(ipToCenterAzimuth);
			RadiusPoint.Z = intersectionPoint_z + ipTocenterDistance * SurveyMath.Cos(ipToCenterAzimuth);
		}

		public double? GetIPToCenterDistance(double? intersectionPoint_x, double? intersectionPoint_z)
		{
			// Half the chord from Vertex1 to Vertex2, so both ends are taken to lie on the arc;
			// the local name is only an alias for it.
			double? testDist = SurveyMath.Sqrt(((Vertex2.X - Vertex1.X) * (Vertex2.X - Vertex1.X) + (Vertex2.Z - Vertex1.Z) * (Vertex2.Z - Vertex1.Z))) / 2.0;
			var upslopeChordLength = testDist;
			double? h = SurveyMath.Sqrt(((intersectionPoint_x - Vertex1.X) * (intersectionPoint_x - Vertex1.X) + (intersectionPoint_z - Vertex1.Z) * (intersectionPoint_z - Vertex1.Z)));
			// From IP and chord midpoint to the center, two right triangles: the tangent length h
			// and half chord c give a = sqrt(h² - c²), and the radius gives b = sqrt(R² - c²). For
			// example, h = 5 and c = 3 give a = 4, and R = 5 gives b = 4, so the distance is 8.
			var a = SurveyMath.Sqrt(h * h - upslopeChordLength * upslopeChordLength);
			var b = SurveyMath.Sqrt(Radius * Radius - upslopeChordLength * upslopeChordLength);


			// A null from either root makes the whole distance null, and the center point then
			// takes null coordinates.
			if (a == null || b == null)
				return null;
			return a.Value + b.Value;
		}

		public double? GetIPToCenterAzimuth()
		{
			double? azimuth = null;
			// The end grade is turned into a north-based azimuth by subtracting it from π/2.
			// Adding or subtracting half the IP angle then swings it toward the center, and the
			// side depends on whether the curve sags or crests.
			double? normalizedAzmFwdTmp = Math.PI / 2.0 - EndGrade;
			double? normalizedAzmBakTmp;
			var ipAngle = GetIPIncludedAngle();
			normalizedAzmBakTmp = ipAngle == null ? null : ipAngle / 2.0;// the half angle
			if (CenterAboveRoad())
			{
				var normalizedAzmFwd = normalizedAzmFwdTmp;
				var normalizedAzmBak = normalizedAzmBakTmp;
				SurveyMath.NormalizeAngles(ref normalizedAzmFwd, ref normalizedAzmBak);
				normalizedAzmFwdTmp = normalizedAzmFwd;
				normalizedAzmBakTmp = normalizedAzmBak;
				if (normalizedAzmFwdTmp == null || normalizedAzmBakTmp == null)
					azimuth = null;
				else
					azimuth = normalizedAzmFwdTmp - normalizedAzmBakTmp;
			}
			else
			{
				var normalizedAzmFwd = normalizedAzmFwdTmp;
				var normalizedAzmBak = normalizedAzmBakTmp;
				SurveyMath.NormalizeAngles(ref normalizedAzmFwd, ref normalizedAzmBak);
				normalizedAzmFwdTmp = normalizedAzmFwd;
				normalizedAzmBakTmp = normalizedAzmBak;

				if (normalizedAzmFwdTmp == null || normalizedAzmBakTmp == null)
					azimuth = null;
				else
					azimuth = normalizedAzmFwdTmp + normalizedAzmBakTmp;
			}
			return azimuth;
		}

		public double? GetIPIncludedAngle()
		{
			// Grades are used as angles in radians here. Equal grades give exactly π, and any
			// result above π is folded back, so the angle stays at or below π.
			double? angle = Math.PI + (StartGrade - EndGrade);
			if (angle > Math.PI)
			{
				angle = Math.PI * 2 - angle;
			}
			return angle;
		}

		public void CalculateIntersectionPoint()
		{
			// We don't use the SurveyMath.LineIntersectionPoint method because
			// we need to sometimes handle "vertical" intersections.
			double? u1 = Vertex2.X - Vertex1.X;
			double? u2 = Vertex2.Z - Vertex1.Z;
	
			double? segmentLength = SurveyMath.Sqrt(u2 * u2 + u1 * u1);
			// The chord direction is turned into a north-based azimuth, with X as the east axis
			// and Z as the north axis.
			double? forwardAngle = Math.PI / 2 - SurveyMath.RobustAtan2(u2, u1);
			double? backAngle = (Math.PI / 2) - StartGrade;
			double? includedAngle;
			SurveyMath.NormalizeAngles(ref forwardAngle, ref backAngle);
			includedAngle = forwardAngle - backAngle;
			includedAngle = SurveyMath.Abs(includedAngle);

			double? y = segmentLength / 2;
			// The tangent length is half the chord divided by the cosine of the angle between
			// chord and start tangent. For example, a 10-long chord at 0.1 rad gives 5 / cos(0.1)
			// ≈ 5.025. As that angle nears π/2, the cosine nears zero and the length grows without
			// bound.
			y /= SurveyMath.Cos(includedAngle);
			IntersectionPoint.Y = 0;
			IntersectionPoint.X = Vertex1.X + y * SurveyMath.Sin(backAngle);
			IntersectionPoint.Z = Vertex1.Z + y * SurveyMath.Cos(backAngle);
			u1 = Vertex2.Z - IntersectionPoint.Z;
			u2 = Vertex2.X - IntersectionPoint.X;
			
			// The result of this call is thrown away, so nothing after the IP coordinates are set
			// depends on it.
			SurveyMath.RobustAtan2(u1, u2);
		}

		/// <summary>
		/// True if this segment is functionally equal to the input segment..
		/// </summary>
		/// <param name="lhs">The input segment.</param>
		/// <returns>True if this segment is functionally equal to the "lhs" segment.</returns>
		public bool IsEqual(ISegment lhs)
		{
			if (lhs is CircularCurveSegment)
			{
				// Vertices are compared with a 0.001 tolerance and grades and radius with 0.0001.
				// Any segment that is not a CircularCurveSegment is never equal.
				if (!Vertex1.Compare(lhs.Vertex1, 0.001, 0.001))
				{
					return false;
				}
				if (!Vertex2.Compare(lhs.Vertex2, 0.001, 0.001))
				{
					return false;
				}
				if (!Validate.IsZeroDistance(StartStation - lhs.StartStation))
				{
					return false;
				}
				if (!Validate.IsZeroDistance(EndStation - lhs.EndStation))
				{
					return false;
				}
				if (!Validate.IsWithinTolerance(StartGrade - ((CircularCurveSegment)lhs).StartGrade, .0001))
				{
					return false;
				}
				if (!Validate.IsWithinTolerance(EndGrade - ((CircularCurveSegment)lhs).EndGrade, .0001))
				{
					return false;
				}
				if (!Validate.IsWithinTolerance(Radius - ((CircularCurveSegment)lhs).Radius, .0001))
				{
					return false;
				}
				return true;
			}
			return false;
		}

		public bool VerifyNodes()
		{
			if (!Vertex1.Z.HasValue)
			{
				return false;
			}
			if (!Vertex2.Z.HasValue)
			{
				return false;
			}
			return true;
		}

		public bool ElevationAndGradeAtStation(double station, out double? elevation, out double? grade)
		{
			elevation = null;
			grade = null;
			if (!this.ContainsStation(station))
			{
				return false;
			}
			double? elevation_Interior_Sqrt;
			// Radius² = (Station - RadiusPoint_X) * (Station - RadiusPoint_X)  +  (Elevation - RadiusPoint_Z) * (Elevation - RadiusPoint_Z)
			// Radius² =  AA  +  BB
			// BB = Radius² - AA 
			{
				var hValue1 = station - RadiusPoint.X;
				var hValue2 = Radius * Radius - hValue1 * hValue1;
				// Abs keeps stations slightly past the radius span from taking the square root of
				// a negative number.
				elevation_Interior_Sqrt = SurveyMath.Sqrt(SurveyMath.Abs(hValue2));
			}
			// When the IP sits below the center, the curve is a sag and the lower half of the
			// circle is used. Otherwise the upper half is used.
			elevation = IntersectionPoint.Z < RadiusPoint.Z
				? RadiusPoint.Z - elevation_Interior_Sqrt
				: RadiusPoint.Z + elevation_Interior_Sqrt;

			// The grade is interpolated linearly across the station range. A zero Length, where
			// the start station equals the end station, divides by zero.
			var gradeRange = (EndGrade - StartGrade) / Length.Value;
			var distance = station - StartStation;
			grade = gradeRange * distance + StartGrade;
			return true;
		}

		#endregion Public properties

		// Begin Core (ISegment) and (IDrawable) Methods

		#region (ISegment) and (IDrawable) Methods

		public IExtents Extents =>
			new Extents
			{
				Top = SurveyMath.Max(Vertex1.Z, Vertex2.Z),
				Left = StartStation,
				Bottom = SurveyMath.Min(Vertex1.Z, Vertex2.Z),
				Right = EndStation
			};

		public void Draw(IMap map)
		{
			// This draws only a straight chord between the end elevations, not the arc itself,
			// with station on the X axis and elevation on the Y axis.
			map.MoveTo(map.CurrentTransformer.WorldToDevice(new Location { X = StartStation, Y = Vertex1.Z }));
			map.LineTo(map.CurrentTransformer.WorldToDevice(new Location { X = EndStation, Y = Vertex2.Z }));
		}

		public bool Intersects(IExtents testRegion)
		{
			if (testRegion == null)
			{
				return false;
			}
			var extents = Extents;
			// Edges that only touch count as intersecting.
			return extents.Left <= testRegion.Right
				&& extents.Right >= testRegion.Left
				&& extents.Bottom <= testRegion.Top
				&& extents.Top >= testRegion.Bottom;
		}

		public bool Selected { get; set; }

		#endregion (ISegment) and (IDrawable) Methods

		// End Core (ISegment) and (IDrawable)) Methods
	}
}
