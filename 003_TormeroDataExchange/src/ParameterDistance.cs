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

        public override string ToString()
        {
            return FormatExtensions.FormatDistance(Value, null, null, false);
        }
    }
}
