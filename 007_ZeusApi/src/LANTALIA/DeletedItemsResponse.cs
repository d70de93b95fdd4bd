/*
 * Data contracts for a deleted-items reply. DeletedResponse splits the reply into two sequences,
 * Files and Folders, that share the DeletedEntry shape, and adds the Success, ErrorId and Message
 * status fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZeusApi.LANTALIA
{
    [DataContract]
    class DeletedEntry
    {
        [DataMember]
        public string EntryId { get; set; }

        [DataMember]
        public string EntryName { get; set; }

        /// <summary>
        /// ModifyTime is nullable, unlike Size, so a missing time reads as null while a missing
        /// size reads as 0.
        /// </summary>
        [DataMember]
        public DateTime? ModifyTime { get; set; }
        
        [DataMember]
        public string ModifyMember { get; set; }
        
        [DataMember]
        public string ModifyMemberDisplayName { get; set; }
        
        [DataMember]
        public long Size { get; set; }
        
        [DataMember]
        public string MimeType { get; set; }
    }
    
    [DataContract]
    class DeletedResponse : IApiResponse
    {
        [DataMember]
        public IEnumerable<DeletedEntry> Files { get; set; }
        
        [DataMember]
        public IEnumerable<DeletedEntry> Folders { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string ErrorId { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
