using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZeusApi.LANTALIA;

namespace ZeusApi
{
    public static class GroupExtensions
    {
        /// <summary>
        /// Lists every group of the organization; the result is lazily projected.
        /// </summary>
        public static async Task<IEnumerable<Group>> GetGroupsAsync(this ZeusClient client, string organizationId)
        {
            var parameters = new Dictionary<string, string>() {
                { "orgid", organizationId }
            };

            GetGroupsResponse response = await client.LantaliaPostAsync<GetGroupsResponse>("getGroups", parameters);
            return response.Groups.Select(g => new Group(g));
        }
    }
}
