using System;
using Tormero.Core;

namespace Tormero.DataExchange
{
    /// <summary>
    /// A single point is chosen by name. Value holds that point itself, not a copy of its numbers.
    /// </summary>
    public class ParameterLocation : Parameter
    {

        #region Properties
        public ILocation Value { get; protected set; }
        public override bool IsValid => Value != null;
        #endregion

        public ParameterLocation(string name) :
            base(name)
        { }

        public ParameterLocation(string name, ILocation location) :
            base(name)
        {
            Value = location;
        }

        public override bool Validate(string value)
        {
            ValidationMessage = "";
            Invalidate();

            // The override below returns true whenever the callback is set, so every entry is
            // looked up as one point name. Numbers are not parsed.
            if (ValidateParsePointNames(value))
                return ValidateFromPoints();

            // This is reached only when no lookup callback is set.
            ValidationMessage = "Please select a point";
            return false;
        }

        /// <summary>
        /// The location is accepted without any check, including null. A null makes IsValid false
        /// even though this returns true.
        /// </summary>
        public bool Validate(ILocation location)
        {
            ValidationMessage = "";
            Value = location;
            return true;
        }


        public override bool ValidateFromPoints()
        {
            if (ValidationPoints.Count != 1)
                ValidationMessage = "Specify select a single point";
            else
            {
                if (ValidationPointsAmbiguous)
                    ValidationMessage = "Please specify ambiguous point names";
                else if (ValidationPointsMissing)
                    ValidationMessage = "Entered point does not exist in the job";
                else
                {
                    var pointOriginal = ValidationPoints[0][0]; 

                    return Validate(pointOriginal);
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike the base version, dashes are not split. The whole text, with spaces removed, is
        /// one name, so "a-b" is looked up as "ab".
        /// </summary>
        protected override bool ValidateParsePointNames(string value)
        {
            if (GetPointRecordsCallback == null)
                return false;

            string strPointNames = value;
            ValidationPoints = null;

			// Remove any spaces within name for lookup
            strPointNames = strPointNames.Replace(" ", "");

            ValidationPoints = new System.Collections.Generic.List<System.Collections.Generic.IList<IPoint>>();
            var points = GetPointRecordsCallback(strPointNames);
            ValidationPoints.Add(points);
            return true; 
        }

        public override void Invalidate()
        {
            Value = null;
        }

        public override string ToString()
        {
            // A point shows its name. Any other location shows the fixed text "Location".
            return Value is IPoint point ? point.Name : "Location";
        }

        /// <summary>
        /// Value must not be null here.
        /// </summary>
        public string FormatNorthing() => FormatExtensions.FormatDistance(Value.Y, null, null, false);
        public string FormatEasting() => FormatExtensions.FormatDistance(Value.X, null, null, false);
        public string FormatElevation() => FormatExtensions.FormatDistance(Value.Z, null, null, false);
    }
}
