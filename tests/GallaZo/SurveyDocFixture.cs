/*
 * Builds a small survey job as linked records in memory, saves it to bytes with SurveyFile.Save
 * and opens those bytes through the document manager. Records point at each other by the id that
 * Add assigns, so a record must be added before any record that refers to it. Job assembles the
 * sample data, Save serializes it, and OpenAsync hands a fresh stream to the manager. The map
 * extents test depends on the coordinates chosen here.
 */
using System.IO;
using System.Threading.Tasks;
using GallaZo;
using SurveyFileDll;
using SurveyFileDll.Records;
using Xunit;

namespace Evmeria.Tests.GallaZo
{
    /// <summary>
    /// Builds a survey file with 006's record classes and SurveyFile.Save, then opens it the way
    /// the app does: DocumentManager.CreateDocument, then DocumentManager.OpenDocumentAsync.
    /// </summary>
    public class SurveyDocFixture
    {
        readonly SurveyFileDll.SurveyFile file = new SurveyFileDll.SurveyFile(SurveyDatabase.DatabaseMode.Diagnostic);
        /// <summary>
        /// Ids start at 1 and each Add takes the next one, so ids follow insertion order.
        /// </summary>
        uint nextId = 1;

        public T Add<T>(T record) where T : SurveyFileRecord
        {
            // The id is set before the record is stored, so callers can use the returned record's
            // id at once.
            record.RecordId = new DbId(nextId++);
            file.Records.AddRecord(record);
            return record;
        }

        /// <summary>
        /// A hidden layer gets no option flags at all.
        /// </summary>
        public Layer Layer(string name, bool visible) =>
            Add(new Layer { Name = name, Options = visible ? SurveyFileDll.Records.Layer.LayerOptions.Visible : 0 });

        /// <summary>A point: its reduction (grid coordinates, layer) and its metadata.</summary>
        public PointMetadata Point(string name, string description, double north, double east, double elevation, Layer layer)
        {
            // The reduction is added first so the metadata can refer to its id. Other records then
            // refer to the metadata's id.
            var reduction = Add(new PointReduction { North = north, East = east, Elevation = elevation, LayerID = layer.RecordId });
            return Add(new PointMetadata { PointName = name, PointDescription = description, ReductionID = reduction.RecordId });
        }

        /// <summary>
        /// A job with units, a projection, two layers (one hidden), key-in and observed points, a
        /// station setup with an observation, GNSS base and observation, a polyline (a line and a
        /// clockwise quarter arc), an alignment (a line and a quarter arc curving left), notes, a point code and a deleted point.
        /// </summary>
        public static SurveyDocFixture Job()
        {
            var f = new SurveyDocFixture();
            // Stored distances are declared as meters.
            f.Add(new Units { DistanceUnits = Units.DistanceUnit.Meters });
            f.Add(new Projection { ProjectionRecordName = "UTM", ZoneGroupName = "UTM", ZoneName = "10N", DatumName = "WGS84", EllipseName = "WGS84", GeoidName = "", UkFileOne = "", UkFileTwo = "", DatumLatitudeFile = "", DatumLongitudeFile = "", DatumVerticalFile = "", GeoidFileName = "" });
            var control = f.Layer("Control", true);
            var hidden = f.Layer("Hidden", false);
            var cp1 = f.Point("CP1", "iron pin", 1000, 2000, 50, control);
            // A key-in record for CP1, linked by metadata id. A note is attached to it later.
            var keyin = f.Add(new KeyinPoint { SourceType = KeyinPoint.CoordinateType.Grid, Northing = 1000, Easting = 2000, Elevation = 50, MetadataID = cp1.RecordId });
            var cp2 = f.Point("CP2", "nail", 1100, 2000, 51, control);
            f.Point("H1", "hidden stake", 900, 1900, 49, hidden);
            // The setup occupies CP1 and backsights CP2.
            var setup = f.Add(new StationSetup { OccupyID = cp1.RecordId, BacksightPointID = cp2.RecordId, HeightOfInstrumentMeasured = 1.5 });
            var p100 = f.Point("P100", "fence corner", 1050, 2050, 50.5, control);
            f.Add(new OpticalObservation { SetupID = setup.RecordId, MetadataID = p100.RecordId, Classification = OpticalObservation.ClassificationType.Normal, AngleRight = 0.78, ZenithAngle = 1.57, SlopeDistance = 70.7 });
            var antenna = f.Add(new GnssAntenna { Measured = 1.8, IniType = "R10", SerialNumber = "" });
            // The base stands on CP1, and the same antenna serves as both base and rover.
            var gnssBase = f.Add(new GnssBase { BasePointID = cp1.RecordId, BaseAntennaID = antenna.RecordId, Corrections = "RTCM3", IpAddress = "", NtripMountpoint = "" });
            var g1 = f.Point("G1", "gnss shot", 1200, 2100, 52, control);
            f.Add(new Feature { MetadataID = g1.RecordId, FxlName = "", UserCodeName = "TREE", AutolineCode = "L1" });
            f.Add(new GnssObservation { GnssBaseID = gnssBase.RecordId, RoverAntennaID = antenna.RecordId, MetadataID = g1.RecordId, BaselineX = 1, BaselineY = 2, BaselineZ = 3, SurveyMethod = GnssSurveyMethods.Fix });
            var polyline = new Polyline { Description = "fence", StartPointID = cp1.RecordId, StartStation = 0 };
            polyline.Segments.Add(new Polyline.Segment { Flags = Polyline.Segment.SegmentFlags.TypeLine, PointID = cp2.RecordId });
            // The arc ends at G1 around the centre at easting 2100 and northing 1100, whose whole
            // circle sets the top and right of the world extents.
            polyline.Segments.Add(new Polyline.Segment { Flags = Polyline.Segment.SegmentFlags.TypeArc, PointID = g1.RecordId, RadiusEasting = 2100, RadiusNorthing = 1100 });
            // The polyline is added after its segments so they are stored together with it.
            f.Add(polyline);
            var alignment = new Alignment { Description = "road", StartNorthing = 0, StartEasting = 0, StartElevation = 0, StartStation = 0 };
            alignment.Segments.Add(new Alignment.Segment { Flags = Alignment.Segment.SegmentFlags.TypeLine, Northing = 250, Easting = 0, Elevation = 0 });
            // The arc ends at (−100 E, 350 N). ParamA and ParamB hold the centre (−100, 250) that
            // the extents test counts.
            alignment.Segments.Add(new Alignment.Segment { Flags = Alignment.Segment.SegmentFlags.TypeArc | Alignment.Segment.SegmentFlags.OptionCurveLeft, Northing = 350, Easting = -100, Elevation = 0, ParamA = -100, ParamB = 250 });
            f.Add(alignment);
            f.Add(new Note { NoteType = Note.NoteTypes.User, NoteText = "checked twice", LinkedRecord = keyin.RecordId });
            // This note has no linked record.
            f.Add(new Note { NoteType = Note.NoteTypes.User, NoteText = "job note" });
            var gone = f.Point("D1", "deleted", 0, 0, 0, control);
            // D1 and its key-in are flagged deleted after being added, so both still take ids.
            gone.RecordFlags = RecordFlags.Deleted;
            var goneKeyin = f.Add(new KeyinPoint { SourceType = KeyinPoint.CoordinateType.Grid, Northing = 0, Easting = 0, MetadataID = gone.RecordId });
            goneKeyin.RecordFlags = RecordFlags.Deleted;
            return f;
        }

        public byte[] Save()
        {
            var stream = new MemoryStream();
            // A failed save fails the test at once instead of returning partial bytes.
            Assert.Equal(SurveyFileDll.SurveyFile.ReturnCode.Success, file.Save(stream));
            return stream.ToArray();
        }

        /// <summary>Opens the saved bytes as a local ".survey" document and makes it the main one.</summary>
        public async Task<SurveyFileDoc> OpenAsync(DocumentManager manager, string name = "job.survey")
        {
            // The file is described as a local-disk file in the temp directory.
            var details = new FileDetails(name, Path.GetTempPath(), "/", 4096, null, null, FileLocation.LocalDisk);
            var doc = manager.CreateDocument(details);
            // A new stream over freshly saved bytes is opened each time. The cast assumes
            // CreateDocument made a SurveyFileDoc for this name.
            Assert.True(await manager.OpenDocumentAsync(doc, new MemoryStream(Save()), true));
            return (SurveyFileDoc)doc;
        }
    }
}
