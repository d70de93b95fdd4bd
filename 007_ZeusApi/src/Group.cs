using LANTALIA = ZeusApi.LANTALIA;

namespace ZeusApi
{
    /// <summary>
    /// Public copy of a server group record.
    /// </summary>
    public class Group
    {
        public Group()
        {
        }

        internal Group(LANTALIA.Group lantaliaGroup)
        {
            GroupId = lantaliaGroup.GroupId;
            GroupName = lantaliaGroup.GroupName;
        }

        public string GroupId { get; set; }
        public string GroupName { get; set; }
    }
}
