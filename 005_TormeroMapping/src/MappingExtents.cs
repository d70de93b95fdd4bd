namespace Tormero.Mapping
{
    using System;

    using Tormero.Core;

    /// <summary>
    /// Rectangular bounds whose sides may be unset; a freshly constructed instance has all four
    /// sides null and is not valid.
    /// </summary>
    public class MappingExtents : IExtents
    {
        public MappingExtents()
        {
            this.Top = null;
            this.Left = null;
            this.Bottom = null;
            this.Right = null;
        }

        public MappingExtents(ILocation topLeft, ILocation bottomRight)
        {
            this.Top = topLeft.Y;
            this.Left = topLeft.X;
            this.Bottom = bottomRight.Y;
            this.Right = bottomRight.X;
        }

        public double? Top { get; set; }

        public double? Left { get; set; }

        public double? Bottom { get; set; }

        public double? Right { get; set; }

        /// <summary>
        /// Valid only when all four sides have values; RotateBounds and QuadTree.Add depend on this
        /// check.
        /// </summary>
        public bool IsValid
        {
            get => this.Top.HasValue && this.Left.HasValue && this.Bottom.HasValue && this.Right.HasValue;
        }

        /// <summary>
        /// Produces bounds covering both inputs, taking the larger Top and Right and the smaller
        /// Left and Bottom, so Top is treated as the greater Y value. How an unset side combines
        /// depends on SurveyMath.Min and Max.
        /// </summary>
        public static MappingExtents Merge(IExtents a, IExtents b)
        {
            if (a is null)
            {
                throw new ArgumentNullException("parameter a cannot be null");
            }

            if (b is null)
            {
                throw new ArgumentNullException("parameter b cannot be null");
            }

            return new MappingExtents
            {
                Top = SurveyMath.Max(a.Top, b.Top),
                Left = SurveyMath.Min(a.Left, b.Left),
                Bottom = SurveyMath.Min(a.Bottom, b.Bottom),
                Right = SurveyMath.Max(a.Right, b.Right)
            };
        }

        /// <summary>
        /// Returns the axis-aligned box around the input rectangle rotated by rotation radians
        /// about its own centre. The result is never smaller than the input, and it grows most near
        /// a quarter turn.
        /// </summary>
        public static MappingExtents RotateBounds(IExtents bounds, double rotation)
        {
            if (bounds is null)
            {
                throw new ArgumentNullException("parameter bounds cannot be null");
            }

            if (!bounds.IsValid)
            {
                throw new InvalidOperationException("bounds must have valid values");
            }

            // Without rotation the sides are copied into a new instance, so the caller never
            // receives the argument back.
            if (rotation != 0.0)
            {
                double sine = Math.Sin(rotation);
                double cosine = Math.Cos(rotation);

                double cX = (bounds.Left.Value + bounds.Right.Value) / 2.0;
                double cY = (bounds.Top.Value + bounds.Bottom.Value) / 2.0;

                double[] a = new double[4];
                double[] o = new double[4];

                // Each corner is rotated about the centre with x' = cX + dx*cos - dy*sin and y' =
                // cY + dx*sin + dy*cos. For a 2 by 2 square centred at the origin, a rotation of
                // pi/4 moves corner (1,1) to (0, 1.414).
                a[0] = cX + ((bounds.Left.Value - cX) * cosine) - ((bounds.Bottom.Value - cY) * sine);
                o[0] = cY + ((bounds.Left.Value - cX) * sine) + ((bounds.Bottom.Value - cY) * cosine);
                a[1] = cX + ((bounds.Left.Value - cX) * cosine) - ((bounds.Top.Value - cY) * sine);
                o[1] = cY + ((bounds.Left.Value - cX) * sine) + ((bounds.Top.Value - cY) * cosine);
                a[2] = cX + ((bounds.Right.Value - cX) * cosine) - ((bounds.Top.Value - cY) * sine);
                o[2] = cY + ((bounds.Right.Value - cX) * sine) + ((bounds.Top.Value - cY) * cosine);
                a[3] = cX + ((bounds.Right.Value - cX) * cosine) - ((bounds.Bottom.Value - cY) * sine);
                o[3] = cY + ((bounds.Right.Value - cX) * sine) + ((bounds.Bottom.Value - cY) * cosine);

                // The min and max over the four rotated corners give the enclosing box, for
                // example a 2 by 2 square turned by pi/4 becomes about 2.83 by 2.83.
                return new MappingExtents
                {
                    Left = Math.Min(a[0], Math.Min(a[1], Math.Min(a[2], a[3]))),
                    Right = Math.Max(a[0], Math.Max(a[1], Math.Max(a[2], a[3]))),
                    Bottom = Math.Min(o[0], Math.Min(o[1], Math.Min(o[2], o[3]))),
                    Top = Math.Max(o[0], Math.Max(o[1], Math.Max(o[2], o[3]))),
                };
            }

            return new MappingExtents
            {
                Top = bounds.Top,
                Left = bounds.Left,
                Bottom = bounds.Bottom,
                Right = bounds.Right
            };
        }
    }
}
