/*
 * Checks the typed parameters that read user text. A parameter accepts a number in the user's unit
 * or point names joined by "-", and stores the result in meters or radians. Names are resolved
 * through GetPointRecordsCallback, which here searches a fixed list. Validate returns whether the
 * text was accepted and sets IsValid, Value and ValidationMessage. The static default distance
 * unit is shared with other tests, so the class runs in the serialized AppCore collection and
 * restores the unit after changing it.
 */
namespace Evmeria.Tests.DataExchange
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Tormero.Core;
    using Tormero.DataExchange;
    using Xunit;

    [Collection("AppCore")] // sets FormatExtensions' default unit, which opening a survey file also sets
    public class ParameterTests
    {
        /// <summary>
        /// A minimal IPoint built on Location with a name and no description or code. Two points
        /// may share a name.
        /// </summary>
        private class Pt : Location, IPoint
        {
            public Pt(string name, double? x, double? y, double? z) : base(x, y, z) { this.Name = name; }
            public string Name { get; }
            public string Description => null;
            public string Code => null;
        }

        /// <summary>
        /// a (0,0,10), b (10,10,13), c (10,0) with no elevation, and two points named d, which make
        /// "d" ambiguous.
        /// </summary>
        private static readonly List<IPoint> Job = new List<IPoint>
        {
            new Pt("a", 0, 0, 10), new Pt("b", 10, 10, 13), new Pt("c", 10, 0, null), new Pt("d", 1, 1, 1), new Pt("d", 2, 2, 2),
        };

        /// <summary>
        /// Returns every point with exactly this name. An empty list marks a missing point and more
        /// than one marks an ambiguous name.
        /// </summary>
        private static IList<IPoint> Lookup(string name) => Job.Where(p => p.Name == name).ToList();

        public ParameterTests()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void TypedNumbersAreValidatedAndConverted()
        {
            var distance = new ParameterHorizDistance("HD") { GetPointRecordsCallback = Lookup };
            Assert.True(distance.Validate("12.5"));
            Assert.True(distance.IsValid);
            Assert.Equal(12.5, distance.Value);

            var azimuth = new ParameterAzimuth("Az");
            // Typed angles are read as decimal degrees and stored as radians: 30 becomes π/6.
            // ToString formats the value back as DMS.
            Assert.True(azimuth.Validate("30"));
            Assert.Equal(Math.PI / 6, azimuth.Value.Value, 12);
            Assert.Equal("30°00'00\"", azimuth.ToString());

            var angle = new ParameterHorizAngle("HA");
            // A negative horizontal angle is accepted, and its display is normalized to 270°.
            Assert.True(angle.Validate("-90"));
            Assert.Equal("270°00'00\"", angle.ToString());

            var area = new ParameterArea("Area");
            // Zero area passes, while a negative area is refused later. A vertical distance may be
            // negative.
            Assert.True(area.Validate("0"));
            var vertical = new ParameterVertDistance("VD");
            Assert.True(vertical.Validate("-2"));
        }

        [Fact]
        public void TypedDistancesAreInTheUserUnit()
        {
            // This changes static state seen by every parameter. The finally block puts meters
            // back so later tests in the collection are unaffected.
            FormatExtensions.DefaultDistanceUnit = DistanceUnits.UsFeet;
            try
            {
                var distance = new ParameterHorizDistance("HD") { GetPointRecordsCallback = Lookup };
                Assert.True(distance.Validate("100"));
                // A typed 100 is read as US feet and stored as meters. ToString shows it back in
                // the user unit with 3 decimals and no suffix.
                Assert.Equal(100 * Constants.USFeetToMeters, distance.Value.Value, 12);
                Assert.Equal("100.000", distance.ToString());
                // The distance between a and b is √(10² + 10²) = √200. It is already in meters, so
                // no unit conversion applies.
                Assert.True(distance.Validate("a-b")); // computed from points: already meters
                Assert.Equal(Math.Sqrt(200), distance.Value.Value, 12);
            }
            finally
            {
                FormatExtensions.DefaultDistanceUnit = DistanceUnits.Meters;
            }
        }

        [Fact]
        public void BadTextIsRefusedWithAMessage()
        {
            var distance = new ParameterHorizDistance("HD") { GetPointRecordsCallback = Lookup };
            // Each kind of failure sets its own message, and IsValid follows the last Validate
            // call.
            Assert.False(distance.Validate("-3"));
            Assert.False(distance.IsValid);
            Assert.Equal("Invalid horizontal distance", distance.ValidationMessage);
            Assert.False(distance.Validate("12x"));
            Assert.Equal("Invalid number", distance.ValidationMessage);
            Assert.False(distance.Validate(""));
            Assert.Equal("Horizontal distance is required", distance.ValidationMessage);

            distance.CanBeNull = true;
            // With CanBeNull set, empty text is accepted, yet IsValid stays false because there is
            // no value.
            Assert.True(distance.Validate(""));
            Assert.False(distance.IsValid);

            var area = new ParameterArea("Area");
            Assert.False(area.Validate("-1"));
            Assert.Equal("Invalid Area", area.ValidationMessage);
        }

        [Fact]
        public void PointNamesAreResolvedThroughTheCallback()
        {
            var azimuth = new ParameterAzimuth("Az") { GetPointRecordsCallback = Lookup };
            // a to b has ΔE = 10 and ΔN = 10, so the azimuth, measured clockwise from north, is
            // π/4.
            Assert.True(azimuth.Validate("a-b"));
            Assert.Equal(Math.PI / 4, azimuth.Value.Value, 12);

            var distance = new ParameterHorizDistance("HD") { GetPointRecordsCallback = Lookup };
            // Spaces around the names and the dash are ignored.
            Assert.True(distance.Validate(" a - b"));
            Assert.Equal(Math.Sqrt(200), distance.Value.Value, 12);

            var slope = new ParameterSlopeDistance("SD") { GetPointRecordsCallback = Lookup };
            Assert.True(slope.Validate("a-b"));
            // √(200 + 3²) = √209, where 3 is the rise from a to b.
            Assert.Equal(Math.Sqrt(209), slope.Value.Value, 12);

            var vertical = new ParameterVertDistance("VD") { GetPointRecordsCallback = Lookup };
            // The result is the second point's elevation minus the first's from the text: 10 − 13
            // = −3.
            Assert.True(vertical.Validate("b-a"));
            Assert.Equal(-3, vertical.Value.Value, 12);

            var angle = new ParameterHorizAngle("HA") { GetPointRecordsCallback = Lookup };
            // The angle is measured at a from b to c. b lies at azimuth 45° and c at 90°, so the
            // clockwise turn is 45°, or π/4.
            Assert.True(angle.Validate("b-a-c"));
            Assert.Equal(Math.PI / 4, angle.Value.Value, 12);

            var location = new ParameterLocation("P") { GetPointRecordsCallback = Lookup };
            // A single name resolves to that point. ToString gives the name back, and
            // FormatNorthing shows b's northing of 10.
            Assert.True(location.Validate("b"));
            Assert.Equal("b", location.ToString());
            Assert.Equal("10.000", location.FormatNorthing());
        }

        [Fact]
        public void PointNameErrorsSetTheirMessages()
        {
            var azimuth = new ParameterAzimuth("Az") { GetPointRecordsCallback = Lookup };
            // An azimuth takes exactly two names, so three are refused.
            Assert.False(azimuth.Validate("a-b-c"));
            Assert.Equal("Specify two points for azimuth", azimuth.ValidationMessage);
            Assert.False(azimuth.Validate("a-zz"));
            Assert.Equal("Entered point does not exist in the job", azimuth.ValidationMessage);
            // "d" matches two records, so the callback returns both and the name is refused as
            // ambiguous.
            Assert.False(azimuth.Validate("a-d"));
            Assert.Equal("Please specify ambiguous point names", azimuth.ValidationMessage);
            Assert.False(azimuth.IsValid);

            var vertical = new ParameterVertDistance("VD") { GetPointRecordsCallback = Lookup };
            // c has no elevation, so no vertical distance can be formed.
            Assert.False(vertical.Validate("a-c"));
            Assert.Equal("Invalid vertical location", vertical.ValidationMessage);

            var location = new ParameterLocation("P");
            // With no callback set, a typed name cannot be resolved, so the parameter asks for a
            // selection.
            Assert.False(location.Validate("a"));
            Assert.Equal("Please select a point", location.ValidationMessage);

            var selected = new ParameterHorizDistance("HD");
            // Selected points bypass the callback. a to c is 10 m east, so the distance is 10.
            selected.SetValidationPointFromSelection(new List<IPoint> { Job[0], Job[2] });
            Assert.True(selected.ValidateFromPoints());
            Assert.Equal(10, selected.Value.Value, 12);
        }
    }
}
