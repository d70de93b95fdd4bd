using SurveyFileDll.Records.Fields;
using System.Collections.Generic;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Layer records
    /// </summary>
    public class Layer : SurveyFileRecord
    {
        #region Private fields

        /// <summary>
        /// The flags are stored in a 16-bit field, so any option added must fit in the low 16 bits.
        /// </summary>
        private UInt16FlagField<LayerOptions> _options = new UInt16FlagField<LayerOptions>("Options");
        private UInt16Field _color = new UInt16Field("Color");
        /// <summary>
        /// Fixed-length field sized by MaxNameLength, so the name occupies a constant width in the
        /// record.
        /// </summary>
        private FixedLengthStringField _name = new FixedLengthStringField("Name", MaxNameLength);

        #endregion Private fields

        #region Default constructor

        /// <summary>
        /// Layers use in-place storage, while the other record types here use append storage.
        /// </summary>
        public Layer()
            : base(StorageClass.InPlace)
        {
            // A new layer starts visible and selectable, with no other option bits set.
            this.Options = LayerOptions.Visible | LayerOptions.Selectable;
            this.Color = 0;
        }

        #endregion Default constructor

        #region Overrides

        public override string RecordName
        {
            get { return "Layer"; }
        }

        public override RecordType Type
        {
            get { return RecordType.Layer; }
        }

        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                List<ISurveyFileRecordField> r = new List<ISurveyFileRecordField>();
                // The order of this list is the order the fields are read and written, so
                // reordering or inserting breaks existing files.
                r.Add(this._options);
                r.Add(this._color);
                r.Add(this._name);
                return r;
            }
        }

        #endregion Overrides

        #region Properties

        /// <summary>
        /// Width of the stored name; changing it changes the record layout.
        /// </summary>
        public static ushort MaxNameLength
        {
            get { return 32; }
        }

        public LayerOptions Options
        {
            get { return this._options.Value; }
            set { this._options.Value = value; }
        }

        public ushort Color
        {
            get { return this._color.Value; }
            set { this._color.Value = value; }
        }

        /// <summary>
        /// Name of the layer
        /// </summary>
        public string Name
        {
            get { return _name.Value; }
            set { _name.Value = value; }
        }

        #endregion Properties

        #region Enums

        /// <summary>
        /// Bit flags may be combined, for example Visible | Locked = 0x0003.
        /// </summary>
        [System.Flags]
        public enum LayerOptions : int
        {
            Visible = 0x0001,
            Locked = 0x0002,
            Selectable = 0x0004,
            Active = 0x0008,
            Control = 0x0010,
        }
        #endregion Enums
    }
}
