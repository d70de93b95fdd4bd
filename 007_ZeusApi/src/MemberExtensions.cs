using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LANTALIA = ZeusApi.LANTALIA;

namespace ZeusApi
{
    /// <summary>
    /// Extension methods for adding, updating, reading, deleting and listing members.
    /// </summary>
    public static class MemberExtensions
    {
        public static async Task<Member> AddMemberAsync(this ZeusClient client, Member Member)
        {
            // One flag drives every admin-style right below, so a member is given either all of
            // them or none.
            var booleanString = Member.Administrator.ToString();
            var parameters = new Dictionary<string, string>() {
                { "orgid", Member.OrganizationId },
                { "firstname", Member.FirstName },
                { "lastname", Member.LastName },
                { "shortname", Member.ShortName },
                { "password", Member.Password },
                { "emailAddress", Member.Email },
                { "type", "User" },
                { "licensetype", LANTALIA.MemberLicenseType.Collaboration_License.ToString() },
                { "country", "US" },
                { "timeZone", "US/Pacific" },
                { "deviceManager", "true" },
                { "quickShare", "true" },
                { "loginEnabled", Member.Enabled.ToString() },
                { "orgAdmin", booleanString },
                { "authorizeAnonymousAccess", booleanString },
                { "manageGroups", booleanString },
                { "addMembers", booleanString },
                { "editMembers", booleanString },
                { "removeMembers", booleanString },
                { "spacemanagement", booleanString }
            };

            var response = await client.LantaliaPostAsync<LANTALIA.SetMemberResponse>("setmember", parameters);
            // Re-reads the stored member so the caller gets the server's view of it.
            return await GetMemberAsync(client, response.MemberId);
        }

        public static async Task<Member> UpdateMemberAsync(this ZeusClient client, Member Member)
        {
            var booleanString = Member.Administrator.ToString();
            var parameters = new Dictionary<string, string>() {
                { "memberid", Member.MemberId },
                { "licensetype", LANTALIA.MemberLicenseType.Collaboration_License.ToString() },
                { "deviceManager", "true" },
                { "quickShare", "true" },
                { "loginEnabled", Member.Enabled.ToString() },
                { "orgAdmin", booleanString },
                { "authorizeAnonymousAccess", booleanString },
                { "manageGroups", booleanString },
                { "addMembers", booleanString },
                { "editMembers", booleanString },
                { "removeMembers", booleanString },
                { "spacemanagement", booleanString }
            };

            // Optional fields are sent only when non-null, so a null field is left unchanged on
            // the server.
            parameters.AddParameter("firstname", Member.FirstName);
            parameters.AddParameter("lastname", Member.LastName);
            parameters.AddParameter("shortname", Member.ShortName);
            parameters.AddParameter("password", Member.Password);
            parameters.AddParameter("emailaddress", Member.Email);

            var response = await client.LantaliaPostAsync<LANTALIA.SetMemberResponse>("setmember", parameters);
            return await GetMemberAsync(client, response.MemberId);
        }

        public static async Task<Member> GetMemberAsync(this ZeusClient client, string memberId)
        {
            // With no memberid the request is sent without that field; LoginAsync uses this to
            // fetch the logged-in member.
            var parameters = new Dictionary<string, string>();
            if (memberId != null)
            {
                parameters.Add("memberid", memberId);
            }

            LANTALIA.MemberResponse response = await client.LantaliaPostAsync<LANTALIA.MemberResponse>("getmember", parameters);
            return (new Member(response.Data));
        }

        public static async Task DeleteMemberAsync(this ZeusClient client, string memberId)
        {
            var parameters = new Dictionary<string, string>() {
                { "memberid", memberId }
            };

            await client.LantaliaPostAsync<LANTALIA.MemberResponse>("deletemember", parameters);
        }

        /// <summary>
        /// Lists all members of the organization through a lazy projection.
        /// </summary>
        public static async Task<IEnumerable<Member>> GetMembersAsync(this ZeusClient client, string organizationId)
        {
            var parameters = new Dictionary<string, string>() {
                { "orgid", organizationId }
            };

            LANTALIA.GetMembersResponse response = await client.LantaliaPostAsync<LANTALIA.GetMembersResponse>("getmembers", parameters);
            return response.Members.Select(m => new Member(m));
        }
    }

}
