using System.Collections.Generic;

namespace ZeusApi
{
    /// <summary>
    /// Helpers for building request parameter dictionaries.
    /// </summary>
    internal static class ZeusExtensionMethods
    {
        /// <summary>
        /// AddParameter to a dictionary, only if the value is not null
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        internal static void AddParameter(this Dictionary<string, string> dictionary, string name, string value)
        {
            if (value != null)
            {
                // Dictionary.Add throws if the name is already present.
                dictionary.Add(name, value);
            }
        }
    }
}
