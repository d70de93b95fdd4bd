using System;
using System.Collections.Generic;
using SurveyFileDll.Records;

namespace SurveyFileDll
{
    public class SurveyDatabase
    {
        /// <summary>
        /// The mode decides which store AddRecord fills; each instance uses only one of them.
        /// </summary>
        public enum DatabaseMode
        {
            //Assumes all incoming records are appended to the list, but that
            //supports a bit of searching to find a specific record. 
            Diagnostic,     //Records are dumped to a list - easy to save but slow to use
            ReadOnly        //Records are placed into a SortedDictionary for easier access
        }

        #region Properties
        private DatabaseMode _databaseMode;
        public DatabaseMode Mode { get { return _databaseMode; } }
        private List<SurveyFileRecord> _diagnosticStore = new List<SurveyFileRecord>();
		private SortedDictionary<DbId, SurveyFileRecord> _readOnlyStore = new SortedDictionary<DbId, SurveyFileRecord>();

        #endregion //Properties

		public SurveyDatabase(DatabaseMode mode)
		{
			_databaseMode = mode;
		}

        /// <summary>
        /// Adds a record to the datastore. If the record has no ID, a unique ID is generated
        /// before insertion.
        /// </summary>
        /// <param name="record"></param>
        public void AddRecord(SurveyFileRecord record)
		{
		    // A record without an ID gets a fresh one first, since the ReadOnly store is keyed by
		    // ID.
		    if (DbId.NULL == record.RecordId.ID)
                record.RecordId.GetNewValue();
			
			switch (_databaseMode)
			{
			case DatabaseMode.Diagnostic:
				_diagnosticStore.Add(record);
				break;

			case DatabaseMode.ReadOnly:
				// A duplicate ID replaces the earlier record, so the last one read wins.
				if (_readOnlyStore.ContainsKey(record.RecordId))
				{
					// For types that keep history, the replaced record is hung on the new record's
					// History before removal.
					if (SaveHistory(record))
						_readOnlyStore.TryGetValue(record.RecordId, out record.History);
					_readOnlyStore.Remove(record.RecordId); 					
				}
			    _readOnlyStore.Add(record.RecordId, record);
				break;
			}
		}

	    /// <summary>
	    /// Types listed here keep no history when replaced; all other types do.
	    /// </summary>
	    bool SaveHistory(SurveyFileRecord record)
	    {
	        switch (record.Type)
	        {
	            case SurveyFileRecord.RecordType.Basemap:
	            case SurveyFileRecord.RecordType.Feature:
	            case SurveyFileRecord.RecordType.PointMetadata:
	            case SurveyFileRecord.RecordType.RepetitionRadial:
	            case SurveyFileRecord.RecordType.Residuals:
	                return false;
	        }

	        return true;
	    }

	    /// <summary>
	    /// The Diagnostic list, in the order the records were added; Save writes it.
	    /// </summary>
	    internal List<SurveyFileRecord> DiagnosticRecords { get { return _diagnosticStore; } }

	    /// <summary>
        /// A read-only collection of records in this database. Readers should not attempt
        /// to modify this collection.
        /// </summary>
		public SortedDictionary<DbId, SurveyFileRecord> Database
		{
			get
			{
			    switch (_databaseMode)
			    {
			        case DatabaseMode.Diagnostic:
			            // Only the ReadOnly store is exposed here; Save reads the Diagnostic list.
			            throw new Exception("Unsupported database mode.");
			        case DatabaseMode.ReadOnly:
			            return _readOnlyStore;
			        default:
			            throw new Exception("Unknown database mode.");
			    }
			}
		}
	}
}
