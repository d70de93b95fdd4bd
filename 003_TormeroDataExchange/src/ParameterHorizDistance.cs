using Tormero.Core;
using Tormero.DataExchange.Properties;

namespace Tormero.DataExchange
{
    /// <summary>
    /// Horizontal distance that must not be negative. It can be typed or measured between two
    /// points.
    /// </summary>
    public class ParameterHorizDistance : ParameterDistance
    {
        public ParameterHorizDistance(string name) : 
            base(name)
        {
        }

        public ParameterHorizDistance(string name, double? distance) : 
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
            // Exactly two names are needed; "a-b" measures from a to b.
            if (ValidationPoints.Count != 2)
                ValidationMessage = "Specify two points for horizontal distance";
            else
            {
                if (ValidationPointsAmbiguous)
                    ValidationMessage = "Please specify ambiguous point names";
                else if (ValidationPointsMissing)
                    ValidationMessage = "Entered point does not exist in the job";
                else
                {
                    // The single match for each name is used, since the ambiguous and missing
                    // checks ran first.
                    var pointFrom = ValidationPoints[0][0]; 
                    var pointTo = ValidationPoints[1][0]; 

                    // Only the 2D position is needed, so points without an elevation still work.
                    if (!pointFrom.LocationValid2D() || !pointTo.LocationValid2D())
                        ValidationMessage = "Invalid horizontal location";
                    else
                    {
                        var dist = pointFrom.HorizontalDistance(pointTo);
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
                ValidationMessage = "Horizontal distance is required";
                return false;
            }

            // Zero is allowed; only negative values fail, with "Invalid horizontal distance".
            if (!value.HasValue || value >= 0.0)
            {
                return true;
            }
            
            ValidationMessage = "Invalid horizontal distance";

            return false;
        }
   }
}
