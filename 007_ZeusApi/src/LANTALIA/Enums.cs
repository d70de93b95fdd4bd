/*
 * Enumerations for the LANTALIA layer. The first three are internal and the rest are public.
 */
namespace ZeusApi.LANTALIA
{
    internal enum OrganizationType
    {
        Customer, Dealer, Partner, Internal
    }

    internal enum OrganizationLicenseType 
    {
        Licensed, Trial
    }

    internal enum MemberLicenseType
    {
        /// <summary>
        /// Only this enum pins explicit numbers, 0 to 2, so reordering its members keeps their
        /// values. The other enums take their values from declaration order.
        /// </summary>
        Not_Licensed = 0, Collaboration_License = 1, Visualization_License = 2
    }

    public enum ActivityOperationType
    {
        New, Update, Delete, Rename, Copy, CrossFilespaceMoveDestination, CrossFilespaceMoveSource
    }

    public enum ActivityPathType
    {
        File, Folder
    }

    public enum DeviceStatus
    {
        Pending, Registered, Denied
    }

    public enum MemberType
    {
        Default, User, Server, Device, Guest
    }
}
