namespace Tormero.Core
{
    using System.Collections.Generic;

    /// <summary>
    /// One row of a list screen.
    /// </summary>
    public class DisplayItem
    {
        public DisplayItem()
        {
        }

        public DisplayItem(DisplayItem copy)
        {
            this.Type = copy.Type;
            this.State = copy.State;
            this.Indent = copy.Indent;
            this.Label = copy.Label;
            this.Text = copy.Text;
            this.Summary = copy.Summary;
            this.RecordID = copy.RecordID;
            this.PointName = copy.PointName;
            this.LinkedFile = copy.LinkedFile;
        }

        public DisplayItemType Type { get; set; }

        public DisplayItemState State { get; set; }

        public uint Indent { get; set; }

        public string Label { get; set; }

        public string Text { get; set; }

        public string Summary { get; set; }

        public uint RecordID { get; set; }

        public string PointName { get; set; }

        public string LinkedFile { get; set; }
    }

    /// <summary>
    /// One raw-data record as displayed: a summary row and its field rows.
    /// </summary>
    public class Record
    {
        public uint RecordID { get; set; }

        public DisplayItemType Type { get; set; }

        public string Label { get; set; }

        public string Text { get; set; }

        public string Summary { get; set; }

        public bool Deleted { get; set; }

        public List<DisplayItem> Fields { get; } = new List<DisplayItem>();

        /// <summary>
        /// The record's summary row at the given indent; a deleted record's row is marked Removed.
        /// </summary>
        public DisplayItem ToRecordItem(uint indent = 0)
        {
            return new DisplayItem
            {
                Type = this.Type,
                Label = this.Label,
                Text = this.Text,
                Summary = this.Summary,
                RecordID = this.RecordID,
                Indent = indent,
                State = this.Deleted ? DisplayItemState.Removed : default(DisplayItemState),
            };
        }
    }
}
