using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Leveling observation with four generic value slots, SourceA to SourceD. What each slot means
    /// depends on Method, and the typed properties below map a slot to a meaning only for the
    /// matching methods.
    /// </summary>
    public class LevelObservation : SurveyFileRecord
    {
        /// <summary>
        /// Numeric values are stored in the file, so existing members must keep their numbers.
        /// </summary>
        public enum LevelMethods
        {
            ThreeWire = 0,
            SingleWire = 1,
            Electronic = 2,
            TrigBnFn = 3,
            TrigBFFB = 4
        };

        private EnumField<LevelMethods> _method = new EnumField<LevelMethods>("Method");
        private DbidField _targetId = new DbidField("TargetID");

        private DoubleField _sourceA = new DoubleField("SourceA");
        private DoubleField _sourceB = new DoubleField("SourceB");
        private DoubleField _sourceC = new DoubleField("SourceC");
        private DoubleField _sourceD = new DoubleField("SourceD");

        /// <summary>
        /// Defaults to SingleWire, and every slot starts null.
        /// </summary>
        public LevelObservation() : base(StorageClass.Append)
        {
            Method = LevelMethods.SingleWire;
            _sourceA.Value = null;
            _sourceB.Value = null;
            _sourceC.Value = null;
            _sourceD.Value = null;
        }

        public override string RecordName
        {
            get { return "LevelObservation"; }
        }

        public override RecordType Type
        {
            get { return RecordType.LevelObservation; }
        }

        /// <summary>
        /// Method is written before the slots, so a reader knows how to interpret them.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                var fields = new List<ISurveyFileRecordField>();

                fields.Add(_method);
                fields.Add(_targetId);

                fields.Add(_sourceA);
                fields.Add(_sourceB);
                fields.Add(_sourceC);
                fields.Add(_sourceD);

                return fields;
            }
        }

        public LevelMethods Method
        {
            get { return _method.Value; }
            set { _method.Value = value; }
        }

        public DbId TargetID
        {
            get { return _targetId.Value; }
            set { _targetId.Value = value; }
        }

        /// <summary>
        /// For ThreeWire, SourceA is the upper wire. For any other method this getter returns null
        /// and the setter silently does nothing, so Method must be set before the readings.
        /// </summary>
        public double? UpperWire
        {
            get
            {
                if (Method == LevelMethods.ThreeWire)
                {
                    return _sourceA.Value;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (Method == LevelMethods.ThreeWire)
                {
                    _sourceA.Value = value;
                }
            }
        }
        /// <summary>
        /// SourceB is the center wire for both SingleWire and ThreeWire.
        /// </summary>
        public double? CenterWire
        {
            get
            {
                if ((Method == LevelMethods.SingleWire) || (Method == LevelMethods.ThreeWire))
                {
                    return _sourceB.Value;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if ((Method == LevelMethods.SingleWire) || (Method == LevelMethods.ThreeWire))
                {
                    _sourceB.Value = value;
                }
            }
        }

        public double? LowerWire
        {
            get
            {
                if (Method == LevelMethods.ThreeWire)
                {
                    return _sourceC.Value;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (Method == LevelMethods.ThreeWire)
                {
                    _sourceC.Value = value;
                }
            }
        }

        /// <summary>
        /// SourceD holds the stadia constant, but only for ThreeWire.
        /// </summary>
        public double? StadiaConstant
        {
            get
            {
                if (Method == LevelMethods.ThreeWire)
                {
                    return _sourceD.Value;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (Method == LevelMethods.ThreeWire)
                {
                    _sourceD.Value = value;
                }
            }
        }

        /// <summary>
        /// For Electronic, SourceA is the rod reading. Because it shares a slot with UpperWire and
        /// ZeithAngleDirect, a value written under one method reads back under another if Method is
        /// changed later.
        /// </summary>
        public double? RodReading
        {
            get
            {
                if (Method == LevelMethods.Electronic)
                {
                    return _sourceA.Value;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (Method == LevelMethods.Electronic)
                {
                    _sourceA.Value = value;
                }
            }
        }

        /// <summary>
        /// For Electronic, SourceB is the horizontal distance reading.
        /// </summary>
        public double? HorizontalDistanceReading
        {
            get
            {
                if (Method == LevelMethods.Electronic)
                {
                    return _sourceB.Value;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (Method == LevelMethods.Electronic)
                {
                    _sourceB.Value = value;
                }
            }
        }

        /// <summary>
        /// For both trig methods, SourceA through SourceD hold the direct zenith angle, direct
        /// slope distance, reverse zenith angle and reverse slope distance, in that order.
        /// </summary>
        public double? ZeithAngleDirect
        {
            get
            {
                if ((Method == LevelMethods.TrigBFFB) || (Method == LevelMethods.TrigBnFn))
                {
                    return _sourceA.Value;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if ((Method == LevelMethods.TrigBFFB) || (Method == LevelMethods.TrigBnFn))
                {
                    _sourceA.Value = value;
                }
            }
        }

        public double? SlopeDistanceDirect
        {
            get
            {
                if ((Method == LevelMethods.TrigBFFB) || (Method == LevelMethods.TrigBnFn))
                {
                    return _sourceB.Value;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if ((Method == LevelMethods.TrigBFFB) || (Method == LevelMethods.TrigBnFn))
                {
                    _sourceB.Value = value;
                }
            }
        }

        public double? ZeithAngleReverse
        {
            get
            {
                if ((Method == LevelMethods.TrigBFFB) || (Method == LevelMethods.TrigBnFn))
                {
                    return _sourceC.Value;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if ((Method == LevelMethods.TrigBFFB) || (Method == LevelMethods.TrigBnFn))
                {
                    _sourceC.Value = value;
                }
            }
        }

        public double? SlopeDistanceReverse
        {
            get
            {
                if ((Method == LevelMethods.TrigBFFB) || (Method == LevelMethods.TrigBnFn))
                {
                    return _sourceD.Value;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if ((Method == LevelMethods.TrigBFFB) || (Method == LevelMethods.TrigBnFn))
                {
                    _sourceD.Value = value;
                }
            }
        }
    }
}
