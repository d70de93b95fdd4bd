using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZeusApi.LANTALIA;

namespace ZeusApi
{
    public static class OrganizationExtensions
    {
        /// <summary>
        /// Creates an organization with fixed licensing and login settings, then re-reads it by the
        /// returned id.
        /// </summary>
        public static async Task<Organization> AddOrganizationAsync(this ZeusClient client, Organization organization)
        {
            var parameters = new Dictionary<string, string>() {
                { "title", organization.Title },
                { "shortname", organization.ShortName },
                { "description", organization.Description ?? "" },
                { "systemandserviceemail", organization.AdminEmail },
                { "orgtagid", "YOUR_ORG_TAG_ID" },
                { "orgAdminsCanLogin", "true" },
                { "usersCanLogin", "true" },
                { "guestsCanLogin", "false" },
                { "orgtype", "Customer" },
                { "licensetype", "Licensed" },
                { "guestlicensetype", "NOT_LICENSED" },
                { "collaborationlicensecount", "100" },
                { "visualizationlicensecount", "0" },
                { "devicecountlimit", "100" },
                { "maxsyncfolders", "0" },                                  // As of 20190310, this mean 0 = unlimited / not enforced 
                { "serveridnumber", "0" }
            };

            var response = await client.LantaliaPostAsync<SetOrganizationResponse>("setorganization", parameters);

            return await GetOrganizationAsync(client, response.OrgId);
        }

        public static async Task<Organization> GetOrganizationAsync(this ZeusClient client, string orgId)
        {
            // Get by ORG id
            var parameters = new Dictionary<string, string>
            {
                { "orgid", orgId }
            };

            var response = await client.LantaliaPostAsync<OrganizationResponse>("getorganization", parameters);
            return (new Organization(response.Data));
        }

        /// <summary>
        /// Two round trips: the first resolves the short name to an id, the second fetches the full
        /// record.
        /// </summary>
        public static async Task<Organization> FindOrganizationAsync(this ZeusClient client, string orgShortName)
        {
            // Find ORG by shortname
            var parameters = new Dictionary<string, string>
            {
                { "shortname", orgShortName }
            };

            var response = await client.LantaliaPostAsync<FindOrganizationResponse>("findspecificorganization", parameters);
            return await GetOrganizationAsync(client, response.OrgId);
        }
    }
}
