using Tormero.Core;
using Tormero.DataExchange.Properties;

namespace Tormero.DataExchange
{
    /// <summary>
    /// Slope distance that must not be negative, measured between two points in 3D.
    /// </summary>
    public class ParameterSlopeDistance : ParameterDistance
    {
        public ParameterSlopeDistance(string name) : 
            base(name)
        {
        }

        public ParameterSlopeDistance(string name, double? distance) : 
            base(name)
        {
            Value = IsValidValue(distance) ? distance : null;
        }

        public override bool Validate(string value)
        {
            ValidationMessage = "";
            Value = null;

            if (ValidateParsePointNames(value))
                return ValidateFromPoints();

            return base.Validate(value);
        }
        public override bool ValidateFromPoints()
        {
            if (ValidationPoints.Count != 2)
                ValidationMessage = "Specify two points for vertical distance";
            else
            {
                if (ValidationPointsAmbiguous)
                    ValidationMessage = "Please specify ambiguous point names";
                else if (ValidationPointsMissing)
                    ValidationMessage = "Entered point does not exist in the job";
                else
                {
                    var pointFrom = ValidationPoints[0][0]; 
                    var pointTo = ValidationPoints[1][0]; 

                    // Both points need a full 3D position, because the slope uses the height
                    // difference.
                    if (!pointFrom.LocationValid3D() || !pointTo.LocationValid3D())
                        ValidationMessage = "Invalid 3D location";
                    else
                    {
                        var dist = pointFrom.SlopeDistance(pointTo);
                        return Validate(dist);
                    }
                }
            }
            return false;
        }

        protected override bool IsValidValue(double? value)
        {
            if (!CanBeNull && !value.HasValue)
            {
                ValidationMessage = "Slope Distance Required";
                return false;
            }

            // Zero passes; only negative values fail, with "Invalid Slope Distance".
            if (!value.HasValue || value >= 0.0)
            {
                return true;
            }
            
            ValidationMessage = "Invalid Slope Distance";

            return false;
        }
   }
}
