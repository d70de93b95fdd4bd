/*
 * Data contracts for a group listing. GetGroupsResponse holds a sequence of Group records, each
 * naming a group, its type and its owning organization, alongside the status fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZeusApi.LANTALIA
{
    [DataContract]
    class Group
    {
        /// <summary>
        /// CreateTime and ModifyTime are non-nullable DateTime values, so a missing time reads as
        /// default(DateTime).
        /// </summary>
        [DataMember]
        public DateTime CreateTime { get; set; }
        [DataMember]
        public string GroupId { get; set; }
        [DataMember]
        public string GroupName { get; set; }
        [DataMember]
        public string GroupType { get; set; }
        [DataMember]
        public DateTime ModifyTime { get; set; }
        [DataMember]
        public string OrgDisplayName { get; set; }
        [DataMember]
        public string OrgId { get; set; }
        [DataMember]
        public string OrgName { get; set; }
    }

    [DataContract]
    class GetGroupsResponse : IApiResponse
    {
        [DataMember]
        public IEnumerable<Group> Groups { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string ErrorId { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
