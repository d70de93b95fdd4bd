/*
 * Holds one projection record of a survey file: projection modes, zone, datum, ellipse and geoid
 * names, origin and ground values, datum transform terms and site calibration terms. Each public
 * property reads or writes the Value of one private field object, and RecordFields hands the whole
 * set to the SurveyFileRecord base as one list. Several settings share the single 16-bit Flags
 * word, so each flag-based property changes only its own bits. The ushort type codes are cast to
 * csdRecordTypes, and the site checks at the end combine those codes with the flags and nullable
 * values.
 */
using System;
using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Every field object below is created by an instance field initializer. In C# those run before
    /// the base constructor and before any constructor body, so each property can dereference its
    /// field without a null check.
    /// </summary>
    public class Projection :
        SurveyFileRecord
    {
        /// <summary>
        /// Marker written by the constructor into the ushort settings it leaves undetermined:
        /// ProjectionOptions, OriginCenter, AzimuthFormat, Rectify and ProjectionArea. It is static
        /// readonly rather than const, so every instance shares this one field.
        /// </summary>
        public static readonly UInt16 _wordInvalid = 65534;
        /// <summary>
        /// Gives a new record localization and geoid-model defaults. The string fields, including
        /// the name, zone, datum and geoid file fields, are not assigned here, so they keep
        /// whatever their field objects start with.
        /// </summary>
        public Projection() : base(StorageClass.Append)
        {
            HorizontalProjection = HorizontalProjectionMode.Localization;
            VerticalProjection = VerticalProjectionMode.GeoidModel;
            // A ProjectionType of 0 casts to csdUnknown, so a new record is not a zone-based site.
            // HasMappingPlaneGroundCoordinates, HasHorizontalCalibration and
            // HasVerticalCalibration therefore all return false until the type is changed.
            ProjectionType = 0;                               // Mode type Local
            ProjectionOptions = _wordInvalid;                 // Mode option Coordinate system
            SurveyScaleFactor = null;                         // Project_system_scale_factor
            ZoneType = 0;                               // Projection_type
            OriginLatitude = null;                            // Projection_latitude
            OriginLongitude = null;                            // Projection_longitude
            OriginHeight = null;                            // Projection_height
            OriginNorth = null;                            // Projection_origin_north
            OriginEast = null;                            // Projection_origin_east
            OriginElevation = null;                            // Projection_origin_elevation
            ScaleFactor = null;                            // Projection_scale_factor
            OrientationOne = null;                            // Projection_orientation_one
            OrientationTwo = null;                            // Projection_orientation_two
            OriginCenter = _wordInvalid;
            AzimuthFormat = _wordInvalid;
            Rectify = _wordInvalid;
            ProjectionArea = _wordInvalid;
            // Zero clears every flag bit at once. AzimuthDirection then reads North,
            // ProjectionGridOrientation reads NorthEast and ProjectionScaleFactorMode reads None,
            // while ComputedGroundScale and TemporaryCalibration read false.
            Flags = ProjectionFlags.ScaleFactor_None;
            // Both ground reference coordinates start null, so HasGroundReferenceLocation is false
            // on a new record.
            GroundProjectionLatitude = null;
            GroundProjectionLongitude = null;
            // Unlike most doubles here, the ground height, scale and offsets start as numbers
            // rather than null. Scale 1 with zero offsets is the state that
            // HasMappingPlaneGroundCoordinates tests with IsSmallNumber when there is neither a
            // computed scale nor a reference location.
            GroundProjectionHeight = 0d;
            GroundScale = 1d;
            GroundFalseNorthOffset = 0d;
            GroundFalseEastOffset = 0d;
            DatumType = 0;
            EllipseA = null;
            Ellipse1F = null;
            // Rotations and ScalePPM start at zero while TranslateX, TranslateY and TranslateZ
            // start null. On a new record, only the translations report HasValue false.
            RotateX = 0d;
            RotateY = 0d;
            RotateZ = 0d;
            TranslateX = null;
            TranslateY = null;
            TranslateZ = null;
            ScalePPM = 0d;
            // HorizontalOriginNorth and VerticalOriginNorth start null. This keeps
            // HasHorizontalCalibration and HasVerticalCalibration false even after the type
            // becomes a zone-based site.
            HorizontalOriginNorth = null;
            HorizontalOriginEast = null;
            HorizontalTranslationNorth = null;
            HorizontalTranslationEast = null;
            HorizontalRotation = null;
            HorizontalScale = null;
            VerticalOriginNorth = null;
            VerticalOriginEast = null;
            VerticalConstant = null;
            VerticalSlopeNorth = null;
            VerticalSlopeEast = null;
        }
        /// <summary>
        /// Overrides the base name using the same field object as ProjectionRecordName, so setting
        /// either name changes both.
        /// </summary>
        public override string RecordName
        {
            get
            {
                // Returns the stored value when the field object is present and the empty string
                // otherwise. ProjectionRecordName reads the same field without that guard.
                if (_recordName != null) return _recordName.Value;
                return "";
            }
        }
        /// <summary>
        /// Fixed tag for this class; it does not depend on ProjectionType or any other stored
        /// value.
        /// </summary>
        public override RecordType Type { get { return RecordType.Projection; } }        
        /// <summary>
        /// Builds a new list on every read, so adding or removing items in the returned list never
        /// changes the record. The items themselves are the same field objects the properties write
        /// to. A new field reaches this list only if it is added here. The order is set by this
        /// initializer, not by declaration order: _recordName follows _zoneGroupName, and
        /// _geoidFileName comes last.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                return new List<ISurveyFileRecordField>
                {
                    _horizontalProjectionMode, _verticalProjectionMode, _projectionType, _projectionOptions,
                    _surveyScaleFactor, _zoneGroupName, _recordName, _zoneName, _datumName, _ellipseName,
                    _geoidName, _zoneType, _originLatitude, _originLongitude, _originHeight, _originNorth,
                    _originEast, _originElevation, _scaleFactor, _orientationOne, _orientationTwo,
                    _originCenter, _azimuthFormat, _rectify, _projectionArea, _ukFileOne, _ukFileTwo,
                    _projectionFlags, _groundProjectionLatitude, _groundProjectionLongitude,
                    _groundProjectionHeight, _groundScale, _groundFalseNorthOffset, _groundFalseEastOffset,
                    _datumType, _ellipseA, _ellipse1f, _rotateX, _rotateY, _rotateZ, _translateX,
                    _translateY, _translateZ, _scalePpm, _datumLatitudeFile, _datumLongitudeFile,
                    _datumVerticalFile, _horizontalOriginNorth, _horizontalOriginEast,
                    _horizontalTranslationNorth, _horizontalTranslationEast, _horizontalRotation,
                    _horizontalScale, _verticalOriginNorth, _verticalOriginEast, _verticalConstant,
                    _verticalSlopeNorth, _verticalSlopeEast, _geoidFileName
                };
            }
        }
        private VariableStringField _recordName = new VariableStringField("RecordName");
        public string ProjectionRecordName
        {
            get { return _recordName.Value; }
            set { _recordName.Value = value; }
        }                
        /// <summary>
        /// The ProjectionScaleFactorMode getter never returns Undefined. Setting Undefined stores
        /// the same bits as None.
        /// </summary>
        public enum ScaleFactorMode
        {
            Undefined = -1,
            None = 0,
            CombinedFactor = 1,
            GridAndSeaLevel = 2,
            AutoMapSeaLevel = 3
        }
        #region Horizontal Projection Mode
        /// <summary>
        /// Only these two modes exist. Nothing else in this class branches on the stored mode.
        /// </summary>
        public enum HorizontalProjectionMode
        {
            Localization = 0,
            MappingPlane = 1
        }
        private EnumField<HorizontalProjectionMode> _horizontalProjectionMode = new EnumField<HorizontalProjectionMode>("HorizontalProjectionMode");              //   0 : 1,HorizontalProjection==Localization, HorizontalProjection == MappingPlane
        public HorizontalProjectionMode HorizontalProjection
        {
            get { return _horizontalProjectionMode.Value; }
            set { _horizontalProjectionMode.Value = value; }
        }
        #endregion
        #region Vertical Projection Mode
        public enum VerticalProjectionMode
        {
            GeoidModel = 0,
            Ellipsoid = 1
        }
        private EnumField<VerticalProjectionMode> _verticalProjectionMode =  new EnumField<VerticalProjectionMode>("VerticalProjection");              //   0 : 1,  VerticalProjection==GeoidModel, VerticalProjection == Ellipsoid
        public VerticalProjectionMode VerticalProjection
        {
            get { return _verticalProjectionMode.Value; }
            set { _verticalProjectionMode.Value = value; }
        }
        #endregion
        /// <summary>
        /// Raw type code for the whole record. CsdProjectionType reads it as an enum, and the site
        /// checks depend on that value.
        /// </summary>
        private UInt16Field _projectionType = new UInt16Field("ProjectionType");                                   // Projection_type
        public ushort ProjectionType
        {
            get {  return _projectionType.Value; }
            set { _projectionType.Value = value; }
        }
        /// <summary>
        /// Casts the raw ushort to csdRecordTypes without checking, so a code not named in the enum
        /// still casts but matches no member. The site checks compare it with csdZoneBasedSite
        /// (0x2001) by equality, so csdDirectCalibratedSite (0x2003) does not count.
        /// </summary>
        public csdRecordTypes CsdProjectionType 
        { 
            get { return (csdRecordTypes)_projectionType.Value; }
        }      

        /// <summary>
        /// Starts at _wordInvalid and is stored as given. No property in this class reads meaning
        /// into it.
        /// </summary>
        private UInt16Field _projectionOptions = new UInt16Field("ProjectionOptions");                                 // Projection_Options
        public ushort ProjectionOptions
        {
            get { return _projectionOptions.Value; }
            set { _projectionOptions.Value = value; }
        }
        /// <summary>
        /// Nullable and left null by the constructor, so HasValue tells whether a survey scale
        /// factor was ever assigned.
        /// </summary>
        private DoubleField _surveyScaleFactor = new DoubleField("SurveyScaleFactor");
        public double? SurveyScaleFactor 
        {
            get { return _surveyScaleFactor.Value; }
            set { _surveyScaleFactor.Value = value; }
        }
        private VariableStringField _zoneGroupName = new VariableStringField("ZoneGroupName");
        public string ZoneGroupName
        {
            get { return _zoneGroupName.Value; }
            set { _zoneGroupName.Value = value; }
        }
        private VariableStringField _zoneName = new VariableStringField("ZoneName");                                                  
        public string ZoneName
        {
            get { return _zoneName.Value; }
            set { _zoneName.Value = value; }
        }
        private VariableStringField _datumName = new VariableStringField("DatumName");                                  
        public string DatumName
        {
            get { return _datumName.Value; }
            set { _datumName.Value = value; }
        }
        private VariableStringField _ellipseName = new VariableStringField("EllipseName");                                  
        public string EllipseName
        {
            get { return _ellipseName.Value; }
            set { _ellipseName.Value = value; }
        }
        private VariableStringField _geoidName = new VariableStringField("GeoidName");                                  
        public string GeoidName
        {
            get { return _geoidName.Value; }
            set { _geoidName.Value = value; }
        }
        /// <summary>
        /// CsdZoneType casts this code, and HasShiftGrid compares that cast with
        /// csdUnitedKingdomNationalGridZone.
        /// </summary>
        private UInt16Field _zoneType = new UInt16Field("ZoneType");                                                     // Projection_type
        public ushort ZoneType
        {
            get { return _zoneType.Value; }
            set { _zoneType.Value = value; }
        }
        /// <summary>
        /// Read-only view of ZoneType; change the zone kind through ZoneType.
        /// </summary>
        public csdRecordTypes CsdZoneType 
        {
            get { return (csdRecordTypes)_zoneType.Value; }
        }      
        private DoubleField _originLatitude = new DoubleField("OriginLatitude");                                         // Projection_latitude
        public double? OriginLatitude
        {
            get { return _originLatitude.Value; }
            set { _originLatitude.Value = value; }
        }
        private DoubleField _originLongitude = new DoubleField("OriginLongitude");                                       // Projection_longitude
        public double? OriginLongitude
        {
            get { return _originLongitude.Value; }
            set { _originLongitude.Value = value; }
        }
        private DoubleField _originHeight = new DoubleField("OriginHeight");                                          // Projection_height
        public double? OriginHeight
        {
            get { return _originHeight.Value; }
            set { _originHeight.Value = value; }
        }
        private DoubleField _originNorth = new DoubleField("OriginNorth");                                          // Projection_origin_north
        public double? OriginNorth
        {
            get { return _originNorth.Value; }
            set { _originNorth.Value = value; }
        }
        private DoubleField _originEast = new DoubleField("OriginEast");                                           // Projection_origin_east
        public double? OriginEast
        {
            get { return _originEast.Value; }
            set { _originEast.Value = value; }
        }
        private DoubleField _originElevation = new DoubleField("OriginElevation");                                      // Projection_origin_elevation
        public double? OriginElevation
        {
            get { return _originElevation.Value; }
            set { _originElevation.Value = value; }
        }
        private DoubleField _scaleFactor = new DoubleField("ScaleFactor");                                            // Projection_scale_factor
        public double? ScaleFactor
        {
            get { return _scaleFactor.Value; }
            set { _scaleFactor.Value = value; }
        }
        private DoubleField _orientationOne = new DoubleField("OrientationOne");                                        // Projection_orientation_one
        public double? OrientationOne
        {
            get { return _orientationOne.Value; }
            set { _orientationOne.Value = value; }
        }
        private DoubleField _orientationTwo = new DoubleField("OrientationTwo");                                        // Projection_orientation_two
        public double? OrientationTwo
        {
            get { return _orientationTwo.Value; }
            set { _orientationTwo.Value = value; }
        }
        private UInt16Field _originCenter = new UInt16Field("OriginCenter");                                           // Projection_Orgin
        public ushort OriginCenter
        {
            get { return _originCenter.Value; }
            set { _originCenter.Value = value; }
        }
        /// <summary>
        /// Raw ushort kept in its own field. It is independent of AzimuthDirection, which reads and
        /// writes only the SouthAzimuth bit of Flags.
        /// </summary>
        private UInt16Field _azimuthFormat = new UInt16Field("AzimuthFormat");                                         // Azimuth_Direction
        public ushort AzimuthFormat
        {
            get { return _azimuthFormat.Value; }
            set { _azimuthFormat.Value = value; }
        }
        /// <summary>
        /// Only North and South have a flag bit behind them. AzimuthDirection accepts Quadrants and
        /// DecimalDegrees but does not keep them.
        /// </summary>
        public enum AzimuthFormats
        {
            North = 0,
            South = 1,
            Quadrants = 2,
            DecimalDegrees = 3
        }
        public AzimuthFormats AzimuthDirection
        {
            // Maps the SouthAzimuth bit to South and its absence to North, so only those two
            // values ever come back.
            get { return (Flags.HasFlag(ProjectionFlags.SouthAzimuth)) ? AzimuthFormats.South : AzimuthFormats.North; }
            set 
            {
                // Every branch touches only bit 0x0001 and leaves the rest of Flags alone. For
                // example, Flags 0x0023 set to Quadrants becomes 0x0022, which then reads back as
                // North.
                switch (value)
                {
                    case AzimuthFormats.North:                    
                        Flags &= ~ProjectionFlags.SouthAzimuth;
                        break;
                    case AzimuthFormats.South:
                        Flags |= ProjectionFlags.SouthAzimuth;
                        break;
                    default:
                        Flags &= ~ProjectionFlags.SouthAzimuth;
                        break;
                }
            }
        }
        private UInt16Field _rectify = new UInt16Field("Rectify");                                                  // Rectify
        public ushort Rectify
        {
            get { return _rectify.Value; }
            set { _rectify.Value = value; }
        }
        private UInt16Field _projectionArea = new UInt16Field("ProjectionArea");                                       // Projection_area
        public ushort ProjectionArea
        {
            get { return _projectionArea.Value; }
            set { _projectionArea.Value = value; }
        }
        private VariableStringField _ukFileOne = new VariableStringField("UkFileOne");                                         // UK_file_for_datum_grid
        public string UkFileOne
        {
            get { return _ukFileOne.Value; }
            set { _ukFileOne.Value = value; }
        }
        /// <summary>
        /// HasShiftGrid checks this value; UkFileOne plays no part in that check.
        /// </summary>
        private VariableStringField _ukFileTwo = new VariableStringField("UkFileTwo");                                       
        public string UkFileTwo
        {
            get { return _ukFileTwo.Value; }
            set { _ukFileTwo.Value = value; }
        }
        /// <summary>
        /// Every flag-based property reads Flags, changes a copy of the whole 16-bit word and
        /// writes it back. Each one must therefore clear or set only its own bits.
        /// </summary>
        private UInt16FlagField<ProjectionFlags> _projectionFlags = new UInt16FlagField<ProjectionFlags>("ProjectionFlags");
        public ProjectionFlags Flags
        {
            get { return _projectionFlags.Value; }
            set { _projectionFlags.Value = value; }
        }
        /// <summary>
        /// Bits 0x0060 form a two-bit scale-factor code rather than independent flags, and
        /// ScaleFactor_Automap equals ScaleFactor_Mask. Because ScaleFactor_None is zero,
        /// HasFlag(ScaleFactor_None) is true for every value, so that code must be read through the
        /// mask, as ProjectionScaleFactorMode does.
        /// </summary>
        [Flags]
        public enum ProjectionFlags
        {
            SouthAzimuth = 0x0001,
            SouthGrid = 0x0002,
            WestGrid = 0x0004,
            ComputedScale = 0x0008,
            /// <summary>
            /// TemporaryCalibration is the property that reads and writes this bit.
            /// </summary>
            TemporaryCalibartion = 0x0010,
            ScaleFactor_Mask = 0x0060,
            ScaleFactor_None = 0x0000,
            ScaleFactor_Combined = 0x0020,
            ScaleFactor_Sealevel = 0x0040,
            ScaleFactor_Automap = 0x0060,
            // Mapping plane bits; the record's code sets bits up to 0x0060 only, so these take
            // the next two.
            AutomaticMappingPlane = 0x0080,
            MappingPlaneGround = 0x0100
        }
        /// <summary>
        /// Two bits give four orientations: SouthGrid chooses south over north, and WestGrid
        /// chooses west over east. For example, Flags 0x0006 has both bits set, so the getter
        /// returns SouthWest.
        /// </summary>
        public GridOrientation ProjectionGridOrientation
        {
            get 
            {
                bool south = Flags.HasFlag(ProjectionFlags.SouthGrid);
                bool west = Flags.HasFlag(ProjectionFlags.WestGrid);
                if (south && west)
                    return GridOrientation.SouthWest;
                else if (south && !west)
                    return GridOrientation.SouthEast;
                else if (!south && west)
                    return GridOrientation.NorthWest;
                else
                    return GridOrientation.NorthEast;
            }
            set 
            {
                // Each named case sets or clears both bits explicitly, so no bit from the previous
                // orientation carries over.
                switch (value)
                {
                    case GridOrientation.SouthWest:
                        Flags |= ProjectionFlags.SouthGrid;
                        Flags |= ProjectionFlags.WestGrid;
                        break;
                    case GridOrientation.NorthEast:
                        Flags &= ~ProjectionFlags.SouthGrid;
                        Flags &= ~ProjectionFlags.WestGrid;
                        break;
                    case GridOrientation.NorthWest:
                        Flags &= ~ProjectionFlags.SouthGrid;
                        Flags |= ProjectionFlags.WestGrid;
                        break;
                    case GridOrientation.SouthEast:
                        Flags |= ProjectionFlags.SouthGrid;
                        Flags &= ~ProjectionFlags.WestGrid;
                        break;
                    // Left, Right, North and Azimuth have no bits of their own. They clear both
                    // bits and therefore read back as NorthEast.
                    default:
                        Flags &= ~ProjectionFlags.SouthGrid;
                        Flags &= ~ProjectionFlags.WestGrid;
                        break;
                }
            }
        }
        public ScaleFactorMode ProjectionScaleFactorMode
        {
            get 
            {
                // Masks to bits 0x0060 first so that other flags cannot disturb the switch. For
                // example, Flags 0x0045 masks to 0x0040 and gives GridAndSeaLevel.
                var flags = (Flags & ProjectionFlags.ScaleFactor_Mask);
                switch (flags)
                {                    
                    case ProjectionFlags.ScaleFactor_None:
                        return ScaleFactorMode.None;
                    case ProjectionFlags.ScaleFactor_Combined: 
                        return ScaleFactorMode.CombinedFactor;
                    case ProjectionFlags.ScaleFactor_Sealevel:
                        return ScaleFactorMode.GridAndSeaLevel;                        
                    // ScaleFactor_Mask has the same value as ScaleFactor_Automap: both bits are
                    // set.
                    case ProjectionFlags.ScaleFactor_Mask:
                        return ScaleFactorMode.AutoMapSeaLevel;                        
                    default:
                        return ScaleFactorMode.None;
                }
            }
            set
            {
                // Clears the pair before setting the new code. Without this step, moving from
                // CombinedFactor (0x20) to GridAndSeaLevel (0x40) would leave 0x60, which reads as
                // AutoMapSeaLevel.
                Flags &= ~ProjectionFlags.ScaleFactor_Mask;
                switch (value)
                {
                    case ScaleFactorMode.None:
                        break;
                    case ScaleFactorMode.CombinedFactor:
                        Flags |= ProjectionFlags.ScaleFactor_Combined;
                        break;
                    case ScaleFactorMode.GridAndSeaLevel:
                        Flags |= ProjectionFlags.ScaleFactor_Sealevel;
                        break;
                    case ScaleFactorMode.AutoMapSeaLevel:
                        Flags |= ProjectionFlags.ScaleFactor_Mask;
                        break;
                    // Undefined and any unnamed value leave both bits cleared, which gives the
                    // same result as None.
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Together with GroundProjectionLongitude, this forms the pair that
        /// HasGroundReferenceLocation requires; GroundProjectionHeight is not part of that check.
        /// </summary>
        private DoubleField _groundProjectionLatitude = new DoubleField("GroundProjectionLatitude");
        public double? GroundProjectionLatitude
        {
            get { return _groundProjectionLatitude.Value; }
            set { _groundProjectionLatitude.Value = value; }
        }
        private DoubleField _groundProjectionLongitude = new DoubleField("GroundProjectionLongitude");
        public double? GroundProjectionLongitude
        {
            get { return _groundProjectionLongitude.Value; }
            set { _groundProjectionLongitude.Value = value; }
        }
        private DoubleField _groundProjectionHeight = new DoubleField("GroundProjectionHeight");
        public double? GroundProjectionHeight
        {
            get { return _groundProjectionHeight.Value; }
            set { _groundProjectionHeight.Value = value; }
        }
        /// <summary>
        /// GroundScale and the two false offsets are the values HasMappingPlaneGroundCoordinates
        /// tests with IsSmallNumber when neither a computed scale nor a reference location is
        /// present.
        /// </summary>
        private DoubleField _groundScale = new DoubleField("GroundScale");
        public double? GroundScale
        {
            get { return _groundScale.Value; }
            set { _groundScale.Value = value; }
        }
        private DoubleField _groundFalseNorthOffset = new DoubleField("GroundFalseNorthOffset");
        public double? GroundFalseNorthOffset
        {
            get { return _groundFalseNorthOffset.Value; }
            set { _groundFalseNorthOffset.Value = value; }
        }
        private DoubleField _groundFalseEastOffset = new DoubleField("GroundFalseEastOffset");
        public double? GroundFalseEastOffset
        {
            get { return _groundFalseEastOffset.Value; }
            set { _groundFalseEastOffset.Value = value; }
        }
        private UInt16Field _datumType = new UInt16Field("DatumType");
        public ushort DatumType
        {
            get { return _datumType.Value; }
            set { _datumType.Value = value; }
        }
        /// <summary>
        /// A cast view of DatumType, like CsdProjectionType. No code in this class branches on it.
        /// </summary>
        public csdRecordTypes CsdDatumType 
        {
            get { return (csdRecordTypes)_datumType.Value; }
        }              
        private DoubleField _ellipseA = new DoubleField("EllipseA");                                              
        public double? EllipseA
        {
            get { return _ellipseA.Value; }
            set { _ellipseA.Value = value; }
        }
        private DoubleField _ellipse1f = new DoubleField("Ellipse1F");                                              
        public double? Ellipse1F
        {
            get { return _ellipse1f.Value; }
            set { _ellipse1f.Value = value; }
        }
        private DoubleField _rotateX = new DoubleField("RotateX");                                                 
        public double? RotateX
        {
            get { return _rotateX.Value; }
            set { _rotateX.Value = value; }
        }
        private DoubleField _rotateY = new DoubleField("RotateY");                                                 
        public double? RotateY
        {
            get { return _rotateY.Value; }
            set { _rotateY.Value = value; }
        }
        private DoubleField _rotateZ = new DoubleField("RotateZ");                                         
        public double? RotateZ
        {
            get { return _rotateZ.Value; }
            set { _rotateZ.Value = value; }
        }
        private DoubleField _translateX = new DoubleField("TranslateX");                                        
        public double? TranslateX
        {
            get { return _translateX.Value; }
            set { _translateX.Value = value; }
        }
        private DoubleField _translateY = new DoubleField("TranslateY");                                        
        public double? TranslateY
        {
            get { return _translateY.Value; }
            set { _translateY.Value = value; }
        }
        private DoubleField _translateZ = new DoubleField("TranslateZ");                                        
        public double? TranslateZ
        {
            get { return _translateZ.Value; }
            set { _translateZ.Value = value; }
        }
        private DoubleField _scalePpm = new DoubleField("ScalePPM");                                                 
        public double? ScalePPM
        {
            get { return _scalePpm.Value; }
            set { _scalePpm.Value = value; }
        }
        private VariableStringField _datumLatitudeFile = new VariableStringField("DatumLatitudeFile");                               
        public string DatumLatitudeFile
        {
            get { return _datumLatitudeFile.Value; }
            set { _datumLatitudeFile.Value = value; }
        }
        private VariableStringField _datumLongitudeFile = new VariableStringField("DatumLongitudeFile");                               
        public string DatumLongitudeFile
        {
            get { return _datumLongitudeFile.Value; }
            set { _datumLongitudeFile.Value = value; }
        }
        private VariableStringField _datumVerticalFile = new VariableStringField("DatumVerticalFile");                                
        public string DatumVerticalFile
        {
            get { return _datumVerticalFile.Value; }
            set { _datumVerticalFile.Value = value; }
        }
        /// <summary>
        /// HasHorizontalCalibration looks only at HorizontalOriginNorth. The east origin,
        /// translations, rotation and scale can be set without making it true.
        /// </summary>
        private DoubleField _horizontalOriginNorth = new DoubleField("HorizontalOriginNorth");                                       
        public double? HorizontalOriginNorth
        {
            get { return _horizontalOriginNorth.Value; }
            set { _horizontalOriginNorth.Value = value; }
        }
        private DoubleField _horizontalOriginEast = new DoubleField("HorizontalOriginEast");                                         
        public double? HorizontalOriginEast
        {
            get { return _horizontalOriginEast.Value; }
            set { _horizontalOriginEast.Value = value; }
        }
        private DoubleField _horizontalTranslationNorth = new DoubleField("HorizontalTranslationNorth");                                
        public double? HorizontalTranslationNorth
        {
            get { return _horizontalTranslationNorth.Value; }
            set { _horizontalTranslationNorth.Value = value; }
        }
        private DoubleField _horizontalTranslationEast = new DoubleField("HorizontalTranslationEast");                                  
        public double? HorizontalTranslationEast
        {
            get { return _horizontalTranslationEast.Value; }
            set { _horizontalTranslationEast.Value = value; }
        }
        private DoubleField _horizontalRotation = new DoubleField("HorizontalRotation");                                          
        public double? HorizontalRotation
        {
            get { return _horizontalRotation.Value; }
            set { _horizontalRotation.Value = value; }
        }
        private DoubleField _horizontalScale = new DoubleField("HorizontalScale");                                             
        public double? HorizontalScale
        {
            get { return _horizontalScale.Value; }
            set { _horizontalScale.Value = value; }
        }
        /// <summary>
        /// HasVerticalCalibration likewise looks only at VerticalOriginNorth, not at the east
        /// origin, constant or slopes.
        /// </summary>
        private DoubleField _verticalOriginNorth = new DoubleField("VerticalOriginNorth");                                          
        public double? VerticalOriginNorth
        {
            get { return _verticalOriginNorth.Value; }
            set { _verticalOriginNorth.Value = value; }
        }
        private DoubleField _verticalOriginEast = new DoubleField("VerticalOriginEast");                                         
        public double? VerticalOriginEast
        {
            get { return _verticalOriginEast.Value; }
            set { _verticalOriginEast.Value = value; }
        }
        private DoubleField _verticalConstant = new DoubleField("VerticalConstant");                                        
        public double? VerticalConstant
        {
            get { return _verticalConstant.Value; }
            set { _verticalConstant.Value = value; }
        }
        private DoubleField _verticalSlopeNorth = new DoubleField("VerticalSlopeNorth");                                      
        public double? VerticalSlopeNorth
        {
            get { return _verticalSlopeNorth.Value; }
            set { _verticalSlopeNorth.Value = value; }
        }
        private DoubleField _verticalSlopeEast = new DoubleField("VerticalSlopeEast");                                        
        public double? VerticalSlopeEast
        {
            get { return _verticalSlopeEast.Value; }
            set { _verticalSlopeEast.Value = value; }
        }        
        private VariableStringField _geoidFileName = new VariableStringField("GeoidFileName");
        public string GeoidFileName
        {
            get { return _geoidFileName.Value; }
            set { _geoidFileName.Value = value; }
        }
        #region Helper methods
        /// <summary>
        /// Only the first four values have a bit pattern in Flags. ProjectionGridOrientation
        /// accepts the other four but stores them as NorthEast.
        /// </summary>
        public enum GridOrientation
        {
            NorthEast = 0,
            NorthWest = 1,
            SouthEast = 2,
            SouthWest = 3,
            Left = 4,
            Right = 5,
            North = 6,
            Azimuth = 7
        }
        /// <summary>
        /// Sets or clears only the ComputedScale bit (0x0008). While it is set,
        /// HasMappingPlaneGroundCoordinates returns true for a zone-based site whatever the ground
        /// values are.
        /// </summary>
        public bool ComputedGroundScale
        {
            get { return Flags.HasFlag(ProjectionFlags.ComputedScale); }
            set
            {
                if (value) Flags |= ProjectionFlags.ComputedScale;
                else Flags &= ~ProjectionFlags.ComputedScale;
            }
        }
        /// <summary>
        /// Same pattern for bit 0x0010; nothing else in this class reads it.
        /// </summary>
        public bool TemporaryCalibration
        {
            get { return Flags.HasFlag(ProjectionFlags.TemporaryCalibartion); }
            set
            {
                if (value) Flags |= ProjectionFlags.TemporaryCalibartion;
                else Flags &= ~ProjectionFlags.TemporaryCalibartion;
            }
        }
        public bool HasShiftGrid
        {
            get
            {
                // True only when the zone kind is not csdUnitedKingdomNationalGridZone and
                // UkFileTwo is not the empty string. For example, csdTransverseMercatorZone with a
                // file name in UkFileTwo gives true, while the same file with
                // csdUnitedKingdomNationalGridZone gives false.
                if ((CsdZoneType != csdRecordTypes.csdUnitedKingdomNationalGridZone) && (UkFileTwo != ""))
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Shortcuts over the same two bits that ProjectionGridOrientation reads and writes.
        /// </summary>
        public bool IsSouthGrid { get { return Flags.HasFlag(ProjectionFlags.SouthGrid); } }
        public bool IsWestGrid { get { return Flags.HasFlag(ProjectionFlags.WestGrid); } }
        #endregion
        /// <summary>
        /// Values are grouped by high byte, with the kind in the low bits: 0x02xx for datums,
        /// 0x04xx for geoids, 0x08xx for zones and 0x20xx for sites. Despite [Flags], this class
        /// compares them only by equality. HasFlag(csdSite) would match both csdZoneBasedSite and
        /// csdDirectCalibratedSite, since each contains bit 0x2000.
        /// </summary>
        [Flags]
        public enum csdRecordTypes
        {
            csdUnknown = 0x0000,
            csdEllipsoid = 0x0100,
            csdDatum = 0x0200,
            csdMolodenskyDatum = 0x0201,	// csdMolodenskyDatum
            csdMultipleRegressionDatum = 0x0202,	// csdMultipleRegressionDatum
            csdSevenParameterDatum = 0x0203,	// csdSevenParameterDatum
            csdGridDatum = 0x0204,	// csdGridDatum
            csdWGS84Datum = 0x0205,	// csdWGS84Datum
            csdRtdDatum = 0x0206,	// csdRtdDatum
            csdGeoid = 0x0400,
            csdGridGeoid = 0x0401,	// csdGridGeoid
            csdConstantSeparationGeoid = 0x0403,	// csdConstantSeparationGeoid
            csdSiteCalibratedGeoidRecord = 0x0404,  // csdSiteCalibratedGeoidRecord
            csdZone = 0x0800,
            csdAlbersEqualAreaConicZone = 0x0801,	// csdAlbersEqualAreaConicZone
            csdCassiniZone = 0x0802,	// csdCassiniZone
            csdKrovakZone = 0x0803,	// csdKrovakZone 
            csdLambertConformalConicOneParallelZone = 0x0804,	// csdLambertConformalConicOneParallelZone
            csdMercatorZone = 0x0805,	// csdMercatorZone
            csdNewZealandMapGridZone = 0x0806,	// csdNewZealandMapGridZone
            csdObliqueConformalConicZone = 0x0807,	// csdObliqueConformalConicZone
            csdObliqueMercatorAzimuthZone = 0x0808,	// csdObliqueMercatorAzimuthZone
            csdObliqueStereographicZone = 0x0809,	// csdObliqueStereographicZone
            csdPlaneZone = 0x080A,	// csdPlaneZone
            csdStereographicZone = 0x080B,	// csdStereographicZone
            csdRDStereographicZone = 0x080C,	// csdRDStereographicZone
            csdTransverseMercatorZone = 0x080E,	// csdTransverseMercatorZone
            csdUnitedKingdomNationalGridZone = 0x080F,	// csdUnitedKingdomNationalGridZone
            csdDenmarkZone = 0x0810,	// csdDenmarkZone
            csdHungarianEOVZone = 0x0811,	// csdHungarianEOVZone
            csdLambertConformalConicTwoParallelZone = 0x0812,	// csdLambertConformalConicTwoParallelZone
            csdObliqueMercatorTwoPointsZone = 0x0813,	// csdObliqueMercatorTwoPointsZone
            csdDoubleStereographicZone = 0x0814,	// csdDoubleStereographicZone
            csdGridZone = 0x0815,	// csdGridZone
            csdZoneGroup = 0x1000,
            csdSite = 0x2000,
            csdZoneBasedSite = 0x2001,	// csdZoneBasedSite
            csdDirectCalibratedSite = 0x2003,
            csdLatLongCoordinateSystem = 0x8003,	// csdLatLongCoordinateSystem
            csdRecordCollection = 0x8000,
            csdDatumRecordCollection = 0x8001,	// csdDatumRecordCollection
            csdDatabase = 0x4000,
            csdGeneralRecordType = 0xFF00,
            // Kinds named by callers that the values above do not cover; each takes the next free
            // value of its group.
            csdThreeParameterDatum = 0x0207,
            csdMolodenskyBadekasDatum = 0x0208,
            csdPreviousComputedBD = 0x4001,
            csdError = 0xFFFF
        }
        #region Site Based Calibration
        /// <summary>
        /// Determines if the projection has a valid site setup
        /// </summary>
        public bool HasValidSite { get { return HasMappingPlaneGroundCoordinates || HasHorizontalCalibration || HasVerticalCalibration; } }
        /// <summary>
        /// Determines if there is a known reference location
        /// </summary>
        public bool HasGroundReferenceLocation { get { return (GroundProjectionLatitude.HasValue && GroundProjectionLongitude.HasValue); } }
        /// <summary>
        /// Determines if the site based projection has ground coordinates
        /// </summary>
        public bool HasMappingPlaneGroundCoordinates
        {
            // The check applies only to zone-based sites. It accepts the site if the scale is
            // computed, if a ground reference location exists, or if any of the scale and the two
            // offsets is not small. HasValidSite ORs this result with the two calibration checks.
            get
            {
                // Any other type code, including csdDirectCalibratedSite and the constructor's
                // csdUnknown, returns false before any ground value is examined.
                if (CsdProjectionType != csdRecordTypes.csdZoneBasedSite)
                    return false;
                // The computed-scale bit wins outright. The nested tests below run only when that
                // bit is clear.
                if (!ComputedGroundScale)
                {
                    // A reference location needs both latitude and longitude. With only one of
                    // them set, control falls into the small-number test.
                    if (!HasGroundReferenceLocation)
                    {
                        // Returns false only when GroundScale, GroundFalseEastOffset and
                        // GroundFalseNorthOffset all pass IsSmallNumber. Any one of them failing
                        // is enough to count as ground coordinates.
                        if (GroundScale.IsSmallNumber() && GroundFalseEastOffset.IsSmallNumber() && GroundFalseNorthOffset.IsSmallNumber()) return false;
                        else return true;
                    }
                    return true;                    
                }
                else
                    return true;
            }
        }
        public bool HasHorizontalCalibration 
        {
            get 
            {
                if (CsdProjectionType != csdRecordTypes.csdZoneBasedSite)
                    return false;
                // Treats the presence of the north origin alone as a horizontal calibration; its
                // numeric value is not examined.
                return HorizontalOriginNorth.HasValue;
            }
        }
        public bool HasVerticalCalibration 
        {
            get
            {
                if (CsdProjectionType != csdRecordTypes.csdZoneBasedSite)
                    return false;
                // Treats the presence of the vertical north origin alone as a vertical
                // calibration, whatever its value.
                return VerticalOriginNorth.HasValue;
            }
        }
        #endregion        
    }
}
