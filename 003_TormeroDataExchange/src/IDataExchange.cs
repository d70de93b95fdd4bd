using Tormero.Core;
using System.Collections.Generic;

namespace Tormero.DataExchange
{
    /// <summary>
    /// Returns every point with the given name: none if it is unknown, more than one if the name is
    /// ambiguous.
    /// </summary>
    public delegate IList<IPoint> GetPointRecordsForName(string pointName);

    /// <summary>
    /// A value the surveyor enters, either as typed text or as points resolved by name.
    /// </summary>
    public interface IDataExchange
    {
        string Name { get; }
        /// <summary>
        /// On failure, ValidationMessage holds the text to show the user.
        /// </summary>
        bool Validate(string value);
        bool ValidateFromPoints();
        IList<IList<IPoint>> ValidationPoints { get; }
        void SetValidationPointFromSelection(IList<IPoint> selectedList);
        bool ValidationPointsAmbiguous { get; }
        void Invalidate();
        string ValidationMessage { get; }
        bool IsValid { get; } 
        bool CanBeNull { get; }
        bool Used { get; set; }
    }
}
