/*
 * Public enumerations for client kinds, thumbnail sizes, activity ordering and kinds, and device
 * kinds. All of them use the default numbering, which starts at zero in declaration order.
 */
namespace ZeusApi
{
    public enum ClientType
    {
        Sync, SyncMobile, SyncTablet, Web, iOS, Android
    }

    public enum ThumbnailSize
    {
        Regular, Large
    }

    public enum FilespaceActivityOrder
    {
        FromPastToPresent,
        FromPresentToPast
    }

    public enum CloudActivityType
    {
        General,
        Added,
        Modified,
        Deleted,
        Renamed,
        Undeleted,
        Copied,
        Moved
    }

    public enum DeviceType
    {
        DataCollector,
        GnssReceiver
    }
}
