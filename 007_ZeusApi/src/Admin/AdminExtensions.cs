/*
 * Admin search helpers that post a free-text query to the organization dashboard endpoint, limited
 * to certain fields, and then load each hit as a full object through further client calls. Devices
 * and organizations are loaded one after another in the order the hits arrive. Members are loaded
 * concurrently by three workers, so their result order can vary. A null or empty response throws
 * ZeusApiNotFoundException and never returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.Collections;

namespace ZeusApi.Admin
{
    static class TaskExtensions
    {
        /// <summary>
        /// Splits source into dop partitions, and each runs on its own Task.Run that awaits body
        /// for one item at a time. This keeps at most dop bodies in flight. The returned task
        /// completes when every partition is drained and faults if any body throws.
        /// </summary>
        public static Task ForEachAsync<T>(this IEnumerable<T> source, int dop, Func<T, Task> body)
        {
            return Task.WhenAll(
                from partition in Partitioner.Create(source).GetPartitions(dop)
                select Task.Run(async () =>
                {
                    // Disposes the partition's enumerator once it has been drained or a body has
                    // thrown.
                    using (partition)
                        while (partition.MoveNext())
                            await body(partition.Current);
                }));
        }
    }
    public static class AdminExtensions
    {
        public async static Task<IEnumerable<Device>> FindDevicesAsync(this ZeusClient client, string serialNumber)
        {
            LANTALIA.GetDevicesResponse response = await client.LantaliaPostAsync<LANTALIA.GetDevicesResponse>("getorganizationdashboard",
                new Dictionary<string, string>
                {
                    { "devicedetails", "true" },
                    { "query", serialNumber },
                    { "fields", "serialnumber" }
                });

            if (response == null || response.Devices.Count() == 0)
            {
                throw new ZeusApiNotFoundException("Device not found.");
            }

            List<Device> devices = new List<Device>();

            foreach (var device in response.Devices)
            {
                // Each hit costs one awaited round trip, so five hits mean five sequential
                // GetDeviceAsync calls.
                devices.Add(await client.GetDeviceAsync(device.DeviceId));
            }

            return devices;
        }

        public async static Task<IEnumerable<Organization>> FindOrganizationsAsync(this ZeusClient client, string searchFor)
        {
            LANTALIA.GetOrganizationsResponse response = await client.LantaliaPostAsync<LANTALIA.GetOrganizationsResponse>("getorganizationdashboard",
                new Dictionary<string, string>
                {
                    { "organizationProfiles", "true" },
                    { "query", searchFor },
                    { "fields", "orgShortname" }
                });

            if (response == null || response.Organizations.Count() == 0)
            {
                throw new ZeusApiNotFoundException("Organization not found.");
            }

            List<Organization> orgs = new List<Organization>();

            foreach (var org in response.Organizations)
            {
                orgs.Add(await client.GetOrganizationAsync(org.OrgId));
            }

            return orgs;
        }

        public async static Task<IEnumerable<Member>> FindMembersAsync(this ZeusClient client, string searchFor)
        {
            LANTALIA.GetMembersResponse response = await client.LantaliaPostAsync<LANTALIA.GetMembersResponse>("getorganizationdashboard",
                new Dictionary<string, string>
                {
                    { "membershipDetails", "true" },
                    { "query", searchFor },
                    { "fields", "shortname,emailAddress,firstName,lastName" }
                });

            if (response == null || response.Members.Count() == 0)
            {
                throw new ZeusApiNotFoundException("Member not found.");
            }

            var members = new ConcurrentBag<Member>();

            // For example, ten hits are shared among three partitions, and each of those performs
            // its lookups in sequence.
            await response.Members.ForEachAsync(3, async (m) =>
            {
                var org = await client.FindOrganizationAsync(m.OrgShortName);
                // First throws InvalidOperationException when no member of the organization has
                // this short name, and that exception faults the whole ForEachAsync.
                var member = (await client.GetMembersAsync(org.OrgId)).First(om => om.ShortName == m.ShortName);
                members.Add(member);
            });

            // ConcurrentBag is used because workers add at the same time, and its enumeration
            // order is not the order of the hits.
            return members;
        }

    }
}
