/*
 * Exercises the admin calls against the seeded organization: members and file spaces go through
 * add, read, list and delete, organizations through add, get and find, and the search calls match
 * partial text. Reused short names or titles and searches that find nothing surface as typed
 * exceptions rather than return values.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using ZeusApi;
using ZeusApi.Admin;

namespace Evmeria.Tests.Zeus
{
    public class AdminTests : IClassFixture<ZeusServerFixture>
    {
        readonly ZeusServerFixture server;
        public AdminTests(ZeusServerFixture server) { this.server = server; }

        [Fact]
        public async Task MembersAddUpdateGetListDelete()
        {
            var client = await server.LoginAsync();
            var ann = new Member { OrganizationId = "org-demo", FirstName = "Ann", LastName = "Lee", ShortName = "ann", Password = "pw1", Email = "ann@demo.example", Enabled = true };

            var added = await client.AddMemberAsync(ann);
            // Adding the same member again fails on its short name.
            await Assert.ThrowsAsync<ZeusApiShortNameException>(() => client.AddMemberAsync(ann));
            added.FirstName = "Anne";
            Assert.Equal("Anne", (await client.UpdateMemberAsync(added)).FirstName);
            Assert.Equal("ann@demo.example", (await client.GetMemberAsync(added.MemberId)).Email);
            // The new member can log in with its own password and lands in the organization's sync
            // file space, like the seeded member.
            Assert.Equal("fs-sync", (await server.LoginAsync("ann", "pw1")).FilespaceId);
            Assert.Contains(await client.GetMembersAsync("org-demo"), m => m.ShortName == "ann");

            await client.DeleteMemberAsync(added.MemberId);
            Assert.DoesNotContain(await client.GetMembersAsync("org-demo"), m => m.ShortName == "ann");
        }

        [Fact]
        public async Task GroupsAndFilespaces()
        {
            var client = await server.LoginAsync();
            Assert.Equal("AllUsers", (await client.GetGroupsAsync("org-demo")).Single().GroupName);

            var office = await client.AddFilespaceAsync(new Filespace { OrganizationId = "org-demo", ShortName = "office", Title = "Office", Description = "" });
            Assert.Equal(("office", "org-demo"), (office.ShortName, office.OrganizationId));
            Assert.Equal("Office", (await client.GetFilespaceAsync(office.FilespaceId)).Title);
            // The listing puts the seeded file space before the one just added.
            Assert.Equal(new[] { "sync", "office" }, (await client.GetFilespacesAsync("org-demo")).Select(f => f.ShortName));

            await client.DeleteFilespaceAsync(office.FilespaceId);
            Assert.Equal(new[] { "sync" }, (await client.GetFilespacesAsync("org-demo")).Select(f => f.ShortName));
        }

        [Fact]
        public async Task OrganizationsAddGetFind()
        {
            var client = await server.LoginAsync();

            var north = await client.AddOrganizationAsync(new Organization { Title = "North Crew", ShortName = "north", AdminEmail = "boss@north.example" });
            Assert.Equal("boss@north.example", (await client.GetOrganizationAsync(north.OrgId)).AdminEmail);
            Assert.Equal(north.OrgId, (await client.FindOrganizationAsync("north")).OrgId);
            // A title already in use is refused even with a new short name, and the next line
            // refuses a reused short name under a new title.
            await Assert.ThrowsAsync<ZeusApiTitleException>(() => client.AddOrganizationAsync(new Organization { Title = "North Crew", ShortName = "north2" }));
            await Assert.ThrowsAsync<ZeusApiShortNameException>(() => client.AddOrganizationAsync(new Organization { Title = "South Crew", ShortName = "north" }));
        }

        [Fact]
        public async Task AdminFindsDevicesOrganizationsAndMembers()
        {
            var client = await server.LoginAsync();

            // The search text is lower case and only the start of the serial number, so device
            // search matches part of it without regard to case.
            var device = (await client.FindDevicesAsync("sn-10")).Single();
            Assert.Equal(("SN-1001", DeviceType.DataCollector), (device.SerialNumber, device.Type.Value));
            Assert.Equal("demo", (await client.FindOrganizationsAsync("dem")).Single().ShortName);
            Assert.Equal("sam", (await client.FindMembersAsync("sam@demo")).Single().ShortName);
            // A search with no match throws ZeusApiNotFoundException rather than returning an
            // empty result.
            await Assert.ThrowsAsync<ZeusApiNotFoundException>(() => client.FindDevicesAsync("nothing"));
        }
    }
}
