using System;
using Tormero.Core;
using Tormero.DataExchange.Properties;

namespace Tormero.DataExchange
{
    /// <summary>
    /// Azimuth parameter, kept in radians whether typed in degrees or computed from two points.
    /// </summary>
    public class ParameterAzimuth : ParameterDouble
    {
        public ParameterAzimuth(string name) : 
            base(name)
        {
        }

        public ParameterAzimuth(string name, double? azimuth) : 
            base(name)
        {
            Value = IsValidValue(azimuth) ? azimuth : null;
        }
        public override bool Validate(string value)
        {
            ValidationMessage = "";
            Value = null;

            if (ValidateParsePointNames(value))
                return ValidateFromPoints();

            if (base.Validate(value))
            {
                // Typed input is in degrees and is converted here, e.g. 90 becomes about 1.5708.
                // The starting value from the constructor is stored as given, with no conversion.
                Value = Value * Math.PI / 180;
                return true;
            }
            
            return false;
        }
        public override bool ValidateFromPoints()
        {
            // Exactly two names are needed, as in "a-b". "a-b-c" gives three entries and fails.
            if (ValidationPoints.Count != 2)
                ValidationMessage = "Specify two points for azimuth";
            else
            {
                if (ValidationPointsAmbiguous)
                    ValidationMessage = "Please specify ambiguous point names";
                else if (ValidationPointsMissing)
                    ValidationMessage = "Entered point does not exist in the job";
                else
                {
                    // Each entry has exactly one match at this point, because the ambiguous and
                    // missing checks came first.
                    var pointAzimuthFrom = ValidationPoints[0][0]; 
                    var pointAzimuthTo = ValidationPoints[1][0]; 

                    if (!pointAzimuthFrom.LocationValid2D() || !pointAzimuthTo.LocationValid2D())
                        ValidationMessage = "Invalid horizontal location";
                    else
                        return Validate(pointAzimuthFrom.Azimuth(pointAzimuthTo));
                }
            }

            return false;
        }

        protected override bool IsValidValue(double? value)
        {
            if (!CanBeNull && !value.HasValue)
            {
                ValidationMessage = "Azimuth Required";
                return false;
            }
            return true;
        }

        public override string ToString()
        {
            return FormatExtensions.FormatAzimuth(Value, null, null);
        }
    }
}
