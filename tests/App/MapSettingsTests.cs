using Xunit;

namespace Evmeria.Tests.App
{
    /// <summary>Job 26: the map settings popup switches the street/satellite map's type.</summary>
    public class MapSettingsTests : AppTest
    {
        public MapSettingsTests(AppFixture fixture) : base(fixture) { }

        [Fact]
        public void PopupMapTypeChoiceReachesTheStreetMap()
        {
            Start();
            string screen = Run("menu action_file_browser", "jobs/");
            screen = Run("row FilesListView " + Row(screen, "jobs/"), "site.survey");
            Run("row FilesListView " + Row(screen, "site.survey"), "SurveyFileMapFragment");
            Run("tap SurveyFileGoogleMapButton", "SurveyFileGoogleMapFragment");
            Assert.Contains("MapSettingsMenuSatelliteMapButton", Run("tap MapSettingsButton"));
            Assert.Contains("map type 2", Run("menu MapSettingsMenuSatelliteMapButton", "map type 2"));
            Run("tap MapSettingsButton");
            Assert.Contains("map type 3", Run("menu MapSettingsMenuTerrainMapButton", "map type 3"));
        }
    }
}
