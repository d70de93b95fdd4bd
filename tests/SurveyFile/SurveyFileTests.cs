/*
 * Round-trips the survey file format: records built in memory are saved into a byte array, then
 * opened again read-only and checked. Keyin makes grid key-in points, Build saves them through a
 * Diagnostic-mode file and asserts success, and Open reads the bytes back and asserts the expected
 * return code. The tests cover header fields, each record type's fields, repeated IDs, a refused
 * save, damaged input, feature sizes, road segment key-in methods and XML output.
 */
using System;
using System.IO;
using System.Linq;
using SurveyFileDll;
using SurveyFileDll.Records;
using Xunit;

namespace Evmeria.Tests.SurveyFile
{
    public class SurveyFileTests
    {
        static KeyinPoint Keyin(uint id, double n, double e)
        {
            // Points are always grid points here; ToXmlDumpsFieldsByName checks that SourceType.
            var p = new KeyinPoint { SourceType = KeyinPoint.CoordinateType.Grid };
            p.RecordId.ID = id;
            p.Northing = n;
            p.Easting = e;
            return p;
        }

        // A file of several record types built with Save, as its bytes.
        static byte[] Build(params SurveyFileRecord[] records)
        {
            // Diagnostic mode is needed because Save refuses a ReadOnly file with InvalidMode, as
            // SaveRefusesReadOnlyFile shows.
            var file = new SurveyFileDll.SurveyFile(SurveyDatabase.DatabaseMode.Diagnostic);
            foreach (var r in records)
                file.Records.AddRecord(r);
            var stream = new MemoryStream();
            Assert.Equal(SurveyFileDll.SurveyFile.ReturnCode.Success, file.Save(stream));
            return stream.ToArray();
        }

        static SurveyFileDll.SurveyFile Open(byte[] bytes, SurveyFileDll.SurveyFile.ReturnCode expected)
        {
            var file = new SurveyFileDll.SurveyFile(SurveyDatabase.DatabaseMode.ReadOnly);
            Assert.Equal(expected, file.Open(new MemoryStream(bytes)));
            // The file is returned whatever the code, so tests can still look at the records read
            // before a failure.
            return file;
        }

        [Fact]
        public void SaveThenOpenReadsHeaderAndTypedRecords()
        {
            var units = new Units { DistanceUnits = Units.DistanceUnit.UsFeet };
            var meta = new PointMetadata { PointName = "CP1", PointDescription = "iron pin" };
            var obs = new OpticalObservation { AngleRight = 1.25, ZenithAngle = 1.5, SlopeDistance = 42.5 };
            var line = new Polyline { Description = "fence", StartStation = 100 };
            line.Segments.Add(new Polyline.Segment { Flags = Polyline.Segment.SegmentFlags.TypeLine });
            var before = DateTime.UtcNow.AddSeconds(-2);

            // Five records of different types go through one save and open, so each type's writer
            // is checked against its reader.
            var file = Open(Build(units, Keyin(7, 5000, 2000), meta, obs, line), SurveyFileDll.SurveyFile.ReturnCode.Success);

            Assert.Equal(SurveyFileVersion.SurveyPro5_2_0, file.FileVersion);
            // The first record starts at byte 44, the same figure
            // FeatureSizeSumsAttributesOfDifferentLengths subtracts.
            Assert.Equal(44u, file.OffsetOfFirstRecord);
            // Save stamps the creation time in UTC, so it must lie within two seconds either side
            // of the save.
            Assert.InRange(file.CreationTime, before, DateTime.UtcNow.AddSeconds(2));
            // Records are picked out by type with OfType and Single, so the order of Database
            // values does not matter.
            var records = file.Records.Database.Values.ToList();
            Assert.Equal(5, records.Count);
            Assert.Equal(Units.DistanceUnit.UsFeet, records.OfType<Units>().Single().DistanceUnits);
            var keyin = records.OfType<KeyinPoint>().Single();
            Assert.Equal(7u, keyin.RecordId.ID);
            Assert.Equal(5000, keyin.Northing);
            Assert.Equal(2000, keyin.Easting);
            Assert.Equal("iron pin", records.OfType<PointMetadata>().Single().PointDescription);
            Assert.Equal(42.5, records.OfType<OpticalObservation>().Single().SlopeDistance);
            var read = records.OfType<Polyline>().Single();
            Assert.Equal("fence", read.Description);
            Assert.Equal(Polyline.Segment.SegmentFlags.TypeLine, read.Segments.Single().Flags);
        }

        [Fact]
        public void RecordReadTwiceWithOneIdKeepsTheOlderAsHistory()
        {
            // Both points have ID 3: the later one read, northing 2, stays in Database and the
            // earlier, northing 1, is kept as its History.
            var file = Open(Build(Keyin(3, 1, 1), Keyin(3, 2, 2)), SurveyFileDll.SurveyFile.ReturnCode.Success);

            var kept = (KeyinPoint)file.Records.Database.Values.Single();
            Assert.Equal(2, kept.Northing);
            Assert.Equal(1, ((KeyinPoint)kept.History).Northing);
        }

        [Fact]
        public void SaveRefusesReadOnlyFile()
        {
            var file = new SurveyFileDll.SurveyFile(SurveyDatabase.DatabaseMode.ReadOnly);
            Assert.Equal(SurveyFileDll.SurveyFile.ReturnCode.InvalidMode, file.Save(new MemoryStream()));
        }

        [Fact]
        public void WrongSignatureIsInvalidAndCutFileKeepsRecordsBeforeTheCut()
        {
            var bytes = Build(Keyin(1, 10, 20), Keyin(2, 30, 40));
            var wrong = (byte[])bytes.Clone();
            // Changing the first byte breaks the signature, which Open reports as InvalidFile.
            wrong[0] = (byte)'X';
            Open(wrong, SurveyFileDll.SurveyFile.ReturnCode.InvalidFile);

            // Dropping the last five bytes leaves the second record incomplete; Open returns
            // UnknownFailure yet keeps the first record, ID 1, read in full before the cut.
            var cut = Open(bytes.Take(bytes.Length - 5).ToArray(), SurveyFileDll.SurveyFile.ReturnCode.UnknownFailure);
            Assert.Equal(1u, cut.Records.Database.Values.Single().RecordId.ID);
        }

        [Fact]
        public void FeatureSizeSumsAttributesOfDifferentLengths()
        {
            var feature = new Feature { FxlName = "TREE", AutolineCode = "", UserCodeName = "TREE" };
            feature.AddAttribute(Feature.FeatureAttribute.AttributeTypes.Text, "Species", "maple");
            feature.AddAttribute(Feature.FeatureAttribute.AttributeTypes.Number, "Height", "12.5");
            // The values differ in length, so RecordSize only comes out right if each attribute's
            // length is counted on its own.
            feature.AddAttribute(Feature.FeatureAttribute.AttributeTypes.Text, "Comment", "leaning north over the fence line");

            var bytes = Build(feature);

            // The record's fields run from after its 22-byte header to the end of the file.
            var read = Open(bytes, SurveyFileDll.SurveyFile.ReturnCode.Success).Records.Database.Values.OfType<Feature>().Single();
            // For example a 200-byte file, less 44 and 22, would give a RecordSize of 134.
            Assert.Equal((uint)(bytes.Length - 44 - 22), read.RecordSize);
            // Index 2 is the longest value, added last, so reading stayed aligned past the shorter
            // ones.
            Assert.Equal("leaning north over the fence line", read.AttributeList[2].Value);
        }

        [Fact]
        public void RoadSegmentsReadBackTheirKeyinMethods()
        {
            // No file is written here; each segment kind gets the key-in method belonging to it
            // and the matching property must read it back.
            var straight = new RxlRoad.HorizontalAlignmentSegment { SegmentType = RxlRoad.HorizontalAlignmentSegment.SegmentTypes.Straight };
            straight.StraightKeyinMethod = RxlRoad.HorizontalAlignmentSegment.StraightMethodTypes.AzimuthAndEndStation;
            var arc = new RxlRoad.HorizontalAlignmentSegment { SegmentType = RxlRoad.HorizontalAlignmentSegment.SegmentTypes.Arc };
            arc.ArcKeyinMethod = RxlRoad.HorizontalAlignmentSegment.ArcMethodTypes.ExistingPoint;
            var spiral = new RxlRoad.HorizontalAlignmentSegment { SegmentType = RxlRoad.HorizontalAlignmentSegment.SegmentTypes.ExitSpiral };
            spiral.SpiralKeyinMethod = RxlRoad.HorizontalAlignmentSegment.SpiralMethodTypes.RadiusAndEndStation;

            Assert.Equal(RxlRoad.HorizontalAlignmentSegment.StraightMethodTypes.AzimuthAndEndStation, straight.StraightKeyinMethod);
            Assert.Equal(RxlRoad.HorizontalAlignmentSegment.ArcMethodTypes.ExistingPoint, arc.ArcKeyinMethod);
            Assert.Equal(RxlRoad.HorizontalAlignmentSegment.SpiralMethodTypes.RadiusAndEndStation, spiral.SpiralKeyinMethod);
        }

        [Fact]
        public void ToXmlDumpsFieldsByName()
        {
            var xml = Keyin(9, 12.5, 3).ToXml();

            Assert.Equal("KeyinPoint", xml.Name.LocalName);
            Assert.Equal("Grid", xml.Element("SourceType").Value);
            // Northing 12.5 appears under SourceA, so elements are named after the stored fields,
            // not the coordinate properties.
            Assert.Equal("12.5", xml.Element("SourceA").Value);
        }
    }
}
