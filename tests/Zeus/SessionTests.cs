/*
 * Covers sign-in: password login that picks the sync file space, ticket-based re-login, logout,
 * and the liveness probe.
 */
using System.Threading.Tasks;
using Xunit;
using ZeusApi;

namespace Evmeria.Tests.Zeus
{
    public class SessionTests : IClassFixture<ZeusServerFixture>
    {
        readonly ZeusServerFixture server;
        public SessionTests(ZeusServerFixture server) { this.server = server; }

        [Fact]
        public async Task LoginPicksTheSyncFilespaceAndRefusesAWrongPassword()
        {
            // A wrong password fails with ZeusApiParameterException, not the
            // ZeusApiUnauthorizedException an ended ticket gets below.
            await Assert.ThrowsAsync<ZeusApiParameterException>(() => server.LoginAsync("sam", "wrong"));

            var client = new ZeusClient(server.Url);
            var member = await client.LoginAsync("sam", "survey123", "demo", ClientType.Android);

            Assert.Equal("org-demo", member.OrganizationId);
            Assert.Equal("fs-sync", client.FilespaceId);
        }

        [Fact]
        public async Task ReLoginWithATicketAndLogoutEndsIt()
        {
            var first = await server.LoginAsync();
            var second = new ZeusClient(server.Url);
            // With a null file space ID the re-login picks the sync file space, as password login
            // does.
            var member = await second.ReLoginAsync(first.AuthorizationTicket, null, ClientType.Android);
            Assert.Equal("sam", member.ShortName);
            Assert.Equal("fs-sync", second.FilespaceId);

            string ticket = first.AuthorizationTicket;
            await first.LogoutAsync();
            Assert.Null(first.AuthorizationTicket);
            // After logout the old ticket is refused even when the file space is named.
            await Assert.ThrowsAsync<ZeusApiUnauthorizedException>(() => new ZeusClient(server.Url).ReLoginAsync(ticket, "fs-sync", ClientType.Android));
        }

        [Fact]
        public void IsServiceAlive()
        {
            Assert.True(new ZeusClient(server.Url).IsServiceAlive());
            // Nothing is expected to answer on loopback port 1, so the probe returns false instead
            // of throwing.
            Assert.False(new ZeusClient("http://127.0.0.1:1").IsServiceAlive());
        }
    }
}
