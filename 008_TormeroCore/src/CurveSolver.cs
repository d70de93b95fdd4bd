namespace Tormero.Core
{
    using System;

    /// <summary>
    /// Solves a circular curve. Given the radius and one of delta, length, chord, tangent,
    /// external or mid-ordinate, or given delta and one of the lengths, Solve fills in the rest:
    /// L = R·Δ, C = 2R·sin(Δ/2), T = R·tan(Δ/2), E = R·(sec(Δ/2) − 1), M = R·(1 − cos(Δ/2)).
    /// The degrees of curve are those of a 100-unit station: the angle a 100-unit arc
    /// subtends (DegreeArc = 100 / R) and the angle a 100-unit chord subtends (DegreeChord =
    /// 2·asin(50 / R)). Angles are in radians, areas in square units.
    /// </summary>
    public class CurveSolver
    {
        private const double Station = 100.0;

        public double? Radius { get; set; }

        public double? Delta { get; set; }

        public double? Length { get; set; }

        public double? Chord { get; set; }

        public double? Tangent { get; set; }

        public double? External { get; set; }

        public double? MidOrdinate { get; set; }

        public double? DegreeArc { get; private set; }

        public double? DegreeChord { get; private set; }

        /// <summary>
        /// The area between the arc and its chord.
        /// </summary>
        public double? Segment { get; private set; }

        /// <summary>
        /// The area between the arc and the two radii.
        /// </summary>
        public double? Sector { get; private set; }

        /// <summary>
        /// The area between the arc and the two tangents.
        /// </summary>
        public double? Fillet { get; private set; }

        private bool AnyLength => this.Length.HasValue || this.Chord.HasValue || this.Tangent.HasValue ||
                                  this.External.HasValue || this.MidOrdinate.HasValue;

        /// <summary>
        /// True when the inputs set so far are enough to solve: the radius with delta or one
        /// length, or delta with one length.
        /// </summary>
        public bool SolutionIsPossible()
        {
            return (this.Radius.HasValue && (this.Delta.HasValue || this.AnyLength)) ||
                   (this.Delta.HasValue && this.AnyLength);
        }

        /// <summary>
        /// Fills in every element from the inputs. Delta is taken before the lengths, and the
        /// lengths in the order length, chord, tangent, external, mid-ordinate. False, with
        /// nothing changed, when the inputs are not enough or describe no curve.
        /// </summary>
        public bool Solve()
        {
            if (!this.SolutionIsPossible())
            {
                return false;
            }

            double radius, delta;
            if (this.Radius.HasValue)
            {
                radius = this.Radius.Value;
                delta = this.Delta ?? this.DeltaFromRadius(radius);
            }
            else
            {
                delta = this.Delta.Value;
                radius = this.RadiusFromDelta(delta);
            }

            if (!(radius > 0) || !(delta > 0) || !(delta < 2 * Math.PI) || double.IsInfinity(radius))
            {
                return false;
            }

            double half = delta / 2.0;
            this.Radius = radius;
            this.Delta = delta;
            this.Length = radius * delta;
            this.Chord = 2.0 * radius * Math.Sin(half);
            this.Tangent = radius * Math.Tan(half);
            this.External = radius * (1.0 / Math.Cos(half) - 1.0);
            this.MidOrdinate = radius * (1.0 - Math.Cos(half));
            this.DegreeArc = Station / radius;
            this.DegreeChord = radius >= Station / 2.0 ? 2.0 * Math.Asin(Station / 2.0 / radius) : (double?)null;
            this.Sector = radius * radius * delta / 2.0;
            this.Segment = radius * radius * (delta - Math.Sin(delta)) / 2.0;
            this.Fillet = radius * this.Tangent - this.Sector;
            return true;
        }

        private double DeltaFromRadius(double radius)
        {
            if (this.Length.HasValue)
            {
                return this.Length.Value / radius;
            }
            if (this.Chord.HasValue)
            {
                return 2.0 * Math.Asin(this.Chord.Value / (2.0 * radius));
            }
            if (this.Tangent.HasValue)
            {
                return 2.0 * Math.Atan(this.Tangent.Value / radius);
            }
            if (this.External.HasValue)
            {
                return 2.0 * Math.Acos(radius / (radius + this.External.Value));
            }
            return 2.0 * Math.Acos(1.0 - this.MidOrdinate.Value / radius);
        }

        private double RadiusFromDelta(double delta)
        {
            double half = delta / 2.0;
            if (this.Length.HasValue)
            {
                return this.Length.Value / delta;
            }
            if (this.Chord.HasValue)
            {
                return this.Chord.Value / (2.0 * Math.Sin(half));
            }
            if (this.Tangent.HasValue)
            {
                return this.Tangent.Value / Math.Tan(half);
            }
            if (this.External.HasValue)
            {
                return this.External.Value / (1.0 / Math.Cos(half) - 1.0);
            }
            return this.MidOrdinate.Value / (1.0 - Math.Cos(half));
        }
    }
}
