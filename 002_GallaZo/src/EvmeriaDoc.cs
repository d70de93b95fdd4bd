using Tormero.Core;
using Tormero.Line;
using Tormero.Mapping;
using SurveyFileDll;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace GallaZo
{
	public class EvmeriaDoc
	{
		public delegate void SearchDelegate(List<KeyValuePair<Record, List<string>>> foundResults, bool finished);

		/// <summary>
		/// Picks the document type from the file extension, ignoring case. A name without an
		/// extension gives null; ".survey" gives a SurveyFileDoc; any other extension gives a
		/// generic document.
		/// </summary>
		public static EvmeriaDoc CreateDocument(FileDetails fileInfo)
		{
			string ext = System.IO.Path.GetExtension(fileInfo.Name);
			if (ext.Length == 0)
				return null;

			if (ext.ToUpperInvariant().CompareTo(".SURVEY") == 0)
				return new SurveyFileDoc() { Metadata = fileInfo };

			return new EvmeriaDoc() { Metadata = fileInfo };
		}

		protected EvmeriaDocType _Type;
		public EvmeriaDocType Type { get { return _Type; } }

		protected string SearchString;
		protected string SearchLabelFilter;


		public EvmeriaDoc()
		{
			DocumentId = Guid.NewGuid();
			Metadata = new FileDetails();
			Metadata.Visible = true;
			_PointsList = new SortedDictionary<string, IEvmeriaPoint>(new IPointNameComparer());
			LinesList = new List<Line>();
			SpatialList = new QuadTree<IDrawable>(new Extents() { Top = 300, Left = -300, Bottom = -300, Right = 300 });
			WorldExtents = new MappingExtents();
			LayersList = new List<IEvmeriaLayer>();
			RecordsList = new List<Record>();
			LinkedFileList = new List<FileDetails>();
			DocumentsStream = null;
			_Type = EvmeriaDocType.Generic;
			RecordsLoaded = false;
		}

		#region Properties

		public Guid DocumentId { get; private set; }

		public FileDetails Metadata { get; set; }

		public override string ToString()
		{
			if (Metadata != null)
				return Metadata.Name;
			return "";
		}

		protected Stream DocumentsStream { get; set; }

		public string Name { get { return Metadata.Name; } }
		public string LocalPathRoot { get { return Metadata.LocalPathRoot; } }
		public string Path { get { return Metadata.ParentFolder; } }
		public long Size { get { return Metadata.Size; } }
		public string ContentType { get { return Metadata.ContentType; } }
		public FileLocation Location { get { return Metadata.Location; } }
		public FileState State { get { return Metadata.State; } set { Metadata.State = value; } }
		public string AbsoluteDirPath { get { return Metadata.AbsoluteDirPath; } }
		public string AbsoluteFilePath { get { return Metadata.AbsoluteFilePath; } }
		public string DocumentKey { get { return Metadata.DocumentKey; } }
		public bool Visible { get { return Metadata.Visible; } }
		#endregion


		#region Points and Lines

		protected SortedDictionary<string, IEvmeriaPoint> _PointsList { get; set; }

		/// <summary>
		/// Returns a copy taken under the lock so callers can enumerate it while the document
		/// changes; the point objects themselves are shared.
		/// </summary>
		public SortedDictionary<string, IEvmeriaPoint> GetPointsList()
		{
			SortedDictionary<string, IEvmeriaPoint> pts = new SortedDictionary<string, IEvmeriaPoint>(new IPointNameComparer());

			lock (_PointsList)
			{
				foreach (KeyValuePair<string, IEvmeriaPoint> kv in _PointsList)
				{
					pts.Add(kv.Key, kv.Value);
				}
			}

			return pts;
		}

		public IEvmeriaPoint FindPointByName(string name)
		{
			IEvmeriaPoint pt = null;

			lock (_PointsList)
			{
				_PointsList.TryGetValue(name, out pt);
			}

			return pt;
		}


		protected List<Line> LinesList { get; set; }

		public IList<Tormero.Line.Line> GetLinesList()
		{
			List<Line> lst = new List<Line>();

			lock (LinesList)
			{
				lst.AddRange(LinesList);
			}

			return lst;
		}

		public QuadTree<IDrawable> SpatialList { get; protected set; }
		public MappingExtents WorldExtents { get; protected set; }

		public void ResetWorldExtents()
		{
			WorldExtents.Top = null;
			WorldExtents.Left = null;
			WorldExtents.Bottom = null;
			WorldExtents.Right = null;

			lock (_PointsList)
			{
				foreach (KeyValuePair<string, IEvmeriaPoint> kv in _PointsList)
				{
					if (kv.Value.Visible)
						WorldExtents.Union(kv.Value.Extents);
				}
			}

			// With no visible points the extents stay unset; a fixed 600 by 600 square centred on
			// the origin is used instead, matching the initial quad tree bounds.
			if (!WorldExtents.IsValid)
			{
				WorldExtents.Top = 300;
				WorldExtents.Left = -300;
				WorldExtents.Bottom = -300;
				WorldExtents.Right = 300;
			}

			var area = WorldExtents.Area();
			// A zero or tiny area, such as a single visible point, is grown by one unit each way
			// so the map has a nonzero size to draw.
			if (area < 1)
				WorldExtents.Inflate(1, 1);
		}

		#endregion


		#region Layers

		public List<IEvmeriaLayer> LayersList { get; protected set; }

		#endregion


		#region Record(s)

		public List<Record> RecordsList { get; protected set; }

		public virtual bool HasRecords
		{
			get { return false; }
		}

		public bool RecordsLoaded { get; protected set; }

		/// <summary>
		/// Loads records on first request when the list is empty, then returns a snapshot copy.
		/// Documents that report no records always yield an empty list.
		/// </summary>
		public async Task<List<Record>> GetRecordsListAsync()
		{
			var sw = Stopwatch.StartNew();
			List<Record> retList = new List<Record>();

			if (!HasRecords)
				return retList;

			if (RecordsList.Count == 0)
				await LoadDocumentRecordsAsync();

			lock (RecordsList)
			{
				retList.AddRange(RecordsList);
			}
			return retList;
		}

		public Record GetRecord(uint id)
		{
			lock (RecordsList)
			{
				return RecordsList.Find(x => x.RecordID == id);
			}
		}

		public virtual Record GetPointSourceRecord(DbId id)
		{
			return GetRecord(id.ID);
		}

		public List<KeyValuePair<Record, List<string>>> RecordSearchResults { get; protected set; }
		/// <summary>
		/// Reports matches through searchDelegate in batches; only the final call passes finished =
		/// true. An empty or null search string clears cached results and returns without calling
		/// the delegate. Cancellation returns early without a final delegate call.
		/// </summary>
		public async Task SearchRecordsAsync(string searchString, string labelFilter, SearchDelegate searchDelegate, CancellationToken cancelToken)
		{
			await Task.Delay(0).ConfigureAwait(false);

			var retList = new List<KeyValuePair<Record, List<string>>>();
			if (!HasRecords || !RecordsLoaded)
			{
				searchDelegate.Invoke(retList, true);
				return;
			}

			searchString = searchString?.ToLower();
			labelFilter = labelFilter?.ToLower();

			if (string.IsNullOrEmpty(searchString))
			{
				ClearSearchResults();
				return;
			}

			// A repeat of the same lowercased search and label filter replays the cached results
			// as a single finished batch instead of rescanning.
			if (RecordSearchResults != null && SearchString == searchString && SearchLabelFilter == labelFilter)
			{
				retList.AddRange(RecordSearchResults);
				searchDelegate.Invoke(retList, true);
				return;
			}

			SearchString = searchString;
			SearchLabelFilter = labelFilter;

			// Results are rebuilt from scratch, and a cancelled search leaves this list partly
			// filled under the new search key, so a later identical search replays the partial
			// set.
			var results = new List<KeyValuePair<Record, List<string>>>();
			RecordSearchResults = results;

			lock (RecordsList)
			{
				foreach (Record rec in RecordsList)
				{
					if (cancelToken.IsCancellationRequested)
						return;

					var fndList = new List<string>();

					// The record's own summary item is searched as well as its fields; each match
					// adds the "Label: Text" form to that record's list.
					string result = SearchRecordItem(rec.ToRecordItem(0u), searchString, labelFilter);
					if (result != null)
						fndList.Add(result);

					foreach (DisplayItem item in rec.Fields)
					{
						result = SearchRecordItem(item, searchString, labelFilter);
						if (result != null)
							fndList.Add(result);
					}

					if (fndList.Count > 0)
					{
						KeyValuePair<Record, List<string>> kVP = new KeyValuePair<Record, List<string>>(rec, fndList);

						results.Add(kVP);
						retList.Add(kVP);

						// Batches go out once they pass 100 entries, so each non-final batch holds
						// 101 matches; the list is replaced, not cleared, because the delegate
						// keeps the reference it was given.
						if (retList.Count > 100)
						{
							searchDelegate.Invoke(retList, false);
							retList = new List<KeyValuePair<Record, List<string>>>();
						}
					}
				}
			}

			searchDelegate.Invoke(retList, true);
		}

		protected string SearchRecordItem(DisplayItem item, string search, string filter)
		{
			string retResult = null;
			string txt = item.Text;
			if (item.Label != null)
				txt = item.Label + ": " + item.Text;

			// The match runs against the label and text together, so a search string can hit on
			// the label alone.
			if (txt.ToLower().Contains(search))
			{
				// The label filter must equal the whole label, ignoring case; a null filter
				// accepts any item, including items without a label.
				if (filter == null || filter == item.Label?.ToLower())
					retResult = txt;
			}
			return retResult;
		}

		public void ClearSearchResults()
		{
			if (RecordSearchResults != null)
				RecordSearchResults.Clear();
			RecordSearchResults = null;
			SearchString = null;
			SearchLabelFilter = null;

		}

		#endregion


		#region Linked File(s)

		protected List<FileDetails> LinkedFileList { get; set; }

		public List<FileDetails> GetLinkedFileList()
		{
			List<FileDetails> lst = new List<FileDetails>();

			lock (LinkedFileList)
			{
				lst.AddRange(LinkedFileList);
			}
			return lst;
		}

		#endregion


		#region Document Methods

		public virtual async Task<bool> OpenDocumentAsync(Stream stream)
		{
			await Task.Delay(0);
			// Online documents are not opened from a stream; the caller gets false and no stream
			// is kept.
			if (Metadata.Location == FileLocation.Online)
				return false;

			DocumentsStream = stream;
			return true;
		}

		/// <summary>
		/// Empties every collection under its own lock and disposes the stream; the document then
		/// reports hidden and closed but can still be reused.
		/// </summary>
		public virtual void CloseDocument()
		{
			lock (SpatialList)
			{
				SpatialList.Clear();
			}

			lock (_PointsList)
			{
				_PointsList.Clear();
			}

			lock (LinesList)
			{
				LinesList.Clear();
			}

			lock (RecordsList)
			{
				RecordsList.Clear();
			}

			lock (LinkedFileList)
			{
				LinkedFileList.Clear();
			}

			if (DocumentsStream != null)
			{
				lock (DocumentsStream)
				{
					DocumentsStream.Dispose();
					DocumentsStream = null;
				}
			}

			ClearSearchResults();

			Metadata.Visible = false;
			Metadata.State = FileState.Closed;
		}

		protected virtual async Task<bool> LoadDocumentAsync()
		{
			await Task.Delay(0);
			return false;
		}

		public virtual async Task<bool> LoadDocumentRecordsAsync()
		{
			await Task.Yield();
			return false;
		}

		#endregion
	}

}
