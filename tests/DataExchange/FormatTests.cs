/*
 * Checks how the format extensions turn internal values into display text: meters into distances,
 * stations and areas, radians into angles, azimuths and hemisphere-tagged coordinates, plus
 * temperature, pressure, file sizes, timestamps and relative dates. The same tests also cover the
 * unit conversions and the labelled coordinate pairs. Every expected string assumes invariant
 * culture, so the class constructor pins it. A null value always formats as "---", and an unknown
 * enum value throws ArgumentOutOfRangeException.
 */
namespace Evmeria.Tests.DataExchange
{
    using System;
    using System.Globalization;
    using Tormero.Core;
    using Tormero.DataExchange;
    using Xunit;

    public class FormatTests
    {
        /// <summary>
        /// The formatters take angles in radians. Returning double? lets the nullable extension
        /// methods be called straight on the result.
        /// </summary>
        private static double? Deg(double degrees) => degrees * Math.PI / 180.0;

        public FormatTests()
        {
            // xUnit builds a new instance for each test, so this runs before every test. It fixes
            // the comma group separator and the point decimal separator that the expected strings
            // rely on.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void DistancesStationsAndAreas()
        {
            // The value is always in meters. Passing true appends the unit suffix, and the digits
            // are grouped in thousands.
            Assert.Equal("1,234.500 m", ((double?)1234.5).FormatDistance(3, DistanceUnits.Meters, true));
            // 100 m divided by one US survey foot (0.3048006 m) is 328.0833, which shows as 328.08
            // with 2 decimals.
            Assert.Equal("328.08 usft", ((double?)100).FormatDistance(2, DistanceUnits.UsFeet, true));
            // Metric stations split at 1000 (1+234.500), while foot stations split at 100, as the
            // next case shows (12+34.50).
            Assert.Equal("1+234.500", ((double?)1234.5).FormatStation(3, DistanceUnits.Meters));
            // Multiplying by the constant turns 1234.5 US feet into meters, so the formatter
            // converts back to exactly 1234.5 ft.
            Assert.Equal("12+34.50", ((double?)(1234.5 * Constants.USFeetToMeters)).FormatStation(2, DistanceUnits.UsFeet));
            // Rounding happens before the split: 1999.9996 becomes 2000.000 at 3 decimals, so the
            // carry lands in the station part.
            Assert.Equal("2+000.000", ((double?)1999.9996).FormatStation(3, DistanceUnits.Meters));
            Assert.Equal("20+00.00", ((double?)(1999.9996 * Constants.USFeetToMeters)).FormatStation(2, DistanceUnits.UsFeet));
            // 25000 m² divided by 10000 gives 2.5 hectares.
            Assert.Equal("2.5 h", ((double?)25000).FormatArea(1, AreaUnits.Hectares, true));
            Assert.Equal("---", ((double?)null).FormatDistance());
            Assert.Equal("---", ((double?)null).FormatStation());
            Assert.Equal("---", ((double?)null).FormatArea());
        }

        [Fact]
        public void DistanceReductionAndInternationalFeet()
        {
            double? d = 1000;
            // 1000 m is 3280.833 US feet.
            Assert.Equal("3,280.833 usft", d.FormatDistance(3, DistanceUnits.UsFeet, true));
            // The international foot is exactly 0.3048 m, so 1000 m gives 3280.8399, which rounds
            // to 3280.840 with the "ift" suffix.
            Assert.Equal("3,280.840 ift", d.FormatDistance(3, DistanceUnits.UsFeet, true, useInternational: true));
            // With the default reduction turned off, the requested foot unit is ignored and the
            // value stays in meters.
            Assert.Equal("1,000.000 m", d.FormatDistance(3, DistanceUnits.UsFeet, true, useDefaultReduction: false));
            // For meters, the international flag has no effect. Without the suffix flag, no unit
            // text is appended.
            Assert.Equal("1,000.000", d.FormatDistance(3, DistanceUnits.Meters, useInternational: true));
        }

        [Fact]
        public void AnglesInDmsGradsAndDecimalDegrees()
        {
            // 12°34'56" as radians.
            double? angle = Deg(12 + 34 / 60.0 + 56 / 3600.0);
            Assert.Equal("12°34'56\"", angle.FormatAngle(0, AngleUnits.Degree));
            Assert.Equal("12°34'56.00\"", angle.FormatDms(2));
            // The second argument pads the degrees to three digits.
            Assert.Equal("005°00'00\"", Deg(5).FormatDms(0, 3));
            // 59.9999" rounds to 60 at 0 decimals, which carries into the minutes and then into
            // the degrees.
            Assert.Equal("11°00'00\"", Deg(10 + 59 / 60.0 + 59.9999 / 3600.0).FormatDms(0));
            // A null decimal count uses the unit's default: 4 places for grads and 5 for decimal
            // degrees. 90° is 100 grad.
            Assert.Equal("100.0000", Deg(90).FormatAngle(null, AngleUnits.Grad));
            Assert.Equal("-45.00000", Deg(-45).FormatAngle(null, AngleUnits.DecimalDegree));
            // 90° is a quarter of the 6400 mils in a circle.
            Assert.Equal("1600.0", Deg(90).FormatAngle(1, AngleUnits.Mil));
            Assert.Equal("---", ((double?)null).FormatAngle(0, AngleUnits.Grad));
            Assert.Throws<ArgumentOutOfRangeException>(() => angle.FormatAngle(0, (AngleUnits)99));
        }

        [Fact]
        public void AzimuthsAreNorthBasedAndClockwise()
        {
            Assert.Equal("30°00'00\"", Deg(30).FormatAzimuth(0, AngleUnits.Degree));
            // Azimuths are reduced into the 0 to 360 range, so -90° reads as 270°.
            Assert.Equal("270°00'00\"", Deg(-90).FormatAzimuth(0, AngleUnits.Degree));
            Assert.Equal("---", ((double?)null).FormatAzimuth(0, AngleUnits.Degree));
        }

        [Fact]
        public void ZenithAndHorizontalAngles()
        {
            // 450° reduces by one full turn to 90°.
            Assert.Equal("90°00'00\"", Deg(450).FormatZenith(0, AngleUnits.Degree));
            Assert.Equal("270°00'00\"", Deg(-90).FormatHorizontalAngle(0, AngleUnits.Degree));
            Assert.Equal("---", ((double?)null).FormatZenith());
            Assert.Equal("---", ((double?)null).FormatHorizontalAngle());
        }

        [Fact]
        public void LatitudesAndLongitudesCarryTheHemisphere()
        {
            // The sign becomes an N/S or E/W prefix, and zero counts as north. Latitude degrees
            // use two digits and longitude degrees use three.
            Assert.Equal("S 12°30'00.0\"", Deg(-12.5).FormatLatitude(1));
            Assert.Equal("N 00°00'00.0\"", Deg(0).FormatLatitude(1));
            Assert.Equal("W 005°15'00.0\"", Deg(-5.25).FormatLongitude(1));
            Assert.Equal("---", ((double?)null).FormatLongitude());
        }

        [Fact]
        public void TemperatureAirPressureAndFileSizes()
        {
            // 20 × 9/5 + 32 = 68.
            Assert.Equal("68.0 °F", ((double?)20).FormatTemperature(TemperatureUnits.Fahrenheit, 1, true));
            // 1013.25 is one standard atmosphere, here 29.921 inHg and, in the conversion test,
            // 760 mmHg.
            Assert.Equal("29.921 inHg", ((double?)1013.25).FormatAirPressure(AirPressureUnits.InHg, 3, true));
            Assert.Equal("---", ((double?)null).FormatTemperature());
            Assert.Equal("---", ((double?)null).FormatAirPressure());
            // Sizes below 1024 show as whole bytes. Larger ones divide by 1024 per step with one
            // decimal: 1536/1024 = 1.5 KB, and 2×1024³ is 2.0 GB.
            Assert.Equal("512 B", 512L.FormatFileSize());
            Assert.Equal("1.5 KB", 1536L.FormatFileSize());
            Assert.Equal("2.0 GB", (2L * 1024 * 1024 * 1024).FormatFileSize());
        }

        [Fact]
        public void SurveyFileTimeCountsSecondsFrom1970()
        {
            // 90000 s is one day and one hour after the epoch. The expected text is that UTC
            // instant in machine local time with the "G" pattern, so the test passes in any time
            // zone.
            var expected = new DateTime(1970, 1, 2, 1, 0, 0, DateTimeKind.Utc).ToLocalTime().ToString("G");
            Assert.Equal(expected, 90000UL.FormatSurveyFileTime());
        }

        [Fact]
        public void RelativeDatesReadTheEmbeddedStrings()
        {
            var now = new DateTime(2026, 12, 16, 15, 0, 0); // a Wednesday; the week starts on Sunday the 13th
            // These cases show the scale: seconds read "just now", a few minutes read as a phrase,
            // 10 minutes are counted, 70 minutes read "an hour ago", and whole hours are counted.
            // Earlier days read "yesterday", then a weekday name within this week, then "last"
            // plus a weekday for the week before.
            Assert.Equal("just now", now.AddSeconds(-20).FormatRelativeDate(now, TimeSpan.Zero));
            Assert.Equal("a few minutes ago", now.AddMinutes(-3).FormatRelativeDate(now, TimeSpan.Zero));
            Assert.Equal("10 minutes ago", now.AddMinutes(-10).FormatRelativeDate(now, TimeSpan.Zero));
            Assert.Equal("an hour ago", now.AddMinutes(-70).FormatRelativeDate(now, TimeSpan.Zero));
            Assert.Equal("3 hours ago", now.AddHours(-3).FormatRelativeDate(now, TimeSpan.Zero));
            Assert.Equal("yesterday at 09:44", new DateTime(2026, 12, 15, 9, 44, 0).FormatRelativeDate(now, TimeSpan.Zero));
            Assert.Equal("Monday at 09:44", new DateTime(2026, 12, 14, 9, 44, 0).FormatRelativeDate(now, TimeSpan.Zero));
            Assert.Equal("last Thursday at 09:44", new DateTime(2026, 12, 10, 9, 44, 0).FormatRelativeDate(now, TimeSpan.Zero));
            // The offset adds to the age, so a 2 hour gap with a 2 hour offset reads as 4 hours
            // ago.
            Assert.Equal("4 hours ago", now.AddHours(-2).FormatRelativeDate(now, TimeSpan.FromHours(2)));
            // A time after the reference time is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => now.AddMinutes(1).FormatRelativeDate(now, TimeSpan.Zero));
        }

        [Fact]
        public void UnitConversionsRoundTripAndRefuseUnknownUnits()
        {
            double? usft = ((double?)100).DistanceToUserUnits(DistanceUnits.UsFeet);
            Assert.Equal(328.0833, usft.Value, 4);
            Assert.Equal(100, usft.DistanceUserUnitsToMeters(DistanceUnits.UsFeet).Value, 9);
            // 100 / 0.3048 m per international foot.
            Assert.Equal(100 / 0.3048, ((double?)100).DistanceToUserUnits(DistanceUnits.InternationalFeet).Value, 9);
            // 4046.8726 m² is one US survey acre, to 6 places.
            Assert.Equal(1.0, ((double?)4046.8726).AreaToUserUnits(AreaUnits.UsAcre).Value, 6);
            // -40 is the one temperature equal on both scales: -40 × 9/5 + 32 = -40.
            Assert.Equal(-40, ((double?)-40).TemperatureToUserUnits(TemperatureUnits.Fahrenheit).Value, 9);
            Assert.Equal(760, ((double?)1013.25).AirPressureToUserUnits(AirPressureUnits.MmHg).Value, 2);
            Assert.Null(((double?)null).DistanceToUserUnits(DistanceUnits.UsFeet));
            // The unit is checked before the null check, so a null value with an unknown unit
            // still throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => ((double?)null).DistanceToUserUnits((DistanceUnits)9));
            Assert.Throws<ArgumentOutOfRangeException>(() => ((double?)1).AreaToUserUnits((AreaUnits)9));
        }

        [Fact]
        public void LocationsAreLabelledPairsInTheChosenOrder()
        {
            var location = new Location(100, 200, 5);
            // The second constructor argument, 200, is the northing, so the North pair comes first
            // and reads 200.000 m.
            var nez = location.FormatLocation(CoordinateOrders.NEZ, GridOrientations.NorthEast);
            Assert.Equal(new[] { Directions.North, Directions.East, Directions.Elevation }, nez.ConvertAll(p => p.Label));
            Assert.Equal("200.000 m", nez[0].Value);

            // In YXZ order the pairs are labelled X, Y, Z, and the second pair carries the 100
            // given as the first constructor argument.
            var yxz = location.FormatLocation(CoordinateOrders.YXZ, GridOrientations.SouthWest);
            Assert.Equal(new[] { Directions.X, Directions.Y, Directions.Z }, yxz.ConvertAll(p => p.Label));
            Assert.Equal("100.000 m", yxz[1].Value);
            Assert.Equal(Directions.West, DirectionLabels.GetEastingLabel(GridOrientations.SouthWest));
            // A null location with all defaults throws ArgumentNullException instead of returning
            // placeholders.
            Assert.Throws<ArgumentNullException>(() => ((ILocation)null).FormatLocation());
        }
    }
}
