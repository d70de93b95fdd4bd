/*
 * Checks folder listing, file info, download, thumbnails and folder change times against the files
 * the fixture seeds, each test logging in as the seeded member. Missing paths and files without a
 * thumbnail surface as ZeusApiNotFoundException.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using ZeusApi;

namespace Evmeria.Tests.Zeus
{
    public class FileTests : IClassFixture<ZeusServerFixture>
    {
        readonly ZeusServerFixture server;
        public FileTests(ZeusServerFixture server) { this.server = server; }

        [Fact]
        public async Task ListFolder()
        {
            var client = await server.LoginAsync();

            var root = (await client.GetFileListAsync("/")).Files.ToList();
            // Contains is used because FolderChangeTimeIsTheLastChangeBelowIt adds later.survey to
            // the same root in this class's shared fixture.
            Assert.Contains(root, f => f.Name == "jobs" && f.IsFolder && f.Path == "/");
            var survey = (await client.GetFileListAsync("/jobs/")).Files.Single();
            // Path is the containing folder with a trailing slash, and 11 is the byte length of
            // the seeded text.
            Assert.Equal(("site.survey", "/jobs/", 11L), (survey.Name, survey.Path, survey.Size));
            await Assert.ThrowsAsync<ZeusApiNotFoundException>(() => client.GetFileListAsync("/nothing/"));
        }

        [Fact]
        public async Task FileInfoAndAMissingFile()
        {
            var client = await server.LoginAsync();

            var info = await client.GetFileInfoAsync("/jobs/site.survey");
            Assert.Equal(("site.survey", "/jobs/", false), (info.Name, info.Path, info.IsFolder));
            Assert.Equal(server.Start.AddHours(1), info.Modified);
            await Assert.ThrowsAsync<ZeusApiNotFoundException>(() => client.GetFileInfoAsync("/jobs/gone.survey"));
        }

        [Fact]
        public async Task DownloadAndThumbnail()
        {
            var client = await server.LoginAsync();

            var file = new MemoryStream();
            await client.DownloadFileAsync("/jobs/site.survey", file);
            Assert.Equal("survey data", System.Text.Encoding.UTF8.GetString(file.ToArray()));
            var thumbnail = new MemoryStream();
            await client.GetThumbnailAsync("/photo.jpg", ThumbnailSize.Regular, thumbnail);
            Assert.Equal(File.ReadAllBytes(Path.Combine(server.Folder, "photo.jpg")), thumbnail.ToArray());

            await Assert.ThrowsAsync<ZeusApiNotFoundException>(() => client.DownloadFileAsync("/jobs/gone.survey", new MemoryStream()));
            // A file that is not an image has no thumbnail and is reported as not found.
            await Assert.ThrowsAsync<ZeusApiNotFoundException>(() => client.GetThumbnailAsync("/jobs/site.survey", ThumbnailSize.Large, new MemoryStream()));
        }

        [Fact]
        public async Task FolderChangeTimeIsTheLastChangeBelowIt()
        {
            var client = await server.LoginAsync();
            string later = Path.Combine(server.Folder, "later.survey");
            File.WriteAllText(later, "x");
            // An hour ahead makes this file newer than everything seeded, the newest of which is
            // the jobs folder at an hour ago.
            File.SetLastWriteTimeUtc(later, DateTime.UtcNow.AddHours(1));

            var changed = await client.GetFolderChangeTime("/");

            Assert.Equal(File.GetLastWriteTimeUtc(later), changed);
            Assert.Equal(DateTimeKind.Utc, changed.Kind);
        }
    }
}
