using System.Resources;
using Tormero.Core;
using Tormero.DataExchange.Properties;

namespace Tormero.DataExchange
{
    /// <summary>
    /// Area parameter: a non-negative number typed by the surveyor. Point names are parsed but
    /// never turn into an area, so a dashed entry always fails.
    /// </summary>
    public class ParameterArea : ParameterDouble
    {
        public ParameterArea(string name) :
            base(name)
        {
        }

        public ParameterArea(string name, double? distance) :
            base(name)
        {
            // An invalid starting value is stored as null, never rejected, so IsValid is false
            // afterwards.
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
            // No point-based area is computed; "a-b" input always fails here, with no message set.
            return false;
        }

        protected override bool IsValidValue(double? value)
        {
            if (!CanBeNull && !value.HasValue)
            {
                ValidationMessage = "Area Required";
                return false;
            }

            // Zero is accepted; only negative areas fail.
            if (!value.HasValue || value >= 0.0)
            {
                return true;
            }
            
            ValidationMessage = "Invalid Area";

            return false;
        }

        public override string ToString()
        {
            return FormatExtensions.FormatArea(Value, null, null, false);
        }
    }
}
