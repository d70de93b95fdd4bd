/*
 * Data contracts for an activity-log reply. ActivityResponse wraps a sequence of ActivityEntry
 * records and adds the Success, ErrorId and Message status fields that the other response classes
 * also carry through IApiResponse. Only members marked DataMember are read or written, each under
 * its own property name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZeusApi.LANTALIA
{
    [DataContract]
    class ActivityEntry
    {
        [DataMember]
        public string EventId { get; set; }

        /// <summary>
        /// EventTime is not nullable, so a record without a time keeps default(DateTime) rather
        /// than null.
        /// </summary>
        [DataMember]
        public DateTime EventTime { get; set; }

        [DataMember]
        public string AccountId { get; set; }

        [DataMember]
        public string ShortName { get; set; }

        [DataMember]
        public string EntryId { get; set; }

        [DataMember]
        public string VersionId { get; set; }

        [DataMember]
        public string PathBefore { get; set; }

        [DataMember]
        public string PathAfter { get; set; }

        [DataMember]
        public ActivityPathType PathType { get; set; }

        [DataMember]
        public ActivityOperationType Operation { get; set; }

        [DataMember]
        public int Size { get; set; }

        [DataMember]
        public string Protocol { get; set; }
    }

	[DataContract]
    class ActivityResponse : IApiResponse
    {
        [DataMember]
        public IEnumerable<ActivityEntry> Data { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string ErrorId { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
