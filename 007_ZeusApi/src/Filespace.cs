using LANTALIA = ZeusApi.LANTALIA;

namespace ZeusApi
{
    /// <summary>
    /// Public file space model; OrganizationId maps to the server's OrgId.
    /// </summary>
    public class Filespace
    {
        public Filespace()
        {
        }

        /// <summary>
        /// FilespaceResponse derives from LANTALIA.Filespace, so this also reads a single file
        /// space reply.
        /// </summary>
        internal Filespace(LANTALIA.Filespace lantaliaFilespace)
        {
            FilespaceId = lantaliaFilespace.FilespaceId;
            ShortName = lantaliaFilespace.ShortName;
            Title = lantaliaFilespace.Title;
            Description = lantaliaFilespace.Description;
            OrganizationId = lantaliaFilespace.OrgId;
        }

        public string FilespaceId { get; set; }
        public string ShortName { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string OrganizationId { get; set; }
    }
}
