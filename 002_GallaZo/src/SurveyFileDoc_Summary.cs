using System;
using System.Collections.Generic;
using System.IO;
using SurveyFileDll;
using SurveyFileDll.Records;
using Tormero.Core;
using Tormero.DataExchange;

namespace GallaZo
{
    public partial class SurveyFileDoc : EvmeriaDoc
    {
        #region Private Methods

        /// <summary>
        /// Recursively copies the notes attached to a record, then the notes attached to each of
        /// those, one indent deeper per level. A record with no entry in NoteDictionary adds
        /// nothing. A cycle of attached notes would recurse without end.
        /// </summary>
        private void AddAttachedNoteFields(DbId recordID, List<DisplayItem> fields, uint indent)
        {
            if (!NoteDictionary.ContainsKey(recordID))
                return;

            foreach (var noteDisplayItem in NoteDictionary[recordID])
            {
                // The copy gets RecordID 0 so the nested entry is not itself treated as openable.
                // The original's RecordID is still read on the next line to find its children.
                fields.Add(new DisplayItem(noteDisplayItem) { RecordID = 0, Indent = indent });
                AddAttachedNoteFields(new DbId(noteDisplayItem.RecordID), fields, indent + 1);
            }
        }

        /// <summary>
        /// Returns the measured height with "slant" when a positive slant radius is present,
        /// otherwise "vertical". A zero or missing radius counts as vertical. Any other record type
        /// gives an empty string.
        /// </summary>
        private string FormatAntennaText(SurveyFileDll.Records.SurveyFileRecord antenna)
        {
            if (antenna is GnssAntenna)
            {
                var gnssAntenna = antenna as GnssAntenna;
                string heightType = gnssAntenna.SlantRadius.HasValue && gnssAntenna.SlantRadius > 0
                    ? Properties.Strings.Slant
                    : Properties.Strings.Vertical;
                return $"{gnssAntenna.Measured.FormatDistance()} {heightType}";
            }
            else if (antenna is GnssAntenna_V1)
            {
                var gnssAntenna = antenna as GnssAntenna_V1;
                string heightType = gnssAntenna.SlantRadius.HasValue && gnssAntenna.SlantRadius > 0
                    ? Properties.Strings.Slant
                    : Properties.Strings.Vertical;
                return $"{gnssAntenna.Measured.FormatDistance()} {heightType}";
            }
            return "";
        }

        /// <summary>
        /// Builds a heading for a feature, followed by one field per attribute at indent 2. Any
        /// exception, including a record that is not a Feature, yields null instead of a partial
        /// record.
        /// </summary>
        private Record CreateFeature(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            try
            {
                Feature feature = surveyFileRecord as Feature;
                // A non-empty autoline code marks surface data. It changes the heading type and
                // adds a linework line before the attributes.
                bool isSurfaceData = !string.IsNullOrEmpty(feature.AutolineCode);

                Record record = new Record()
                {
                    Type = isSurfaceData ? DisplayItemType.Field2 : DisplayItemType.Heading,
                    Label = Properties.Strings.Feature,
                    Text = feature.UserCodeName,
                    Deleted = feature.IsDeleted()
                };

                if (isSurfaceData)
                {
                    record.AddOutlineDataField(2, Properties.Strings.Linework, feature.AutolineCode, DisplayItemType.Field3);
                }

                foreach (var attribute in feature.AttributeList)
                {
                    DisplayItemType type = DisplayItemType.Field3;
                    string value = null;

                    switch (attribute.AttributeType)
                    {
                        case Feature.FeatureAttribute.AttributeTypes.ExtendedAttribute:
                        case Feature.FeatureAttribute.AttributeTypes.IDextendedAttribute:
                            type = DisplayItemType.SpecialDevice;
                            break;
                        case Feature.FeatureAttribute.AttributeTypes.File:
                            type = DisplayItemType.File;
                            // Link values are resolved relative to the document's Path. An empty
                            // value leaves no linked file but still shows "---" as text.
                            value = string.IsNullOrEmpty(attribute.Value) ? null : System.IO.Path.Combine(Path, $@"{attribute.Value}");
                            break;
                        case Feature.FeatureAttribute.AttributeTypes.SymbolLibraryLink:
                            type = DisplayItemType.LibrarySymbol;
                            value = string.IsNullOrEmpty(attribute.Value) ? null : System.IO.Path.Combine(Path, $@"{attribute.Value}");
                            break;
                    }

                    // Ignore linked files that point to a ".survey" item.
                    if ((value != null) && (System.IO.Path.GetExtension(value).ToUpperInvariant() == ".SURVEY"))
                        value = null;

                    DisplayItem displayItem =
                        new DisplayItem()
                        {
                            Indent = 2,
                            Label = attribute.Name,
                            Text = string.IsNullOrEmpty(attribute.Value) ? "---" : attribute.Value,
                            Type = type,
                            LinkedFile = value
                        };
                    record.Fields.Add(displayItem);
                }


                return record;
            }
            catch (Exception)
            {
                return null;
            }


        }

        /// <summary>
        /// Keeps the note's own RecordID so AddAttachedNoteFields can follow notes attached to this
        /// note.
        /// </summary>
        private DisplayItem CreateNoteDisplayItem(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            Note note = surveyFileRecord as Note;
            DisplayItem displayItem =
                new DisplayItem()
                {
                    Type = DisplayItemType.Note,
                    Label = Properties.Strings.Note,
                    Text = FormatExtensions.FormatSurveyFileTime(note.Timestamp),
                    Summary = note.NoteText,
                    RecordID = note.RecordId.ID
                };


            return displayItem;
        }

        private Record CreateNote(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            Note note = surveyFileRecord as Note;

            // Don't add Notes attached to records.
            if (note.LinkedRecord.ID != 0)
                return null;

            // Ruler notes produce no entry.
            if (note.NoteType == Note.NoteTypes.Ruler)
                return null;


            Record record = new Record()
            {
                Type = DisplayItemType.Note,
                Label = Properties.Strings.Note,
                Text = FormatExtensions.FormatSurveyFileTime(note.Timestamp),
                Summary = note.NoteText,
                Deleted = note.IsDeleted()
            };

            // Attached notes are gathered before deciding the RecordID, because the record is only
            // given an ID when it has nested fields.
            AddAttachedNoteFields(surveyFile, note.RecordId.ID, record.Fields, 0);

            if (record.Fields.Count > 0)
                record.RecordID = note.RecordId.ID;

            return record;
        }


        private Record CreateUnits(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            Units units = surveyFileRecord as Units;
            Record record =
                new Record()
                {
                    Type = DisplayItemType.Settings,
                    RecordID = units.RecordId.ID,
                    Text = Properties.Strings.Units,
                    Deleted = units.IsDeleted()
                };

            // Notes attached to the units record come first in its field list, ahead of the
            // settings lines.
            AddAttachedNoteFields(surveyFile, record.RecordID, record.Fields, 0);

            // The field is reused for each setting. Unrecognised enum values show as an empty
            // string rather than a stale earlier value.
            string field = "";

            record.AddDataField(Properties.Strings.Time, FormatExtensions.FormatSurveyFileTime(units.Timestamp), DisplayItemType.SpecialDevice);

            switch (units.AngleUnits)
            {
                case Units.AngleUnit.Degree: field = Properties.Strings.Degrees; break;
                case Units.AngleUnit.Grad: field = Properties.Strings.Grads; break;
                case Units.AngleUnit.DecimalDegree: field = Properties.Strings.DeciDegrees; break;
                default: field = ""; break;
            }
            record.AddDataField(Properties.Strings.Angle, field, DisplayItemType.Field4);

            switch (units.DistanceUnits)
            {
                case Units.DistanceUnit.InternationalFeet: field = Properties.Strings.InternationalFeet; break;
                case Units.DistanceUnit.Meters: field = Properties.Strings.Meters; break;
                case Units.DistanceUnit.UsFeet: field = Properties.Strings.USSurveyFeet; break;
                default: field = ""; break;
            }
            record.AddDataField(Properties.Strings.Distance, field, DisplayItemType.Field9);

            // The sign is written separately and the magnitude passed through Math.Abs, so an
            // offset of -5 formats as "-" with 5. Zero is shown as "+".
            field = string.Format(Properties.Strings.FormatTimeZone, $"{(units.TimeZoneOffset >= 0 ? '+' : '-')}", Math.Abs(units.TimeZoneOffset));
            record.AddDataField(Properties.Strings.TimeZone, field, DisplayItemType.Field8);

            switch (units.TemperatureUnits)
            {
                case Units.TemperatureUnit.Celcius: field = Properties.Strings.TemperatureCelcius; break;
                case Units.TemperatureUnit.Farenheit: field = Properties.Strings.TemperatureFahrenheit; break;
                default: field = ""; break;
            }
            record.AddDataField(Properties.Strings.Temperature, field, DisplayItemType.Field6);

            switch (units.AirPressureUnits)
            {
                case Units.AirPressureUnit.Hpa: field = Properties.Strings.PressureHpa; break;
                case Units.AirPressureUnit.InHg: field = Properties.Strings.PressureInHg; break;
                case Units.AirPressureUnit.MmHg: field = Properties.Strings.PressureMmHg; break;
                default: field = ""; break;
            }
            record.AddDataField(Properties.Strings.Pressure, field, DisplayItemType.Field5);

            return record;
        }
        #endregion
    }
}
