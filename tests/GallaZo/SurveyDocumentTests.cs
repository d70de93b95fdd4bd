/*
 * Opens a survey job built by SurveyDocFixture through a DocumentManager and checks what comes
 * back: points, layers, lines, records, record fields, searches and document details. Each test
 * builds its own job, sometimes with extra records added before opening, and awaits OpenAsync
 * before querying anything. The opened document answers record, layer and point-name queries. The
 * manager answers visible points and lines, point counts and searches, and document details. Point
 * search results are not returned by the search call; they are read back from the manager by index
 * once the awaited search completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GallaZo;
using SurveyFileDll;
using SurveyFileDll.Records;
using Tormero.Core;
using Xunit;

namespace Evmeria.Tests.GallaZo
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel with each other.
    /// </summary>
    [Collection("AppCore")]
    public class SurveyDocumentTests
    {
        [Fact]
        public async Task OpenGivesPointsLinesLayersAndRecordsAndMarksTheDeletedRecord()
        {
            var manager = new DocumentManager();
            var doc = await SurveyDocFixture.Job().OpenAsync(manager);

            Assert.Equal(FileState.Open, doc.State);
            // Keys come back in name order and include H1, whose layer starts hidden, but not the
            // deleted D1.
            Assert.Equal(new[] { "CP1", "CP2", "G1", "H1", "P100" }, doc.GetPointsList().Keys);
            var cp1 = doc.FindPointByName("CP1");
            Assert.Equal((2000.0, 1000.0, 50.0), (cp1.X.Value, cp1.Y.Value, cp1.Z.Value));
            // Hidden starts switched off, and the visible-points test depends on that.
            Assert.Equal(new[] { ("Control", true), ("Hidden", false) }, doc.LayersList.Select(l => (l.Name, l.Visible)));

            // The polyline runs 100 north, then a clockwise quarter arc of radius 100; the
            // alignment runs 250 north, then a quarter arc of radius 100 curving left.
            var lengths = manager.GetListOfVisibleLines().Select(l => l.HorizontalLength.Value).ToList();
            Assert.Equal(2, lengths.Count);
            // A quarter arc is R·π/2, so 100·π/2 = 50π ≈ 157.080, giving 257.080 for the polyline
            // and 407.080 for the alignment.
            Assert.Equal(100 + Math.PI * 50, lengths[0], 6);
            Assert.Equal(250 + Math.PI * 50, lengths[1], 6);

            // Records keep their file order. The two GPSPOINT entries are the CP1 key-in at index
            // 2 and the deleted D1 at index 9.
            Assert.Equal(new[] { DisplayItemType.Settings, DisplayItemType.Projection, DisplayItemType.GPSPOINT, DisplayItemType.StationSetup,
                DisplayItemType.OpticalObservation, DisplayItemType.GnssAntenna, DisplayItemType.GnssBase, DisplayItemType.Observation,
                DisplayItemType.Note, DisplayItemType.GPSPOINT }, doc.RecordsList.Select(r => r.Type));
            var keyin = doc.RecordsList[2];
            // GetRecord returns the same instance that RecordsList holds.
            Assert.Same(keyin, doc.GetRecord(keyin.RecordID));
            Assert.Equal(("Key In", "CP1", false), (keyin.Label, keyin.Text, keyin.Deleted));
            // The point's attached note is shown among the key-in's fields as a Note item carrying
            // the note text as its summary.
            Assert.Contains(keyin.Fields, f => f.Type == DisplayItemType.Note && f.Summary == "checked twice");
            Assert.Contains(keyin.Fields, f => f.Label == "Point Name" && f.Text == "CP1");
            // Index 8 is the Note record in the type list above, and its text is shown as the
            // record's Summary.
            Assert.Equal("job note", doc.RecordsList[8].Summary);

            // The deleted record stays in the list with its flag set, but its point cannot be
            // found by name.
            var deleted = doc.RecordsList.Single(r => r.Deleted);
            Assert.Equal(("Key In", "D1"), (deleted.Label, deleted.Text));
            Assert.Null(doc.FindPointByName("D1"));
        }

        [Fact]
        public async Task RepeatedResidualsAPictureLinkedToNoRecordAndLinesEndingAtADeletedPointStillOpen()
        {
            var f = SurveyDocFixture.Job();
            // Two residual records with the same projection ID, which opening must accept.
            f.Add(new GnssCalibrationResiduals { ProjectionID = new DbId(2) });
            f.Add(new GnssCalibrationResiduals { ProjectionID = new DbId(2) });
            // The picture points at record ID 999, which no record in the job has.
            f.Add(new ExternalFile { FileType = ExternalFile.ExternalFileTypes.Picture, LinkedRecordID = new DbId(999), FileName = "photo.jpg" });
            var layer = f.Layer("Fence", true);
            var start = f.Point("F1", "", 0, 0, 0, layer);
            var gone = f.Point("F2", "", 10, 0, 0, layer);
            // F2 is deleted, yet both polylines below end on it.
            gone.RecordFlags = RecordFlags.Deleted;
            // One polyline per segment type, so both the straight and the arc case must get
            // through opening.
            foreach (var type in new[] { Polyline.Segment.SegmentFlags.TypeLine, Polyline.Segment.SegmentFlags.TypeArc })
            {
                var line = new Polyline { Description = "", StartPointID = start.RecordId, StartStation = 0 };
                line.Segments.Add(new Polyline.Segment { Flags = type, PointID = gone.RecordId, RadiusEasting = 5, RadiusNorthing = 5 });
                f.Add(line);
            }

            var manager = new DocumentManager();
            await f.OpenAsync(manager);
            // The count stays at the fixture's two lines; the Fence polylines that end at the
            // deleted point add nothing, and opening does not throw.
            Assert.Equal(2, manager.GetListOfVisibleLines().Count());
        }

        [Fact]
        public async Task DtmStakeShowsTheElevationDelta()
        {
            var f = SurveyDocFixture.Job();
            var stake = f.Add(new StakeoutPoint { DeltaFlags = StakeDeltaFlags.Valid | StakeDeltaFlags.DTM, DesignElevation = 50, DeltaElevation = -0.25 });

            var doc = await f.OpenAsync(new DocumentManager());
            var fields = doc.GetRecord(stake.RecordId.ID).Fields;
            // Both values are shown with three decimals, so -0.25 becomes "-0.250".
            Assert.Equal(new[] { "50.000", "-0.250" }, new[] { DisplayItemType.DesignElevation, DisplayItemType.DeltaElevation }.Select(t => fields.Single(d => d.Type == t).Text));
        }

        [Fact]
        public async Task SiteCalibrationShowsTheVerticalConstantAndSlopes()
        {
            var f = SurveyDocFixture.Job();
            // The cast is needed because ProjectionType is assigned as a ushort; the name fields
            // are set to empty strings.
            var site = f.Add(new Projection { ProjectionRecordName = "Site", ZoneGroupName = "", ZoneName = "", DatumName = "", EllipseName = "", GeoidName = "", UkFileOne = "", UkFileTwo = "", DatumLatitudeFile = "", DatumLongitudeFile = "", DatumVerticalFile = "", GeoidFileName = "",
                ProjectionType = (ushort)Projection.csdRecordTypes.csdZoneBasedSite, ZoneType = 1, HorizontalOriginNorth = 1000, HorizontalOriginEast = 2000, HorizontalTranslationNorth = 1.5, HorizontalTranslationEast = -2.5,
                VerticalOriginNorth = 1100, VerticalOriginEast = 2100, VerticalConstant = 0.25, VerticalSlopeNorth = 0.000012, VerticalSlopeEast = -0.000034 });

            var doc = await f.OpenAsync(new DocumentManager());
            // SkipWhile stops at the heading, and Skip(3) passes the heading plus the next two
            // items before taking the three checked below.
            var fields = doc.GetRecord(site.RecordId.ID).Fields.SkipWhile(d => d.Text != "Vertical Calibration").Skip(3).Take(3);
            // The vertical constant gets three decimals and a metre suffix; the slopes get nine
            // decimals, so 0.000012 becomes "0.000012000".
            Assert.Equal(new[] { ("Vertical Offset", "0.250 m"), ("Slope North", "0.000012000"), ("Slope East", "-0.000034000") }, fields.Select(d => (d.Label, d.Text)));
        }

        [Fact]
        public async Task PointListAndDetailsAndRecordDetails()
        {
            var manager = new DocumentManager();
            var doc = await SurveyDocFixture.Job().OpenAsync(manager);

            // The count of 5 includes H1 on the hidden layer.
            Assert.Equal(5, manager.GetPointCount());
            Assert.Equal("CP1", manager.GetPointByIndex(0).Name);
            // An index one past the last point returns null and does not throw.
            Assert.Null(manager.GetPointByIndex(5));
            IEvmeriaPoint p100 = manager.GetMainDocumentPointByName("P100");
            Assert.Equal("fence corner", p100.Description);

            var details = p100.ToDisplayItemList();
            Assert.Contains(details, d => d.Text == "P100");
            Assert.Contains(details, d => d.Text == "fence corner");

            var setup = doc.RecordsList.Single(r => r.Type == DisplayItemType.StationSetup);
            // A station setup is labelled with its occupied point, and the backsight appears among
            // its fields.
            Assert.Equal("CP1", setup.Text);
            Assert.Contains(doc.GetRecord(setup.RecordID).Fields, f => f.Label == "Backsight Point" && f.Text == "CP2");
        }

        [Fact]
        public async Task SearchPointsByNameDescriptionCodeVisibleOnlyOrAllAndByRegion()
        {
            var manager = new DocumentManager();
            await SurveyDocFixture.Job().OpenAsync(manager);

            // Results are not returned by the search call, so they are read back by index from the
            // manager.
            List<string> Found() => Enumerable.Range(0, manager.GetPointSearchResultsCount()).Select(i => manager.GetPointSearchResultAt(i).Name).ToList();

            // Lower-case "cp" still finds CP1 and CP2. The last argument decides whether points on
            // hidden layers are searched, as the two STAKE searches below show.
            await manager.SearchPointsAsync("cp", () => { }, CancellationToken.None, true);
            Assert.Equal(new[] { "CP1", "CP2" }, Found());
            await manager.SearchPointsAsync("STAKE", () => { }, CancellationToken.None, true);
            Assert.Empty(Found());
            await manager.SearchPointsAsync("STAKE", () => { }, CancellationToken.None, false);
            // H1 is the only match for STAKE, and it is found only once hidden-layer points are
            // included.
            Assert.Equal(new[] { "H1" }, Found());
            await manager.SearchPointsAsync("tree l1", () => { }, CancellationToken.None, true);
            Assert.Equal(new[] { "G1" }, Found());

            // The region covers CP1 and P100 only (X east, Y north).
            await manager.SearchPointsAsync(new Extents { Top = 1060, Left = 1990, Bottom = 990, Right = 2060 }, () => { }, CancellationToken.None, true);
            Assert.Equal(new[] { "CP1", "P100" }, Found());
        }

        [Fact]
        public async Task SearchRecordsByTextAndLabelFilter()
        {
            var doc = await SurveyDocFixture.Job().OpenAsync(new DocumentManager());

            List<KeyValuePair<Tormero.Core.Record, List<string>>> found = null;
            // The callback can be called more than once; only the list passed with finished set is
            // kept.
            await doc.SearchRecordsAsync("CP2", null, (list, finished) => { if (finished) found = list; }, CancellationToken.None);
            Assert.Equal(new[] { DisplayItemType.StationSetup }, found.Select(kv => kv.Key.Type));
            // Each match is reported as "Label: Text" for the field that matched.
            Assert.Equal(new[] { "Backsight Point: CP2" }, found[0].Value);

            await doc.SearchRecordsAsync("cp1", "point name", (list, finished) => { if (finished) found = list; }, CancellationToken.None);
            // Filtering on the label "point name", matched without regard to case, leaves only the
            // record whose Point Name field is CP1.
            Assert.Equal(new[] { "Point Name: CP1" }, found.Select(kv => kv.Value.Single()));
        }

        [Fact]
        public async Task LayersOnAndOffChangeTheVisiblePoints()
        {
            var manager = new DocumentManager();
            var doc = await SurveyDocFixture.Job().OpenAsync(manager);

            Assert.Equal(new[] { "CP1", "CP2", "G1", "P100" }, manager.GetListOfVisiblePoints().Select(p => p.Name));
            doc.LayersList.Single(l => l.Name == "Hidden").Visible = true;
            doc.LayersList.Single(l => l.Name == "Control").Visible = false;
            // Changing Visible on the layer objects changes the manager's visible points at once,
            // with no reload.
            Assert.Equal(new[] { "H1" }, manager.GetListOfVisiblePoints().Select(p => p.Name));
        }

        [Fact]
        public async Task DocumentDetailsCountPointsAndLines()
        {
            var manager = new DocumentManager();
            var doc = await SurveyDocFixture.Job().OpenAsync(manager);

            var details = manager.GetDocumentDetails(doc.Metadata).Single();
            Assert.Equal("Details", details[0].Text);
            // Skip(2) passes the "Details" heading and the item after it; the line count matches
            // the two visible lines.
            Assert.Equal(new[] { ("Number of Points", "5"), ("Number of Lines", "2") }, details.Skip(2).Select(d => (d.Label, d.Text)));
            // Details for an empty FileDetails come back as a single item.
            Assert.Single(manager.GetDocumentDetails(new FileDetails()).Single());
        }
    }
}
