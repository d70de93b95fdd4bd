using System.Collections.Generic;

using Tormero.Core;

namespace GallaZo
{
    /// <summary>
    /// One event of the cloud activity feed: the header row and the folder and file rows
    /// under it. Both are made here, so a formatter can fill them at once.
    /// </summary>
    public class CloudActivityEvent
    {
        public DisplayItem Event { get; }
        public List<DisplayItem> ActivityList { get; }

        public CloudActivityEvent()
        {
            Event = new DisplayItem();
            ActivityList = new List<DisplayItem>();
        }
    }
}
