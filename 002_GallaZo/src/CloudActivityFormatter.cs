using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GallaZo.Properties;
using Tormero.Core;
using Tormero.DataExchange;
using ZeusApi;

namespace GallaZo
{
    /// <summary>
    /// Turns a list of cloud activities into display rows. Dividers for time bands are interleaved
    /// with one event per run of consecutive actions by the same user.
    /// </summary>
    public class CloudActivityFormatter
    {
        /// <summary>
        /// Start is the later bound and Stop the earlier one. A time belongs when Stop &lt;= time
        /// &lt; Start.
        /// </summary>
        private class TimeCategory
        {
            public DateTime Start;
            public DateTime Stop;
            public string Title;

            public TimeCategory(string title, DateTime start, DateTime stop)
            {
                Start = start;
                Stop = stop;
                Title = title;
            }

            public bool InRange(DateTime time)
            {
                return time < Start && time >= Stop;
            }
        }


        /// <summary>
        /// Most summary lines shown per event; beyond this the summary is cut short with an
        /// ellipsis line.
        /// </summary>
        const int CloudMaxSummaryLines = 4;
        const bool _DebugCloudActivityNoGroup = false;
        TimeSpan TimeZoneOffset;

        public CloudActivityFormatter(TimeSpan timeZoneOffset)
        {
            TimeZoneOffset = timeZoneOffset;
        }
        /// <summary>
        /// Returns null for null input and an empty list for empty input. The time-band index only
        /// moves forward, so the items must be ordered newest first for the dividers to fall in
        /// place.
        /// </summary>
        public List<CloudActivityEvent> FormatCloudActivity(IEnumerable<CloudActivity> cloudActivities)
        {
            if (cloudActivities == null)
            {
                return null;
            }

            var allItems = cloudActivities.ToList();
            // Bands are measured in the caller's time zone, but the relative labels later take the
            // UTC now together with the offset.
            var dateTimeNow = DateTime.UtcNow;
            var timeNow = dateTimeNow.ToLocalTimeZone(TimeZoneOffset);
            var todayStart = timeNow.Date;
            var yesterdayStart = todayStart.AddDays(-1);
            var thisWeekStart = todayStart.GetFirstDayOfWeek();
            var lastWeekStart = thisWeekStart.AddDays(-7);

            // Bands run newest to oldest and touch end to end, so each band's Stop is the next
            // band's Start.
            var timeCategories = new List<TimeCategory>
            {
                new TimeCategory(Strings.Today, timeNow, todayStart),
                new TimeCategory(Strings.Yesterday, todayStart, yesterdayStart)
            };
            // Early in the week, the week may start on or after yesterday. The earlier-this-week
            // band would then be empty or overlap, so it is skipped.
            if (thisWeekStart < yesterdayStart)
                timeCategories.Add(new TimeCategory(Strings.EarlierThisWeek, yesterdayStart, thisWeekStart));
            timeCategories.Add(new TimeCategory(Strings.LastWeek, thisWeekStart, lastWeekStart));
            // DateTime.MinValue as the lower bound lets the last band catch everything older.
            timeCategories.Add(new TimeCategory(Strings.Older, lastWeekStart, DateTime.MinValue));
            var timeCategoryIndex = 0;
            var result = new List<CloudActivityEvent>();
            CloudActivityEvent activityEvent = null;
            string user = null;
            CloudActivityType activity = 0;
            DateTime activityStart = new DateTime();
            var linkedFolderList = new SortedDictionary<string, List<CloudActivity>>();
            DateTime activityGroupDate = todayStart;
            var foldersAccessed = new List<string>();

            for (int i = 0; i < allItems.Count; i++)
            {
                var item = allItems[i];
                // A divider is emitted only when an item falls below the current band's upper
                // bound. Empty bands are stepped over without dividers.
                if (timeCategoryIndex < timeCategories.Count && item.Time.ToLocalTimeZone( TimeZoneOffset) < timeCategories[timeCategoryIndex].Start)
                {
                    while (timeCategoryIndex < timeCategories.Count &&
                           !timeCategories[timeCategoryIndex].InRange(item.Time.ToLocalTimeZone(TimeZoneOffset)))
                    {
                        timeCategoryIndex++;
                    }

                    var evt = new CloudActivityEvent();
                    evt.Event.Type = DisplayItemType.Divider;
                    // The index is advanced past the matched band, so the next item is compared
                    // against the following band's Start.
                    evt.Event.Text = timeCategories[timeCategoryIndex++].Title;
                    result.Add(evt);
                }

                // A null activityEvent marks the start of a new group. The group takes its user,
                // action type and start day from its first item.
                if (activityEvent == null)
                {
                    user = item.Username;
                    activity = item.Activity;
                    activityStart = item.Time.ToLocalTimeZone(TimeZoneOffset);
                    linkedFolderList.Clear();
                    foldersAccessed.Clear();
                    activityEvent = new CloudActivityEvent();
                    activityGroupDate = activityStart.Date;
                }

                if (item.IsFolder)
                {
                    // Folder keys are normalised to end in exactly one slash, so the same folder
                    // with or without a trailing slash shares one entry.
                    string addedKey = Path.Combine(item.FilePath, item.FileName).TrimEnd('/') + "/";
                    foldersAccessed.Add(addedKey);
                    // SortedDictionary keeps the folders in key order in the output, whatever
                    // order the items arrived in.
                    if (!linkedFolderList.ContainsKey(addedKey))
                        linkedFolderList.Add(addedKey, new List<CloudActivity>());
                }
                else
                {
                    // Files are grouped under their containing path; a folder entry appears even
                    // if no file lies directly in it.
                    if (!linkedFolderList.ContainsKey(item.FilePath))
                        linkedFolderList.Add(item.FilePath, new List<CloudActivity>());
                    linkedFolderList[item.FilePath].Add(item);
                }

                // The group closes at the end of the list, or when the next item has a different
                // user or action type, or falls before the day the group started.
                var nextItem = i + 1 < allItems.Count ? allItems[i + 1] : null;
                if (nextItem == null ||
                    user != nextItem.Username ||
                    activity != nextItem.Activity ||
                    nextItem.Time.ToLocalTimeZone(TimeZoneOffset) < activityGroupDate)
                {
                    activityEvent.Event.Label = activityStart.FormatRelativeDate(dateTimeNow, TimeZoneOffset);
                    activityEvent.Event.Indent = 1;
                    switch (activity)
                    {
                        case CloudActivityType.Added:
                            activityEvent.Event.Type = DisplayItemType.CloudActivityFolderAdded;
                            break;
                        case CloudActivityType.Deleted:
                            activityEvent.Event.Type = DisplayItemType.CloudActivityFolderDeleted;
                            break;
                        case CloudActivityType.Undeleted:
                            activityEvent.Event.Type = DisplayItemType.CloudActivityFolderUndeleted;
                            break;
                        case CloudActivityType.Renamed:
                            activityEvent.Event.Type = DisplayItemType.CloudActivityFolderRenamed;
                            break;
                        case CloudActivityType.Copied:
                            activityEvent.Event.Type = DisplayItemType.CloudActivityFolderCopied;
                            break;
                        case CloudActivityType.Moved:
                            activityEvent.Event.Type = DisplayItemType.CloudActivityFolderMoved;
                            break;
                        default:
                            activityEvent.Event.Type = DisplayItemType.CloudActivityFolderChanged;
                            break;
                    }

                    // Folders the user acted on directly get the folder row type. Folders that
                    // appear only as the parent of a file get the linked-folder row type.
                    foreach (var folder in linkedFolderList.Keys)
                    {
                        var isFolder = foldersAccessed.Contains(folder);
                        var folderItem = new DisplayItem
                        {
                            Type = (isFolder ? DisplayItemType.CloudActivityFolder : DisplayItemType.CloudActivityLinkedFolder),
                            Text = Strings.Central + folder,
                            LinkedFile = folder
                        };
                        activityEvent.ActivityList.Add(folderItem);
                        foreach (var folderValue in linkedFolderList[folder])
                        {
                            var itemType = DisplayItemType.CloudActivityPoint;
                            var extension = Path.GetExtension(folderValue.FileName).ToUpperInvariant();
                            if (extension == ".SURVEY")//Don't need to compare case due to our uppercase validation
                            {
                                itemType = DisplayItemType.CloudActivitySurvey;
                            }
                            else
                            {
                                itemType = DisplayItemType.CloudActivityPoint;
                            }
                            var time = folderValue.Time.ToLocalTimeZone(TimeZoneOffset);

                            // Skips a file row whose name already appears in this event's list.
                            // Folder rows carry a prefixed path as text, so in practice this
                            // dedupes file names across folders.
                            var isDup = false;
                            foreach (var dupCheckValue in activityEvent.ActivityList)
                            {
                                if (dupCheckValue.Text == folderValue.FileName)
                                {
                                    isDup = true;
                                    break;
                                }
                            }

                            var currentDisplayItem = new DisplayItem()
                            {
                                Type = itemType,
                                Label = time.ToString(),
                                Text = folderValue.FileName,
                                Summary = folderValue.FileSize.FormatFileSize(),
                                LinkedFile = folderValue.FilePath + folderValue.FileName,
                                Indent = 1
                            };
                            if (!isDup)
                                activityEvent.ActivityList.Add(currentDisplayItem);
                        }
                    }

                    // These are the short names for the summary: the last path segment, with a
                    // slash added for folders. Linked-folder rows are not counted.
                    var formattedFileNameList = new List<string>();

                    foreach (var item1 in activityEvent.ActivityList)
                    {
                        switch (item1.Type)
                        {
                            case DisplayItemType.CloudActivityFolder:
                                var previousPath = item1.LinkedFile.TrimEnd(FileDetails.Slash);
                                formattedFileNameList.Add(Path.GetFileName(previousPath) + "/");
                                break;
                            case DisplayItemType.CloudActivityPoint:
                            case DisplayItemType.CloudActivitySurvey:
                                previousPath = item1.LinkedFile.TrimEnd(FileDetails.Slash);
                                formattedFileNameList.Add(Path.GetFileName(previousPath));
                                break;
                        }
                    }

                    // The plural message is used for more than one name and the singular one
                    // otherwise, including when no names are present. Action types not listed use
                    // the generic updated wording.
                    switch (activity)
                    {
                        default:
                            if (formattedFileNameList.Count > 1)
                                activityEvent.Event.Text = string.Format(Strings.UserUpdatedItemsFormat, new object[2]
                                {
                                    user,
                                    formattedFileNameList.Count
                                });
                            else
                                activityEvent.Event.Text = string.Format(Strings.UserUpdated1ItemFormat, new object[1]
                                {
                                    user
                                });
                            break;
                        case CloudActivityType.Added:
                            if (formattedFileNameList.Count > 1)
                                activityEvent.Event.Text = string.Format(Strings.UserAddedItemsFormat, new object[2]
                                {
                                    user,
                                    formattedFileNameList.Count
                                });
                            else
                                activityEvent.Event.Text = string.Format(Strings.UserAdded1ItemFormat, new object[1]
                                {
                                    user
                                });
                            break;
                        case CloudActivityType.Deleted:
                            if (formattedFileNameList.Count > 1)
                                activityEvent.Event.Text = string.Format(Strings.UserDeletedItemsFormat, new object[2]
                                {
                                    user,
                                    formattedFileNameList.Count
                                });
                            else
                                activityEvent.Event.Text = string.Format(Strings.UserDeleted1ItemFormat, new object[1]
                                {
                                    user
                                });
                            break;
                        case CloudActivityType.Undeleted:
                            if (formattedFileNameList.Count > 1)
                                activityEvent.Event.Text = string.Format(Strings.UserUndeletedItemsFormat, new object[2]
                                {
                                    user,
                                    formattedFileNameList.Count
                                });
                            else
                                activityEvent.Event.Text = string.Format(Strings.UserUndeleted1ItemFormat, new object[1]
                                {
                                    user
                                });
                            break;
                        case CloudActivityType.Renamed:
                            if (formattedFileNameList.Count > 1)
                                activityEvent.Event.Text = string.Format(Strings.UserRenamedItemsFormat, new object[2]
                                {
                                    user,
                                    formattedFileNameList.Count
                                });
                            else
                                activityEvent.Event.Text = string.Format(Strings.UserRenamed1ItemFormat, new object[1]
                                {
                                    user
                                });
                            break;
                        case CloudActivityType.Copied:
                            if (formattedFileNameList.Count > 1)
                                activityEvent.Event.Text = string.Format(Strings.UserCopiedItemsFormat, new object[2]
                                {
                                    user,
                                    formattedFileNameList.Count
                                });
                            else
                                activityEvent.Event.Text = string.Format(Strings.UserCopied1ItemFormat, new object[1]
                                {
                                    user
                                });
                            break;
                        case CloudActivityType.Moved:
                            if (formattedFileNameList.Count > 1)
                                activityEvent.Event.Text = string.Format(Strings.UserMovedItemsFormat, new object[2]
                                {
                                    user,
                                    formattedFileNameList.Count
                                });
                            else
                                activityEvent.Event.Text = string.Format(Strings.UserMoved1ItemFormat, new object[1]
                                {
                                    user
                                });
                            break;
                    }

                    // At most four lines are shown. With more than four names, only three are
                    // shown and an ellipsis takes the fourth line. Example: 6 names show 3 names
                    // plus "...".
                    int numberToDisplay = 0;
                    if (formattedFileNameList.Count <= CloudMaxSummaryLines)
                        numberToDisplay = formattedFileNameList.Count;
                    else
                        numberToDisplay = CloudMaxSummaryLines - 1;
                    for (int fileNameIndex = 0; fileNameIndex < numberToDisplay; ++fileNameIndex)
                    {
                        if (activityEvent.Event.Summary == null)
                            activityEvent.Event.Summary = formattedFileNameList[fileNameIndex];
                        else
                            activityEvent.Event.Summary += "\n" + formattedFileNameList[fileNameIndex];
                    }

                    if (formattedFileNameList.Count > numberToDisplay)
                    {
                        activityEvent.Event.Summary += "\n...";
                    }

                    result.Add(activityEvent);
                    // Clearing activityEvent makes the next item start a new group.
                    activityEvent = null;
                }
            }
            return result;
        }
    }
}
