/*
 * Exercises the survey screens for jobs/site.survey: the drawn map with pan, zoom and point
 * picking, the street map with its markers, label and layer settings, and the Points and Raw Data
 * lists with their details and searches. OpenSurvey reaches the map through the file browser. Map
 * cuts a screen down to its drawn bitmap and text lines, so that two map states can be compared.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Evmeria.Tests.App
{
    /// <summary>The survey file screens (map, street map, settings, points, raw data).</summary>
    public class SurveyTests : AppTest
    {
        public SurveyTests(AppFixture fixture) : base(fixture) { }

        /// <summary>Logs in and opens jobs/site.survey from the file browser; returns the map screen.</summary>
        string OpenSurvey()
        {
            Start();
            string screen = Run("menu action_file_browser", "jobs/");
            screen = Run("row FilesListView " + Row(screen, "jobs/"), "site.survey");
            return Run("row FilesListView " + Row(screen, "site.survey"), "bitmap cone");
        }

        /// <summary>
        /// Keeps every "bitmap ..." or "text ..." match up to its line end and joins them with
        /// newlines. Two equal results therefore mean the same symbols and labels at the same
        /// places.
        /// </summary>
        static string Map(string screen) => string.Join("\n", Regex.Matches(screen, @"(bitmap|text) [^\n]*").Select(m => m.Value));

        [Fact]
        public void SurveyScreenHasMapPointsAndRawDataTabsKeptOnRotation()
        {
            string screen = OpenSurvey();
            Assert.Contains("== SurveyFileActivity: \"site.survey\"", screen);
            Assert.Contains("tabs: [Map] | Points | Raw Data", screen);
            Assert.Contains("SurveyFileMapView #SurveyFileMap frame", screen);
            Assert.Contains("CP1 | iron pin | N: | 1,000.000 m", Run("tab 1"));
            Assert.Contains("Station Setup | CP1", Run("tab 2"));
            // Rotating must keep the Raw Data tab selected along with its rows.
            screen = Run("rotate");
            Assert.Contains("tabs: Map | Points | [Raw Data]", screen);
            Assert.Contains("Station Setup | CP1", screen);
        }

        [Fact]
        public void MapPansZoomsAndZoomsToExtents()
        {
            string start = Map(OpenSurvey());
            Assert.Contains("text \"600 m\"", start);
            // A pinch by 2 halves the scale bar from 600 m to 300 m.
            string zoomed = Map(Run("pinch 2 360 640", "300 m"));
            Assert.Contains("text \"300 m\"", zoomed);
            Assert.NotEqual(zoomed, Map(Run("drag -300 100")));
            // Zoom extents must restore exactly the opening drawing, scale bar included.
            Assert.Equal(start, Map(Run("tap ZoomExtentsButton", "600 m")));
        }

        [Fact]
        public void MapTapSelectsOnePointOrSearchesTheRegion()
        {
            OpenSurvey();
            // At the opening scale, this tap lands near both CP1 and P100, so the app opens a
            // search screen listing them rather than picking one.
            string screen = Run("maptap 646 517");
            Assert.Contains("== MapSearchActivity", screen);
            Assert.Contains("CP1 | iron pin", screen);
            Assert.Contains("P100 | fence corner", screen);
            screen = Run("row PointListView " + Row(screen, "P100"), "SurveyFileActivity");
            Assert.Contains("bitmap CONEPICKED", screen);
            // A tap on empty map clears the picked cone.
            Assert.DoesNotContain("bitmap CONEPICKED", Run("maptap 100 100"));
            // After zooming in 8 times around the same place, the same tap hits a single point and
            // picks it with no search screen.
            Run("pinch 8 646.4 517.3");
            screen = Run("maptap 646 517");
            Assert.Contains("== SurveyFileActivity", screen);
            Assert.Contains("bitmap CONEPICKED", screen);
        }

        [Fact]
        public void MapSearchByTextZoomsToTheChosenPoint()
        {
            OpenSurvey();
            // The search has exactly one hit. Choosing it returns to the map, which draws the
            // picked cone at 328,608 with its label.
            string screen = Run("search CP2", "PointListView rows 1");
            Assert.Contains("== MapSearchActivity: \"Search: CP2\"", screen);
            screen = Run("row PointListView 0", "SurveyFileActivity");
            Assert.Contains("bitmap CONEPICKED 328,608", screen);
            Assert.Contains("text \"CP2\"", screen);
        }

        [Fact]
        public void StreetMapShowsTheGeodeticPointsInViewAndZoomsToTheirExtents()
        {
            OpenSurvey();
            string screen = Run("tap SurveyFileGoogleMapButton", "marker \"GEO1\"");
            // The street map hides the drawn map and shows GEO1 as a marker with its description,
            // with the camera near its coordinates.
            Assert.Contains("SurveyFileMapView #SurveyFileMap (gone)", screen);
            Assert.Contains("marker \"GEO1\" gps mark", screen);
            Assert.Contains("camera 49.25,-123.1", screen);
            // After dragging far away no marker is left in view, and zoom extents brings GEO1
            // back.
            Assert.Contains("markers 0", Run("drag 2000 0"));
            Assert.Contains("marker \"GEO1\"", Run("tap ZoomExtentsButton"));
            Assert.Contains("SurveyFileMapView #SurveyFileMap frame", Run("tap SurveyFileMapButton"));
        }

        [Fact]
        public void StreetMapMarkersComeBackAfterLeavingTheMap()
        {
            OpenSurvey();
            Run("tap SurveyFileGoogleMapButton", "marker \"GEO1\"");
            Run("tab 1");
            Assert.Contains("markers 0", Run("tab 0", "SurveyFileGoogleMapFragment")); // a new map
            // The rebuilt street map holds one marker again after zoom extents.
            Assert.Contains("markers 1", Run("tap ZoomExtentsButton", "marker \"GEO1\""));
        }

        [Fact]
        public void MapLabelOptionsAddDescriptions()
        {
            // By default, labels show point names but not descriptions; checking Description adds
            // "gps mark" next to GEO1.
            Assert.DoesNotContain("text \"gps mark\"", OpenSurvey());
            Run("tap MapSettingsButton");
            string screen = Run("menu MapSettingsMenuOptionsButton");
            Assert.Contains("== SurveyMapOptionsActivity", screen);
            Assert.Contains("[checked] Point Name", screen);
            Assert.Contains("[checked] Description", Run("row List 1"));
            Assert.Contains("text \"gps mark\"", Run("back", "gps mark"));
        }

        [Fact]
        public void MapLabelOptionCodeDrawsTheCode()
        {
            OpenSurvey();
            Run("tap MapSettingsButton");
            Run("menu MapSettingsMenuOptionsButton");
            // Row 2 of the options list toggles Code. Its text shows only once the map is zoomed
            // in on G1.
            Assert.Contains("[checked] Code", Run("row List 2"));
            Run("back", "bitmap cone");
            string screen = Run("pinch 8 660 476", "text \"G1\""); // zoomed in on G1, coded TREE L1
            Assert.Contains("text \"TREE L1\"", screen);
            Run("tap MapSettingsButton");
            Run("menu MapSettingsMenuOptionsButton");
            // Unchecking Code and checking Description swaps the labels, so no TREE text is left.
            Run("row List 2");
            Assert.Contains("[checked] Description", Run("row List 1"));
            screen = Run("back", "gnss shot");
            Assert.Contains("text \"gnss shot\"", screen);
            Assert.DoesNotContain("TREE", screen);
        }

        [Fact]
        public void LayersTurnOnAndOff()
        {
            Assert.DoesNotContain("text \"H1\"", OpenSurvey());
            Run("tap MapSettingsButton");
            string screen = Run("menu MapSettingsMenuLayersButton");
            Assert.Contains("[checked] Control", screen);
            // Checking the Hidden layer must draw H1, which the default layers leave out.
            Run("row List " + Row(screen, "Hidden"));
            Assert.Contains("text \"H1\"", Run("back", "text \"H1\""));
        }

        [Fact]
        public void PointListDetailsAndSearch()
        {
            OpenSurvey();
            string screen = Run("tab 1");
            screen = Run("row PointListView " + Row(screen, "CP1 | iron pin"), "RawDataListView");
            Assert.Contains("== PointDetailsActivity: \"CP1\"", screen);
            Assert.Contains("Northing | 1,000.000 m", screen);
            screen = Run("row PointListView " + Row(Run("back"), "GEO1 | gps mark"), "RawDataListView");
            // GEO1's details list its raw data records, and record 12 is the coordinate derivation
            // drawn with no icon.
            Assert.Contains("[12] <none_icon> | Coordinate Derivation", screen);
            screen = Run("row RawDataListView 13", "RecordDetailsListView"); // the row below the screen's last
            Assert.Contains("North | 1,150.000 m", screen);
            Assert.Contains("== RecordDetailsActivity: \"Key In: GEO1\"", screen);
            Run("back");
            Run("back");
            // The point search for "nail" finds one row, CP2, through its description.
            screen = Run("search nail", "PointListView rows 1");
            Assert.Contains("== PointSearchActivity: \"Search: nail\"", screen);
            Assert.Contains("[0] CP2 | nail", screen);
        }

        [Fact]
        public void RecordRowsShowTheirTypesIcons()
        {
            OpenSurvey();
            string screen = Run("tab 2");
            Assert.Contains("<Observation_icon> | GNSS Observation | G1", screen);
            Assert.Contains("<note_icon> | Note", screen);
        }

        [Fact]
        public void RecordListDetailsAndSearch()
        {
            OpenSurvey();
            string screen = Run("tab 2");
            screen = Run("row record_items_list " + Row(screen, "Station Setup | CP1"), "RecordDetailsListView");
            Assert.Contains("== RecordDetailsActivity: \"Station Setup: CP1\"", screen);
            Assert.Contains("Backsight Point | CP2 | nail", screen);
            // The backsight row links to that point's own details screen.
            Assert.Contains("== PointDetailsActivity: \"CP2\"", Run("row RecordDetailsListView " + Row(screen, "Backsight Point"), "RawDataListView"));
            Run("back");
            Run("back");
            screen = Run("search P100", "RawDataSearchActivity");
            Assert.Contains("== RawDataSearchActivity: \"Search: P100\"", screen);
            Assert.Contains("Observation | P100", screen);
            // The raw data search keeps the P100 observation and drops the CP1 key-in record.
            Assert.DoesNotContain("Key In | CP1", screen);
        }
    }
}
