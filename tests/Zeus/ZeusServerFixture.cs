/*
 * Starts the server in process once for each test class that uses it, feeding it a seed file of
 * one organization, member, group, file space and device plus a files folder with fixed
 * modification times. LoginAsync returns a client signed in as the seeded member by default, and
 * Dispose stops the server and deletes the temporary folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using ZeusApi;

namespace Evmeria.Tests.Zeus
{
    /// <summary>
    /// The service stand-in on a free loopback port, with a temp seed and a files folder holding
    /// jobs/site.survey and photo.jpg in the "sync" file space.
    /// </summary>
    public sealed class ZeusServerFixture : IDisposable
    {
        const string Seed = @"{
  ""Organizations"": [ { ""OrgId"": ""org-demo"", ""ShortName"": ""demo"", ""Title"": ""Demo Surveying"", ""SystemAndServiceEmail"": ""admin@demo.example"" } ],
  ""Members"": [ { ""MemberId"": ""mem-sam"", ""OrgId"": ""org-demo"", ""ShortName"": ""sam"", ""Password"": ""survey123"", ""FirstName"": ""Sam"", ""EmailAddress"": ""sam@demo.example"", ""OrgAdmin"": true } ],
  ""Groups"": [ { ""GroupId"": ""grp-all"", ""OrgId"": ""org-demo"", ""GroupName"": ""AllUsers"" } ],
  ""Filespaces"": [ { ""FilespaceId"": ""fs-sync"", ""OrgId"": ""org-demo"", ""ShortName"": ""sync"", ""Title"": ""Sync"" } ],
  ""Devices"": [ { ""DeviceId"": ""dev-1"", ""OrgId"": ""org-demo"", ""SerialNumber"": ""SN-1001"", ""ShortName"": ""dc1"", ""DeviceType"": ""DataCollector"" } ]
}";
        readonly string dir;
        readonly WebApplication app;
        public readonly string Url, Folder;
        /// <summary>
        /// Start lies four hours back, so the seeded times at plus one to plus three hours are all
        /// in the past, the newest an hour ago.
        /// </summary>
        public readonly DateTime Start = DateTime.UtcNow.AddHours(-4);

        public ZeusServerFixture()
        {
            dir = Directory.CreateTempSubdirectory("zeus").FullName;
            File.WriteAllText(Path.Combine(dir, "seed.json"), Seed);
            Folder = Path.Combine(dir, "files", "sync");
            Directory.CreateDirectory(Path.Combine(Folder, "jobs"));
            File.WriteAllText(Path.Combine(Folder, "jobs", "site.survey"), "survey data");
            File.WriteAllBytes(Path.Combine(Folder, "photo.jpg"), new byte[] { 0xFF, 0xD8, 1, 2 });
            File.SetLastWriteTimeUtc(Path.Combine(Folder, "jobs", "site.survey"), Start.AddHours(1));
            File.SetLastWriteTimeUtc(Path.Combine(Folder, "photo.jpg"), Start.AddHours(2));
            // The folder's time is set last because writing site.survey into it changes the
            // folder's own write time.
            Directory.SetLastWriteTimeUtc(Path.Combine(Folder, "jobs"), Start.AddHours(3));

            // Port 0 lets the system pick a free port, and the real address is read from Urls once
            // the app has started.
            app = ZeusServer.Program.Build(new[] { "--urls", "http://127.0.0.1:0", "--seed", Path.Combine(dir, "seed.json"), "--files", Path.Combine(dir, "files") });
            app.StartAsync().GetAwaiter().GetResult();
            Url = app.Urls.First();
        }

        public async Task<ZeusClient> LoginAsync(string user = "sam", string password = "survey123")
        {
            var client = new ZeusClient(Url);
            await client.LoginAsync(user, password, "demo", ClientType.Android);
            return client;
        }

        public void Dispose()
        {
            // The server is stopped before the folder is deleted so it no longer serves files from
            // it.
            app.StopAsync().GetAwaiter().GetResult();
            Directory.Delete(dir, true);
        }
    }
}
