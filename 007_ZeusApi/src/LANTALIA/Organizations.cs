/*
 * Data contracts for the server's organization calls, filled by DataContract serialization, which
 * sets only members marked DataMember. Each response implements IApiResponse and carries Success,
 * ErrorId and Message beside its own payload, so a caller can check the outcome the same way for
 * every call.
 */
using System.Runtime.Serialization;

namespace ZeusApi.LANTALIA
{
    /// <summary>
    /// No DataMember here gives a Name, so each member's contract name is its property name.
    /// </summary>
    [DataContract]
    internal class Organization
    {
        [DataMember]
        public string OrgId { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string ShortName { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string SystemAndServiceEmail { get; set; }
    }

    /// <summary>
    /// getorganization: the organization is nested under Data.
    /// </summary>
    [DataContract]
    internal class OrganizationResponse : IApiResponse
    {
        /// <summary>
        /// Data stays null when the reply holds no organization object.
        /// </summary>
        [DataMember]
        public Organization Data { get; set; }

        /// <summary>
        /// A reply that has no Success member leaves this at false.
        /// </summary>
        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string ErrorId { get; set; }

        [DataMember]
        public string Message { get; set; }
    }

    /// <summary>
    /// setorganization: the id of the created organization.
    /// </summary>
    [DataContract]
    internal class SetOrganizationResponse : IApiResponse
    {
        /// <summary>
        /// Unlike OrganizationResponse, the new id sits at the top level and not inside a nested
        /// object.
        /// </summary>
        [DataMember]
        public string OrgId { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string ErrorId { get; set; }

        [DataMember]
        public string Message { get; set; }
    }

    /// <summary>
    /// findspecificorganization: the id of the organization with the given short name.
    /// </summary>
    [DataContract]
    internal class FindOrganizationResponse : IApiResponse
    {
        /// <summary>
        /// When the reply has no OrgId, the property keeps its default of null.
        /// </summary>
        [DataMember]
        public string OrgId { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string ErrorId { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
