using System;
using System.Collections.Generic;
using System.Linq;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
  ///<summary>
  /// This record is essentially the same as a StationSetup record but retained so that Survey4 can convert older Survey3 or earlier files
  /// directly without at first converting to a new StationSetupV2 record and removing the resection information if needed. Users
  /// should not need to care about this being different as it is read and treated by Survey4 exactly like a StationSetup record for computational
  /// purposes
  ///</summary>
  public class StationSetupV2 : SurveyFileRecord
  {

    #region Enums
    /// <summary>
    /// These values must stay identical to the StationSetup flags, so a converted value keeps its
    /// meaning without remapping bits. There is no MultipleBacksight bit here, so a 64 value has no
    /// name in this version.
    /// </summary>
    [Flags]
    public enum SetupFlags : int
    {
      Force2D = 1,
      Resection = 2,
      EarthCurvatureCorrectionApplied = 4,
      EarthRefractionCorrectionApplied = 8,
      TrueAzimuthMode = 16,
      AtmosphericPpmApplied = 32
    }   
    #endregion
    
    
    /// <summary>
    /// The defaults match StationSetup: no flags, TrueVertical, and null for every optional
    /// reading. Face1/Face2 orientation corrections do not exist in this version.
    /// </summary>
    public StationSetupV2() : base( SurveyFileRecord.StorageClass.Append )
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
    }

    #region Record requirements

    public override string RecordName { get { return "StationSetupV2"; } }
    public override RecordType Type { get { return RecordType.StationSetupV2; } }

    /// <summary>
    /// This is the same sequence as the first seventeen StationSetup fields. It has no resection
    /// point list, residual or face corrections, so converting to StationSetup leaves those at
    /// their constructor defaults.
    /// </summary>
    public override IList<ISurveyFileRecordField> RecordFields
    {
      get
      {
        var fields = new List<ISurveyFileRecordField>();
        fields.Add( this._setupFlags );
        fields.Add( this._earthRefractionCorrectionFactor );
        fields.Add( this._occupyID );
        fields.Add( this._heightOfInstrumentMeasureMethod );
        fields.Add( this._heightOfInstrumentMeasured );
        fields.Add( this._heightOfInstrumentRadius );
        fields.Add( this._heightOfInstrumentSlantOffset );
        fields.Add( this._instrumentCircleReading );
        fields.Add( this._backsightAzimuth );
        fields.Add( this._backsightPointID );
        fields.Add( this._instrumentID );
        fields.Add( this._ppmDryTemperature );
        fields.Add( this._ppmWetTemperature );
        fields.Add( this._ppmAirPressure );
        fields.Add( this._ppmHumidity );
        fields.Add( this._ppmFactor );
        // This is the only field this version adds over StationSetupV1. It is appended last, so
        // the first sixteen entries still line up with the V1 layout.
        fields.Add( this._fixedTargetID );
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
    /// <summary>
    /// The property name differs from the stored field name "FixedBsTarget". Conversions should
    /// match on the field, not on this property name.
    /// </summary>
    public DbId FixedBacksightTarget
    {
      get { return this._fixedTargetID.Value; }
      set { this._fixedTargetID.Value = value; }
    }
    #endregion

    #region Fields
    /// <summary>
    /// These field names are the same strings used by StationSetup and StationSetupV1. Keep them
    /// unchanged so values carry across when a record is converted.
    /// </summary>
    private readonly UInt16FlagField<SetupFlags> _setupFlags = new UInt16FlagField<SetupFlags>( "SetupFlags" );
    private readonly DoubleField _earthRefractionCorrectionFactor = new DoubleField( "ECR-Factor" );
    private readonly DbidField _occupyID = new DbidField( "OccupyPointID" );
    private readonly EnumField<MeasureMarkMethod> _heightOfInstrumentMeasureMethod = new EnumField<MeasureMarkMethod>( "HI-MeasureMethod" );
    private readonly DoubleField _heightOfInstrumentMeasured = new DoubleField( "HI-Measured" );
    private readonly DoubleField _heightOfInstrumentRadius = new DoubleField( "HI-Radius" );
    private readonly DoubleField _heightOfInstrumentSlantOffset = new DoubleField( "HI-SlantOffset" );
    private readonly DoubleField _instrumentCircleReading = new DoubleField( "InstrumentCircle" );
    private readonly DoubleField _backsightAzimuth = new DoubleField( "BacksightAzimuth" );
    private readonly DbidField _backsightPointID = new DbidField( "BacksightPointID" );
    private readonly DbidField _instrumentID = new DbidField( "InstrumentID" );
    private readonly DoubleField _ppmDryTemperature = new DoubleField( "PpmDryTemperature" );
    private readonly DoubleField _ppmWetTemperature = new DoubleField( "PpmWetTemperature" );
    private readonly DoubleField _ppmAirPressure = new DoubleField( "PpmAirPressure" );
    private readonly DoubleField _ppmHumidity = new DoubleField( "PpmHumidity" );
    private readonly DoubleField _ppmFactor = new DoubleField( "PpmFactor" );
    private readonly DbidField _fixedTargetID = new DbidField( "FixedBsTarget" );
    #endregion
  }

  /// <summary>
  /// THIS CLASS IS REQUIRED FOR CONVERSION FROM V1 FILES NO LONGER USED
  /// </summary>
  public class StationSetupV1 : SurveyFileRecord
  {
#region Enums
    /// <summary>
    /// These are the same bit values as StationSetupV2, so a V1 flag value can be copied across
    /// unchanged.
    /// </summary>
    [Flags]
    public enum SetupFlags : int
    {
      Force2D = 1,
      Resection = 2,
      EarthCurvatureCorrectionApplied = 4,
      EarthRefractionCorrectionApplied = 8,
      TrueAzimuthMode = 16,
      AtmosphericPpmApplied = 32
    }   
#endregion
    
    
    /// <summary>
    /// The defaults are the same as in the newer versions. The only difference is that this record
    /// has no fixed backsight target.
    /// </summary>
    public StationSetupV1() : base( SurveyFileRecord.StorageClass.Append )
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
    }

    #region Record requirements

    public override string RecordName { get { return "StationSetupV1"; } }
    public override RecordType Type { get { return RecordType.StationSetupV1; } }

    /// <summary>
    /// Sixteen fields, the common prefix of every StationSetup version. Nothing may be inserted
    /// here, or older data would no longer line up with the newer layouts.
    /// </summary>
    public override IList<ISurveyFileRecordField> RecordFields
    {
      get
      {
        var fields = new List<ISurveyFileRecordField>();
        fields.Add( this._setupFlags );
        fields.Add( this._earthRefractionCorrectionFactor );
        fields.Add( this._occupyID );
        fields.Add( this._heightOfInstrumentMeasureMethod );
        fields.Add( this._heightOfInstrumentMeasured );
        fields.Add( this._heightOfInstrumentRadius );
        fields.Add( this._heightOfInstrumentSlantOffset );
        fields.Add( this._instrumentCircleReading );
        fields.Add( this._backsightAzimuth );
        fields.Add( this._backsightPointID );
        fields.Add( this._instrumentID );
        fields.Add( this._ppmDryTemperature );
        fields.Add( this._ppmWetTemperature );
        fields.Add( this._ppmAirPressure );
        fields.Add( this._ppmHumidity );
        fields.Add( this._ppmFactor );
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

    #endregion

    #region Fields
    /// <summary>
    /// These names must stay equal to those in StationSetupV2 and StationSetup, so each value maps
    /// to the same field in the newer records.
    /// </summary>
    private readonly UInt16FlagField<SetupFlags> _setupFlags = new UInt16FlagField<SetupFlags>( "SetupFlags" );
    private readonly DoubleField _earthRefractionCorrectionFactor = new DoubleField( "ECR-Factor" );
    private readonly DbidField _occupyID = new DbidField( "OccupyPointID" );
    private readonly EnumField<MeasureMarkMethod> _heightOfInstrumentMeasureMethod = new EnumField<MeasureMarkMethod>( "HI-MeasureMethod" );
    private readonly DoubleField _heightOfInstrumentMeasured = new DoubleField( "HI-Measured" );
    private readonly DoubleField _heightOfInstrumentRadius = new DoubleField( "HI-Radius" );
    private readonly DoubleField _heightOfInstrumentSlantOffset = new DoubleField( "HI-SlantOffset" );
    private readonly DoubleField _instrumentCircleReading = new DoubleField( "InstrumentCircle" );
    private readonly DoubleField _backsightAzimuth = new DoubleField( "BacksightAzimuth" );
    private readonly DbidField _backsightPointID = new DbidField( "BacksightPointID" );
    private readonly DbidField _instrumentID = new DbidField( "InstrumentID" );
    private readonly DoubleField _ppmDryTemperature = new DoubleField( "PpmDryTemperature" );
    private readonly DoubleField _ppmWetTemperature = new DoubleField( "PpmWetTemperature" );
    private readonly DoubleField _ppmAirPressure = new DoubleField( "PpmAirPressure" );
    private readonly DoubleField _ppmHumidity = new DoubleField( "PpmHumidity" );
    private readonly DoubleField _ppmFactor = new DoubleField( "PpmFactor" );
    #endregion
  }
}
