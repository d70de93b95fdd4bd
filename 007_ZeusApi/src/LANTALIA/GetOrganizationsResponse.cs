/*
 * Response for organization searches. It holds the list of organizations matched by the query,
 * along with the success flag, error id and message required by IApiResponse.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace ZeusApi.LANTALIA
{
    [DataContract]
    internal class GetOrganizationsResponse : IApiResponse
    {
        [DataMember]
        public IEnumerable<Organization> Organizations { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string ErrorId { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
