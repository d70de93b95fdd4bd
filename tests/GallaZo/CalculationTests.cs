/*
 * Checks that the coordinate calculations solve from their input parameters and publish named
 * results. Inputs are set through Validate with a location or with text. Solve returns false until
 * every required input holds a value, and then fills ResultList, which the tests read by parameter
 * name.
 */
using System;
using System.Linq;
using GallaZo;
using Tormero.Core;
using Tormero.DataExchange;
using Xunit;

namespace Evmeria.Tests.GallaZo
{
    [Collection("AppCore")]
    public class CalculationTests
    {
        /// <summary>
        /// Finds the single result with this name and returns its value. Single throws if the name
        /// is missing or repeated.
        /// </summary>
        static double Result(Calculation calc, string name) =>
            ((ParameterDouble)calc.ResultList.Single(r => ((Parameter)r).Name == name)).Value.Value;

        [Fact]
        public void InverseGivesAzimuthAndDistances()
        {
            var calc = new CalcInverse(0);
            calc.Point1.Validate(new Location(100, 200, 10));
            // Solve refuses while the second point is still unset.
            Assert.False(calc.Solve());
            calc.Point2.Validate(new Location(130, 240, 22));

            Assert.True(calc.Solve());
            // ΔE = 30 and ΔN = 40, so the azimuth is atan2(30, 40), the horizontal distance is 50
            // (a 3-4-5 triangle), the vertical distance is 12, and the slope distance is √(2500 +
            // 144) = √2644.
            Assert.Equal(Math.Atan2(30, 40), Result(calc, "Azimuth"), 9);
            Assert.Equal(50, Result(calc, "Horiz Dist"), 9);
            Assert.Equal(12, Result(calc, "Vert Dist"), 9);
            Assert.Equal(Math.Sqrt(2644), Result(calc, "Slope Dist"), 9);
        }

        [Fact]
        public void CornerAngleTurnsFromBeginToEnd()
        {
            var calc = new CalcCornerAngle(0);
            // Begin lies north of the middle point and end lies east, so the clockwise turn is 90°
            // and the counter-clockwise turn is 270°.
            calc.PointBegin.Validate(new Location(0, 10));
            calc.PointMiddle.Validate(new Location(0, 0));
            calc.PointEnd.Validate(new Location(10, 0));

            Assert.True(calc.Solve());
            Assert.Equal(Math.PI / 2, Result(calc, "Angle Right"), 9);
            Assert.Equal(3 * Math.PI / 2, Result(calc, "Angle Left"), 9);
            Assert.Equal(10, Result(calc, "Horiz Dist Mid to End"), 9);
        }

        [Fact]
        public void PointInDirectionTraversesFromTheTypedArguments()
        {
            var calc = new CalcPointInDirection(0);
            Assert.True(calc.Azimuth.Validate("90"));
            Assert.True(calc.HorizDist.Validate("25"));
            // Azimuth and distance alone do not solve; the point of beginning is still missing.
            Assert.False(calc.Solve());
            calc.PointPob.Validate(new Location(100, 200, 10));
            Assert.True(calc.VertDist.Validate("2"));
            Assert.True(calc.Solve());

            var end = ((ParameterLocation)calc.ResultList.Single()).Value;
            // X and Y are rounded because cos(π/2) leaves a tiny residue. 25 m due east of (100,
            // 200) gives (125, 200), and Z is 10 + 2.
            Assert.Equal((125.0, 200.0, 12.0), (Math.Round(end.X.Value, 9), Math.Round(end.Y.Value, 9), end.Z.Value));
        }

        [Fact]
        public void CurveSolutionFromRadiusAndDeltaAndUnsolvableRefused()
        {
            var calc = new CalcCurveSolution(0);
            Assert.True(calc.Radius1.Validate("100"));
            // A radius alone is not enough to solve.
            Assert.False(calc.Solve());
            Assert.True(calc.Delta2.Validate("90"));

            // With R = 100 and Δ = 90°: length RΔ = 50π, chord 2R·sin(Δ/2) = 100√2, tangent
            // R·tan(Δ/2) = 100, and external R(sec(Δ/2) − 1) = 100(√2 − 1).
            Assert.True(calc.Solve());
            Assert.Equal(50 * Math.PI, Result(calc, "Length"), 6);
            Assert.Equal(100 * Math.Sqrt(2), Result(calc, "Chord"), 6);
            Assert.Equal(100, Result(calc, "Tangent"), 6);
            Assert.Equal(100 * (Math.Sqrt(2) - 1), Result(calc, "External"), 6);
        }
    }
}
