using LANTALIA = ZeusApi.LANTALIA;

namespace ZeusApi
{
    /// <summary>
    /// Public organization model; AdminEmail maps to the server's system and service email.
    /// </summary>
    public class Organization
    {
        public Organization()
        {
        }

        internal Organization(LANTALIA.Organization lantaliaOrg)
        {
            Title = lantaliaOrg.Title;
            ShortName = lantaliaOrg.ShortName;
            Description = lantaliaOrg.Description;
            OrgId = lantaliaOrg.OrgId;
            AdminEmail = lantaliaOrg.SystemAndServiceEmail;
        }

        public string Title { get; set; }
        public string ShortName { get; set; }
        public string Description { get; set; }
        public string OrgId { get; set; }
        public string AdminEmail{ get; set; }
    }
}
