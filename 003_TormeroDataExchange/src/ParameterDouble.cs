using System;
using Tormero.DataExchange.Properties;

namespace Tormero.DataExchange
{
    /// <summary>
    /// Base for numeric parameters. Value is null whenever the last validation failed.
    /// </summary>
    public abstract class ParameterDouble : Parameter
    {
        #region Properties
        public double? Value { get; protected set; }
        public override bool IsValid => Value != null;
        #endregion

        /// <summary>
        /// Must set ValidationMessage when it returns false, because callers show that text.
        /// </summary>
        protected abstract bool IsValidValue(double? value);

        public ParameterDouble(string name) :
            base(name)
        {
            Value = null;
        }

        public override bool Validate(string value)
        {
            ValidationMessage = "";
            Value = null;

            // Accept empty value for those parameters which allow null
            if (String.IsNullOrEmpty(value) && IsValidValue(null))
                return true;

            if (String.IsNullOrEmpty(value))
                return false;

            // The parse uses the current culture, so the decimal separator follows the device
            // settings.
            if (!Double.TryParse(value, out double distanceTemp))
            {
                ValidationMessage = "Invalid number";
                return false;
            }

            if (!IsValidValue(distanceTemp))
                return false;

            Value = distanceTemp;
            return true;
        }

        /// <summary>
        /// Used for values computed from points. It does no unit conversion.
        /// </summary>
        public virtual bool Validate(double? value)
        {
            ValidationMessage = "";
            Value = null;

            if (!IsValidValue(value))
                return false;

            Value = value;
            return true;
        }

        public override void Invalidate()
        {
            Value = null;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
