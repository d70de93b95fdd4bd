/*
 * Data contracts for member queries and updates. Member holds contact details, organization,
 * license and member type, permission flags and account times; from AuthorizeAnonymousAccess to
 * TimezoneOffset it repeats Device's fields with the same names and types. GetMembersResponse
 * lists members with collaboration license totals, MemberResponse returns one member under Data,
 * and SetMemberResponse returns only the MemberId. Each reply also carries Success, ErrorId and
 * Message through IApiResponse.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZeusApi.LANTALIA
{
    [DataContract]
    class Member
    {
        [DataMember]
        public string FirstName { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember]
        public string MemberId { get; set; }
        [DataMember]
        public string Address { get; set; }
        /// <summary>
        /// The wire name is "bbpin" rather than the property name, so renaming the property keeps
        /// the contract intact, while changing Name breaks it.
        /// </summary>
        [DataMember(Name = "bbpin")]
        public string BlackBerryPin { get; set; }
        [DataMember]
        public string Comments { get; set; }
        [DataMember]
        public MemberLicenseType LicenseType { get; set; }
        [DataMember]
        public string Country { get; set; }
        [DataMember]
        public string Division { get; set; }
        [DataMember]
        public string EmailAddress { get; set; }
        /// <summary>
        /// GmtOffset is an int and reads 0 when absent; TimezoneOffset further down is a separate
        /// int field, and both sit alongside the TimeZone text.
        /// </summary>
        [DataMember]
        public int GmtOffset { get; set; }
        [DataMember]
        public string HomeSite { get; set; }
        /// <summary>
        /// PhoneNumbers is a single string, not a list.
        /// </summary>
        [DataMember]
        public string PhoneNumbers { get; set; }
        [DataMember]
        public string Sms { get; set; }
        [DataMember]
        public bool OrgAdmin { get; set; }
        [DataMember]
        public string OrgId { get; set; }
        [DataMember]
        public string OrgShortName { get; set; }
        [DataMember]
        public string OrgTitle { get; set; }
        [DataMember]
        public bool LoginEnabled { get; set; }
        /// <summary>
        /// Serialized under the name "type", so the property can be called MemberType while the
        /// wire key stays short; the value is read into the MemberType enum.
        /// </summary>
        [DataMember(Name = "type")]
        public MemberType MemberType { get; set; }
        [DataMember]
        public string TimeZone { get; set; }
        /// <summary>
        /// The time fields here, and ExpirationTime, DisableTime and DeleteTime below, are strings
        /// and are not parsed; only LastLoginTime is a DateTime?.
        /// </summary>
        [DataMember]
        public string CreateTime { get; set; }
        [DataMember]
        public string CreateMember { get; set; }
        [DataMember]
        public string ModifyTime { get; set; }
        [DataMember]
        public string ModifyMember { get; set; }
        [DataMember]
        public string ShortName { get; set; }
        /// <summary>
        /// The permission booleans read false when absent, so a missing flag looks the same as a
        /// denied one.
        /// </summary>
        [DataMember]
        public bool AuthorizeAnonymousAccess { get; set; }
        [DataMember]
        public bool SiteCreator { get; set; }
        [DataMember]
        public bool PageCreator { get; set; }
        [DataMember]
        public bool FileSpaceCreator { get; set; }
        [DataMember]
        public bool ForumCreator { get; set; }
        [DataMember]
        public bool CalendarCreator { get; set; }
        [DataMember]
        public bool TagListCreator { get; set; }
        [DataMember]
        public bool ManageGroups { get; set; }
        [DataMember]
        public bool AddMembers { get; set; }
        [DataMember]
        public bool EditMembers { get; set; }
        [DataMember]
        public bool RemoveMembers { get; set; }
        [DataMember]
        public string ExpirationTime { get; set; }
        [DataMember]
        public string DisableTime { get; set; }
        [DataMember]
        public string DeleteTime { get; set; }
        [DataMember]
        public bool SpaceManagement { get; set; }
        [DataMember]
        public bool ThemeCreator { get; set; }
        [DataMember]
        public bool OrganizationCreator { get; set; }
        [DataMember]
        public bool CustomApplicationManager { get; set; }
        [DataMember]
        public bool QuickShare { get; set; }
        [DataMember]
        public bool ChangePasswordOnNextLogin { get; set; }
        [DataMember]
        public bool DeviceManager { get; set; }
        [DataMember]
        public bool MountpointManager { get; set; }
        [DataMember]
        public bool NtripServer { get; set; }
        [DataMember]
        public string StatusUpdateRetentionInterval { get; set; }
        [DataMember]
        public string LastLoginMethod { get; set; }
        [DataMember]
        public DateTime? LastLoginTime { get; set; }
        [DataMember]
        public int TimezoneOffset { get; set; }
    }

    [DataContract]
    class GetMembersResponse : IApiResponse
    {
        /// <summary>
        /// The two license counters read 0 when the reply omits them.
        /// </summary>
        [DataMember]
        public int CollaborationLicenseCount { get; set; }

        [DataMember]
        public int CollaborationLicenseUsed { get; set; }

        /// <summary>
        /// Members is null if the reply has no member list.
        /// </summary>
        [DataMember]
        public IEnumerable<Member> Members { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string ErrorId { get; set; }

        [DataMember]
        public string Message { get; set; }
    }

    /// <summary>
    /// getmember / deletemember: the member is nested under Data.
    /// </summary>
    [DataContract]
    class MemberResponse : IApiResponse
    {
        /// <summary>
        /// Data is null when the reply carries no member object.
        /// </summary>
        [DataMember]
        public Member Data { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string ErrorId { get; set; }

        [DataMember]
        public string Message { get; set; }
    }

    /// <summary>
    /// setmember: the id of the added or updated member.
    /// </summary>
    [DataContract]
    class SetMemberResponse : IApiResponse
    {
        /// <summary>
        /// Only the id comes back, not a Member record.
        /// </summary>
        [DataMember]
        public string MemberId { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string ErrorId { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
