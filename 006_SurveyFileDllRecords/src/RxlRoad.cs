using System;
using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Road design record built from nested list fields: horizontal and vertical alignment
    /// segments, template placements, superelevation and widening entries, templates, station
    /// equations and additional points, each with its own ordered field list.
    /// </summary>
    public class RxlRoad : SurveyFileRecord
    {
        /// <summary>
        /// Instance field, not a constant, so it is read through an RxlRoad object. Nothing in this
        /// class compares it against a file's version.
        /// </summary>
        public readonly double MinimumRxlSchemaVersion = 6.3;
        #region enums
        /// <summary>
        /// Members have implicit values starting at 0 (Clothoid = 0, NSWCubicParabola = 4).
        /// Inserting or reordering members shifts the numbers behind every later member.
        /// </summary>
        public enum SpiralTypes
        {
            Clothoid,
            Cubic,
            Bloss,
            KoreanCubicParabola,
            NSWCubicParabola

        };

        public enum RoadStartMethodTypes
        {
            UserDefinedCoordinates,
            ExistingPoint
        };

        public enum CrosssectionInterpolationMethodTypes
        {
            Elevation,
            CrossSlope
        };


        #endregion
        #region classes
        /// <summary>
        /// One horizontal alignment element. Which of its fields matter depends on SegmentType. The
        /// single stored keyin method number is read through the Straight, Arc or Spiral method
        /// enum that matches that type.
        /// </summary>
        public class HorizontalAlignmentSegment : ListFieldBaseClass
        {
            #region enums
            /// <summary>
            /// Unknown is pinned to -1 so the real types keep 0 to 3 (Straight = 0, ExitSpiral =
            /// 3). The constructor starts every segment as Unknown.
            /// </summary>
            public enum SegmentTypes
            {
                Unknown = -1,
                Straight,
                Arc,
                EntrySpiral,
                ExitSpiral
            };
            /// <summary>
            /// Undefined (-1) exists only as a getter result. The StraightKeyinMethod setter
            /// rejects it, so only 0 to 3 are ever written to the keyin field.
            /// </summary>
            public enum StraightMethodTypes
            {
                Undefined = -1,
                AzimuthAndLength,
                AzimuthAndEndStation,
                UserDefinedCoordinates,
                ExistingPoint
            };

            /// <summary>
            /// The number stored for an arc is the position here minus the -1 offset:
            /// RadiusAndLength = 0 through ExistingPointAndCentrePoint = 8. Reordering members
            /// changes what existing stored numbers mean.
            /// </summary>
            public enum ArcMethodTypes
            {
                Undefined = -1,
                RadiusAndLength,
                RadiusAndEndStation,
                DeltaAngleAndRadius,
                DeflectionAngleAndLength,
                DeflectionAngleAndEndStation,
                EndCoordinates,
                ExistingPoint,
                EndCoordinatesAndCentrePointCoordinates,
                ExistingPointAndCentrePoint
            };

            public enum SpiralMethodTypes
            {
                Undefined = -1,
                RadiusAndLength,
                RadiusAndEndStation
            };

            public enum DirectionTypes
            {
                Right,
                Left
            };
            #endregion
            #region subfields
            /// <summary>
            /// Field name strings identify each value to the base field classes. Renaming one here
            /// changes the name the value is stored and found under.
            /// </summary>
            private EnumField<SegmentTypes> _type = new EnumField<SegmentTypes>("SegmentType");
            private DoubleField _startStation = new DoubleField("StartStation");
            private DoubleField _startAzimuth = new DoubleField("StartAzimuth");
            private DoubleField _startCoordinateNorth = new DoubleField("StartCoordinateNorth");
            private DoubleField _startCoordinateEast = new DoubleField("StartCoordinateEast");
            private DoubleField _length = new DoubleField("Length");
            private DoubleField _endStation = new DoubleField("EndStation");
            private DoubleField _endAzimuth = new DoubleField("EndAzimuth");
            private DoubleField _endCoordinateNorth = new DoubleField("EndCoordianteNorth");
            private DoubleField _endCoordinateEast = new DoubleField("EndCoordianteEast");
            /// <summary>
            /// Stored as a byte, not a bool. The TangentialToPrevious property maps any nonzero
            /// byte to true and always writes 0 or 1.
            /// </summary>
            private ByteField _tangentialToPrevious = new ByteField("TangentialToPrevious");
            private ByteField _matchingRadiiToPrevious = new ByteField("MatchingRadiiToPrevious");
            /// <summary>
            /// Shared by all three keyin method properties. The same unsigned number means a
            /// straight, arc or spiral method depending on SegmentType, so changing SegmentType
            /// after setting a method reinterprets it. A stored 2 reads as UserDefinedCoordinates
            /// on a Straight but as DeltaAngleAndRadius on an Arc.
            /// </summary>
            private UInt32Field _keyinMethod = new UInt32Field("KeyinMethod");
            private EnumField<DirectionTypes> _direction = new EnumField<DirectionTypes>("Direction");
            private DoubleField _radius = new DoubleField("Radius");
            private DoubleField _angle = new DoubleField("Angle");
            private DoubleField _centerPointCoordinateNorth = new DoubleField("CenterPointCoordinateNorth");
            private DoubleField _centerPointCoordinateEast = new DoubleField("CenterPointCoordinateEast");
            private ByteField _largeArc = new ByteField("LargeArc");
            private DoubleField _transitionXc = new DoubleField("TransitionXc");
            private DoubleField _startRadius = new DoubleField("StartRadius");
            private DoubleField _endRadius = new DoubleField("EndRadius");
            #endregion
            #region public properties
            public SegmentTypes SegmentType { get { return _type.Value; } set { _type.Value = value; } }
            public double? StartStation { get { return _startStation.Value; } set { _startStation.Value = value; } }
            public double? StartAzimuth { get { return _startAzimuth.Value; } set { _startAzimuth.Value = value; } }
            public double? StartCoordinateNorth { get { return _startCoordinateNorth.Value; } set { _startCoordinateNorth.Value = value; } }
            public double? StartCoordinateEast { get { return _startCoordinateEast.Value; } set { _startCoordinateEast.Value = value; } }
            public double? Length { get { return _length.Value; } set { _length.Value = value; } }
            public double? EndStation { get { return _endStation.Value; } set { _endStation.Value = value; } }
            public double? EndAzimuth { get { return _endAzimuth.Value; } set { _endAzimuth.Value = value; } }
            public double? EndCoordinateNorth { get { return _endCoordinateNorth.Value; } set { _endCoordinateNorth.Value = value; } }
            public double? EndCoordinateEast { get { return _endCoordinateEast.Value; } set { _endCoordinateEast.Value = value; } }
            /// <summary>
            /// Reading treats any nonzero byte as true. Writing stores exactly 1 or 0, so a stored
            /// 5 reads true but comes back as 1 once it is reassigned.
            /// </summary>
            public bool TangentialToPrevious
            {
                get { return (_tangentialToPrevious.Value != 0); }
                set
                {
                    if (value)
                        _tangentialToPrevious.Value = 1;
                    else
                        _tangentialToPrevious.Value = 0;
                }
            }
            public bool MatchingRadiiToPrevious
            {
                get { return (_matchingRadiiToPrevious.Value != 0); }
                set
                {
                    if (value)
                        _matchingRadiiToPrevious.Value = 1;
                    else
                        _matchingRadiiToPrevious.Value = 0;
                }
            }

            /// <summary>
            /// Only meaningful when SegmentType is Straight. For any other type the getter returns
            /// Undefined rather than reinterpreting the shared keyin number.
            /// </summary>
            public StraightMethodTypes StraightKeyinMethod
            {
                get
                {
                    // Guarding on type keeps an arc or spiral method number from being reported as
                    // a straight method.
                    if (SegmentTypes.Straight != SegmentType)
                        return StraightMethodTypes.Undefined;

                    // A stored number with no matching member reads as Undefined instead of
                    // producing an out-of-range enum value.
                    if (Enum.IsDefined(typeof(StraightMethodTypes), (int)_keyinMethod.Value))
                        return (StraightMethodTypes)Enum.ToObject(typeof(StraightMethodTypes), _keyinMethod.Value);

                    return StraightMethodTypes.Undefined;
                }
                set
                {
                    // SegmentType must be set to Straight before the method is assigned. The other
                    // order throws here.
                    if (SegmentTypes.Straight != SegmentType)
                        throw new InvalidOperationException("Segment is not of type STRAIGHT");

                    // Undefined is -1, which has no unsigned form. Rejecting it here means
                    // Convert.ToUInt32 below only ever sees 0 or more.
                    if (StraightMethodTypes.Undefined == value)
                        throw (new IndexOutOfRangeException("Cannot set to Undefined"));

                    // The enum's numeric value is what is stored: AzimuthAndEndStation becomes 1.
                    _keyinMethod.Value = Convert.ToUInt32(value);
                }
            }

            /// <summary>
            /// Same pattern as StraightKeyinMethod, gated on SegmentType being Arc. Assigning
            /// SegmentType = Arc must come first or the setter throws.
            /// </summary>
            public ArcMethodTypes ArcKeyinMethod
            {
                get
                {
                    if (SegmentTypes.Arc != SegmentType)
                        return ArcMethodTypes.Undefined;

                    if (Enum.IsDefined(typeof(ArcMethodTypes), (int)_keyinMethod.Value))
                        return (ArcMethodTypes)Enum.ToObject(typeof(ArcMethodTypes), _keyinMethod.Value);

                    return ArcMethodTypes.Undefined;
                }
                set
                {
                    // Prevents an arc method number from being written while the segment is
                    // another type, where it would be read through a different enum.
                    if (SegmentTypes.Arc != SegmentType)
                        throw new InvalidOperationException("Segment is not of type ARC");

                    if (ArcMethodTypes.Undefined == value)
                        throw (new IndexOutOfRangeException("Cannot set to Undefined"));

                    _keyinMethod.Value = Convert.ToUInt32(value);
                }
            }

            /// <summary>
            /// Entry and exit spirals share the same method enum, so either spiral type passes both
            /// the getter and setter checks.
            /// </summary>
            public SpiralMethodTypes SpiralKeyinMethod
            {
                get
                {
                    // Both spiral types are accepted. Every other type, including Unknown, yields
                    // Undefined.
                    if ((SegmentTypes.EntrySpiral != SegmentType) && (SegmentTypes.ExitSpiral != SegmentType))
                        return SpiralMethodTypes.Undefined;

                    if (Enum.IsDefined(typeof(SpiralMethodTypes), (int)_keyinMethod.Value))
                        return (SpiralMethodTypes)Enum.ToObject(typeof(SpiralMethodTypes), _keyinMethod.Value);

                    return SpiralMethodTypes.Undefined;
                }
                set
                {
                    // The segment must already be EntrySpiral or ExitSpiral before a spiral method
                    // is assigned.
                    if ((SegmentTypes.EntrySpiral != SegmentType) && (SegmentTypes.ExitSpiral != SegmentType))
                        throw new InvalidOperationException("Segment is not of type SPIRAL");

                    if (SpiralMethodTypes.Undefined == value)
                        throw (new IndexOutOfRangeException("Cannot set to Undefined"));

                    _keyinMethod.Value = Convert.ToUInt32(value);
                }
            }

            public DirectionTypes Direction { get { return _direction.Value; } set { _direction.Value = value; } }
            public double? Radius { get { return _radius.Value; } set { _radius.Value = value; } }
            public double? Angle { get { return _angle.Value; } set { _angle.Value = value; } }
            public double? CenterPointCoordinateNorth { get { return _centerPointCoordinateNorth.Value; } set { _centerPointCoordinateNorth.Value = value; } }
            public double? CenterPointCoordinateEast { get { return _centerPointCoordinateEast.Value; } set { _centerPointCoordinateEast.Value = value; } }
            /// <summary>
            /// Same byte-backed flag convention: zero is false, anything else true, and writes are
            /// normalised to 0 or 1.
            /// </summary>
            public bool LargeArc
            {
                get
                {
                    if (_largeArc.Value == 0)
                        return (false);
                    else
                        return (true);
                }
                set
                {
                    if (value)
                        _largeArc.Value = 1;
                    else
                        _largeArc.Value = 0;
                }
            }
            public double? TransitionXc { get { return _transitionXc.Value; } set { _transitionXc.Value = value; } }
            public double? StartRadius { get { return _startRadius.Value; } set { _startRadius.Value = value; } }
            public double? EndRadius { get { return _endRadius.Value; } set { _endRadius.Value = value; } }
            #endregion
            #region constructor
            /// <summary>
            /// New segments start as Unknown with every numeric value null and the flags false, so
            /// a caller must set SegmentType before any keyin method setter will accept a value.
            /// </summary>
            public HorizontalAlignmentSegment()
                : base("HorizontalAlignmentSegment")
            {
                SegmentType = SegmentTypes.Unknown;
                StartStation = null;
                StartAzimuth = null;
                StartCoordinateNorth = null;
                StartCoordinateEast = null;
                Length = null;
                EndStation = null;
                EndAzimuth = null;
                EndCoordinateNorth = null;
                EndCoordinateEast = null;
                TangentialToPrevious = false;
                MatchingRadiiToPrevious = false;
                // Right is the default direction because it is the 0 member of DirectionTypes.
                Direction = DirectionTypes.Right;
                Radius = null;
                Angle = null;
                TransitionXc = null;
                StartRadius = null;
                EndRadius = null;
                CenterPointCoordinateNorth = null;
                CenterPointCoordinateEast = null;
                LargeArc = false;
            }
            #endregion
            #region overrides
            /// <summary>
            /// A new list is built on every read. The order here is the order the base class
            /// receives the fields, so inserting or moving an entry changes that sequence for every
            /// segment.
            /// </summary>
            protected override IList<ISurveyFileRecordField> SubFields
            {
                get
                {
                    List<ISurveyFileRecordField> list = new List<ISurveyFileRecordField>();
                    list.Add(_type);
                    list.Add(_startStation);
                    list.Add(_startAzimuth);
                    list.Add(_startCoordinateNorth);
                    list.Add(_startCoordinateEast);
                    list.Add(_length);
                    list.Add(_endStation);
                    list.Add(_endAzimuth);
                    list.Add(_endCoordinateNorth);
                    list.Add(_endCoordinateEast);
                    list.Add(_tangentialToPrevious);
                    list.Add(_matchingRadiiToPrevious);
                    // The keyin method sits between the flags and the direction, independent of
                    // which method enum is used to read it.
                    list.Add(_keyinMethod);
                    list.Add(_direction);
                    list.Add(_radius);
                    list.Add(_angle);
                    list.Add(_centerPointCoordinateNorth);
                    list.Add(_centerPointCoordinateEast);
                    list.Add(_largeArc);
                    list.Add(_transitionXc);
                    list.Add(_startRadius);
                    list.Add(_endRadius);
                    return list;
                }
            }
            #endregion
        }

        /// <summary>
        /// One vertical alignment element. SegmentType and MethodType are plain stored enums with
        /// no cross-checks, unlike the horizontal keyin methods.
        /// </summary>
        public class VerticalAlignmentSegment : ListFieldBaseClass
        {
            #region enums
            /// <summary>
            /// Unknown = -1 keeps Point at 0. New segments are created as Unknown.
            /// </summary>
            public enum SegmentTypes
            {
                Unknown = -1,
                Point,
                Arc,
                Parabola,
                AsymmetricParabola
            };

            /// <summary>
            /// Unlike the horizontal segment, the method here is an enum field of its own, so it
            /// can be set in any order relative to SegmentType.
            /// </summary>
            public enum MethodTypes
            {
                Unknown = -1,
                PointOfInflection,
                StartAndEndPoints
            }
            #endregion
            #region subfields
            private EnumField<SegmentTypes> _type = new EnumField<SegmentTypes>("SegmentType");
            /// <summary>
            /// Stored under the name "KeyinMethod", the same name the horizontal segment uses for
            /// its unsigned method number, but as an enum field.
            /// </summary>
            private EnumField<MethodTypes> _method = new EnumField<MethodTypes>("KeyinMethod");
            private DoubleField _intersectionPointStation = new DoubleField("IntersectionPointStation");
            private DoubleField _intersectionPointElevation = new DoubleField("IntersectionPointElevation");
            private DoubleField _gradeIn = new DoubleField("GradeIn");
            private DoubleField _gradeOut = new DoubleField("GradeOut");
            private DoubleField _centerPointStation = new DoubleField("CenterPointStation");
            private DoubleField _centerPointElevation = new DoubleField("CenterPointElevation");
            private DoubleField _startPointStation = new DoubleField("StartPointStation");
            private DoubleField _startPointElevation = new DoubleField("StartPointElevation");
            private DoubleField _endPointStation = new DoubleField("EndPointStation");
            private DoubleField _endPointElevation = new DoubleField("EndPointElevation");
            private DoubleField _sagSummitPointStation = new DoubleField("SagSummitPointStation");
            private DoubleField _sagSummitPointElevation = new DoubleField("SagSummitPointElevation");
            private DoubleField _radius = new DoubleField("Radius");
            private DoubleField _length = new DoubleField("Length");
            private DoubleField _lengthIn = new DoubleField("LengthIn");
            private DoubleField _lengthOut = new DoubleField("LengthOut");
            private DoubleField _kFactor = new DoubleField("K_Factor");
            #endregion
            #region public properties
            public SegmentTypes SegmentType { get { return _type.Value; } set { _type.Value = value; } }
            public MethodTypes MethodType { get { return _method.Value; } set { _method.Value = value; } }
            public double? IntersectionPointStation { get { return (_intersectionPointStation.Value); } set { _intersectionPointStation.Value = value; } }
            public double? IntersectionPointElevation { get { return (_intersectionPointElevation.Value); } set { _intersectionPointElevation.Value = value; } }
            public double? GradeIn { get { return (_gradeIn.Value); } set { _gradeIn.Value = value; } }
            public double? GradeOut { get { return (_gradeOut.Value); } set { _gradeOut.Value = value; } }
            public double? CenterPointStation { get { return (_centerPointStation.Value); } set { _centerPointStation.Value = value; } }
            public double? CenterPointElevation { get { return (_centerPointElevation.Value); } set { _centerPointElevation.Value = value; } }
            public double? StartPointStation { get { return (_startPointStation.Value); } set { _startPointStation.Value = value; } }
            public double? StartPointElevation { get { return (_startPointElevation.Value); } set { _startPointElevation.Value = value; } }
            public double? EndPointStation { get { return (_endPointStation.Value); } set { _endPointStation.Value = value; } }
            public double? EndPointElevation { get { return (_endPointElevation.Value); } set { _endPointElevation.Value = value; } }
            public double? SagSummitPointStation { get { return (_sagSummitPointStation.Value); } set { _sagSummitPointStation.Value = value; } }
            public double? SagSummitPointElevation { get { return (_sagSummitPointElevation.Value); } set { _sagSummitPointElevation.Value = value; } }
            public double? Radius { get { return (_radius.Value); } set { _radius.Value = value; } }
            public double? Length { get { return (_length.Value); } set { _length.Value = value; } }
            public double? LengthIn { get { return (_lengthIn.Value); } set { _lengthIn.Value = value; } }
            public double? LengthOut { get { return (_lengthOut.Value); } set { _lengthOut.Value = value; } }
            public double? KFactor { get { return (_kFactor.Value); } set { _kFactor.Value = value; } }
            #endregion
            #region constructor
            /// <summary>
            /// Every station, elevation, grade and length starts null, and both enums start as
            /// Unknown.
            /// </summary>
            public VerticalAlignmentSegment()
                : base("VerticalAlignmentSegment")
            {
                SegmentType = SegmentTypes.Unknown;
                MethodType = MethodTypes.Unknown;
                IntersectionPointStation = null;
                IntersectionPointElevation = null;
                GradeIn = null;
                GradeOut = null;
                Radius = null;
                Length = null;
                LengthIn = null;
                LengthOut = null;
                KFactor = null;
                CenterPointStation = null;
                StartPointStation = null;
                EndPointStation = null;
                SagSummitPointStation = null;
                CenterPointElevation = null;
                StartPointElevation = null;
                EndPointElevation = null;
                SagSummitPointElevation = null;
            }
            #endregion
            #region overrides
            /// <summary>
            /// Fresh list on each read. Entry order is the order the base class receives the
            /// fields.
            /// </summary>
            protected override IList<ISurveyFileRecordField> SubFields
            {
                get
                {
                    List<ISurveyFileRecordField> list = new List<ISurveyFileRecordField>();
                    list.Add(_type);
                    list.Add(_method);
                    list.Add(_intersectionPointStation);
                    list.Add(_intersectionPointElevation);
                    list.Add(_gradeIn);
                    list.Add(_gradeOut);
                    list.Add(_centerPointStation);
                    list.Add(_centerPointElevation);
                    list.Add(_startPointStation);
                    list.Add(_startPointElevation);
                    list.Add(_endPointStation);
                    list.Add(_endPointElevation);
                    list.Add(_sagSummitPointStation);
                    list.Add(_sagSummitPointElevation);
                    list.Add(_radius);
                    list.Add(_length);
                    list.Add(_lengthIn);
                    list.Add(_lengthOut);
                    list.Add(_kFactor);
                    return list;
                }
            }
            #endregion
        }

        /// <summary>
        /// Places templates by station, with the left and right sides chosen independently. Each
        /// side's type decides whether its name is relevant.
        /// </summary>
        public class ApplyTemplate : ListFieldBaseClass
        {
            #region enums
            /// <summary>
            /// UserDefined is 0 and is the constructor default for both sides.
            /// </summary>
            public enum TemplateTypes
            {
                UserDefined,
                None,
                Interpolate
            };
            #endregion
            #region subfields
            private DoubleField _station = new DoubleField("Station");
            private EnumField<TemplateTypes> _leftSideType = new EnumField<TemplateTypes>("LeftSideType");
            private VariableStringField _leftSideName = new VariableStringField("LeftSideName");
            private EnumField<TemplateTypes> _rightSideType = new EnumField<TemplateTypes>("RightSideType");
            private VariableStringField _rightSideName = new VariableStringField("RightSideName");
            #endregion
            #region public properties
            public double? Station { get { return _station.Value; } set { _station.Value = value; } }
            public TemplateTypes LeftSideType { get { return _leftSideType.Value; } set { _leftSideType.Value = value; } }
            public string LeftSideName { get { return _leftSideName.Value; } set { _leftSideName.Value = value; } }
            public TemplateTypes RightSideType { get { return _rightSideType.Value; } set { _rightSideType.Value = value; } }            
            public string RightSideName { get { return _rightSideName.Value; } set { _rightSideName.Value = value; } }
            #endregion
            #region constructor
            /// <summary>
            /// The side names are not assigned here, so they hold whatever VariableStringField
            /// starts with.
            /// </summary>
            public ApplyTemplate()
                : base("ApplyTemplate")
            {
                Station = null;
                LeftSideType = TemplateTypes.UserDefined;
                RightSideType = TemplateTypes.UserDefined;
            }
            #endregion
            #region overrides
            /// <summary>
            /// Station comes first, then each side's type followed by its name.
            /// </summary>
            protected override IList<ISurveyFileRecordField> SubFields
            {
                get
                {
                    List<ISurveyFileRecordField> list = new List<ISurveyFileRecordField>();
                    list.Add(_station);
                    list.Add(_leftSideType);
                    list.Add(_leftSideName);
                    list.Add(_rightSideType);
                    list.Add(_rightSideName);
                    return list;
                }
            }
            #endregion
        }

        /// <summary>
        /// Superelevation and widening values at a station for each side, with a pivot for
        /// rotation.
        /// </summary>
        public class SuperElevationWidening : ListFieldBaseClass
        {
            #region enums
            /// <summary>
            /// Crown is 1 and is the constructor default, not the 0 member Left.
            /// </summary>
            public enum PivotTypes
            {
                Left,
                Crown,
                Right
            };
            #endregion
            #region subfields
            private DoubleField _station            = new DoubleField("Station");
            private EnumField<PivotTypes> _pivot    = new EnumField<PivotTypes>("Pivot");
            private DoubleField _leftSideSuperElevation = new DoubleField("LeftSideSuperElevation");            
            private DoubleField _leftSideWidening   = new DoubleField("LeftSideWidening");
            private DoubleField _rightSideSuperElevation = new DoubleField("RightSideSuperElevation");
            private DoubleField _rightSideWidening  = new DoubleField("RightSideWidening");
            #endregion
            #region public proeprties
            public double? Station { get { return _station.Value; } set { _station.Value = value; } }
            public PivotTypes Pivot { get { return _pivot.Value; } set { _pivot.Value = value; } }
            public double? LeftSideSuperElevation { get { return _leftSideSuperElevation.Value; } set { _leftSideSuperElevation.Value = value; } }            
            public double? LeftSideWidening { get { return _leftSideWidening.Value; } set { _leftSideWidening.Value = value; } }
            public double? RightSideSuperElevation { get { return _rightSideSuperElevation.Value; } set { _rightSideSuperElevation.Value = value; } }
            public double? RightSideWidening { get { return _rightSideWidening.Value; } set { _rightSideWidening.Value = value; } }
            #endregion
            #region constructor
            /// <summary>
            /// Only Pivot gets a non-null default. Station and all four side values start null.
            /// </summary>
            public SuperElevationWidening()
                : base("SuperElevationWidening")
            {
                Pivot = PivotTypes.Crown;
                Station = null;
                LeftSideSuperElevation = null;
                LeftSideWidening = null;
                RightSideSuperElevation = null;
                RightSideWidening = null;
            }
            #endregion
            #region overrides
            protected override IList<ISurveyFileRecordField> SubFields
            {
                get
                {
                    List<ISurveyFileRecordField> list = new List<ISurveyFileRecordField>();
                    list.Add(_station);
                    list.Add(_pivot);
                    list.Add(_leftSideSuperElevation);
                    list.Add(_leftSideWidening);
                    list.Add(_rightSideSuperElevation);
                    list.Add(_rightSideWidening);
                    return list;
                }
            }
            #endregion
        }

        /// <summary>
        /// Named cross-section template. Its segments are a nested list that is serialised after
        /// the side-slope values.
        /// </summary>
        public class Template : ListFieldBaseClass
        {
            #region classes
            /// <summary>
            /// One template segment. Grade and vertical distance share a single stored double, and
            /// IsGradeNotDistance decides which one it is.
            /// </summary>
            public class TemplateSegment : ListFieldBaseClass
            {
                private VariableStringField _code = new VariableStringField("Code");
                private ByteField _applySuperElevation = new ByteField("ApplySuperElevation");
                private ByteField _applyWidening = new ByteField("ApplyWidening");
                private DoubleField _horizontalDistance = new DoubleField("HorizontalDistance");
                private ByteField _applyRollover = new ByteField("ApplyRollover");
                private DoubleField _rolloverGrade = new DoubleField("RolloverGrade");
                /// <summary>
                /// Selects how _sourceA is read and written. Flipping it after a value is stored
                /// reinterprets that same number: a grade of 0.02 then reads back as a vertical
                /// distance of 0.02.
                /// </summary>
                private ByteField _isGradeNotDistance = new ByteField("IsGradeNotDistance");
                /// <summary>
                /// Holds either the grade or the vertical distance, never both. Access it only
                /// through Grade or VerticalDistance so the switch is respected.
                /// </summary>
                private DoubleField _sourceA = new DoubleField("SourceA");

                public string Code { get { return _code.Value; } set { _code.Value = value; } }

                public bool ApplySuperElevation
                {
                    get
                    {
                        if (_applySuperElevation.Value == 0)
                            return (false);
                        else
                            return (true);
                    }
                    set
                    {
                        if (value)
                            _applySuperElevation.Value = 1;
                        else
                            _applySuperElevation.Value = 0;
                    }
                }

                public bool ApplyWidening
                {
                    get
                    {
                        if (_applyWidening.Value == 0)
                            return (false);
                        else
                            return (true);
                    }
                    set
                    {
                        if (value)
                            _applyWidening.Value = 1;
                        else
                            _applyWidening.Value = 0;
                    }
                }
                public double? HorizontalDistance { get { return _horizontalDistance.Value; } set { _horizontalDistance.Value = value; } }
                public bool ApplyRollover
                {
                    get
                    {
                        if (_applyRollover.Value == 0)
                            return (false);
                        else
                            return (true);
                    }
                    set
                    {
                        if (value)
                            _applyRollover.Value = 1;
                        else
                            _applyRollover.Value = 0;
                    }
                }

                public double? RolloverGrade { get { return _rolloverGrade.Value; } set { _rolloverGrade.Value = value; } }

                public bool IsGradeNotDistance
                {
                    get
                    {
                        if (_isGradeNotDistance.Value == 0)
                            return (false);
                        else
                            return (true);
                    }
                    set
                    {
                        if (value)
                            _isGradeNotDistance.Value = 1;
                        else
                            _isGradeNotDistance.Value = 0;
                    }
                }

                /// <summary>
                /// "Switch - Determines struct member of SourceA (Grade or VerticalDistance)"
                /// Grade is null if IsGradeNotDistance == false
                /// </summary>
                public double? Grade
                {
                    get
                    {
                        if (IsGradeNotDistance)
                            return (_sourceA.Value);
                        else
                            return (null);
                    }
                    // Silently ignored while IsGradeNotDistance is false. Set the flag first, or
                    // the assignment is lost without an error.
                    set
                    {
                        if (IsGradeNotDistance)
                            _sourceA.Value = value;
                    }
                }
                /// <summary>
                /// "Switch - Determines struct member of SourceA (Grade or VerticalDistance)"
                /// Vertical distance is null if IsGradeNotDistance == true
                /// </summary>
                public double? VerticalDistance
                {
                    get
                    {
                        if (IsGradeNotDistance)
                            return (null);
                        else
                            return (_sourceA.Value);
                    }
                    // Silently ignored while IsGradeNotDistance is true. The flag has to be
                    // cleared before a vertical distance can be stored.
                    set
                    {
                        if (!IsGradeNotDistance)
                            _sourceA.Value = value;
                    }
                }
                /// <summary>
                /// The switch is listed before _sourceA, so the flag precedes the value it governs.
                /// </summary>
                protected override IList<ISurveyFileRecordField> SubFields
                {
                    get
                    {
                        List<ISurveyFileRecordField> list = new List<ISurveyFileRecordField>();
                        list.Add(_code);
                        list.Add(_applySuperElevation);
                        list.Add(_applyWidening);
                        list.Add(_horizontalDistance);
                        list.Add(_applyRollover);
                        list.Add(_rolloverGrade);
                        list.Add(_isGradeNotDistance);
                        list.Add(_sourceA);
                        return list;
                    }
                }
                /// <summary>
                /// Starts in vertical distance mode because IsGradeNotDistance is false. _sourceA
                /// is cleared directly because VerticalDistance would otherwise be the only path to
                /// it.
                /// </summary>
                public TemplateSegment()
                    : base("TemplateSegment")
                {
                    ApplySuperElevation = false;
                    ApplyWidening = false;
                    ApplyRollover = false;
                    IsGradeNotDistance = false;
                    HorizontalDistance = null;
                    RolloverGrade = null;
                    _sourceA.Value = null;
                }
            }

            #endregion
            #region subfields
            private VariableStringField _templateName = new VariableStringField("Name");
            /// <summary>
            /// Deletion is a stored flag. A deleted template stays in the Templates list and is
            /// only marked.
            /// </summary>
            private ByteField _isDeleted = new ByteField("IsDeleted");
            private VariableStringField _sideSlopeCode = new VariableStringField("SideSlopeCode");
            private DoubleField _sideSlopeCutGrade = new DoubleField("SideSlopeCutGrade");
            private DoubleField _sideSlopeFillGrade = new DoubleField("SideSlopeFillGrade");
            private DoubleField _sideSlopeCutDitchWidth = new DoubleField("SideSlopeCutDitchWidth");
            /// <summary>
            /// Segments are exposed as a get-only list. Callers add and remove entries on the
            /// returned list rather than replacing it.
            /// </summary>
            private ListField<TemplateSegment> _segments = new ListField<TemplateSegment>("Segments");

            #endregion
            #region public properties
            public string Name { get { return _templateName.Value; } set { _templateName.Value = value; } }
            /// <summary>
            /// Byte-backed flag: nonzero reads as true, and writes store 1 or 0.
            /// </summary>
            public bool IsDeleted
            {
                get
                {
                    if (_isDeleted.Value == 0)
                        return (false);
                    else
                        return (true);
                }
                set
                {
                    if (value)
                        _isDeleted.Value = 1;
                    else
                        _isDeleted.Value = 0;
                }
            }
            public string SideSlopeCode { get { return _sideSlopeCode.Value; } set { _sideSlopeCode.Value = value; } }
            public double? SideSlopeCutGrade { get { return _sideSlopeCutGrade.Value; } set { _sideSlopeCutGrade.Value = value; } }
            public double? SideSlopeFillGrade { get { return _sideSlopeFillGrade.Value; } set { _sideSlopeFillGrade.Value = value; } }
            public double? SideSlopeCutDitchWidth { get { return _sideSlopeCutDitchWidth.Value; } set { _sideSlopeCutDitchWidth.Value = value; } }
            /// <summary>
            /// No setter. The list instance belongs to the field, so the returned reference is the
            /// stored collection.
            /// </summary>
            public IList<TemplateSegment> Segments { get { return _segments.Value; } }

            #endregion
            #region constructor
            /// <summary>
            /// Name and SideSlopeCode are not assigned here, and the segment list starts as
            /// whatever ListField creates.
            /// </summary>
            public Template()
                : base("Template")
            {
                IsDeleted = false;
                SideSlopeCutGrade = null;
                SideSlopeFillGrade = null;
                SideSlopeCutDitchWidth = null;
            }
            #endregion
            #region overrides
            /// <summary>
            /// Name first and segments last. Nested segments follow all of the template's scalar
            /// values.
            /// </summary>
            protected override IList<ISurveyFileRecordField> SubFields
            {
                get
                {
                    List<ISurveyFileRecordField> list = new List<ISurveyFileRecordField>();
                    list.Add(_templateName);
                    list.Add(_isDeleted);
                    list.Add(_sideSlopeCode);
                    list.Add(_sideSlopeCutGrade);
                    list.Add(_sideSlopeFillGrade);
                    list.Add(_sideSlopeCutDitchWidth);
                    list.Add(_segments);
                    return list;
                }
            }
            #endregion
        }
        /// <summary>
        /// Maps a back station to an ahead station, with a direction and an internal station value.
        /// </summary>
        public class StationEquation : ListFieldBaseClass
        {
            #region enums
            /// <summary>
            /// Increasing is 0 and is the constructor default.
            /// </summary>
            public enum DirectionTypes
            {
                Increasing,
                Decreasing
            };
            #endregion
            #region subfields
            private DoubleField _backStation = new DoubleField("BackStation");
            private DoubleField _aheadStation = new DoubleField("AheadStation");
            private EnumField<DirectionTypes> _direction = new EnumField<DirectionTypes>("Direction");
            private DoubleField _internalStation = new DoubleField("InternalStation");
            #endregion
            #region public properties
            public double? BackStation { get { return _backStation.Value; } set { _backStation.Value = value; } }
            public double? AheadStation { get { return _aheadStation.Value; } set { _aheadStation.Value = value; } }
            public DirectionTypes Direction { get { return _direction.Value; } set { _direction.Value = value; } }
            public double? InternalStation { get { return _internalStation.Value; } set { _internalStation.Value = value; } }
            #endregion
            #region constructor
            public StationEquation()
                : base("StationEquation")
            {
                BackStation = null;
                AheadStation = null;
                Direction = DirectionTypes.Increasing;
                InternalStation = null;
            }
            #endregion
            #region overrides
            protected override IList<ISurveyFileRecordField> SubFields
            {
                get
                {
                    List<ISurveyFileRecordField> list = new List<ISurveyFileRecordField>();
                    list.Add(_backStation);
                    list.Add(_aheadStation);
                    list.Add(_direction);
                    list.Add(_internalStation);
                    return list;
                }
            }
            #endregion
        }

        /// <summary>
        /// An extra point given by station and offset, with an elevation and a code.
        /// </summary>
        public class AdditionalPoint : ListFieldBaseClass
        {
            #region enums
            /// <summary>
            /// Not referenced by any field or property of AdditionalPoint.
            /// </summary>
            public enum DirectionTypes
            {
                Increasing,
                Decreasing
            };
            #endregion
            #region subfields
            private DoubleField _station = new DoubleField("Station");
            private DoubleField _offset = new DoubleField("Offset");
            private DoubleField _elevation = new DoubleField("Elevation");
            private VariableStringField _code = new VariableStringField("Code");
            #endregion
            #region public proeprties
            public double? Station { get { return _station.Value; } set { _station.Value = value; } }
            public double? Offset { get { return _offset.Value; } set { _offset.Value = value; } }
            public double? Elevation { get { return _elevation.Value; } set { _elevation.Value = value; } }
            public string Code { get { return _code.Value; } set { _code.Value = value; } }
            #endregion
            #region constructor
            /// <summary>
            /// Code is left at VariableStringField's initial value. The three numbers start null.
            /// </summary>
            public AdditionalPoint()
                : base("AdditionalPoint")
            {
                Station = null;
                Offset = null;
                Elevation = null;
            }
            #endregion
            #region overrides
            protected override IList<ISurveyFileRecordField> SubFields
            {
                get
                {
                    List<ISurveyFileRecordField> list = new List<ISurveyFileRecordField>();
                    list.Add(_station);
                    list.Add(_offset);
                    list.Add(_elevation);
                    list.Add(_code);
                    return list;
                }
            }
            #endregion
        }

        #endregion
        #region member fields
        /// <summary>
        /// Field name strings here identify each value of the record. Renaming one changes the name
        /// it is stored under.
        /// </summary>
        private VariableStringField _roadName                       = new VariableStringField("RoadName");
        private VariableStringField _code                           = new VariableStringField("Code");
        private DoubleField _stationInterval                        = new DoubleField("StationInterval");
        private DoubleField _roadScaleFactor                        = new DoubleField("ScaleFactor");
        private EnumField<SpiralTypes> _spiralType                  = new EnumField<SpiralTypes>("SpiralType");
        private DoubleField _horizontalStartStation                 = new DoubleField("HorizontalStartStation");
        private DoubleField _horizontalEndStation                   = new DoubleField("HorizontalEndStation");
        private EnumField<RoadStartMethodTypes> _startMethod        = new EnumField<RoadStartMethodTypes>("StartMethod");
        private DoubleField _horizontalStartPointNorth              = new DoubleField("HorizontalStartPointNorth");
        private DoubleField _horizontalStartPointEast               = new DoubleField("HorizontalStartPointEast");
        private ListField<HorizontalAlignmentSegment> _horizontalAlignment          = new ListField<HorizontalAlignmentSegment>("HorizontalAlignment");
        private DoubleField _verticalStartStation                   = new DoubleField("VerticalStartStation");
        /// <summary>
        /// The name starts in lower case, unlike its horizontal counterpart. The string is what
        /// identifies the field, so it cannot be normalised without changing the stored name.
        /// </summary>
        private DoubleField _verticalEndStation                     = new DoubleField("verticalEndStation");
        private ListField<VerticalAlignmentSegment> _verticalAlignment = new ListField<VerticalAlignmentSegment>("VerticalAlignment");
        private EnumField<CrosssectionInterpolationMethodTypes> _crosssectionInterpolationMethod = new EnumField<CrosssectionInterpolationMethodTypes>("CrosssectionInterpolationMethod");
        private ListField<ApplyTemplate> _templatePositioning       = new ListField<ApplyTemplate>("TemplatePositioning");
        private ListField<SuperElevationWidening> _superElevationAndwidening    = new ListField<SuperElevationWidening>("SuperElevationAndWidening");
        private ListField<Template> _templates                      = new ListField<Template>("Templates");
        private ListField<StationEquation> _stationEquations        = new ListField<StationEquation>("StationEquations");
        private ListField<AdditionalPoint> _additionalPoints        = new ListField<AdditionalPoint>("AdditionalPoints");
        #endregion
        #region constructor
        /// <summary>
        /// StorageClass.Append is handed to the base record. Every scalar except the scale factor,
        /// spiral type, start method and interpolation method starts null.
        /// </summary>
        public RxlRoad()
            : base(StorageClass.Append)
        {
            StationInterval = null;
            // 1.0 is the default so an unset scale factor leaves distances unchanged rather than
            // collapsing them to zero.
            RoadScaleFactor = 1.0;
            // Clothoid (0) is the default spiral type for every segment in this road.
            SpiralType = SpiralTypes.Clothoid;
            HorizontalStartStation = null;
            HorizontalEndStation = null;
            RoadStartMethod = RoadStartMethodTypes.UserDefinedCoordinates;
            HorizontalStartPointNorth = null;
            HorizontalStartPointEast = null;
            VerticalStartStation = null;
            VerticalEndStation = null;
            // Elevation (0) is the default interpolation between cross sections.
            CrossSectionInterpolationMethod = CrosssectionInterpolationMethodTypes.Elevation;
        }
        #endregion
        #region public properties
        public override string RecordName { get { return ("RxlRoad"); } }
        public override RecordType Type { get { return (RecordType.RXLRoad); } }
        /// <summary>
        /// Fresh list on each read. The order is the record's field sequence: road header,
        /// horizontal data, vertical data, then templates and the remaining lists. Moving an entry
        /// changes that sequence.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                List<ISurveyFileRecordField> list = new List<ISurveyFileRecordField>();
                list.Add(_roadName);
                list.Add(_code);
                list.Add(_stationInterval);
                list.Add(_roadScaleFactor);
                list.Add(_spiralType);
                list.Add(_horizontalStartStation);
                list.Add(_horizontalEndStation);
                list.Add(_startMethod);
                list.Add(_horizontalStartPointNorth);
                list.Add(_horizontalStartPointEast);
                // The horizontal segment list follows the start point values it builds from.
                list.Add(_horizontalAlignment);
                list.Add(_verticalStartStation);
                list.Add(_verticalEndStation);
                list.Add(_verticalAlignment);
                list.Add(_crosssectionInterpolationMethod);
                list.Add(_templatePositioning);
                list.Add(_superElevationAndwidening);
                list.Add(_templates);
                list.Add(_stationEquations);
                list.Add(_additionalPoints);
                return list;
            }
        }
        /// <summary>
        /// Scalar properties pass straight through to their fields with no validation. Any value,
        /// including null, is accepted.
        /// </summary>
        public string RoadName { get { return _roadName.Value; } set { _roadName.Value = value; } }
        public string Code { get { return _code.Value; } set { _code.Value = value; } }
        public double? StationInterval { get { return _stationInterval.Value; } set { _stationInterval.Value = value; } }
        public double? RoadScaleFactor { get { return _roadScaleFactor.Value; } set { _roadScaleFactor.Value = value; } }
        public SpiralTypes SpiralType { get { return _spiralType.Value; } set { _spiralType.Value = value; } }
        public double? HorizontalStartStation { get { return _horizontalStartStation.Value; } set { _horizontalStartStation.Value = value; } }
        public double? HorizontalEndStation { get { return _horizontalEndStation.Value; } set { _horizontalEndStation.Value = value; } }
        public RoadStartMethodTypes RoadStartMethod { get { return _startMethod.Value; } set { _startMethod.Value = value; } }
        public double? HorizontalStartPointNorth { get { return _horizontalStartPointNorth.Value; } set { _horizontalStartPointNorth.Value = value; } }
        public double? HorizontalStartPointEast { get { return _horizontalStartPointEast.Value; } set { _horizontalStartPointEast.Value = value; } }
        /// <summary>
        /// List properties have no setters. Callers edit the returned list in place, and that list
        /// is the one the record holds.
        /// </summary>
        public IList<HorizontalAlignmentSegment> HorizontalAlignment { get { return _horizontalAlignment.Value; } }
        public double? VerticalStartStation { get { return _verticalStartStation.Value; } set { _verticalStartStation.Value = value; } }
        public double? VerticalEndStation { get { return _verticalEndStation.Value; } set { _verticalEndStation.Value = value; } }
        public IList<VerticalAlignmentSegment> VerticalAlignment { get { return _verticalAlignment.Value; } }
        public CrosssectionInterpolationMethodTypes CrossSectionInterpolationMethod { get { return _crosssectionInterpolationMethod.Value; } set { _crosssectionInterpolationMethod.Value = value; } }
        public IList<ApplyTemplate> TemplatePositioning { get { return _templatePositioning.Value; } }
        /// <summary>
        /// Property name is plural while the field name string is "SuperElevationAndWidening". Only
        /// the string identifies the stored field.
        /// </summary>
        public IList<SuperElevationWidening> SuperElevationsAndWidenings { get { return _superElevationAndwidening.Value; } }
        public IList<Template> Templates { get { return _templates.Value; } }
        public IList<StationEquation> StationEquations { get { return _stationEquations.Value; } }
        public IList<AdditionalPoint> AdditionalPoints { get { return _additionalPoints.Value; } }
        #endregion
    }
}
