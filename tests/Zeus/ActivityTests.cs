/*
 * Checks the file space activity feed against the seeded files: paging newest first by time and
 * then by event ID, reading oldest first from a given time, and seeing deletions and edits made
 * directly in the served folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using ZeusApi;

namespace Evmeria.Tests.Zeus
{
    public class ActivityTests : IClassFixture<ZeusServerFixture>
    {
        readonly ZeusServerFixture server;
        public ActivityTests(ZeusServerFixture server) { this.server = server; }

        [Fact]
        public async Task ActivityPagesAndFollowsChangesOnDisk()
        {
            var client = await server.LoginAsync();

            // The seeded files, newest first: jobs/ (+3 h), photo.jpg (+2 h), jobs/site.survey (+1 h).
            var first = (await client.GetFilespaceActivityAsync(FilespaceActivityOrder.FromPresentToPast, DateTime.UtcNow, null, 2)).ToList();
            Assert.Equal(new[] { "jobs", "photo.jpg" }, first.Select(a => a.FileName));
            Assert.True(first[0].IsFolder);
            // The next page starts after the last event seen, so time is null and the event ID of
            // photo.jpg carries on to site.survey.
            var next = (await client.GetFilespaceActivityAsync(FilespaceActivityOrder.FromPresentToPast, null, first[1].EventId, 2)).Single();
            Assert.Equal(("site.survey", "/jobs/", 11L, "sam", CloudActivityType.Added), (next.FileName, next.FilePath, next.FileSize, next.Username, next.Activity));
            // Going forward from Start plus 1.5 hours, site.survey at plus 1 is skipped and
            // photo.jpg at plus 2 comes before jobs at plus 3.
            var fromTime = await client.GetFilespaceActivityAsync(FilespaceActivityOrder.FromPastToPresent, server.Start.AddHours(1.5), null, 10);
            Assert.Equal(new[] { "photo.jpg", "jobs" }, fromTime.Select(a => a.FileName));

            File.Delete(Path.Combine(server.Folder, "photo.jpg"));
            File.WriteAllText(Path.Combine(server.Folder, "jobs", "site.survey"), "survey data, revised");
            var latest = (await client.GetFilespaceActivityAsync(FilespaceActivityOrder.FromPresentToPast, DateTime.UtcNow, null, 10)).Take(2).ToList();

            Assert.Contains(latest, a => a.FileName == "photo.jpg" && a.Activity == CloudActivityType.Deleted);
            // 20 is the byte length of the new text, against 11 for the seeded text.
            Assert.Contains(latest, a => a.FileName == "site.survey" && a.Activity == CloudActivityType.Modified && a.FileSize == 20);
        }
    }
}
