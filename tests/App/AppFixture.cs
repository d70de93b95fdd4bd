using System;
using System.IO;
using AndroidHost;
using Evmeria.Tests.GallaZo;
using Evmeria.Tests.Zeus;
using SurveyFileDll.Records;
using Xunit;

namespace Evmeria.Tests.App
{
    /// <summary>
    /// The service stand-in on a loopback port (tests/Zeus) whose "sync" file space holds a survey file
    /// built with 006's Save (jobs/site.survey), photo.jpg and log/day1..60.txt; each test starts the app
    /// on a fresh device.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        public readonly ZeusServerFixture Server = new ZeusServerFixture();

        public AppFixture()
        {
            // The job of tests/GallaZo and a keyed-in point with geodetic coordinates for the street map.
            var job = SurveyDocFixture.Job();
            var reduction = job.Add(new PointReduction { North = 1150, East = 1950, Elevation = 50, Latitude = 49.25 * Math.PI / 180, Longitude = -123.1 * Math.PI / 180, Height = 30, LayerID = job.Layer("Geo", true).RecordId });
            var geo1 = job.Add(new PointMetadata { PointName = "GEO1", PointDescription = "gps mark", ReductionID = reduction.RecordId });
            reduction.HorizontalSourceID = job.Add(new KeyinPoint { SourceType = KeyinPoint.CoordinateType.Grid, Northing = 1150, Easting = 1950, Elevation = 50, MetadataID = geo1.RecordId }).RecordId;
            File.WriteAllBytes(Path.Combine(Server.Folder, "jobs", "site.survey"), job.Save());
            File.SetLastWriteTimeUtc(Path.Combine(Server.Folder, "jobs", "site.survey"), Server.Start.AddHours(1));
            // Sixty older files, one a day, so the feed has more than its first page of 50.
            Directory.CreateDirectory(Path.Combine(Server.Folder, "log"));
            for (int day = 1; day <= 60; day++)
            {
                string log = Path.Combine(Server.Folder, "log", "day" + day + ".txt");
                File.WriteAllText(log, "log " + day);
                File.SetLastWriteTimeUtc(log, Server.Start.AddDays(-day));
            }
            Directory.SetLastWriteTimeUtc(Path.Combine(Server.Folder, "log"), Server.Start.AddDays(-1));
        }

        public void Dispose() { Server.Dispose(); }
    }

    /// <summary>Starts the app through the host on a device with its own storage; stops it after the test.</summary>
    [Collection("AppCore")]
    public abstract class AppTest : IClassFixture<AppFixture>, IDisposable
    {
        protected readonly AppFixture Fixture;
        protected readonly string Data = Directory.CreateTempSubdirectory("device").FullName;
        protected Device Device;

        protected AppTest(AppFixture fixture) { Fixture = fixture; }

        /// <summary>Starts the app and waits for the login screen, or for the feed when it logs in.</summary>
        protected string Start(bool logIn = true)
        {
            Device = Device.Start(Fixture.Server.Url, Data);
            string screen = Device.Until("MainLoginFragment");
            if (!logIn)
                return screen;
            Run("type edit_organization demo");
            Run("type edit_user sam");
            Run("type edit_password survey123");
            return Run("tap login_button", "MainCloudActivityFragment");
        }

        /// <summary>Restarts the device: the app is closed and launched again on the same storage.</summary>
        protected void Restart()
        {
            Device.Stop();
            Device = Device.Start(Fixture.Server.Url, Data);
        }

        /// <summary>Does a command; with <paramref name="until"/>, waits for the screen to show that text.</summary>
        protected string Run(string command, string until = null, int timeoutMs = 15000) => Device.Run(command, until, timeoutMs);

        /// <summary>The position of the first list row on the screen showing <paramref name="text"/>.</summary>
        protected static int Row(string screen, string text)
        {
            var match = System.Text.RegularExpressions.Regex.Match(screen, @"\[(\d+)\] [^\n]*" + System.Text.RegularExpressions.Regex.Escape(text));
            Assert.True(match.Success, "no row shows " + text + " in\n" + screen);
            return int.Parse(match.Groups[1].Value);
        }

        public void Dispose()
        {
            Device?.Stop();
            Directory.Delete(Data, true);
        }
    }
}
