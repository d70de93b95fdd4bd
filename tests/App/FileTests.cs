/*
 * Exercises the file browser, which shows the cloud folder together with the device's copy kept
 * under the data folder. Local builds device paths under files/Central/demo, and OpenBrowser logs
 * in and opens the browser from the main menu. The tests walk folders and breadcrumbs, open files,
 * download and delete a selection, and fetch a folder again after the server gains a file.
 */
using System.IO;
using Xunit;

namespace Evmeria.Tests.App
{
    /// <summary>The file browser over local and cloud folders.</summary>
    public class FileTests : AppTest
    {
        public FileTests(AppFixture fixture) : base(fixture) { }

        /// <summary>
        /// With no arguments, Local() is the demo folder itself; Local("jobs", "site.survey") is a
        /// file inside it.
        /// </summary>
        string Local(params string[] path) => Path.Combine(Data, "files", "Central", "demo", Path.Combine(path));

        string OpenBrowser()
        {
            Start();
            return Run("menu action_file_browser", "FilesListView rows");
        }

        [Fact]
        public void BrowsesLocalAndCloudFoldersWithBreadcrumbs()
        {
            // mine.txt exists only on the device, so its row shows that local files are listed
            // beside the cloud ones.
            Directory.CreateDirectory(Local());
            File.WriteAllText(Local("mine.txt"), "only on the device");
            string screen = OpenBrowser();
            Assert.Contains("== FileBrowserActivity: \"Central\"", screen);
            Assert.Contains("<MatProgypsFolderDefault> | jobs/", screen);
            Assert.Contains("mine.txt", screen);
            Assert.Contains("photo.jpg", screen);
            screen = Run("row FilesListView " + Row(screen, "jobs/"), "site.survey");
            Assert.Contains("== FileBrowserActivity: \"jobs\"", screen);
            Assert.Contains("Button \"jobs\"", screen);
            screen = Run("tap Central", "photo.jpg");
            Assert.Contains("== FileBrowserActivity: \"Central\"", screen);
            Assert.DoesNotContain("Button \"jobs\"", screen);
        }

        [Fact]
        public void OpensASurveyFileInTheSurveyScreensAndAnotherFileInAnOutsideViewer()
        {
            string screen = OpenBrowser();
            screen = Run("row FilesListView " + Row(screen, "photo.jpg"), "intent for another app");
            Assert.Contains("intent for another app: android.intent.action.VIEW content://", screen);
            Assert.Contains("photo.jpg (image/jpeg)", screen);
            // Opening a cloud file must also leave a copy of it on the device.
            Assert.True(File.Exists(Local("photo.jpg")));
            screen = Run("row FilesListView " + Row(screen, "jobs/"), "site.survey");
            screen = Run("row FilesListView " + Row(screen, "site.survey"), "SurveyFileActivity");
            Assert.Contains("== SurveyFileActivity: \"site.survey\"", screen);
            Assert.Contains("tabs: [Map] | Points | Raw Data", screen);
        }

        [Fact]
        public void DownloadsTheSelectedFilesAndDeletesLocalOnes()
        {
            string screen = OpenBrowser();
            // The long press starts a selection, so the plain tap on jobs/ that follows checks the
            // folder instead of opening it, and the action mode then offers the download.
            Run("longrow FilesListView " + Row(screen, "photo.jpg"));
            screen = Run("row FilesListView " + Row(screen, "jobs/"));
            Assert.Contains("[checked] <MatProgypsFolderDefault> | jobs/", screen);
            Assert.Contains("action mode \"\": FilesMenuOptionDownloadSelected", screen);
            screen = Run("menu FilesMenuOptionDownloadSelected", "<MatProgypsDocInPTSmall> | photo.jpg");
            // Downloading a selected folder brings its contents down too.
            Assert.True(File.Exists(Local("jobs", "site.survey")));

            // Selecting the downloaded photo.jpg and deleting it must remove the device copy and
            // its <MatProgypsDocInPTSmall> row, after the dialog is confirmed.
            Run("longrow FilesListView " + Row(screen, "photo.jpg"));
            Assert.Contains("dialog \"Delete files\"", Run("menu FilesMenuOptionDeleteSelected"));
            screen = Run("dialog yes", "toast:");
            Assert.Contains("toast: The files were deleted.", screen);
            Assert.False(File.Exists(Local("photo.jpg")));
            Assert.DoesNotContain("<MatProgypsDocInPTSmall> | photo.jpg", screen);
        }

        [Fact]
        public void RediscoverFetchesTheFolderFromTheCloudAgain()
        {
            // later.txt is written only after the browser has listed the folder, so it can appear
            // only when the rediscover menu fetches the folder again.
            Assert.DoesNotContain("later.txt", OpenBrowser());
            File.WriteAllText(Path.Combine(Fixture.Server.Folder, "later.txt"), "added later");
            Assert.Contains("later.txt", Run("menu FilesMenuOptionPTFolderDiscover", "later.txt"));
        }
    }
}
