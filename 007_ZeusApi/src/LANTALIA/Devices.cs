/*
 * Data contracts for device queries. A Device record holds identity and asset details, its
 * organization, two DeviceIcon references, and the same permission flags and account timestamps as
 * Member. GetDevicesResponse returns a sequence of devices with license totals, while
 * DeviceResponse returns one device. Both add the Success, ErrorId and Message status fields
 * through IApiResponse. The classes have no access modifier, so they are internal to the assembly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZeusApi.LANTALIA
{
    /// <summary>
    /// Locates an icon file by filespace id and short name plus a path, and adds an organization
    /// short name and a title; each Device holds one icon for SmallIcon and one for LargeIcon.
    /// </summary>
    [DataContract]
    class DeviceIcon
    {
        [DataMember]
        public string FilespaceId { get; set; }
        [DataMember]
        public string FilespaceShortName { get; set; }
        [DataMember]
        public string Path { get; set; }
        [DataMember]
        public string OrgShortName { get; set; }
        [DataMember]
        public string Title { get; set; }
    }

    [DataContract]
    class Device
    {
        [DataMember]
        public string AssetNumber { get; set; }
        [DataMember]
        public string Commands { get; set; }
        [DataMember]
        public string DeviceId { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string Owner { get; set; }
        [DataMember]
        public string SerialNumber { get; set; }
        [DataMember]
        public DeviceStatus Status { get; set; }
        [DataMember]
        public string DeviceType { get; set; }
        [DataMember]
        public string DeviceTypeId { get; set; }
        [DataMember]
        public DeviceIcon SmallIcon { get; set; }
        [DataMember]
        public DeviceIcon LargeIcon { get; set; }
        [DataMember]
        public bool OrgAdmin { get; set; }
        [DataMember]
        public string OrgId { get; set; }
        [DataMember]
        public string OrgShortName { get; set; }
        [DataMember]
        public string OrgName { get; set; }
        [DataMember]
        public string OrgTitle { get; set; }
        [DataMember]
        public bool LoginEnabled { get; set; }
        [DataMember]
        public string TimeZone { get; set; }
        /// <summary>
        /// CreateTime, ModifyTime, ExpirationTime, DisableTime and DeleteTime are plain strings, so
        /// they arrive as unparsed text, while LastLoginTime below is a nullable DateTime.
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
        /// The boolean flags from here to NtripServer default to false when absent, so a missing
        /// flag cannot be told apart from a denied one.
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
        /// <summary>
        /// TimezoneOffset is an int that reads 0 when absent, and 0 is also a valid offset;
        /// TimeZone above holds the zone as text.
        /// </summary>
        [DataMember]
        public int TimezoneOffset { get; set; }
    }

    [DataContract]
    class GetDevicesResponse : IApiResponse
    {
        /// <summary>
        /// DeviceLicenseCount and DeviceLicenseUsed sit beside the device list, and both read 0 if
        /// the reply omits them.
        /// </summary>
        [DataMember]
        public int DeviceLicenseCount { get; set; }

        [DataMember]
        public int DeviceLicenseUsed { get; set; }

        /// <summary>
        /// Devices stays null when the reply has no device list, so check it before enumerating.
        /// </summary>
        [DataMember]
        public IEnumerable<Device> Devices { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string ErrorId { get; set; }

        [DataMember]
        public string Message { get; set; }
    }

    /// <summary>
    /// getdevice: the device is nested under Data.
    /// </summary>
    [DataContract]
    class DeviceResponse : IApiResponse
    {
        /// <summary>
        /// Data is null if the reply has no device object, so read Success before Data.
        /// </summary>
        [DataMember]
        public Device Data { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string ErrorId { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
