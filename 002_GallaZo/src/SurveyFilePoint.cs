namespace GallaZo
{
  using Tormero.Core;
  using Tormero.DataExchange;
  using System;
  using System.Collections.Generic;
  using SurveyFileDll.Records;

  /// <summary>
  /// A survey point backed by a metadata record and a reduction record from one survey file
  /// document. Points built from a file's details alone have neither record, so their getters
  /// return empty text or null.
  /// </summary>
  public class SurveyFilePoint : IEvmeriaPoint
  {
    public EvmeriaLayerSurveyFile MyLayer;

    /// <summary>
    /// Held weakly so a point does not keep its document alive. Code and the notes, features and
    /// derivation lists read from it only while it still exists.
    /// </summary>
    private WeakReference<SurveyFileDoc> SurveyFileDoc { get; set; }

    public PointMetadata MetadataRecord { get; protected set; }
    public PointReduction ReductionRecord { get; protected set; }

    public string DocumentKey { get; set; }

    public string Name
    {
      get
      {
        // Empty rather than null when no metadata record is attached, and the setter then discards
        // the value.
        return MetadataRecord?.PointName ?? "";
      }
      set
      {
        if (MetadataRecord != null)
          MetadataRecord.PointName = value;
      }
    }

    public string Description
    {
      get
      {
        return MetadataRecord?.PointDescription ?? "";
      }
      set
      {
        if (MetadataRecord != null)
          MetadataRecord.PointDescription = value;
      }
    }

    public string Code
    {
      get
      {
        SurveyFileDoc doc = null;

        // Assumes MetadataRecord is set whenever the document is still reachable. The Code lookup
        // misses and returns empty when the document is gone or the point has no code.
        if (SurveyFileDoc != null && SurveyFileDoc.TryGetTarget(out doc) && doc.CodeDictionary.ContainsKey(MetadataRecord.RecordId))
          return doc.CodeDictionary[MetadataRecord.RecordId];

        return "";
      }
    }

    /// <summary>
    /// Grid coordinates map East to X and North to Y. All of them are null when no reduction record
    /// is attached.
    /// </summary>
    public double? X
    {
      get
      {
        return ReductionRecord?.East;
      }
      set
      {
        if (ReductionRecord != null)
          ReductionRecord.East = value;
      }
    }

    public double? Y
    {
      get
      {
        return ReductionRecord?.North;
      }
      set
      {
        if (ReductionRecord != null)
          ReductionRecord.North = value;
      }
    }

    public double? Z
    {
      get
      {
        return ReductionRecord?.Elevation;
      }
      set
      {
        if (ReductionRecord != null)
          ReductionRecord.Elevation = value;
      }
    }

    public double? Latitude
    {
      get
      {
        return ReductionRecord?.Latitude;
      }
      set
      {
        if (ReductionRecord != null)
          ReductionRecord.Latitude = value;
      }
    }

    public double? Longitude
    {
      get
      {
        return ReductionRecord?.Longitude;
      }
      set
      {
        if (ReductionRecord != null)
          ReductionRecord.Longitude = value;
      }
    }

    public double? Height
    {
      get
      {
        return ReductionRecord?.Height;
      }
      set
      {
        if (ReductionRecord != null)
          ReductionRecord.Height = value;
      }
    }

    public List<FileDetails> LinkedFiles { get; set; }

    #region ILocation

    /// <summary>
    /// A point has zero-size extents, with top equal to bottom and left equal to right.
    /// </summary>
    public IExtents Extents
    {
      get
      {
        return new Extents
        {
          Top    = this.Y,
          Left   = this.X,
          Bottom = this.Y,
          Right  = this.X,
        };
      }
    }

    #endregion

    #region IDrawable

    public void Draw(IMap map)
    {
      if (this.Visible)
        map.DrawPoint(this);
    }

    public bool Intersects(IExtents testRegion)
    {
      // A point counts as intersecting only when the test region contains its zero-size extents.
      return testRegion.Contains(Extents);
    }

    #endregion

    #region ISelectable

    public bool Selected { get; set; }

    #endregion

    #region IVisible

    public bool Visible
    {
      // Visibility follows the owning layer, so MyLayer must be set before Draw or Visible is
      // used.
      get { return this.MyLayer.Visible; }
    }

    #endregion

    #region Construction

    /// <summary>
    /// Sets only the document key. The records and the document reference stay null.
    /// </summary>
    public SurveyFilePoint(FileDetails sourceFile)
    {
      DocumentKey = sourceFile.DocumentKey;
    }

    public SurveyFilePoint(SurveyFileDoc doc, PointMetadata metadata, PointReduction reduction)
    {
      DocumentKey = doc.Metadata.DocumentKey;
      SurveyFileDoc = new WeakReference<SurveyFileDoc>(doc);
      MetadataRecord = metadata;
      ReductionRecord = reduction;
    }

    /// <summary>
    /// Clears the document reference to null, so after this Code returns empty text and the display
    /// lists skip every document-based group.
    /// </summary>
    public void InitializeValues()
    {
      this.DocumentKey = "";
      this.SurveyFileDoc = null;
      this.MetadataRecord = null;
      this.ReductionRecord = null;
    }

    #endregion

    #region IDisplayItemCollection

    /// <summary>
    /// Flattens the grouped lists in order, keeping each group's heading item.
    /// </summary>
    public List<DisplayItem> ToDisplayItemList()
    {
      List<DisplayItem> displayItemList = new List<DisplayItem>();

      foreach (List<DisplayItem> collection in ToDisplayItemListCollection())
        displayItemList.AddRange(collection);

      return displayItemList;
    }

    public List<List<DisplayItem>> ToDisplayItemListCollection()
    {
      SurveyFileDoc doc = null;

      // Failure is tolerated here. doc stays null and every document-based group is skipped.
      SurveyFileDoc?.TryGetTarget(out doc);

      List<List<DisplayItem>> displayItemGrouping = new List<List<DisplayItem>>();

      // 1 : general

      List<DisplayItem> listGeneral = new List<DisplayItem>();
      displayItemGrouping.Add(listGeneral);

      // column descriptions
      DisplayItem columnHeading = new DisplayItem { Type = DisplayItemType.Heading, Text = GallaZo.Properties.Strings.PointDetails };
      listGeneral.Add(columnHeading);

      // details
      listGeneral.Add(new DisplayItem { Indent = 1, Type = DisplayItemType.String, Label = GallaZo.Properties.Strings.Name, Text = String.IsNullOrEmpty(Name) ? "---" : Name });
      listGeneral.Add(new DisplayItem { Indent = 1, Type = DisplayItemType.String, Label = GallaZo.Properties.Strings.Description, Text = String.IsNullOrEmpty(Description) ? "---" : Description });
      listGeneral.Add(new DisplayItem { Indent = 1, Type = DisplayItemType.String, Label = GallaZo.Properties.Strings.Code, Text = String.IsNullOrEmpty(Code) ? "---" : Code });

      // notes
      if (doc != null && doc.NoteDictionary.ContainsKey(MetadataRecord.RecordId))
        foreach (DisplayItem displayItem in doc.NoteDictionary[MetadataRecord.RecordId])
          listGeneral.Add(new DisplayItem(displayItem) { RecordID = 0, Indent = 1 });

      // 2 : coordinate

      if (this.LocationValid2D() || this.LocationValidVertical())
      {
        List<DisplayItem> listGridCoordinate = new List<DisplayItem>();
        displayItemGrouping.Add(listGridCoordinate);

        // column descriptions
        DisplayItem columnHeading2 = new DisplayItem { Type = DisplayItemType.HeadingGrid, Text = GallaZo.Properties.Strings.GridCoordinate };
        listGridCoordinate.Add(columnHeading2);

        // details
        List<DirectionValuePair> list = this.FormatLocation();

        if (this.LocationValid2D())
        {
          listGridCoordinate.Add(new DisplayItem { Indent = 1, Type = DisplayItemType.Location, Label = Labels.LocationLabel(list[0].Label, false), Text = list[0].Value });
          listGridCoordinate.Add(new DisplayItem { Indent = 1, Type = DisplayItemType.Location, Label = Labels.LocationLabel(list[1].Label, false), Text = list[1].Value });
        }

        if (this.LocationValidVertical())
        {
          listGridCoordinate.Add(new DisplayItem { Indent = 1, Type = DisplayItemType.Distance, Label = Labels.LocationLabel(list[2].Label, false), Text = list[2].Value });
        }
      }

      // 3 : geodetic

      if (this.GeodeticValid3D())
      {
        List<DisplayItem> listGeodeticCoordinate = new List<DisplayItem>();
        displayItemGrouping.Add(listGeodeticCoordinate);

        // column descriptions
        DisplayItem columnHeading3 = new DisplayItem { Type = DisplayItemType.HeadingGeodetic, Text = GallaZo.Properties.Strings.GeodCoordinate };
        listGeodeticCoordinate.Add(columnHeading3);

        // details
        listGeodeticCoordinate.Add(new DisplayItem { Indent = 1, Type = DisplayItemType.Latitude,  Label = GallaZo.Properties.Strings.Latitude,  Text = Latitude.FormatLatitude(null, 2) });
        listGeodeticCoordinate.Add(new DisplayItem { Indent = 1, Type = DisplayItemType.Longitude, Label = GallaZo.Properties.Strings.Longitude, Text = Longitude.FormatLongitude(null, 3) });
        listGeodeticCoordinate.Add(new DisplayItem { Indent = 1, Type = DisplayItemType.Distance,  Label = GallaZo.Properties.Strings.Height,    Text = Height.FormatDistance() });
      }

      // 4 : features

      if (doc != null && doc.FeatureDictionary.ContainsKey(MetadataRecord.RecordId))
      {
        List<DisplayItem> listFeatures = new List<DisplayItem>();

        DisplayItem columnHeading2 = new DisplayItem { Type = DisplayItemType.HeadingFeatures, Text = GallaZo.Properties.Strings.Features };
        listFeatures.Add(columnHeading2);

        foreach (Record record in doc.FeatureDictionary[MetadataRecord.RecordId])
        {
          listFeatures.Add(record.ToRecordItem(1));
          // Each feature record is followed by its own field items, so fields appear under the
          // record they belong to.
          listFeatures.AddRange(record.Fields);
        }

        displayItemGrouping.Add(listFeatures);
      }

      // 5 : linked files

      if (LinkedFiles != null && LinkedFiles.Count > 0)
      {
        List<DisplayItem> listLinkedFiles = new List<DisplayItem>();
        displayItemGrouping.Add(listLinkedFiles);

        // column descriptions
        DisplayItem columnHeading2 = new DisplayItem { Type = DisplayItemType.HeadingSecondary, Text = GallaZo.Properties.Strings.LinkedFiles };
        listLinkedFiles.Add(columnHeading2);

        foreach (FileDetails file in LinkedFiles)
        {
          DisplayItem item = new DisplayItem
                             {
                               Type = DisplayItemType.Link,
                               Label = file.Modified?.ToString(),
                               Text = file.Name,
                               LinkedFile = file.IsSurveyDataFile ? null : file.FilePath,
                               Indent = 1
                             };

          listLinkedFiles.Add(item);
        }
      }

      // 6 : derivation

      if ((doc != null) && ((ReductionRecord.HorizontalSourceID.ID != 0) || (ReductionRecord.VerticalSourceID.ID != 0)))
      {
        List<DisplayItem> listCoordinateDerivation = new List<DisplayItem>();
        displayItemGrouping.Add(listCoordinateDerivation);

        // column descriptions
        DisplayItem columnHeading2 = new DisplayItem { Type = DisplayItemType.HeadingSecondary, Text = GallaZo.Properties.Strings.CoordinateDerivation };
        listCoordinateDerivation.Add(columnHeading2);

        if (ReductionRecord.HorizontalSourceID.ID != 0)
        {
          Record record = doc.GetPointSourceRecord(ReductionRecord.HorizontalSourceID);

          // Source records that cannot be found are left out, so the group can end up holding only
          // its heading.
          if (record != null)
            listCoordinateDerivation.Add(record.ToRecordItem(1));
        }

        if (ReductionRecord.VerticalSourceID.ID != 0)
        {
          Record record = doc.GetPointSourceRecord(ReductionRecord.VerticalSourceID);

          if (record != null)
            listCoordinateDerivation.Add(record.ToRecordItem(1));
        }
      }

      return displayItemGrouping;
    }

    #endregion
  }
}
