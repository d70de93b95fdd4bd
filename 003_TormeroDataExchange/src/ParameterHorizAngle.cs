using System;
using Tormero.Core;
using Tormero.DataExchange.Properties;

namespace Tormero.DataExchange
{
    /// <summary>
    /// Horizontal angle from "from-vertex-to" names, or typed in degrees and stored in radians.
    /// </summary>
    public class ParameterHorizAngle : ParameterDouble
    {
        public ParameterHorizAngle(string name) : 
            base(name)
        {
        }

        public ParameterHorizAngle(string name, double? angle) : 
            base(name)
        {
            // The constructor value is stored without validation or conversion.
            Value = angle;
        }

        public override bool Validate(string value)
        {
            ValidationMessage = "";
            Value = null;

            if (ValidateParsePointNames(value))
                return ValidateFromPoints();

            if (base.Validate(value))
            {
                Value = Value * Math.PI / 180;
                return true;
            }
            
            return false;
        }
        public override bool ValidateFromPoints()
        {
            // Exactly three names are needed, in the order from, vertex, to.
            if (ValidationPoints.Count != 3)
                ValidationMessage = "Specify three points for horizontal angle";
            else 
            {
                if (ValidationPointsAmbiguous)
                    ValidationMessage = "Please specify ambiguous point names";
                else if (ValidationPointsMissing)
                    ValidationMessage = "Entered point does not exist in the job";
                else
                {
                    var pointAngleFrom = ValidationPoints[0][0]; 
                    var pointAngleVertex = ValidationPoints[1][0]; 
                    var pointAngleTo = ValidationPoints[2][0]; 

                    if (!pointAngleFrom.LocationValid2D() || !pointAngleVertex.LocationValid2D() || !pointAngleTo.LocationValid2D())
                        ValidationMessage = "Invalid horizontal location";
                    else
                    {
                        // Both azimuths are taken from the vertex, the middle name.
                        var azFrom = pointAngleVertex.Azimuth(pointAngleFrom);
                        var azTo = pointAngleVertex.Azimuth(pointAngleTo);
                        // The difference is not normalised and may be negative. For example, az
                        // 350° to az 10° gives -340°, and it is accepted as is.
                        return Validate(azTo - azFrom);
                    }
                }
            }
            return false;
        }

        protected override bool IsValidValue(double? value)
        {
            if (!CanBeNull && !value.HasValue)
            {
                ValidationMessage = "Horizontal Angle Required";
                return false;
            }
            return true;
        }

        public override string ToString()
        {
            return FormatExtensions.FormatHorizontalAngle(Value, null, null);
        }
    }
}
