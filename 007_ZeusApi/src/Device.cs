/*
 * Converts the server's device record into the public Device model. The internal constructor
 * copies each string field across one to one, renaming OrgId and OrgShortName, and turns the
 * device type name into an enum value.
 */
using System;
using LANTALIA = ZeusApi.LANTALIA;

namespace ZeusApi
{
    /// <summary>
    /// Public device model. Type stays null when the server's device type names no DeviceType
    /// member.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Leaves every property at its default, for callers who build a Device themselves.
        /// </summary>
        public Device()
        {
        }

        internal Device(LANTALIA.Device lantaliaDevice)
        {
            DeviceId = lantaliaDevice.DeviceId;
            SerialNumber = lantaliaDevice.SerialNumber;
            ShortName = lantaliaDevice.ShortName;
            Description = lantaliaDevice.Description;
            OrganizationId = lantaliaDevice.OrgId;
            OrganizationShortName = lantaliaDevice.OrgShortName;
            // The parse ignores case, and a null name fails the parse in the same way as an
            // unknown one.
            if (Enum.TryParse(lantaliaDevice.DeviceType, true, out DeviceType type))
                Type = type;
        }

        public string DeviceId { get; set; }
        public string SerialNumber { get; set; }
        public string ShortName { get; set; }
        public string Description { get; set; }
        public string OrganizationId { get; set; }
        public string OrganizationShortName { get; set; }
        public DeviceType? Type { get; set; }
    }
}
