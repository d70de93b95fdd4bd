using SurveyFileDll.Records.Fields;
using System;
using System.Collections.Generic;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// A coded feature with a variable-length list of typed attributes. The list is stored as the
    /// last field.
    /// </summary>
    public class Feature : SurveyFileRecord
    {
        DbidField _metadataID = new DbidField("MetadataID");            // From the loaded DXF
        VariableStringField _fxlName = new VariableStringField("FxlName");            // Name of the feature as defined in the code FXL
        VariableStringField _autolineCode = new VariableStringField("AutolineCode");    // Code name used for autolining during field data collection
        VariableStringField _userName = new VariableStringField("UserName");           // Name of the code as entered by the user in the field
        ListField<FeatureAttribute> _attributes = new ListField<FeatureAttribute>("AttributeList");

        /// <summary>
        /// No defaults are set here, so every field keeps the initial value set by its field type.
        /// </summary>
        public Feature() : base(StorageClass.Append)
        {

        }

        /// <summary>
        /// The record name is "FeatureAttribute", not "Feature". Changing it affects how existing
        /// records are matched by name.
        /// </summary>
        public override string RecordName { get { return "FeatureAttribute"; } }

        public override RecordType Type
        {
            get { return RecordType.Feature; }
        }

        /// <summary>
        /// This is the storage order of the fields. The attribute list goes last, after the fixed
        /// ID and the strings.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                var ret = new List<ISurveyFileRecordField>();
                ret.Add(_metadataID);
                ret.Add(_fxlName);
                ret.Add(_autolineCode);
                ret.Add(_userName);
                ret.Add(_attributes);

                return ret;
            }
        }

        public DbId MetadataID { get { return _metadataID.Value; } set { _metadataID.Value = value; } }
        public string FxlName { get { return _fxlName.Value; } set { _fxlName.Value = value; } }
        public string AutolineCode { get { return _autolineCode.Value; } set { _autolineCode.Value = value; } }
        /// <summary>
        /// UserCodeName is backed by the stored "UserName" field. The property name and the stored
        /// name differ.
        /// </summary>
        public string UserCodeName { get { return _userName.Value; } set { _userName.Value = value; } }

        /// <summary>
        /// There is no setter. Callers change the list returned by _attributes in place.
        /// </summary>
        public IList<FeatureAttribute> AttributeList { get { return _attributes.Value; }  }

        /// <summary>
        /// A new attribute is appended at the end, so attributes keep the order in which they were
        /// added. Duplicate names are not checked.
        /// </summary>
        public void AddAttribute(FeatureAttribute.AttributeTypes type, string name, string value)
        {
            var attribute = new FeatureAttribute();
            attribute.AttributeType = type;
            attribute.Name = name;
            attribute.Value = value;

            AttributeList.Add(attribute);
        }

        /// <summary>
        /// One entry of the attribute list. Every value is stored as a string whatever
        /// AttributeType it has, so type-specific parsing is left to the reader.
        /// </summary>
        public class FeatureAttribute : ListFieldBaseClass
        {
            /// <summary>
            /// The values are numbered from Number = 0 in declaration order. New types belong at
            /// the end so that stored values keep their meaning.
            /// </summary>
            public enum AttributeTypes { Number, Integer, Text, Date, Time, List, File, Photo, ExtendedAttribute, IDextendedAttribute, SymbolLibraryLink };

            EnumField<AttributeTypes> _attributeType = new EnumField<AttributeTypes>("AttributeType");
            VariableStringField _attributeName = new VariableStringField("AttributeName");
            VariableStringField _attributeValue = new VariableStringField("AttributeValue");

            /// <summary>
            /// A new attribute defaults to the Number type, with name and value left as their field
            /// defaults.
            /// </summary>
            public FeatureAttribute() : base("Attribute") { AttributeType = AttributeTypes.Number; }

            /// <summary>
            /// This is the storage order inside each entry: type, name, value.
            /// </summary>
            protected override IList<ISurveyFileRecordField> SubFields
            {
                get
                {
                    var ret = new List<ISurveyFileRecordField>();
                    ret.Add(_attributeType);
                    ret.Add(_attributeName);
                    ret.Add(_attributeValue);

                    return ret;
                }
            }

            public AttributeTypes AttributeType { get { return _attributeType.Value; } set { _attributeType.Value = value; } }
            public string Name { get { return _attributeName.Value; } set { _attributeName.Value = value; } }
            public string Value { get { return _attributeValue.Value; } set { _attributeValue.Value = value; } }
        }
    }
}
