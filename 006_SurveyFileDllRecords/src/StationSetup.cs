using System;
using System.Collections.Generic;
using System.Linq;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
  public class StationSetup : SurveyFileRecord 
  {

#region Enums
     /// <summary>
     /// Bit values combine with OR, so every new option needs the next unused power of two. These
     /// values are stored through a UInt16FlagField, so any new flag must stay below 65536 even
     /// though the enum is declared as int.
     /// </summary>
     [Flags]
      public enum SetupFlags : int
      {
        Force2D = 1,
        Resection = 2,
        EarthCurvatureCorrectionApplied = 4,
        EarthRefractionCorrectionApplied = 8,
        TrueAzimuthMode = 16,
        AtmosphericPpmApplied = 32,
        /// <summary>
        /// This flag exists only in this record. The StationSetupV2 and StationSetupV1 enums stop
        /// at 32, so it has no meaning when converting from those records.
        /// </summary>
        MultipleBacksight = 64
      }   
#endregion  
    
    
    /// <summary>
    /// Every optional value starts as null, meaning "not recorded", rather than zero. The height of
    /// instrument method defaults to TrueVertical and no flags are set.
    /// </summary>
    public StationSetup() : base( StorageClass.Append )
    {
      SetupFlag = 0;
      EarthRefractionCorrectionFactor = null;
      HeightOfInstrumentMeasureMethod = MeasureMarkMethod.TrueVertical;
      HeightOfInstrumentMeasured = null;
      HeightOfInstrumentRadius = null;
      HeightOfInstrumentSlantOffset = null;
      InstrumentCircleReading = null;
      BacksightAzimuth = null;
      PpmDryTemperature = null;
      PpmWetTemperature = null;
      PpmAirPressure = null;      
      PpmHumidity = null;
      PpmFactor = null;
      Face1OrientationCorrection = null;
      Face2OrientationCorrection = null;
    }

    #region Record requirements

    public override string RecordName { get { return "StationSetup"; } }
    public override RecordType Type { get { return RecordType.StationSetup; } }

    /// <summary>
    /// A new list is built on each get, so adding to it does not change the record. The order here
    /// should stay stable, and new fields belong at the end. The first seventeen entries match
    /// StationSetupV2's list in order and field names.
    /// </summary>
    public override IList<ISurveyFileRecordField> RecordFields
    {
      get
      {
        var fields = new List<ISurveyFileRecordField>();
        fields.Add(this._setupFlags);
        fields.Add(this._earthRefractionCorrectionFactor);
        fields.Add(this._occupyID);
        fields.Add(this._heightOfInstrumentMeasureMethod);
        fields.Add(this._heightOfInstrumentMeasured);
        fields.Add(this._heightOfInstrumentRadius);
        fields.Add(this._heightOfInstrumentSlantOffset);
        fields.Add(this._instrumentCircleReading);
        fields.Add(this._backsightAzimuth);
        fields.Add(this._backsightPointID);
        fields.Add(this._instrumentID);
        fields.Add(this._ppmDryTemperature);
        fields.Add(this._ppmWetTemperature);
        fields.Add(this._ppmAirPressure);
        fields.Add(this._ppmHumidity);
        fields.Add(this._ppmFactor);
        fields.Add(this._fixedTargetID);
        // These four fields come after the ones shared with StationSetupV2, so the shared part of
        // the two layouts lines up.
        fields.Add(this._resectionPoints);
        fields.Add(this._resectionResidual);
        fields.Add(this._face1OrientationCorrection);
        fields.Add(this._face2OrientationCorrection);
        return fields;
      }// get
    } //Record fields
    #endregion


    #region Record fields
    public DbId OccupyID
    {
      get { return this._occupyID.Value; }
      set { this._occupyID.Value = value; }
    }
    public DbId InstrumentID
    {
      get { return this._instrumentID.Value; }
      set { this._instrumentID.Value = value; }
    }
    public SetupFlags SetupFlag
    {
      get { return this._setupFlags.Value; }
      set { this._setupFlags.Value = value; }
    }
    public double? EarthRefractionCorrectionFactor
    {
      get { return this._earthRefractionCorrectionFactor.Value; }
      set { this._earthRefractionCorrectionFactor.Value = value; }
    }

    public MeasureMarkMethod HeightOfInstrumentMeasureMethod
    {
      get { return this._heightOfInstrumentMeasureMethod.Value; }
      set { this._heightOfInstrumentMeasureMethod.Value = value; }
    }
    public double? HeightOfInstrumentMeasured
    {
      get { return this._heightOfInstrumentMeasured.Value; }
      set { this._heightOfInstrumentMeasured.Value = value; }
    }
    public double? HeightOfInstrumentRadius
    {
      get { return this._heightOfInstrumentRadius.Value; }
      set { this._heightOfInstrumentRadius.Value = value; }
    }
    public double? HeightOfInstrumentSlantOffset
    {
      get { return this._heightOfInstrumentSlantOffset.Value; }
      set { this._heightOfInstrumentSlantOffset.Value = value; }
    }
    public double? InstrumentCircleReading
    {
      get { return this._instrumentCircleReading.Value; }
      set { this._instrumentCircleReading.Value = value; }
    }
    public double? BacksightAzimuth
    {
      get { return this._backsightAzimuth.Value; }
      set { this._backsightAzimuth.Value = value; }
    }
    public DbId BacksightPointID
    {
      get { return this._backsightPointID.Value; }
      set { this._backsightPointID.Value = value; }
    }
    public double? PpmDryTemperature
    {
      get { return this._ppmDryTemperature.Value; }
      set { this._ppmDryTemperature.Value = value; }
    }
    public double? PpmWetTemperature
    {
      get { return this._ppmWetTemperature.Value; }
      set { this._ppmWetTemperature.Value = value; }
    }
    public double? PpmAirPressure
    {
      get { return this._ppmAirPressure.Value; }
      set { this._ppmAirPressure.Value = value; }
    }
    public double? PpmHumidity
    {
      get { return this._ppmHumidity.Value; }
      set { this._ppmHumidity.Value = value; }
    }
    public double? PpmFactor
    {
      get { return this._ppmFactor.Value; }
      set { this._ppmFactor.Value = value; }
    }
    public DbId FixedBacksightTarget
    {
      get { return this._fixedTargetID.Value; }
      set { this._fixedTargetID.Value = value; }
    }
    /// <summary>
    /// There is no setter, so callers fill this by changing the returned list in place.
    /// </summary>
    public IList<DbId> ResectionPointIDs
    {
      get { return this._resectionPoints.Value; }
    }
    public DbId ResectionResidual
    {
      get { return this._resectionResidual.Value; }
      set { this._resectionResidual.Value = value; }
    }
    public double? Face1OrientationCorrection
    {
      get { return this._face1OrientationCorrection.Value; }
      set { this._face1OrientationCorrection.Value = value; }
    }
    public double? Face2OrientationCorrection
    {
      get { return this._face2OrientationCorrection.Value; }
      set { this._face2OrientationCorrection.Value = value; }
    }
    #endregion

    #region Fields
    /// <summary>
    /// The name strings passed to each field, such as "ECR-Factor", are shared with StationSetupV2
    /// and StationSetupV1. Renaming one here breaks the match between the versions.
    /// </summary>
    private readonly UInt16FlagField<SetupFlags> _setupFlags = new UInt16FlagField<SetupFlags>("SetupFlags");
    private readonly DoubleField _earthRefractionCorrectionFactor = new DoubleField("ECR-Factor");
    private readonly DbidField _occupyID = new DbidField("OccupyPointID");
    private readonly EnumField<MeasureMarkMethod> _heightOfInstrumentMeasureMethod = new EnumField<MeasureMarkMethod>("HI-MeasureMethod");
    private readonly DoubleField _heightOfInstrumentMeasured = new DoubleField("HI-Measured");
    private readonly DoubleField _heightOfInstrumentRadius = new DoubleField("HI-Radius");
    private readonly DoubleField _heightOfInstrumentSlantOffset = new DoubleField("HI-SlantOffset");
    private readonly DoubleField _instrumentCircleReading = new DoubleField("InstrumentCircle");
    private readonly DoubleField _backsightAzimuth = new DoubleField("BacksightAzimuth");
    private readonly DbidField _backsightPointID = new DbidField("BacksightPointID");
    private readonly DbidField _instrumentID = new DbidField("InstrumentID");
    private readonly DoubleField _ppmDryTemperature = new DoubleField("PpmDryTemperature");
    private readonly DoubleField _ppmWetTemperature = new DoubleField("PpmWetTemperature");
    private readonly DoubleField _ppmAirPressure = new DoubleField("PpmAirPressure");
    private readonly DoubleField _ppmHumidity = new DoubleField("PpmHumidity");
    private readonly DoubleField _ppmFactor = new DoubleField("PpmFactor");
    private readonly DbidField _fixedTargetID = new DbidField("FixedBsTarget");
    private readonly DbidListField _resectionPoints = new DbidListField("ResectionPoints");
    private readonly DbidField _resectionResidual = new DbidField("ResectionResidual");
    private readonly DoubleField _face1OrientationCorrection = new DoubleField("Face1OrientationCorrection");
    private readonly DoubleField _face2OrientationCorrection = new DoubleField("Face2OrientationCorrection");
    #endregion
  }
}
