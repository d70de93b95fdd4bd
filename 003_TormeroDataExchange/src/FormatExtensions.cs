using System;
using Tormero.Core;
using Tormero.DataExchange.Properties;

namespace Tormero.DataExchange
{
    /// <summary>
    /// Standard units and setting for formatting and converting numbers
    /// </summary>
    public static class FormatExtensions
    {
        #region Defaults
        /// <summary>
        /// These defaults are public mutable statics. Every converter and formatter falls back to
        /// them when no unit or precision is passed, so changing one changes output everywhere.
        /// </summary>
        public static AngleUnits DefaultAngleUnit = AngleUnits.Degree;
        public static DistanceUnits DefaultDistanceUnit = DistanceUnits.Meters;
        public static AreaUnits DefaultAreaUnit = AreaUnits.Meters;
        public static AzimuthFormats DefaultAzimuthFormat = AzimuthFormats.North;
        public static GridOrientations DefaultGridDirection = GridOrientations.NorthEast;
        public static CoordinateOrders DefaultCoordianteOrder = CoordinateOrders.NEZ;
        public static TemperatureUnits DefaultTemperatureUnit = TemperatureUnits.Celcius;
        public static AirPressureUnits DefaultAirPressureUnit = AirPressureUnits.Hpa;

        public static uint DefaultDistancePrecision = 3;
        public static uint DefaultAnglePrecision = 0;
        public static uint DefaultGeodeticAnglePrecision = 5;
        public static uint DefaultTemperaturePrecision = 1;
        public static uint DefaultAirPressurePrecision = 3;
        #endregion
        
        #region Unit Constants
        /// <summary>
        /// These are binary sizes, so 1 MB is 1,048,576 bytes. They are public mutable fields, and
        /// FormatFileSize reads their current values.
        /// </summary>
        public static double Size1KB = 1024.0;
        public static double Size1MB = Size1KB * 1024.0;
        public static double Size1GB = Size1MB * 1024.0;
        public static double Size1TB = Size1GB * 1024.0;
        #endregion
        
        #region Conversions
        

        /// <summary>
        /// Converts a distance value from Meters to the user's distance unit.
        /// 
        /// WARNING: this function is for getting *display* values from lib42 values. If the incoming value is 
        /// null, this function will return null; NaN values stay NaN.
        /// </summary>
        /// <param name="distance">In meters</param>
        /// <returns></returns>
        /// <remarks>
        /// This function intentionally passes nulls and NaNs through. 
        /// There are times when we need to distinguish between 0 and NAN.
        /// In order to prevent a NaN --> something else --> 0 round trip we need to support setting empty values for all
        /// potential inputs
        /// </remarks>
        public static double? DistanceToUserUnits(this double? distance, DistanceUnits? unit = null)
        {
            // The unit is checked before the value is used. An unknown unit throws even when
            // distance is null. A null input passes through the lifted multiply and comes back as
            // null, and NaN stays NaN.
            switch (unit ?? DefaultDistanceUnit)
            {
                case DistanceUnits.Meters:
                    break;
                case DistanceUnits.UsFeet:
                    // For example, with a factor near 3.2808, 100 m becomes about 328.08 usft. The
                    // US and international foot factors differ slightly, so the two must not be
                    // swapped.
                    distance = distance * Constants.MetersToUSFeet;
                    break;
                case DistanceUnits.InternationalFeet:
                    distance = distance * Constants.MetersToInternationFeet;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Unknown distance unit!");
            }
            return distance;
        }

        /// <summary>
        /// Converts a passed distance value from a user's distance unit into units usable by lib42 (meters). 
        /// 
        /// WARNING: this function is for getting *lib42* values from inputted user values. If the incoming value is 
        /// NaN, this function will return NaN.
        /// </summary>
        /// <param name="distance"></param>
        /// <param name="userUnit"></param>
        /// <returns></returns>
        public static double? DistanceUserUnitsToMeters(this double? distance, DistanceUnits? userUnit = null)
        {
            // This is the inverse of DistanceToUserUnits for the same unit, so a value converted
            // there and back ends up in meters. Nulls and NaN pass through unchanged.
            switch (userUnit ?? DefaultDistanceUnit)
            {
                case DistanceUnits.Meters:
                    break;
                case DistanceUnits.UsFeet:
                    distance = distance * Constants.USFeetToMeters;
                    break;
                case DistanceUnits.InternationalFeet:
                    distance = distance * Constants.InternationalFeetToMeters;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Unknown distance unit!");
            }
            return distance;
        }

        /// <summary>
        /// Converts an area value from internal units to the preferred user unit.
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public static double? AreaToUserUnits(this double? area, AreaUnits? unit = null)
        {
            switch (unit ?? DefaultAreaUnit)
            {
                case AreaUnits.Meters:
                    break;
                case AreaUnits.Hectares:
                    // 1 ha = 10,000 m², so 25,000 m² gives 2.5.
                    area = area * 0.0001;
                    break;
                case AreaUnits.InternationalFeet:
                    // Areas scale by the square of the linear factor.
                    area = area * (Constants.MetersToInternationFeet * Constants.MetersToInternationFeet);
                    break;
                case AreaUnits.InternationalAcre:
                    area = area * (Constants.MetersToInternationFeet * Constants.MetersToInternationFeet);
                    // One acre is 43,560 square feet of the matching foot. The US acre is derived
                    // from US feet and the international acre from international feet.
                    area = area / 43560.0;
                    break;
                case AreaUnits.UsFeet:
                    area = area * (Constants.MetersToUSFeet * Constants.MetersToUSFeet);
                    break;
                case AreaUnits.UsAcre:
                    area = area * (Constants.MetersToUSFeet * Constants.MetersToUSFeet);
                    area = area / 43560.0;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("Unknown area unit!");
            }
            return area;
        }

        /// <summary>
        /// Converts a passed temperature from its internal unit to the user preferred unit. 
        /// </summary>
		//Celcius is the internal unit used by the SDMG.
        public static double? TemperatureToUserUnits(this double? temperature, TemperatureUnits? units = null)
        {
            switch (units ?? DefaultTemperatureUnit)
            {
                case TemperatureUnits.Celcius:
                    break;
                case TemperatureUnits.Fahrenheit:
                    // F = C × 1.8 + 32, so 20 °C gives 68 °F and -40 °C stays -40. The multiply
                    // must come before the add.
                    temperature = temperature * 1.8;
                    temperature = temperature + 32;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("Unknown Temperature Unit!");}
            return temperature;
        }

        /// <summary>
        /// Converts a passed air pressure from its internal unit to the user preferred unit. 
        /// </summary>
		//hPa is the internal unit used by the SDMG.
        public static double? AirPressureToUserUnits(this double? airPressure, AirPressureUnits? units = null)
        {
            switch (units ?? DefaultAirPressureUnit)
            {
                case AirPressureUnits.Hpa:
                    break;
                case AirPressureUnits.InHg:
                    // The input is in hPa. For example, 1013.25 hPa is about 29.92 inHg or about
                    // 760 mmHg.
                    airPressure = airPressure * 0.029529983071;
                    break;
                case AirPressureUnits.MmHg:
                    airPressure = airPressure * 0.7500615613;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("Unknown Air Pressure Unit!");}
            return airPressure;
        }
        #endregion

        #region Unit Strings
        /// <summary>
        /// This returns the suffix that FormatDistance appends. A null unit resolves to the same
        /// default as the conversion, so the number and its label agree.
        /// </summary>
        public static string DistanceUnitString(DistanceUnits? unit)
        {
            switch (unit ?? DefaultDistanceUnit)
            {
                case DistanceUnits.Meters:
                    return "m";
                case DistanceUnits.UsFeet:
                    return "usft";
                case DistanceUnits.InternationalFeet:
                    return "ift";
                default:
                    throw new ArgumentOutOfRangeException("Unknown distance unit!");
            }
        }

        public static string AreaUnitString(AreaUnits? unit)
        {
            switch (unit ?? DefaultAreaUnit)
            {
                case AreaUnits.Meters:
                    return "m^2";
                case AreaUnits.Hectares:
                    // Hectares are labelled "h" here. Text parsers that read these suffixes must
                    // use the same strings.
                    return "h";
                case AreaUnits.InternationalFeet:
                    return "ift^2";
                case AreaUnits.InternationalAcre:
                    return "iac";
                case AreaUnits.UsFeet:
                    return "usft^2";
                case AreaUnits.UsAcre:
                    return "usac";
                default:
                    throw new ArgumentOutOfRangeException("Unknown area unit!");
            }
        }

        public static string TemperatureUnitString(TemperatureUnits? unit)
        {
            switch (unit ?? DefaultTemperatureUnit)
            {
                case TemperatureUnits.Celcius:
                    return "°C";
                case TemperatureUnits.Fahrenheit:
                    return "°F";
                default:
                    throw new System.ArgumentOutOfRangeException("Unknown temperature unit!");
            }
        }

        public static string AirPressureUnitString(AirPressureUnits? unit)
        {
            switch (unit ?? DefaultAirPressureUnit)
            {
                case AirPressureUnits.Hpa:
                    return "hPa";
                case AirPressureUnits.InHg:
                    return "inHg";
                case AirPressureUnits.MmHg:
                    return "mmHg";
                default:
                    throw new System.ArgumentOutOfRangeException("Unknown air pressure unit!");
            }
        }
		
        #endregion

        #region Angle Formatting
        /// <summary>
        /// Formats an internal angle value into the appropriate unit string
        /// </summary>
        /// <param name="angle">An angle in internal radian format</param>
        /// <returns></returns>
        /// <remarks>
        /// NOTE: To share the same unit constant with azimuths, zeniths, and so on, these formatting functions expect the values
        /// that they are formatting to be in internal angle format (radians). They should be converted prior to the formatting
        /// call.
        /// </remarks>
        public static string FormatAngle(this double? angle, uint? precision = null, AngleUnits? unit = null, uint zeroPadDegrees = 0)
        {
            // A null unit falls back to DefaultAngleUnit at call time. zeroPadDegrees only affects
            // DMS output.
            switch (unit ?? DefaultAngleUnit)
            {
                case AngleUnits.Degree:
                    return angle.FormatDms(precision, zeroPadDegrees);
                case AngleUnits.Grad:
                    return angle.FormatGrad(precision);
                case AngleUnits.DecimalDegree:
                    return angle.FormatDecimalDegree(precision);
                case AngleUnits.Mil:
                    // 6400 mils to the circle, so a right angle is 1600; four decimals by default,
                    // as for grads.
                    return angle.HasValue ? (angle.Value * 3200.0 / Math.PI).ToString("F" + (precision ?? 4)) : "---";
                default:
                    throw new ArgumentOutOfRangeException("Unknown angle unit!");
            }
        }

        /// <summary>
        /// Formats the an internal angle value into the DMS format (##°##\'##\")
        /// </summary>
        /// <param name="angle">An angle in internal radian format.</param>
        /// <param name="precision"></param>
        /// <returns></returns>
        /// <remarks>
        /// NOTE: To share the same unit constant with azimuths, zeniths, and so on, these formatting functions expect the values
        /// that they are formatting to be in internal angle format (radians). They should be converted prior to the formatting
        /// call.
        /// </remarks>
        public static string FormatDms(this double? angle, uint? precision = null, uint zeroPadDegrees = 0)
        {
            // Missing angles display as "---", the placeholder every formatter in this class uses
            // for null.
            if (!angle.HasValue)
            {
                return "---";
            }
            double degrees;
            // RadiansToDms is read here as packed degrees, where the digits after the separator
            // are two of minutes followed by seconds. The string surgery below depends on that
            // layout. The seconds are first rounded to the places shown, so 10°59'59.9999" at
            // precision 0 carries to 11°00'00" instead of printing 60 seconds.
            double shownSeconds = Math.Round(angle.Value * 648000.0 / Math.PI, (int)(precision ?? DefaultAnglePrecision));
            degrees = ((double?)(shownSeconds * Math.PI / 648000.0)).RadiansToDms().Value;


            // Four fixed fraction digits hold MM and SS; each unit of precision adds one
            // fractional seconds digit. For example, precision 2 gives "0.000000".
            string format = "0.0000";
            for (int i = 0; i < (precision ?? DefaultAnglePrecision); i++)
                format += "0";

            // The loop starts at 1 because the format already holds one integer digit. A
            // zeroPadDegrees of 3 adds two zeros ("000.0000"), so 5° prints as "005". Values of 0
            // and 1 add nothing.
            for (int i = 1; i < zeroPadDegrees; i++)
                format = format.Insert(0, "0");

            // ToString uses the current culture, which is why the separator may come out as ","
            // rather than ".".
            string res = degrees.ToString(format);

            bool isFormattedForDecimalPoint = true;

            // try to find the fractional separator... c# and js (with toFixed()) are believed to use either "." or ","
            int separatorIndex = res.IndexOf('.');
            if (separatorIndex == -1)
            {
                separatorIndex = res.IndexOf(',');
                if (separatorIndex >= 0)
                    isFormattedForDecimalPoint = false;
            }
            // if none is found assume that "." is used

            // format for DMS
            res = res.Insert(separatorIndex + 3, "'");
            // Worked example with precision 0: 12.3456 becomes "12.3456", then "12.34'56" after
            // the minute mark is inserted at separator+3, then "12°34'56" once the separator is
            // replaced, and finally "12°34'56\"" when the closing mark is added.
            if (isFormattedForDecimalPoint)
                res = res.Replace(".", Constants.Degree);
            else
                res = res.Replace(",", Constants.Degree);

            // special case otherwise the "." & "'" end up right next to eachother
            if ((precision ?? DefaultAnglePrecision) > 0)
            {
                // The seconds fraction occupies the last precision characters. With precision 2,
                // "12°34'5678" becomes "12°34'56.78", which keeps the original culture's
                // separator.
                if (isFormattedForDecimalPoint)
                    res = res.Insert(res.Length - (int)(precision ?? DefaultAnglePrecision), ".");
                else
                    res = res.Insert(res.Length - (int)(precision ?? DefaultAnglePrecision), ",");
            }
            return res + "\"";
        }

        /// <summary>
        /// Formats the an internal angle value into the GRAD format
        /// </summary>
        /// <param name="angle">An angle in internal radian format.</param>
        /// <param name="precision"></param>
        /// <returns></returns>
        /// <remarks>
        /// NOTE: To share the same unit constant with azimuths, zeniths, and so on, these formatting functions expect the values
        /// that they are formatting to be in internal angle format (radians). They should be converted prior to the formatting
        /// call.
        /// </remarks>
        public static string FormatGrad(this double? angle, uint? precision = null)
        {
            if (!angle.HasValue)
            {
                return "---";
            }
            // Gradians are wrapped into one full circle (400 gon) before formatting. The default
            // precision is 4, not DefaultAnglePrecision.
            var gon = angle.RadiansToGrad().mod400();
            return gon.Value.ToString("F" + (precision ?? 4));
        }

        /// <summary>
        /// Formats an internal angle value into the degree.decimal_degree format
        /// </summary>
        /// <param name="angle">An angle in internal radian format.</param>
        /// <param name="precision"></param>
        /// <returns></returns>
        /// <remarks>
        /// NOTE: To share the same unit constant with azimuths, zeniths, and so on, these formatting functions expect the values
        /// that they are formatting to be in internal angle format (radians). They should be converted prior to the formatting
        /// call.
        /// </remarks>
        public static string FormatDecimalDegree(this double? angle, uint? precision = null)
        {
            if (!angle.HasValue)
            {
                return "---";
            }

            var degree = angle.RadianToDegree();
            // Decimal degrees default to 5 decimals, not DefaultAnglePrecision. The angle is not
            // wrapped, so negative values print with a sign.
            return degree.Value.ToString("F" + (precision ?? 5));
        }
        #endregion
        #region Distance Formatting

        /// <summary>
        /// Formats a distance value into the selected user format.
        /// </summary>
        /// <param name="precision"></param>
        /// <param name="distance">Lib42 style distance value (in meters)</param>
        /// <param name="unit">Overrides the user defined default distance unit.</param>
        /// <param name="appendUnits">whether or not to append the unit to the formatted string</param>
        /// <param name="useDefaultReduction">whether the stored meters are reduced to the user unit (the default); false shows them in meters as stored.</param>
        /// <param name="useInternational">whether a foot unit is shown in international feet rather than US survey feet.</param>
        /// <returns>the string formatted from the passed unit value to the default user unit. </returns>
        public static string FormatDistance(this double? distance, uint? precision = null, DistanceUnits? unit = null, bool appendUnits = false, bool useDefaultReduction = true, bool useInternational = false)
        {
            if (distance.HasValue)
            {
                if (!useDefaultReduction)
                    unit = DistanceUnits.Meters;
                else if (useInternational && (unit ?? DefaultDistanceUnit) == DistanceUnits.UsFeet)
                    unit = DistanceUnits.InternationalFeet;
                // "N" adds culture group separators, so 1234.5 m at precision 3 prints as
                // "1,234.500" under a culture that uses "," for grouping.
                string res = distance.DistanceToUserUnits(unit).Value.ToString("N" + (precision == null ? DefaultDistancePrecision : precision));
                if (appendUnits)
                    res += " " + DistanceUnitString(unit);
                return res;
            }
            else
            {
                return "---";
            }
        }

        /// <summary>
        /// Formats a passed station value (in lib42 meters) into the formatted station string based
        /// on the passed or chosen formatting. 
        /// </summary>
        /// <param name="precision"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static string FormatStation(this double? distance, uint? precision = null, DistanceUnits? unit = null)
        {
            if (distance.HasValue)
            {
                string res;
                int? station = null;
                double? stationOffset = null;
                double? distanceConvert = null;

                switch (unit ?? DefaultDistanceUnit)
                {
                    case DistanceUnits.Meters:
                        {
                            // Metric stations are 1000 m long. For example, 1234.5 m at precision
                            // 3 gives "1+234.500". The offset format "000." always shows three
                            // whole digits.
                            // The distance is rounded to the places shown before the split, so
                            // 1999.9996 at precision 3 gives "2+000.000". % keeps the sign of the
                            // dividend, and the int cast truncates toward zero, so station and
                            // offset both come from the same truncated split.
                            distanceConvert = Math.Round(distance.Value, (int)(precision ?? DefaultDistancePrecision));
                            station = (int)((double)distanceConvert.Value / 1000);
                            stationOffset = (double)distanceConvert.Value % 1000;

                            string num = "000.";
                            for (int i = 0; i < (precision == null ? DefaultDistancePrecision : precision); i++)
                                num += "0";
                            // With unit Meters (or a null unit while the default is Meters), this
                            // conversion leaves the offset unchanged.
                            res = station.Value.ToString() + "+" + DistanceToUserUnits(stationOffset, unit).Value.ToString(num);
                            break;
                        }
                    case DistanceUnits.UsFeet:
                        {
                            // Foot stations are 100 ft long, and the conversion happens before the
                            // split and the rounding to the places shown. For example, 1234.5 ft
                            // gives "12+34.500", with the offset padded to two whole digits.
                            distanceConvert = Math.Round(distance.Value * Constants.MetersToUSFeet, (int)(precision ?? DefaultDistancePrecision));
                            station = (int)((double)distanceConvert.Value / 100);
                            stationOffset = (double)distanceConvert.Value % 100;
                            string num = "00.";
                            for (int i = 0; i < (precision == null ? DefaultDistancePrecision : precision); i++)
                                num += "0";
                            res = station.Value.ToString() + "+" + stationOffset.Value.ToString(num);
                            break;
                        }
                    case DistanceUnits.InternationalFeet:
                        {
                            distanceConvert = Math.Round(distance.Value * Constants.MetersToInternationFeet, (int)(precision ?? DefaultDistancePrecision));
                            station = (int)((double)distanceConvert.Value / 100);
                            stationOffset = (double)distanceConvert.Value % 100;

                            string num = "00.";
                            for (int i = 0; i < (precision == null ? DefaultDistancePrecision : precision); i++)
                                num += "0";
                            res = station.Value.ToString() + "+" + stationOffset.Value.ToString(num);
                            break;
                        }
                    default:
                        throw new ArgumentOutOfRangeException("Unknown distance unit!");
                }
                return res;
            }
            else
            {
                return "---";
            }
        }

        /// <summary>
        /// Formats an area value into the selected user format.
        /// </summary>
        /// <param name="precision"></param>
        /// <param name="area">Lib42 style area value (SQM)</param>
        /// <param name="unit">Overrides the user defined default area unit.</param>
        /// <param name="appendUnits">whether or not to append the unit to the formatted value.</param>
        /// <returns>the string formatted from the passed unit value to the default user unit. </returns>
        public static string FormatArea(this double? area, uint? precision = null, AreaUnits? unit = null, bool appendUnits = false)
        {
            if (area.HasValue)
            {
                var doubleVal = (double)area.AreaToUserUnits(unit);
                // Area precision falls back to the distance precision default. There is no
                // separate area default.
                string fmtStr = "N" + (precision == null ? FormatExtensions.DefaultDistancePrecision : precision);
                string res = doubleVal.ToString(fmtStr);
                if (appendUnits)
                {
                    res += " " + AreaUnitString(unit);
                }
                return res;
            }
            else
            {
                return "---";
            }
        }
        #endregion

        #region angle formatting

        /// <summary>
        /// Formats an azimuth value into the selected user format
        /// </summary>
        /// <param name="azimuth">An azimuth in internal radian format.</param>
        /// <param name="precision"></param>
        /// <returns></returns>
        /// <remarks>
        /// NOTE: To share the same unit constant with azimuths, zeniths, and so on, these formatting functions expect the values
        /// that they are formatting to be in internal angle format (radians). They should be converted prior to the formatting
        /// call.
        /// </remarks>
        public static string FormatAzimuth(this double? azimuth, uint? precision = null, AngleUnits? unit = null)
        {

            // Stored azimuths are north based and clockwise, as the survey records, Tormero.Line
            // and ParameterAzimuth hold them, so a stored pi/2 formats as 90°. mod2PI brings a
            // negative or over-turned value back into one turn before it is formatted.
            return azimuth.mod2PI().FormatAngle(precision, unit);
        }

        /// <summary>
        /// Formats a zenith value into the selected user format.
        /// </summary>
        /// <param name="zenith">A zenith angle in internal format. </param>
        /// <param name="precision"></param>
        /// <returns></returns>
        /// <remarks>
        /// NOTE: To share the same unit constant with azimuths, zeniths, and so on, these formatting functions expect the values
        /// that they are formatting to be in internal angle format (radians). They should be converted prior to the formatting
        /// call.
        /// </remarks>
        public static string FormatZenith(this double? zenith, uint? precision = null, AngleUnits? unit = null)
        {
            if (zenith.HasValue)
            {
                // Zenith is normalised into one turn before formatting, and null returns "---"
                // before any normalising is done.
                return Conversion.mod2PI(zenith).FormatAngle(precision, unit: unit);
            }
            return "---";
        }

        /// <summary>
        /// Formats a horizontal angle into the user desired format.
        /// </summary>
        /// <param name="angle"></param>
        /// <param name="precision"></param>
        /// <returns></returns>
        public static string FormatHorizontalAngle(this double? angle, uint? precision = null, AngleUnits? unit = null)
        {
            // Zero degree padding is passed explicitly, so horizontal angles never get leading
            // zeros.
            return angle.mod2PI().FormatAngle(precision, unit, 0);
        }


        /// <summary>
        /// Formats a latitude value to the appropriate format, as well as formatting a number to indicate north or south accordingly
        /// </summary>
        /// <param name="latitude"></param>
        /// <param name="precision"></param>
        /// <returns></returns>
        public static string FormatLatitude(this double? latitude, uint? precision = null, uint zeroPadDegrees = 2)
        {
            double? value = latitude;

            // The magnitude is formatted and the sign becomes the hemisphere letter instead, so
            // -12° 30' prints as "S 12°30'...". A null value stays null.
            if (value < 0)
                value *= -1;

            // Latitude defaults to two degree digits and geodetic precision (5). Longitude uses
            // three degree digits so that columns line up up to 180°.
            string lat = value.FormatDms(precision == null ? DefaultGeodeticAnglePrecision : precision, zeroPadDegrees);
            // A missing value returns "---" with no hemisphere prefix.
            if (lat != "---")
            {
                if (latitude < 0)
                    lat = "S " + lat;
                else
                    lat = "N " + lat;
            }
            return lat;
        }

        /// <summary>
        /// Formats a longitude value to the appropriate format, as well as formatting a number to indicate east or west accordingly
        /// </summary>
        /// <param name="longitude"></param>
        /// <param name="precision"></param>
        /// <returns></returns>
        public static string FormatLongitude(this double? longitude, uint? precision = null, uint zeroPadDegrees = 3)
        {
            double? value = longitude;

            if (value < 0)
                value *= -1;

            string lon = value.FormatDms(precision == null ? DefaultGeodeticAnglePrecision : precision, zeroPadDegrees);
            if (lon != "---")
            {
                // A value of exactly 0 counts as east, just as 0 latitude counts as north.
                if (longitude < 0)
                    lon = "W " + lon;
                else
                    lon = "E " + lon;
            }
            return lon;
        }

        #endregion

        #region Time formatting

        /// <summary>
        /// Formats a survey file timestamp (seconds since 1970-01-01) as a local date/time string.
        /// </summary>
        /// <param name="timeStamp">The unformatted timestamp</param>
        /// <returns></returns>
        public static string FormatSurveyFileTime(this ulong timeStamp)
        {
            // The origin has DateTimeKind.Unspecified. ToLocalTime treats Unspecified as UTC, so
            // the stamp is read as UTC and shown in the device's time zone.
            DateTime origin = new DateTime(1970, 1, 1);
            // The stamp holds whole seconds and is scaled to 100 ns ticks, so 86400 gives one day
            // after the origin. The multiply is done in double so that it does not wrap around in
            // ulong arithmetic.
            double value = timeStamp * 10000000.0;
            long l = (long)value;
            TimeSpan time = new TimeSpan(l);
            DateTime time2 = origin.Add(time);
            // "G" is the culture's general date and long time pattern.
            return time2.ToLocalTime().ToString("G");
        }

        #endregion

        #region Location Formatting
        /// <summary>
        /// Returns a collection of Key/Value pairs based on the passed coordinate order and grid direction.
        /// </summary>
        /// <param name="order">OPTIONAL: Coordinate Order</param>
        /// <param name="orientation">OPTIONAL: Grid Direction</param>
        /// <returns></returns>
        public static System.Collections.Generic.List<DirectionValuePair> FormatLocation(this Tormero.Core.ILocation location, CoordinateOrders? order = null, GridOrientations? orientation = null)
        {
            // Location is required. Null order and orientation fall back to the class defaults.
            if (location == null)
            {
                throw new ArgumentNullException("Null location sent to FormatLocation.");
            }
            if (order == null)
            {
                order = DefaultCoordianteOrder;
            }
            if (orientation == null)
            {
                orientation = DefaultGridDirection;
            }

            System.Collections.Generic.List<DirectionValuePair> output = new System.Collections.Generic.List<DirectionValuePair>();

            switch (order)
            {
                case CoordinateOrders.NEZ:
                    // Y is always labelled as northing and X as easting, whatever the order. The
                    // order only changes the sequence of entries in the list.
                    output.Add(new DirectionValuePair(DirectionLabels.GetNorthingLabel(orientation.Value), location.Y.FormatDistance(appendUnits: true)));
                    output.Add(new DirectionValuePair(DirectionLabels.GetEastingLabel(orientation.Value), location.X.FormatDistance(appendUnits: true)));
                    // Elevation is formatted with the same distance unit and precision as the
                    // horizontal values.
                    output.Add(new DirectionValuePair(DirectionLabels.GetElevationLabel(), location.Z.FormatDistance(appendUnits: true)));
                    break;
                case CoordinateOrders.ENZ:
                    output.Add(new DirectionValuePair(DirectionLabels.GetEastingLabel(orientation.Value), location.X.FormatDistance(appendUnits: true)));
                    output.Add(new DirectionValuePair(DirectionLabels.GetNorthingLabel(orientation.Value), location.Y.FormatDistance(appendUnits: true)));
                    output.Add(new DirectionValuePair(DirectionLabels.GetElevationLabel(), location.Z.FormatDistance(appendUnits: true)));
                    break;
                case CoordinateOrders.XYZ:
                    output.Add(new DirectionValuePair(DirectionLabels.GetXLabel(orientation.Value), location.X.FormatDistance(appendUnits: true)));
                    output.Add(new DirectionValuePair(DirectionLabels.GetYLabel(orientation.Value), location.Y.FormatDistance(appendUnits: true)));
                    output.Add(new DirectionValuePair(DirectionLabels.GetZLabel(), location.Z.FormatDistance(appendUnits: true)));
                    break;
                case CoordinateOrders.YXZ:
                    output.Add(new DirectionValuePair(DirectionLabels.GetYLabel(orientation.Value), location.Y.FormatDistance(appendUnits: true)));
                    output.Add(new DirectionValuePair(DirectionLabels.GetXLabel(orientation.Value), location.X.FormatDistance(appendUnits: true)));
                    output.Add(new DirectionValuePair(DirectionLabels.GetZLabel(), location.Z.FormatDistance(appendUnits: true)));
                    break;
                default:
                    throw new Exception("Unknown Coordinate Order.");
            }
            return output;
        }
        #endregion

        #region String Formatting
        public static string FormatFileSize(this long size)
        {
            string file_size = "";
            // Thresholds are binary multiples of 1024. Sizes below 1 KB, including negative sizes,
            // print as whole bytes, for example "512 B".
            if (size < Size1KB)
                file_size = string.Format("{0} B", size);
            else if (size < Size1MB)
            {
                // 1536 bytes gives 1.5 and prints as "1.5 KB". Larger units round to one decimal
                // in the same way.
                double size_kb = size / Size1KB;
                file_size = string.Format("{0:F1} KB", size_kb);
            }
            else if (size < Size1GB)
            {
                double size_mb = size / Size1MB;
                file_size = string.Format("{0:F1} MB", size_mb);
            }
            else if (size < Size1TB)
            {
                double size_gb = size / Size1GB;
                file_size = string.Format("{0:F1} GB", size_gb);
            }
            else
            {
                // Every size at or above 1 TB stays in TB, so 2048 TB prints as "2048.0 TB".
                double size_tb = size / Size1TB;
                file_size = string.Format("{0:F1} TB", size_tb);
            }

            return file_size;
        }
        #endregion

        #region Temperature Formatting
        public static string FormatTemperature(this double? temperature, TemperatureUnits? units = null, uint? precision = null, bool appendUnits = false)
        {
            if (temperature.HasValue)
            {
                // The unit is resolved once here and again for the suffix, so the label always
                // matches the converted number.
                var val = temperature.TemperatureToUserUnits(units ?? DefaultTemperatureUnit);
                string fmtStr = "F" + (precision ?? DefaultTemperaturePrecision);
                string res = val.Value.ToString(fmtStr);
                if (appendUnits)
                {
                    res += " " + TemperatureUnitString(units ?? DefaultTemperatureUnit);
                }
                return res;
            }
            else
            {
                return "---";
            }
        }
		#endregion
        #region Air Pressure Formatting
        public static string FormatAirPressure(this double? airPressure, AirPressureUnits? units = null, uint? precision = null, bool appendUnits = false)
        {
            if (airPressure.HasValue)
            {
                var val = airPressure.AirPressureToUserUnits(units ?? DefaultAirPressureUnit);
                string fmtStr = "F" + (precision ?? DefaultAirPressurePrecision);
                string res = val.Value.ToString(fmtStr);
                if (appendUnits)
                {
                    res += " " + AirPressureUnitString(units ?? DefaultAirPressureUnit);
                }
                return res;
            }
            else
            {
                return "---";
            }
        }
        #endregion

        #region Relative Dates
        /// <summary>
        /// Returns the specified DateTime -- after converting to the current timezone.
        /// </summary>
        /// <param name="time">The date/time to convert to the device's current timezone.</param>
        /// <param name="timeZoneOffset">The timezone to apply to the datetime. This requires an TimeSpan object -- </param>
        /// <returns></returns>
        public static DateTime ToLocalTimeZone(this DateTime time, TimeSpan timeZoneOffset)
        {
            // The result is marked Unspecified so that later code does not convert it again as UTC
            // or local time. For example, 10:00 with +02:00 gives 12:00.
            return new DateTime((time + timeZoneOffset).Ticks, DateTimeKind.Unspecified);
        }

        /// <summary>
        /// Prints out a very relative date, based on a base date/time and the given DateTime.
        /// </summary>
        /// <param name="date">The date to get a relative time (2 days ago, 3 weeks ago, etc.) Must be in the past.</param>
        /// <param name="toDate">The base date to subtract from. Defaults to now.</param>
        /// <param name="timeZoneOffset">The timezone to apply for the calculation.</param>
        /// <returns></returns>
        /// <remarks>
        /// Note that both dates, the given date and toDate, are both neccessary in order for the two dates to be
        /// in the same timezone. date should already be within the timezone. toDate is not, so it is shifted by
        /// timeZoneOffset before the two are compared.
        /// </remarks>
        public static string FormatRelativeDate(this DateTime date, DateTime toDate, TimeSpan timeZoneOffset)
        {
            // Only toDate is shifted by the offset, so date is compared with a base in the same
            // zone. A date after that base throws.
            DateTime baseDate = toDate.ToLocalTimeZone(timeZoneOffset);
            if (date > baseDate)
            {
                throw new ArgumentOutOfRangeException("Cannot format relative dates into the future");
            }
            // The week start follows CurrentCulture, so the "last week" branch depends on the
            // device culture.
            DateTime thisWeekStart = baseDate.GetFirstDayOfWeek();
            DateTime lastWeekStart = thisWeekStart.AddDays(-7);
            // diff counts calendar days between dates at midnight, while datediff is the exact
            // elapsed span. The branches below use each one deliberately.
            TimeSpan diff = baseDate.Date - date.Date;
            TimeSpan datediff = baseDate - date;

            // Order matters, because each test assumes the earlier ones failed. An earlier year
            // shows month and year. Earlier in the same year but before last week shows month and
            // day.
            if (date.Year < baseDate.Year)
                return string.Format("{0}", date.ToString("Y"));
            else if (date < lastWeekStart)
                return string.Format("{0}", date.ToString("M")); // e.g. "October 8" since these are in the same calendar year
            else if (date < thisWeekStart && diff.TotalDays > 1)
                return string.Format(Strings.SomeLastDayAtTime, date.ToString("dddd"), date.ToString("t"));
            else if (diff.Days > 1)
                return string.Format(Strings.SomeDayAtTime, date.ToString("dddd"), date.ToString("t"));
            else if (diff.Days == 1)
                return string.Format(Strings.YesterdayAtTime, date.ToString("t"));
            else if (datediff.TotalHours >= 2)
                return string.Format(Strings.SomeHoursAgo, datediff.Hours);
            else if (datediff.TotalMinutes >= 60)
                return Strings.AnHourAgo; // appropriate tense depending on context
            else if (datediff.Minutes >= 5)
                return string.Format(Strings.SomeMinutesAgo, datediff.Minutes);
            else if (datediff.Minutes >= 1)
                return Strings.AFewMinutesAgo;
            else
                return Strings.JustNow;
        }

        /// <summary>
        /// Gets first day of week of the given date, taking in account the culture that is
        /// currently being used on the local device.
        /// </summary>
        /// <param name="date">The datetime to operate on.</param>
        /// <returns>The date corresponding to the current week's first day of the week.</returns>
        public static DateTime GetFirstDayOfWeek(this DateTime date)
        {
            var currentCulture = System.Globalization.CultureInfo.CurrentCulture;

            return GetFirstDayOfWeek(date, currentCulture);
        }

        /// <summary>
        /// Gets first day of week of the given date, taking in account the culture that is
        /// passed in.
        /// </summary>
        /// <param name="date">The datetime to operate on.</param>
        /// <param name="cultureInfo">The culture to get the first day of the week.</param>
        /// <returns>The date corresponding to the current week's first day of the week.</returns>
        public static DateTime GetFirstDayOfWeek(this DateTime date, System.Globalization.CultureInfo cultureInfo)
        {
            // The culture decides whether weeks start on Sunday, Monday or another day.
            DayOfWeek firstDay = cultureInfo.DateTimeFormat.FirstDayOfWeek;

            DateTime firstDayInWeek = date.Date;

            // The loop steps back at most six days and keeps the time at midnight. A date already
            // on the first day returns its own date.
            while (firstDayInWeek.DayOfWeek != firstDay)
                firstDayInWeek = firstDayInWeek.AddDays(-1);

            return firstDayInWeek;
        }
        #endregion
    }
}
