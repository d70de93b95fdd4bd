using Tormero.Core;
using Tormero.DataExchange.Properties;

namespace Tormero.DataExchange
{
    /// <summary>
    /// Vertical distance. It has no sign check, so negative values are accepted.
    /// </summary>
    public class ParameterVertDistance : ParameterDistance
    {
        public ParameterVertDistance(string name) : 
            base(name)
        {
        }

        public ParameterVertDistance(string name, double? distance) : 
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

                    // Only the vertical component has to be valid; the horizontal positions are
                    // not checked.
                    if (!pointFrom.LocationValidVertical() || !pointTo.LocationValidVertical())
                        ValidationMessage = "Invalid vertical location";
                    else
                    {
                        // The sign follows the order of the names, from the first point to the
                        // second, and is kept.
                        var dist = pointFrom.VerticalDistance(pointTo);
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
                ValidationMessage = "Vertical Distance Required";
                return false;
            }
            // Any number is accepted, since a height difference may be negative.
            return true;
        }
   }
}
