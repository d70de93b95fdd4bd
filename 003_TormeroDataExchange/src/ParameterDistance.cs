using Tormero.DataExchange.Properties;

namespace Tormero.DataExchange
{
    /// <summary>
    /// Shared display formatting for the three distance kinds.
    /// </summary>
    public abstract class ParameterDistance : ParameterDouble
    {
        public ParameterDistance(string name) :
            base(name)
        {
        }

        /// <summary>
        /// Typed input is in the user's distance unit and is kept in meters, as ToString shows it
        /// back in the user unit. Values computed from points go through Validate(double?), which
        /// does no conversion.
        /// </summary>
        public override bool Validate(string value)
        {
            if (!base.Validate(value))
                return false;

            Value = Value.DistanceUserUnitsToMeters();
            return true;
        }

        public override string ToString()
        {
            return FormatExtensions.FormatDistance(Value, null, null, false);
        }
    }
}
