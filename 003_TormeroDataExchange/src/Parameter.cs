using System;
using Tormero.Core;
using System.Collections.Generic;

namespace Tormero.DataExchange
{
    /// <summary>
    /// Base for every surveyor-entered value. ValidationPoints holds one list of matching points
    /// for each name, in the order the names were typed.
    /// </summary>
    public abstract class Parameter : IDataExchange
    {
        /// <summary>
        /// Without this callback, point names are never parsed and all input is treated as a
        /// number.
        /// </summary>
        public GetPointRecordsForName GetPointRecordsCallback;

        #region Properties
        public string Name { get; set; }
        public string ValidationMessage { get; protected set; }
        public IList<IList<IPoint>> ValidationPoints { get; protected set; }
        public abstract bool IsValid { get; }
        public bool CanBeNull { get; set; } = false;
        public bool Used { get; set; } = true;
        #endregion

        public Parameter(string name)
        {
            Name = name;
        }

        public abstract bool Validate(string value);
        public abstract bool ValidateFromPoints();

        protected virtual bool ValidateParsePointNames(string value)
        {
            // Returns true only when the text was split into names and looked up. The caller then
            // validates from points and does not parse a number.
            if (String.IsNullOrEmpty(value) || value.Length == 0)
                return false;

            string strAzimuthNames = value;

            // Always invalidate points names as they are used to invalidate value
            ValidationPoints = null;

            // Remove any number of leading spaces. 
            while (strAzimuthNames.StartsWith(" "))
                strAzimuthNames = strAzimuthNames.Substring(1);

            if (strAzimuthNames.Length == 0)
                return false;

            // If first character is -, return false -- leaving it to be handled as a number
            if (strAzimuthNames.Substring(0, 1).CompareTo("-") == 0)
                return false;

            // Every callback needed to direct input from direct entry into list of points
            if (GetPointRecordsCallback == null)
                return false;

            // Check for point names
            if (strAzimuthNames.Contains("-"))
            {
                List<string> ListAzimuthNames = new List<string>() {};

                // Example: " 26 0-a-b" yields "260", "a" and "b". A trailing dash, as in "a-b-",
                // adds no empty name, but "a--b" adds an empty name between the dashes.
                int iAzimuth = strAzimuthNames.IndexOf("-");
                while (iAzimuth >= 0)
                {
                    string nameSplit = strAzimuthNames.Substring(0, iAzimuth);
                    nameSplit = nameSplit.Replace(" ", ""); // remove any spaces within azimuth point name for callback
                    ListAzimuthNames.Add(nameSplit);

                    // Skip past the found "-" and look again for more points
                    strAzimuthNames = strAzimuthNames.Substring(iAzimuth + 1);
                    iAzimuth = strAzimuthNames.IndexOf("-");

                    // Troublesome "260-a-" was being missed.
                    // After looking for more "-", check if any string remains before last "-."
                    // The substring of everything after last "-" must be the name of the last point
                    if (strAzimuthNames.Length != 0 && iAzimuth < 0)
                    {
                        strAzimuthNames = strAzimuthNames.Replace(" ", ""); // remove any spaces within azimuth point name for callback
                        ListAzimuthNames.Add(strAzimuthNames);
                    }
                }

                // Every name gets an entry even when the lookup finds nothing, so the count check
                // and the missing check can both see it.
                ValidationPoints = new List<IList<IPoint>>();
                foreach (string name in ListAzimuthNames) 
                {
                    IList<IPoint> points = GetPointRecordsCallback(name);
                    ValidationPoints.Add(points);
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// True when any name matched more than one point, so the user must pick one.
        /// </summary>
        public bool ValidationPointsAmbiguous
        {
			get
			{
                if (ValidationPoints != null)
					foreach (IList<IPoint> points in ValidationPoints)
						if (points.Count > 1)
							return true;
				return false;
			}
        }
        
        public bool ValidationPointsMissing
        {
			get
			{
                if (ValidationPoints != null)
	                foreach (IList<IPoint> points in ValidationPoints)
                        if (points.Count == 0)
                            return true;
                return false;
			}
        }

        /// <summary>
        /// Each selected point becomes its own one-item entry, so a selection is never ambiguous or
        /// missing.
        /// </summary>
        public void SetValidationPointFromSelection(IList<IPoint> selectedList) 
        {
            ValidationPoints = new List<IList<IPoint>>(); 

            foreach (IPoint point in selectedList)
            {
                List<IPoint> selected = new List<IPoint>();
                selected.Add(point);
                ValidationPoints.Add(selected);
            }
        }

        public abstract void Invalidate();
    }
}
