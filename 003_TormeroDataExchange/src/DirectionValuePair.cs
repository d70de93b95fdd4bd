namespace Tormero.DataExchange
{
    /// <summary>
    /// Class used to contain a value explicitly named with a label using the `Directions` enum.
    /// </summary>
    public class DirectionValuePair
    {
        /// <summary>
        /// Direction label for the value.
        /// </summary>
        public Directions Label { get; set; }
        /// <summary>
        /// Value is kept as the raw text read from or written to a file, so no numeric parsing
        /// happens here.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// A new pair starts with label Unknown and a null value until both are assigned.
        /// </summary>
        public DirectionValuePair()
        {
            Label = Directions.Unknown;
            Value = null;
        }
        public DirectionValuePair(Directions label, string value)
        {
            Label = label;
            Value = value;
        }
    }
}
