using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZeusApi.LANTALIA;

namespace ZeusApi
{
    /// <summary>
    /// Extension methods over ZeusClient that list, fetch, create and delete file spaces and read a
    /// file space's change log.
    /// </summary>
    public static class FilespaceExtensions
    {
        public static async Task<IEnumerable<Filespace>> GetFilespacesAsync(this ZeusClient client, string OrganizationId)
        {
            var parameters = new Dictionary<string, string>() {
                { "orgid", OrganizationId }
            };

            // Goes through LantaliaPostAsync, so this call requires a login ticket and throws
            // ZeusApiUnauthorizedException without one.
            GetFilespacesResponse response = await client.LantaliaPostAsync<GetFilespacesResponse>("getfilespaces", parameters);
            // The projection is lazy, so each enumeration of the result builds new Filespace
            // objects.
            return response.Filespaces.Select(f => new Filespace(f));
        }

        /// <summary>
        /// "getfilespace" is on the exempt list in LantaliaPostAsync, so this call is attempted even
        /// without a login ticket.
        /// </summary>
        public static async Task<Filespace> GetFilespaceAsync(this ZeusClient client, string filespaceId)
        {
            var parameters = new Dictionary<string, string>() {
                { "filespaceid", filespaceId }
            };

            FilespaceResponse response = await client.LantaliaPostAsync<FilespaceResponse>("getfilespace", parameters);
            return new Filespace(response);
        }

        public static async Task<Filespace> AddFilespaceAsync(this ZeusClient client, Filespace filespace)
        {
            // Only client and filespace are null-checked here; OrganizationId is sent as given.
            if (client == null || filespace == null)
            {
                throw new ArgumentNullException();
            }

            // ShortName and Title must hold visible text, but an empty Description is allowed;
            // only a null Description is rejected.
            if (string.IsNullOrWhiteSpace(filespace.ShortName) || string.IsNullOrWhiteSpace(filespace.Title) || filespace.Description == null)
            {
                throw new ArgumentException();
            }

            var parameters = new Dictionary<string, string>() {
                { "orgid", filespace.OrganizationId },
                { "shortname", filespace.ShortName },
                { "title", filespace.Title },
                { "description", filespace.Description }
            };

            FilespaceResponse response = await client.LantaliaPostAsync<FilespaceResponse>("setfilespace", parameters);

            // Re-reads the new file space by the id the server returned, so the result reflects
            // server-side values rather than the caller's object.
            filespace = await GetFilespaceAsync(client, response.FilespaceId);

            // Set global Permissions for AllUsers, or all users will only have View rights on filespace
            var Group = (await client.GetGroupsAsync(filespace.OrganizationId)).FirstOrDefault(g => g.GroupName == "AllUsers");
            // Group is the result of FirstOrDefault, so if no group is named "AllUsers" this
            // dereference throws NullReferenceException after the file space has already been
            // created.
            parameters = new Dictionary<string, string>() {
                { "resourceid", filespace.FilespaceId },
                { "aclentry", Group.GroupId },
                { "aclentrytype", "Group" },
                { "aclentrylevel", "Editor" },
                { "AppendToExistingACL", "true" }
            };

            // Grants Editor to the group and appends to the existing ACL instead of replacing it.
            await client.LantaliaPostAsync<ApiResponse>("putresourceacl", parameters);
            return filespace;
        }

        /// <summary>
        /// The response body is parsed as FilespaceResponse but not used; any failure still
        /// surfaces as an exception from LantaliaPostAsync.
        /// </summary>
        public static async Task DeleteFilespaceAsync(this ZeusClient client, string filespaceId)
        {
            var parameters = new Dictionary<string, string>() 
            {
                { "filespaceid", filespaceId },
            };

            await client.LantaliaPostAsync<FilespaceResponse>("deletefilespace", parameters);
        }


        /// <summary>
        /// GetFilespaceActivityAsync
        /// </summary>
        /// <returns>A list of activity logged by this filespace. This list can then be used to track the additions, modifications, deletions, and other changes </returns>
        public static async Task<IEnumerable<CloudActivity>> GetFilespaceActivityAsync(this ZeusClient client, FilespaceActivityOrder order, DateTime? fromDate, string fromEventId = null, int limit = 100)
        {
            // Reads the change log of the client's current file space, set at login or by
            // SetAuthentication, not of an arbitrary id.
            if (string.IsNullOrWhiteSpace(client.FilespaceId))
            {
                throw new ZeusApiUnauthorizedException();
            }


            // FromPresentToPast maps to "desc"; every other order value maps to "asc".
            var parameters = new Dictionary<string, string>()
            {
                { "filespaceid", client.FilespaceId },
                { "limit", limit.ToString() },
                { "orderdirection", order == FilespaceActivityOrder.FromPresentToPast ? "desc" : "asc" }
            };

            // An event id takes precedence over a date; at least one of the two is required,
            // otherwise ArgumentNullException is thrown.
            if (!string.IsNullOrWhiteSpace(fromEventId))
            {
                parameters.Add("sinceeventid", fromEventId);
            }
            else if (fromDate != null)
            {
                // Converted to the UTC text format the server accepts; see FormatLantaliaTime.
                parameters.Add("sincecreatetime", client.FormatLantaliaTime(fromDate.Value));
            }
            else
            {
                throw new ArgumentNullException(nameof(fromDate));
            }



            ActivityResponse response = await client.LantaliaPostAsync<ActivityResponse>("getfilespaceactivity", parameters);

            List<CloudActivity> activities = new List<CloudActivity>();

            // Each raw entry becomes one CloudActivity, in the order the server returned them.
            foreach (var activityEntry in response.Data)
            {
                // Stays empty for operations that fall to the default case, so FileName and
                // FilePath are derived from "".
                string filename = "";

                CloudActivity tmp = new CloudActivity()
                {
                    Username = activityEntry.ShortName,
                    Time = client.ConvertFromLantaliaTime(activityEntry.EventTime),
                    IsFolder = (activityEntry.PathType == ActivityPathType.Folder),
                    FileSize = activityEntry.Size,
                    EventId = activityEntry.EventId
                };

                switch (activityEntry.Operation)
                {
                    case ActivityOperationType.New:
                        tmp.Activity = CloudActivityType.Added;
                        filename = activityEntry.PathAfter;
                        break;
                    case ActivityOperationType.Update:
                        // An update with no previous path is treated as a restore from deletion
                        // rather than an edit.
                        if (string.IsNullOrWhiteSpace(activityEntry.PathBefore))
                        {
                            tmp.Activity = CloudActivityType.Undeleted;
                        }
                        else
                        {
                            tmp.Activity = CloudActivityType.Modified;
                        }
                        filename = activityEntry.PathAfter;
                        break;
                    case ActivityOperationType.Delete:
                        tmp.Activity = CloudActivityType.Deleted;
                        // Deletes carry only the old path, so the name and folder come from
                        // PathBefore.
                        filename = activityEntry.PathBefore;
                        break;
                    case ActivityOperationType.Rename:
                        // Same parent folder, compared case-insensitively, means a rename; a
                        // different folder means a move. For example, /a/x to /a/y is Renamed and
                        // /a/x to /b/x is Moved.
                        if (client.GetPathname(activityEntry.PathBefore).Equals(client.GetPathname(activityEntry.PathAfter), StringComparison.OrdinalIgnoreCase))
                        {
                            tmp.Activity = CloudActivityType.Renamed;
                        }
                        else
                        {
                            tmp.Activity = CloudActivityType.Moved;
                        }
                        filename = activityEntry.PathAfter;
                        break;
                    case ActivityOperationType.Copy:
                        tmp.Activity = CloudActivityType.Copied;
                        filename = activityEntry.PathAfter;
                        break;
                    // Moves between file spaces are reported as an add on the destination side and
                    // a delete on the source side.
                    case ActivityOperationType.CrossFilespaceMoveDestination:
                        tmp.Activity = CloudActivityType.Added;
                        filename = activityEntry.PathAfter;
                        break;
                    case ActivityOperationType.CrossFilespaceMoveSource:
                        tmp.Activity = CloudActivityType.Deleted;
                        filename = activityEntry.PathBefore;
                        break;
                    default:
                        // Everything else, which will give a better chance of the 
                        // devices working despite saying it is a modification
                        tmp.Activity = CloudActivityType.Modified;
                        break;
                }

                // GetFilename and GetPathname split the chosen path. For example, "/docs/a.txt"
                // gives the name "a.txt" and the folder "/docs/".
                tmp.FileName = client.GetFilename(filename);
                tmp.FilePath = client.GetPathname(filename);

                activities.Add(tmp);
            }

            return activities;
        }
    }
}
