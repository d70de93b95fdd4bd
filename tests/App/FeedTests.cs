/*
 * Drives the cloud activity feed through the shared AppTest helpers: each test logs in with Start,
 * sends text commands with Run, and checks the screen text that comes back. The tests cover the
 * feed's contents and its timed refresh, loading another page from the last row, and an event's
 * details screen. They also check that the details' links open the file browser, the survey
 * screens or an outside viewer, and that the details menu browses the event's files.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Evmeria.Tests.App
{
    /// <summary>The cloud activity feed, its refresh and paging, details, links and browsing.</summary>
    public class FeedTests : AppTest
    {
        public FeedTests(AppFixture fixture) : base(fixture) { }

        /// <summary>
        /// Reads the count printed after "#&lt;list&gt; rows" in the screen text. A screen without
        /// that line leaves the group unmatched, so int.Parse throws and the test fails at that
        /// point.
        /// </summary>
        static int Rows(string screen, string list) => int.Parse(Regex.Match(screen, "#" + list + @" rows (\d+)").Groups[1].Value);

        [Fact]
        public void FeedShowsTheCloudsEventsAndRefreshesOnItsTimer()
        {
            string screen = Start();
            Assert.Matches(@"sam added \d+ items", screen);
            Assert.Contains("photo.jpg", screen);
            // The file is added straight into the server's folder, so it can reach the feed only
            // through the feed's own refresh.
            File.WriteAllText(Path.Combine(Fixture.Server.Folder, "fresh.txt"), "new");
            Assert.Contains("fresh.txt", Run("wait 100", "fresh.txt", 25000)); // the timer ticks every 15 s
        }

        [Fact]
        public void FeedLoadsTheNextPageAtItsLastRow()
        {
            string screen = Start();
            int rows = Rows(screen, "mobile_activity_list");
            // Rows are zero-based, so rows - 1 opens the last one; with 20 rows that is row 19.
            // Back on the feed, the list must then hold more rows than before.
            Run("row mobile_activity_list " + (rows - 1));
            Assert.True(Rows(Run("back"), "mobile_activity_list") > rows);
        }

        [Fact]
        public void EventDetailsListTheFilesWithTheEventsOverlay()
        {
            string screen = Start();
            screen = Run("row mobile_activity_list " + Row(screen, "photo.jpg"));
            Assert.Matches(@"== CloudActivityDetailsActivity: ""sam added \d+ items""", screen);
            Assert.Contains("<NewCloudActivity> | ", screen);
            Assert.Contains("site.survey", screen);
        }

        [Fact]
        public void LinkedFolderOpensTheFileBrowserThere()
        {
            string screen = Run("row mobile_activity_list " + Row(Start(), "photo.jpg"));
            screen = Run("row CloudActivityLinearLayout " + Row(screen, "Central/jobs/"), "FileBrowserActivity");
            Assert.Contains("== FileBrowserActivity: \"jobs\"", screen);
            Assert.Contains("site.survey", screen);
        }

        [Fact]
        public void LinkedFilesOpenTheSurveyScreensOrAnOutsideViewer()
        {
            string details = Run("row mobile_activity_list " + Row(Start(), "photo.jpg"));
            string screen = Run("row CloudActivityLinearLayout " + Row(details, "photo.jpg"), "intent for another app");
            Assert.Contains("intent for another app: android.intent.action.VIEW content://", screen);
            Assert.Contains("photo.jpg (image/jpeg)", screen);
            screen = Run("row CloudActivityLinearLayout " + Row(details, "site.survey"), "SurveyFileActivity");
            Assert.Contains("== SurveyFileActivity: \"site.survey\"", screen);
        }

        [Fact]
        public void DetailsMenuBrowsesTheFiles()
        {
            Run("row mobile_activity_list " + Row(Start(), "photo.jpg"));
            string screen = Run("menu mnuOpenFolderBrowseFiles", "FilesListView rows");
            Assert.Contains("== FileBrowserActivity", screen);
            Assert.Contains("Button \"Central\"", screen);
        }
    }
}
