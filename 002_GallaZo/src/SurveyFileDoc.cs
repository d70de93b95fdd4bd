using Tormero.Core;
using Tormero.DataExchange;
using Tormero.Line;
using Tormero.Mapping;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SurveyFileDll;
using SurveyFileDll.Records;


namespace GallaZo
{

    /// <summary>
    /// Handles all Survey File (.dc) specific parsing and document creation tasks.
    /// </summary>
    public partial class SurveyFileDoc : EvmeriaDoc
    {

        #region Fields

        private Projection CurrentProjection = null;
        private Units CurrentUnits = null;

        private Dictionary<DbId, DbId> ProjectionsToGnssCalibrationResiduals = new Dictionary<DbId, DbId>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the <see cref="SurveyFileDoc"/> class.
        /// </summary>
        public SurveyFileDoc()
        {
            _Type = EvmeriaDocType.Survey;
            NoteDictionary = new Dictionary<DbId, List<DisplayItem>>();
            FeatureDictionary = new Dictionary<DbId, List<Record>>();
            CodeDictionary = new Dictionary<DbId, string>();
            RepetitionDictionary = new Dictionary<DbId, DbId>();
            PointSourceDictionary = new Dictionary<DbId, Record>();
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Gets a value indicating whether the document holds records.
        /// </summary>
        /// <value>
        /// Always <c>true</c>.
        /// </value>
        public override bool HasRecords => true;

        /// <summary>
        /// Gets the list of "Note" Records for each Record in the document, where ID of each item is the LinkedRecord field of the Note Record.
        /// </summary>
        /// <value>
        /// The note dictionary.
        /// </value>
        public Dictionary<DbId, List<DisplayItem>> NoteDictionary { get; private set; }
        /// <summary>
        /// Gets the list of "Feature" Records for each Record in the document, where ID of each item is the MetadataID field of the Feature Record.
        /// </summary>
        /// <value>
        /// The feature dictionary.
        /// </value>
        public Dictionary<DbId, List<Record>> FeatureDictionary { get; private set; }
        /// <summary>
        /// Gets the inferred "Code" for each Record in the document, where the Key is the RecordId of the point in the document, and the value is its inferred code.
        /// </summary>
        /// <value>
        /// The code dictionary.
        /// </value>
        public Dictionary<DbId, string> CodeDictionary { get; private set; }

        /// <summary>
        /// Gets or sets the repetition dictionary.
        /// </summary>
        /// <value>
        /// The repetition dictionary.
        /// </value>
        private Dictionary<DbId, DbId> RepetitionDictionary { get; set; }

        private Dictionary<DbId, Record> PointSourceDictionary { get; set; }

        #endregion

        #region Operations

        #region Open / Close Document

        /// <summary>
        /// Opens the document asynchronously.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        public override async Task<bool> OpenDocumentAsync(Stream stream)
        {
            // Clears state from any earlier file so that reopening does not mix old records with
            // new ones.
            CloseDocument();

            Metadata.State = FileState.Opening;

            if (await base.OpenDocumentAsync(stream))
            {
                if (await LoadDocumentAsync())
                {
                    Metadata.State = FileState.Open;
                    Metadata.Visible = true;
                    return true;
                }
            }

            // Reached when either the base open or the load fails; the document is marked closed
            // in both cases.
            Metadata.State = FileState.Closed;
            return false;
        }

        /// <summary>
        /// Closes the document.
        /// </summary>
        public override void CloseDocument()
        {
            CurrentProjection = null;
            CurrentUnits = null;

            if (NoteDictionary != null)
            {
                NoteDictionary.Clear();
            }
            if (ProjectionsToGnssCalibrationResiduals != null)
            {
                ProjectionsToGnssCalibrationResiduals.Clear();
            }
            if (FeatureDictionary != null)
            {
                FeatureDictionary.Clear();
            }
            if (CodeDictionary != null)
            {
                CodeDictionary.Clear();
            }
            if (RepetitionDictionary != null)
            {
                RepetitionDictionary.Clear();
            }
            if (PointSourceDictionary != null)
            {
                PointSourceDictionary.Clear();
            }
            if (DocumentsStream != null)
            {
                DocumentsStream.Dispose();
                DocumentsStream = null;
            }
            base.CloseDocument();
        }

        #endregion

        #region Parsing

        /// <summary>
        /// Loads the contents of the document from disk and applies any remaining metadata.
        /// </summary>
        /// <returns></returns>
        protected override async Task<bool> LoadDocumentAsync()
        {
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                string localNorth = Properties.Strings.North;
                string localAntenna = Properties.Strings.Antenna;
            }
            catch (System.Exception) { }

            lock (_PointsList) { _PointsList.Clear(); }
            lock (LinesList) { LinesList.Clear(); }
            lock (SpatialList) { SpatialList.Clear(); }
            lock (LayersList) { LayersList.Clear(); }
            lock (RecordsList) { RecordsList.Clear(); }

            lock (WorldExtents)
            {
                WorldExtents.Top = null;
                WorldExtents.Left = null;
                WorldExtents.Bottom = null;
                WorldExtents.Right = null;
            }

            bool sfOpen = false;
            SurveyFile sf = new SurveyFile(SurveyDatabase.DatabaseMode.ReadOnly);
            // The survey file is opened on a worker thread; the stream is disposed right after, so
            // every record must be read from sf.Records from here on, not from DocumentsStream.
            sfOpen = await Task.Factory.StartNew(() =>
            {
                return (sf.Open(DocumentsStream) == SurveyFile.ReturnCode.Success);
            });
            if (DocumentsStream != null)
            {
                DocumentsStream.Dispose();
            }

            if (sfOpen)
            {
                Dictionary<DbId, KeyValuePair<string, FileDetails>> externalFileMap = new Dictionary<DbId, KeyValuePair<string, FileDetails>>();

                //First pass - find the Units and Projection records, as we need this information
                //to create the coordinate/transformations of Points (and everything)!
                foreach (SurveyFileRecord dbRecord in sf.Records.Database.Values)
                {
                    switch (dbRecord.Type)
                    {
                        case SurveyFileRecord.RecordType.PointMetadata:
                            LoadDocPointMetadataRecord(sf, dbRecord);
                            break;
                        case SurveyFileRecord.RecordType.ExternalFile:
                            LoadDocExternalFileRecordFirstPass(sf, dbRecord, externalFileMap);
                            break;
                        case SurveyFileRecord.RecordType.Units:
                            CurrentUnits = dbRecord as Units;
                            break;
                        case SurveyFileRecord.RecordType.Projection:
                            CurrentProjection = dbRecord as Projection;
                            break;
                        case SurveyFileRecord.RecordType.GnssCalibrationResiduals:
                            GnssCalibrationResiduals residuals = dbRecord as GnssCalibrationResiduals;

                            // Keyed by projection, so a later residual record for the same
                            // projection replaces the earlier one.
                            ProjectionsToGnssCalibrationResiduals[residuals.ProjectionID] = residuals.RecordId;
                            break;
                        case SurveyFileRecord.RecordType.Note:
                            LoadDocNoteRecord(sf, dbRecord);
                            break;
                        case SurveyFileRecord.RecordType.Feature:
                            try
                            {
                                Feature featureRecord = dbRecord as Feature;

                                // Feature records are grouped by the point metadata they describe;
                                // one point can own several features, so each key holds a list.
                                Record record = CreateFeature(sf, dbRecord);
                                if (record != null)
                                {
                                    if (!FeatureDictionary.ContainsKey(featureRecord.MetadataID))
                                    {
                                        FeatureDictionary[featureRecord.MetadataID] = new List<Record>();
                                    }
                                    FeatureDictionary[featureRecord.MetadataID].Add(record);
                                }

                                // Codes accumulate across all features of a point, space-separated
                                // and in record order. Example: an existing "FENCE", then
                                // UserCodeName "TREE" and AutolineCode "L1" gives "FENCE TREE L1";
                                // with no prior code and only "TREE" the result is "TREE" with no
                                // leading space.
                                string combinedFeatureCode = "";
                                if (CodeDictionary.ContainsKey(featureRecord.MetadataID))
                                {
                                    combinedFeatureCode = CodeDictionary[featureRecord.MetadataID];
                                }

                                if (!string.IsNullOrEmpty(featureRecord.UserCodeName))
                                {
                                    combinedFeatureCode += combinedFeatureCode == "" ? "" : " ";
                                    combinedFeatureCode += featureRecord.UserCodeName;
                                }
                                if (!string.IsNullOrEmpty(featureRecord.AutolineCode))
                                {
                                    combinedFeatureCode += combinedFeatureCode == "" ? "" : " ";
                                    combinedFeatureCode += featureRecord.AutolineCode;
                                }
                                CodeDictionary[featureRecord.MetadataID] = combinedFeatureCode;
                            }
                            catch (System.Exception) { }
                            break;
                        case SurveyFileRecord.RecordType.RepetitionStore:
                            RepetitionStore repetitionRecord = dbRecord as RepetitionStore;

                            // Keyed by the final shot, so a later repetition record for the same
                            // shot replaces the earlier one.
                            RepetitionDictionary[repetitionRecord.FinalShotID] = repetitionRecord.RecordId;
                            break;
                    }
                }

                // Runs between the passes so that lines and records built below pick up the units
                // and projection found in the first pass.
                SetFormatDefaultsFromSurveyFile();

                //Load all the odds and ends
                foreach (SurveyFileRecord dbRecord in sf.Records.Database.Values)
                {
                    switch (dbRecord.Type)
                    {
                        case SurveyFileRecord.RecordType.ExternalFile:
                            LoadDocExternalFileRecordSecondPass(dbRecord, externalFileMap);
                            break;
                        case SurveyFileRecord.RecordType.Note:
                            break;
                        case SurveyFileRecord.RecordType.Polyline:
                        case SurveyFileRecord.RecordType.Alignment:
                            LoadDocLine(sf, dbRecord);
                            break;
                    }

                    // Every record, of any type, also goes to RecordsList when CreateRecord
                    // returns a value, after its type-specific handling above.
                    Record record = CreateRecord(sf, dbRecord);
                    if (record != null)
                    {
                        RecordsList.Add(record);
                    }
                }

                RecordsLoaded = true;

                // With no visible points or lines the extents stay unset, so a 600 by 600 box
                // around the origin is used instead.
                if (!WorldExtents.IsValid)
                {
                    WorldExtents.Top = 300;
                    WorldExtents.Left = -300;
                    WorldExtents.Bottom = -300;
                    WorldExtents.Right = 300;
                }
                else if (WorldExtents.Area() < 1)
                {
                    WorldExtents.Inflate(1, 1);
                }
            }

            System.Diagnostics.Debug.WriteLine($"Document '{Name}' Opened in {sw.ElapsedMilliseconds}ms.");
            return sfOpen;
        }

        /// <summary>
        /// Gets the source record of a record through its ID.
        /// </summary>
        /// <param name="id">The ID of the source information</param>
        /// <returns></returns>
        public override Record GetPointSourceRecord(DbId id)
        {
            Record sourceRecord = null;

            // Entries in PointSourceDictionary take precedence; otherwise the ID alone is looked
            // up among the document's records.
            if (PointSourceDictionary.ContainsKey(id))
            {
                sourceRecord = PointSourceDictionary[id];
            }
            else
            {
                sourceRecord = GetRecord(id.ID);
            }
            return sourceRecord;
        }

        /// <summary>
        /// Gets the document layer.
        /// </summary>
        /// <param name="surveyFile">The survey file.</param>
        /// <param name="reduction">The reduction.</param>
        /// <returns></returns>
        private EvmeriaLayerSurveyFile GetDocLayer(SurveyFile surveyFile, PointReduction reduction)
        {
            Layer layerRecord = (Layer)GetRecordFromDatabase(surveyFile, reduction.LayerID);
            EvmeriaLayerSurveyFile retLayer = null;

            // Reductions whose layer record is missing fall back to a layer named "0". A newly
            // made "0" layer is returned but not added to LayersList, so each such lookup builds a
            // new one until one named "0" is listed.
            if (layerRecord == null)
            {
                retLayer = LayersList.Find((x) => x.Name == "0") as EvmeriaLayerSurveyFile;
                if (retLayer == null)
                {
                    retLayer = new EvmeriaLayerSurveyFile("0", true, new DbId());
                }
            }
            else
            {
                // Layers are matched by numeric ID and created on first use, so each layer record
                // gives one entry in LayersList.
                retLayer = LayersList.FirstOrDefault((x) => ((EvmeriaLayerSurveyFile)x).LayerId.ID == reduction.LayerID.ID) as EvmeriaLayerSurveyFile;
                if (retLayer == null)
                {
                    retLayer = new EvmeriaLayerSurveyFile(layerRecord.Name, layerRecord.Options.HasFlag(Layer.LayerOptions.Visible), layerRecord.RecordId);
                    LayersList.Add(retLayer);
                }
            }
            return retLayer;
        }

        /// <summary>
        /// Loads the doc point metadata record.
        /// </summary>
        /// <param name="surveyFile">The survey file.</param>
        /// <param name="sfRecord">The sf record.</param>
        private void LoadDocPointMetadataRecord(SurveyFile surveyFile, SurveyFileRecord sfRecord)
        {
            try
            {
                PointMetadata metadata = (PointMetadata)sfRecord;
                SurveyFilePoint point = CreatePoint(surveyFile, metadata);
                if (point != null)
                {
                    // Points are keyed by name, so a second point with the same name throws and is
                    // dropped by the catch below, leaving it out of the spatial index and extents
                    // too.
                    _PointsList.Add(point.Name, point);
                    // The spatial index is sized from the first item added, padded by 100 on every
                    // side. Example: a first point at (10, 20) gives bounds Left -90, Right 110,
                    // Bottom -80, Top 120.
                    if (SpatialList.Count == 0)
                    {
                        SpatialList.Reset(new Extents()
                        {
                            Top = point.Extents.Top + 100,
                            Left = point.Extents.Left - 100,
                            Bottom = point.Extents.Bottom - 100,
                            Right = point.Extents.Right + 100
                        });
                    }
                    SpatialList.Add(point);

                    // Only visible points widen the world extents; hidden points are still
                    // indexed.
                    if (point.Visible)
                    {
                        WorldExtents.Union(point.Extents);
                    }
                }
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Loads the document external file record first pass.
        /// </summary>
        /// <param name="surveyFile">The survey file.</param>
        /// <param name="sfRecord">The sf record.</param>
        /// <param name="mapExternalFiles">The map external files.</param>
        private void LoadDocExternalFileRecordFirstPass(SurveyFile surveyFile, SurveyFileRecord sfRecord, Dictionary<DbId, KeyValuePair<string, FileDetails>> mapExternalFiles)
        {
            ExternalFile extFile = (ExternalFile)sfRecord;

            //External Files are stored with absolute paths, sigh.
            string filename = System.IO.Path.Combine(Path, extFile.FileName).ToLower();

            List<FileDetails> details = new List<FileDetails>();
            foreach (FileDetails info in AppCore.Instance.FileDetailsList)
            {
                if (info.FilePath.ToLower().CompareTo(filename) == 0)
                {
                    details.Add(info);
                }
            }

            FileDetails foundFile = null;
            // A file not found in the application's file list is registered with size 0 and an
            // undefined location, so the link still shows.
            if (details.Count == 0)
            {
                //The point references a file that is not in the databse, so create one.
                FileDetails fi = new FileDetails(extFile.FileName, LocalPathRoot, Path, 0, null, null, FileLocation.Undefined);
                foundFile = fi;
                LinkedFileList.Add(fi);
            }
            else if (details.Count == 1)
            {
                //One point, one file. The usual case.
                foundFile = details[0];
            }
            else if (details.Count > 1)
            {
                //More than one file in the database with the same path.
                foundFile = details[0];
            }

            // Guards against listing the same path twice; a newly created entry was already added
            // above, so this check skips it.
            if (foundFile != null && LinkedFileList.Find((x) => { return (string.Compare(x.FilePath, foundFile.FilePath, System.StringComparison.OrdinalIgnoreCase) == 0); }) == null)
            {
                LinkedFileList.Add(foundFile);
            }

            // Only background raster images tied to a record are mapped; the map holds the point
            // name so the second pass can find the point created from that name.
            if (extFile.FileType == ExternalFile.ExternalFileTypes.Picture && extFile.LinkedRecordID.ID != 0)
            {
                //Only while background images need a database record!
                var record = surveyFile.Records.Database.ContainsKey(extFile.LinkedRecordID) ? surveyFile.Records.Database[extFile.LinkedRecordID] : null;
                if (record != null && record.GetType() == typeof(PointMetadata))
                {
                    PointMetadata recGeneric = (PointMetadata)record;

                    mapExternalFiles.Add(extFile.RecordId, new KeyValuePair<string, FileDetails>(recGeneric.PointName, foundFile));
                }
            }
        }

        /// <summary>
        /// Loads the doc external file record.
        /// </summary>
        /// <param name="sfRecord">The sf record.</param>
        /// <param name="mapExternalFiles">The map external files.</param>
        private void LoadDocExternalFileRecordSecondPass(SurveyFileRecord sfRecord, Dictionary<DbId, KeyValuePair<string, FileDetails>> mapExternalFiles)
        {
            ExternalFile extFile = (ExternalFile)sfRecord;

            if (extFile.FileType == ExternalFile.ExternalFileTypes.Picture && extFile.LinkedRecordID.ID != 0)
            {
                //Only while background images need a database record!
                if (!mapExternalFiles.ContainsKey(extFile.RecordId))
                {
                    return;
                }
                KeyValuePair<string, FileDetails> data = mapExternalFiles[extFile.RecordId];

                // The point may be missing if creating it failed in the first pass.
                if (!_PointsList.ContainsKey(data.Key))
                {
                    return;
                }

                SurveyFilePoint mepoint = (SurveyFilePoint)_PointsList[data.Key];
                if (mepoint.LinkedFiles == null)
                {
                    mepoint.LinkedFiles = new List<FileDetails>();
                }

                mepoint.LinkedFiles.Add(data.Value);
            }
        }

        /// <summary>
        /// Loads the doc note record.
        /// </summary>
        /// <param name="surveyFile">The survey file.</param>
        /// <param name="sfRecord">The sf record.</param>
        private void LoadDocNoteRecord(SurveyFile surveyFile, SurveyFileRecord sfRecord)
        {
            Note noteRecord = sfRecord as Note;
            // Notes with no linked record, and image notes, are not shown in the per-record note
            // lists.
            if (noteRecord.LinkedRecord.ID != 0 && noteRecord.NoteType != Note.NoteTypes.Image)
            {
                if (!NoteDictionary.ContainsKey(noteRecord.LinkedRecord))
                {
                    NoteDictionary[noteRecord.LinkedRecord] = new List<DisplayItem>();
                }

                NoteDictionary[noteRecord.LinkedRecord].Add(CreateNoteDisplayItem(surveyFile, sfRecord));
            }
        }

        /// <summary>
        /// Loads the doc line.
        /// </summary>
        /// <param name="surveyFile">The survey file.</param>
        /// <param name="sfRecord">The sf record.</param>
        private void LoadDocLine(SurveyFile surveyFile, SurveyFileRecord sfRecord)
        {
            Line line = CreateLine(surveyFile, sfRecord);
            if (line != null)
            {
                LinesList.Add(line);
                // Same as for points: the index takes its initial bounds from the first item
                // added, padded by 100.
                if (SpatialList.Count == 0)
                {
                    SpatialList.Reset(new Extents()
                    {
                        Top = line.Extents.Top + 100,
                        Left = line.Extents.Left - 100,
                        Bottom = line.Extents.Bottom - 100,
                        Right = line.Extents.Right + 100
                    });
                }
                SpatialList.Add(line);

                // Unlike points, every line widens the world extents regardless of visibility.
                WorldExtents.Union(line.Extents);
            }
        }

        #endregion

        #endregion
    }
}
