/*
 * Result of an undelete call. It extends DirEntry with a conflicts map keyed by string and a
 * delete cookie, and it carries the IApiResponse status fields. Each of its own properties is
 * marked DataMember for data contract serialization.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZeusApi.LANTALIA
{
    [DataContract]
    internal class UndeleteResponse : DirEntry, IApiResponse
    {
        [DataMember]
        public Dictionary<string, string> Conflicts { get; set; }

        [DataMember]
        public string DeleteCookie { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string ErrorId { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
