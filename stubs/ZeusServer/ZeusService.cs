// Stand-in for the LANTALIA cloud file service that 007_ZeusApi talks to: its organizations, members,
// groups, file spaces, devices, the files of each file space and their activity log. State comes from
// the seed file and lives in memory; the files of a file space are the folder <files>/<ShortName>.
// Activity events come from the disk: each scan compares the folder with the previous scan, and a new,
// changed or removed file or folder gives its event, timed by the disk (a removal by the nearest
// remaining folder). Changes on disk are credited to the member who made the file space (for seeded
// ones, the first member of its organization). Errors are {"Success":false,"ErrorId","Message"} with
// HTTP 500, the only status the client's streamed GET reads as an error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http;

namespace ZeusServer
{
    public class Seed
    {
        public List<Org> Organizations = new List<Org>();
        public List<Member> Members = new List<Member>();
        public List<Group> Groups = new List<Group>();
        public List<Space> Filespaces = new List<Space>();
        public List<Device> Devices = new List<Device>();
    }

    public class Org { public string OrgId, ShortName, Title, Description, SystemAndServiceEmail; }

    public class Member
    {
        public string MemberId, OrgId, ShortName, Password, FirstName, LastName, EmailAddress, Type = "User", LicenseType = "Collaboration_License";
        public bool OrgAdmin, LoginEnabled = true;
        public DateTime? LastLoginTime;
    }

    public class Group { public string GroupId, OrgId, GroupName, GroupType = "Standard"; public DateTime CreateTime = DateTime.UtcNow; }

    public class Space
    {
        public string FilespaceId, OrgId, ShortName, Title, Description, CreateMember;
        public DateTime CreateTime = DateTime.UtcNow;
        public List<string> Acl = new List<string>();
        public Dictionary<string, Entry> Snapshot = new Dictionary<string, Entry>();
        public List<Event> Events = new List<Event>();
    }

    public class Device { public string DeviceId, OrgId, SerialNumber, ShortName, Description, DeviceType, Status = "Registered"; }

    public class Entry { public bool IsFolder; public long Size; public DateTime Modified; }

    public class Event
    {
        public string EventId, AccountId, ShortName, PathBefore, PathAfter, PathType, Operation;
        public DateTime EventTime;
        public long Size;
        [JsonIgnore] public long Seq;
    }

    public class ApiError : Exception
    {
        public readonly string ErrorId;
        public ApiError(string errorId, string message) : base(message) { ErrorId = errorId; }
    }

    public class ZeusService
    {
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };
        static readonly string[] Images = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp" };

        readonly Seed data;
        readonly string files;
        readonly Dictionary<string, string> tickets = new Dictionary<string, string>();
        long lastSeq;

        public ZeusService(string seedPath, string filesPath)
        {
            data = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedPath), Json);
            files = Path.GetFullPath(filesPath);
        }

        public IResult Handle(string api, Dictionary<string, string> p, string ticket)
        {
            lock (data)
            {
                try
                {
                    object reply = Answer(api, p, ticket);
                    if (reply is IResult result)
                        return result;
                    var node = JsonSerializer.SerializeToNode(reply, Json);
                    node["Success"] = true;
                    return Results.Json(node, Json);
                }
                catch (Exception x)
                {
                    string errorId = x is ApiError e ? e.ErrorId : "UNKNOWN_SERVER_ERROR";
                    return Results.Json(new { Success = false, ErrorId = errorId, x.Message }, Json, statusCode: 500);
                }
            }
        }

        object Answer(string api, Dictionary<string, string> p, string ticket)
        {
            switch (api)
            {
                case "noop": return new { };
                case "login": return Login(p);
                case "getfilespace": return SpaceWire(Find(data.Filespaces, s => s.FilespaceId == Get(p, "filespaceid"), "File space"));
                case "logoff":
                    Me(Get(p, "ticket") ?? ticket);
                    tickets.Remove(Get(p, "ticket") ?? ticket);
                    return new { };
            }

            Member me = Me(ticket);
            switch (api)
            {
                case "getmember": return new { Data = MemberWire(Find(data.Members, m => m.MemberId == (Get(p, "memberid") ?? me.MemberId), "Member")) };
                case "setmember": return SetMember(p);
                case "deletemember":
                    var gone = Find(data.Members, m => m.MemberId == Get(p, "memberid"), "Member");
                    data.Members.Remove(gone);
                    foreach (var t in tickets.Where(t => t.Value == gone.MemberId).ToList())
                        tickets.Remove(t.Key);
                    return new { Data = MemberWire(gone) };
                case "getmembers":
                    var org = OrgOf(p);
                    return new { Members = data.Members.Where(m => m.OrgId == org.OrgId).Select(MemberWire).ToList() };
                case "getgroups":
                    org = OrgOf(p);
                    return new { Groups = data.Groups.Where(g => g.OrgId == org.OrgId).Select(g => new { g.GroupId, g.GroupName, g.GroupType, g.CreateTime, ModifyTime = g.CreateTime, g.OrgId, OrgName = org.ShortName, OrgDisplayName = org.Title }).ToList() };
                case "getfilespaces":
                    org = OrgOf(p);
                    return new { Filespaces = data.Filespaces.Where(s => s.OrgId == org.OrgId).Select(SpaceWire).ToList() };
                case "setfilespace": return SetFilespace(p, me);
                case "deletefilespace":
                    var space = SpaceOf(p);
                    data.Filespaces.Remove(space);
                    return SpaceWire(space);
                case "putresourceacl":
                    space = Find(data.Filespaces, s => s.FilespaceId == Get(p, "resourceid"), "File space");
                    string entry = Need(p, "aclentry"), type = Need(p, "aclentrytype");
                    if (type == "Group") Find(data.Groups, g => g.GroupId == entry, "Group");
                    else Find(data.Members, m => m.MemberId == entry, "Member");
                    if (!Flag(p, "AppendToExistingACL", false)) space.Acl.Clear();
                    space.Acl.Add(type + ":" + entry + ":" + Need(p, "aclentrylevel"));
                    return new { };
                case "setorganization": return SetOrganization(p);
                case "getorganization": return new { Data = OrgOf(p) };
                case "findspecificorganization": return new { Find(data.Organizations, o => Same(o.ShortName, Get(p, "shortname")), "Organization").OrgId };
                case "getorganizationdashboard": return Dashboard(p);
                case "getdevice": return new { Data = DeviceWire(Find(data.Devices, d => d.DeviceId == Get(p, "deviceid"), "Device")) };
                case "getfilespaceactivity": return Activity(p);
                case "getfolderlist":
                    space = SpaceOf(p);
                    string folder = Local(space, Get(p, "path"));
                    if (!Directory.Exists(folder)) throw new ApiError("WRONG_PATH", "No such folder.");
                    return new { Entries = Directory.EnumerateFileSystemEntries(folder).OrderBy(f => f, StringComparer.OrdinalIgnoreCase).Select(f => EntryWire(space, f)).ToList() };
                case "getfileinfo":
                    space = SpaceOf(p);
                    return EntryWire(space, Existing(Local(space, Get(p, "path")), true));
                case "getfile":
                    return Results.File(Existing(Local(SpaceOf(p), Get(p, "path")), false), "application/octet-stream");
                case "getthumbnail":
                    string image = Existing(Local(SpaceOf(p), Get(p, "path")), false);
                    if (!Images.Contains(Path.GetExtension(image).ToLowerInvariant()))
                        throw new ApiError("FILE_DOES_NOT_EXIST", "No thumbnail for this file.");
                    return Results.File(image, "application/octet-stream");
            }
            throw new ApiError("UNKNOWN_API", "No such call: " + api);
        }

        object Login(Dictionary<string, string> p)
        {
            var org = data.Organizations.FirstOrDefault(o => Same(o.ShortName, Get(p, "orgname")));
            var m = data.Members.FirstOrDefault(x => org != null && x.OrgId == org.OrgId && Same(x.ShortName, Get(p, "username")));
            if (m == null || m.Password != Get(p, "password"))
                throw new ApiError("INFORMATION_DOES_NOT_MATCH", "Organization, user name or password does not match.");
            if (!m.LoginEnabled)
                throw new ApiError("ACCOUNT_IS_DISABLED", "This account is disabled.");
            string ticket = Guid.NewGuid().ToString("N");
            tickets[ticket] = m.MemberId;
            var last = m.LastLoginTime;
            m.LastLoginTime = DateTime.UtcNow;
            return new { Ticket = ticket, AccountId = m.MemberId, CurrentTime = m.LastLoginTime, LastLoginTime = last, LastLoginMethod = "Password", HomeSite = org.ShortName };
        }

        object SetMember(Dictionary<string, string> p)
        {
            Member m;
            if (Get(p, "memberid") == null)
            {
                m = new Member { MemberId = NewId(), OrgId = OrgOf(p).OrgId, Password = Need(p, "password") };
                Need(p, "shortname");
            }
            else
                m = Find(data.Members, x => x.MemberId == Get(p, "memberid"), "Member");

            string shortName = Get(p, "shortname") ?? m.ShortName, email = Get(p, "emailaddress");
            if (data.Members.Any(x => x != m && x.OrgId == m.OrgId && Same(x.ShortName, shortName)))
                throw new ApiError("MEMBER_WITH_THIS_SHORTNAME_IN_THIS_ORGANIZATION_ALREADY_EXISTS", "Short name " + shortName + " is taken.");
            CheckEmail(email);

            m.ShortName = shortName;
            m.EmailAddress = email ?? m.EmailAddress;
            m.FirstName = Get(p, "firstname") ?? m.FirstName;
            m.LastName = Get(p, "lastname") ?? m.LastName;
            m.Password = Get(p, "password") ?? m.Password;
            m.Type = Get(p, "type") ?? m.Type;
            m.LicenseType = Get(p, "licensetype") ?? m.LicenseType;
            m.LoginEnabled = Flag(p, "loginEnabled", m.LoginEnabled);
            m.OrgAdmin = Flag(p, "orgAdmin", m.OrgAdmin);
            if (!data.Members.Contains(m))
                data.Members.Add(m);
            return new { m.MemberId };
        }

        object SetFilespace(Dictionary<string, string> p, Member me)
        {
            var org = OrgOf(p);
            string shortName = Need(p, "shortname");
            if (data.Filespaces.Any(s => s.OrgId == org.OrgId && Same(s.ShortName, shortName)))
                throw new ApiError("FILESPACE_WITH_THIS_SHORTNAME_ALREADY_EXISTS", "Short name " + shortName + " is taken.");
            var space = new Space { FilespaceId = NewId(), OrgId = org.OrgId, ShortName = shortName, Title = Need(p, "title"), Description = Get(p, "description") ?? "", CreateMember = me.MemberId };
            data.Filespaces.Add(space);
            return SpaceWire(space);
        }

        object SetOrganization(Dictionary<string, string> p)
        {
            string title = Need(p, "title"), shortName = Need(p, "shortname"), email = Get(p, "systemandserviceemail");
            if (data.Organizations.Any(o => Same(o.Title, title)))
                throw new ApiError("ORGANIZATION_WITH_THIS_TITLE_ALREADY_EXIST", "Title " + title + " is taken.");
            if (data.Organizations.Any(o => Same(o.ShortName, shortName)))
                throw new ApiError("ORGANIZATION_WITH_THIS_SHORTNAME_ALREADY_EXIST", "Short name " + shortName + " is taken.");
            CheckEmail(email);
            var org = new Org { OrgId = NewId(), Title = title, ShortName = shortName, Description = Get(p, "description") ?? "", SystemAndServiceEmail = email };
            data.Organizations.Add(org);
            // Every organization has the group of all its users.
            data.Groups.Add(new Group { GroupId = NewId(), OrgId = org.OrgId, GroupName = "AllUsers" });
            return new { org.OrgId };
        }

        /// <summary>
        /// The admin search over every organization: the query is matched, case-insensitively, as a
        /// part of any of the named fields.
        /// </summary>
        object Dashboard(Dictionary<string, string> p)
        {
            var fields = (Get(p, "fields") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            string query = Get(p, "query") ?? "";
            Func<string, string, bool> match = (field, value) => fields.Contains(field, StringComparer.OrdinalIgnoreCase) && (value ?? "").Contains(query, StringComparison.OrdinalIgnoreCase);

            if (Flag(p, "devicedetails", false))
                return new { Devices = data.Devices.Where(d => match("serialnumber", d.SerialNumber)).Select(DeviceWire).ToList() };
            if (Flag(p, "organizationProfiles", false))
                return new { Organizations = data.Organizations.Where(o => match("orgShortname", o.ShortName) || match("orgTitle", o.Title)).ToList() };
            if (Flag(p, "membershipDetails", false))
                return new { Members = data.Members.Where(m => match("shortname", m.ShortName) || match("emailAddress", m.EmailAddress) || match("firstName", m.FirstName) || match("lastName", m.LastName)).Select(MemberWire).ToList() };
            throw new ApiError("PARAM_MUST_NOT_BE_EMPTY", "Name what to search.");
        }

        /// <summary>
        /// Events in time order. "sinceeventid" lists from the event next to the cursor, the cursor
        /// itself left out; "sincecreatetime" lists from that time, inclusive. "desc" goes towards
        /// the past.
        /// </summary>
        object Activity(Dictionary<string, string> p)
        {
            var space = SpaceOf(p);
            Scan(space);
            var ordered = space.Events.OrderBy(e => e.EventTime).ThenBy(e => e.Seq).ToList();
            bool desc = Get(p, "orderdirection") == "desc";
            IEnumerable<Event> list;
            if (Get(p, "sinceeventid") != null)
            {
                int at = ordered.FindIndex(e => e.EventId == Get(p, "sinceeventid"));
                if (at < 0) throw new ApiError("EVENT_DOES_NOT_EXIST", "No such event.");
                list = desc ? ordered.Take(at).Reverse() : ordered.Skip(at + 1);
            }
            else
            {
                var since = DateTime.ParseExact(Need(p, "sincecreatetime"), "yyyy-MM-dd-HH:mm:ss.fff", CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
                list = desc ? ordered.Where(e => e.EventTime <= since).Reverse() : ordered.Where(e => e.EventTime >= since);
            }
            int limit = int.TryParse(Get(p, "limit"), out int n) ? n : 100;
            return new { Data = list.Take(limit).ToList() };
        }

        /// <summary>
        /// Compares the file space's folder with the previous scan and logs the differences.
        /// </summary>
        void Scan(Space space)
        {
            string root = Root(space);
            var now = Directory.EnumerateFileSystemEntries(root, "*", SearchOption.AllDirectories).ToDictionary(f => Cloud(space, f),
                f => new Entry { IsFolder = Directory.Exists(f), Size = File.Exists(f) ? new FileInfo(f).Length : 0, Modified = File.GetLastWriteTimeUtc(f) });
            var found = new List<Event>();
            foreach (var item in now)
            {
                if (!space.Snapshot.TryGetValue(item.Key, out Entry old))
                    found.Add(NewEvent(space, "New", null, item.Key, item.Value, item.Value.Modified));
                else if (!item.Value.IsFolder && (old.Size != item.Value.Size || old.Modified != item.Value.Modified))
                    found.Add(NewEvent(space, "Update", item.Key, item.Key, item.Value, item.Value.Modified));
            }
            foreach (var item in space.Snapshot.Where(o => !now.ContainsKey(o.Key)))
            {
                string folder = Path.GetDirectoryName(Local(space, item.Key));
                while (!Directory.Exists(folder))
                    folder = Path.GetDirectoryName(folder);
                found.Add(NewEvent(space, "Delete", item.Key, null, item.Value, Directory.GetLastWriteTimeUtc(folder)));
            }
            foreach (var e in found.OrderBy(e => e.EventTime))
            {
                e.Seq = ++lastSeq;
                e.EventId = e.Seq.ToString();
                space.Events.Add(e);
            }
            space.Snapshot = now;
        }

        Event NewEvent(Space space, string operation, string before, string after, Entry entry, DateTime time)
        {
            var owner = data.Members.FirstOrDefault(m => m.MemberId == space.CreateMember) ?? data.Members.FirstOrDefault(m => m.OrgId == space.OrgId);
            return new Event { Operation = operation, PathBefore = before, PathAfter = after, PathType = entry.IsFolder ? "Folder" : "File", Size = entry.Size, EventTime = time, ShortName = owner?.ShortName, AccountId = owner?.MemberId };
        }

        /// <summary>
        /// A folder's modify time is the last change anywhere below it.
        /// </summary>
        object EntryWire(Space space, string full)
        {
            bool folder = Directory.Exists(full);
            var modified = folder ? Directory.EnumerateFileSystemEntries(full, "*", SearchOption.AllDirectories).Select(File.GetLastWriteTimeUtc).Append(Directory.GetLastWriteTimeUtc(full)).Max()
                                  : File.GetLastWriteTimeUtc(full);
            return new { Path = Cloud(space, full), IsFolder = folder, Size = folder ? 0 : new FileInfo(full).Length, CreateTime = File.GetCreationTimeUtc(full), ModifyTime = modified };
        }

        object MemberWire(Member m)
        {
            var org = data.Organizations.FirstOrDefault(o => o.OrgId == m.OrgId);
            return new { m.MemberId, m.OrgId, OrgShortName = org?.ShortName, OrgTitle = org?.Title, m.ShortName, m.FirstName, m.LastName, m.EmailAddress, m.OrgAdmin, m.LoginEnabled, m.LastLoginTime, type = m.Type, m.LicenseType };
        }

        object SpaceWire(Space s)
        {
            var org = data.Organizations.FirstOrDefault(o => o.OrgId == s.OrgId);
            return new { s.FilespaceId, s.ShortName, s.Title, s.Description, s.OrgId, OrgShortName = org?.ShortName, OrgTitle = org?.Title, s.CreateTime, s.CreateMember, Access = string.Join(",", s.Acl) };
        }

        object DeviceWire(Device d)
        {
            var org = data.Organizations.FirstOrDefault(o => o.OrgId == d.OrgId);
            return new { d.DeviceId, d.SerialNumber, d.ShortName, d.Description, d.DeviceType, d.Status, d.OrgId, OrgShortName = org?.ShortName, OrgTitle = org?.Title };
        }

        Member Me(string ticket)
        {
            if (ticket == null || !tickets.TryGetValue(ticket, out string id))
                throw new ApiError("NOT_AUTHENTICATED", "Not logged in.");
            return data.Members.First(m => m.MemberId == id);
        }

        Org OrgOf(Dictionary<string, string> p) => Find(data.Organizations, o => o.OrgId == Get(p, "orgid"), "Organization");

        Space SpaceOf(Dictionary<string, string> p) => Find(data.Filespaces, s => s.FilespaceId == Get(p, "filespaceid"), "File space");

        string Root(Space space) => Directory.CreateDirectory(Path.Combine(files, space.ShortName)).FullName;

        string Cloud(Space space, string full)
        {
            string relative = Path.GetRelativePath(Root(space), full);
            return relative == "." ? "/" : "/" + relative.Replace('\\', '/');
        }

        /// <summary>
        /// Cloud paths start at "/" and may not step out of the file space.
        /// </summary>
        string Local(Space space, string path)
        {
            var parts = (path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (path == null || !path.StartsWith("/") || parts.Any(x => x == "." || x == ".."))
                throw new ApiError("MALFORMED_PATH", "Bad path: " + path);
            return Path.Combine(new[] { Root(space) }.Concat(parts).ToArray());
        }

        static string Existing(string full, bool folderToo)
        {
            if (File.Exists(full) || (folderToo && Directory.Exists(full)))
                return full;
            throw new ApiError("FILE_DOES_NOT_EXIST", "No such file.");
        }

        static T Find<T>(IEnumerable<T> items, Func<T, bool> match, string what) =>
            items.FirstOrDefault(match) ?? throw new ApiError("OBJECT_DOES_NOT_EXIST", what + " not found.");

        static void CheckEmail(string email)
        {
            if (!string.IsNullOrEmpty(email) && !email.Contains('@'))
                throw new ApiError("INVALID_MAIL_ADDRESS", "Bad mail address: " + email);
        }

        static string Get(Dictionary<string, string> p, string key) => p.TryGetValue(key, out string value) ? value : null;

        static string Need(Dictionary<string, string> p, string key) =>
            string.IsNullOrWhiteSpace(Get(p, key)) ? throw new ApiError("PARAM_MUST_NOT_BE_EMPTY", key + " must not be empty.") : Get(p, key);

        static bool Flag(Dictionary<string, string> p, string key, bool otherwise) => bool.TryParse(Get(p, key), out bool value) ? value : otherwise;

        static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        static string NewId() => Guid.NewGuid().ToString("N");
    }
}
