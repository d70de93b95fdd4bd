/*
 * Checks that each choice in the map settings popup reaches the street map as a map type number,
 * and that the no-map choice lasts through leaving the map and rotating.
 */
using Xunit;

namespace Evmeria.Tests.App
{
    /// <summary>The map settings popup switches the street/satellite map's type.</summary>
    public class MapSettingsTests : AppTest
    {
        public MapSettingsTests(AppFixture fixture) : base(fixture) { }

        /// <summary>Logs in, opens jobs/site.survey and shows its street map.</summary>
        void OpenStreetMap()
        {
            Start();
            string screen = Run("menu action_file_browser", "jobs/");
            screen = Run("row FilesListView " + Row(screen, "jobs/"), "site.survey");
            Run("row FilesListView " + Row(screen, "site.survey"), "SurveyFileMapFragment");
            Run("tap SurveyFileGoogleMapButton", "SurveyFileGoogleMapFragment");
        }

        [Fact]
        public void PopupMapTypeChoiceReachesTheStreetMap()
        {
            OpenStreetMap();
            // The popup is opened with MapSettingsButton before each menu choice is made.
            Assert.Contains("MapSettingsMenuSatelliteMapButton", Run("tap MapSettingsButton"));
            Assert.Contains("map type 2", Run("menu MapSettingsMenuSatelliteMapButton", "map type 2"));
            Run("tap MapSettingsButton");
            Assert.Contains("map type 3", Run("menu MapSettingsMenuTerrainMapButton", "map type 3"));
        }

        [Fact]
        public void NoMapStaysWhenTheMapResumesAndRotates()
        {
            OpenStreetMap();
            Run("tap MapSettingsButton");
            Assert.Contains("map type 0", Run("menu MapSettingsMenuNoMapsButton", "map type 0"));
            // Going to the Points tab and back, and then rotating, must both leave the map at type
            // 0.
            Run("tab 1");
            Assert.Contains("map type 0", Run("tab 0", "map type 0"));
            Assert.Contains("map type 0", Run("rotate", "map type 0"));
        }
    }
}
