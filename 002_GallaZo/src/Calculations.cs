using System.Collections.Generic;
using Tormero.Core;
using Tormero.DataExchange;

namespace GallaZo {
    /// <summary>
    /// A calculation is solved once ResultList is set. Each argument slot is a list that must hold
    /// exactly one value.
    /// </summary>
    public abstract class Calculation {
        public Calculation(int tagId) {
            InitCalculation();
            Name = "";
            TagId = tagId;
        }
        public void InitCalculation() {
            ResultList = null;
            ArgumentList = new List<List<IDataExchange>>();
        }

        public string Name { get; protected set; }
        public int TagId { get; set; }

        public List<List<IDataExchange>> ArgumentList { get; protected set; }
        public List<IDataExchange> ResultList { get; protected set; }

        public bool Solved { get { return ResultList != null; } }

        public bool Solveable { get { return IsSolveable(); } }

        /// <summary>
        /// Fails if any slot holds zero or several values, or holds an invalid value that may not
        /// be null.
        /// </summary>
        public virtual bool IsSolveable() {
            foreach (var argList in ArgumentList) {
                if (argList.Count != 1) {
                    return false;
                }
                foreach (var arg in argList) {
                    var param = arg as Parameter;
                    if (!arg.CanBeNull && !arg.IsValid) {
                        return false;
                    }
                }
            }

            return true;
        }

        public abstract bool Solve();
    }

    public class CalcCornerAngle : Calculation {
        public ParameterLocation PointBegin { get; protected set; }
        public ParameterLocation PointMiddle { get; protected set; }
        public ParameterLocation PointEnd { get; protected set; }

        public CalcCornerAngle(int imageId) : base(imageId) {
            Name = "Corner Angle";
            BuildArgumentList();
        }

        protected void BuildArgumentList() {
            List<IDataExchange> dataBegin = new List<IDataExchange>();
            PointBegin = new ParameterLocation("Begin Point");
            dataBegin.Add(PointBegin);
            ArgumentList.Add(dataBegin);

            List<IDataExchange> dataMid = new List<IDataExchange>();
            PointMiddle = new ParameterLocation("Mid Point");
            dataMid.Add(PointMiddle);
            ArgumentList.Add(dataMid);

            List<IDataExchange> dataEnd = new List<IDataExchange>();
            PointEnd = new ParameterLocation("End Point");
            dataEnd.Add(PointEnd);
            ArgumentList.Add(dataEnd);
        }

        /// <summary>
        /// Works out the azimuths and distances from the middle point to each end point, then the
        /// angle between them.
        /// </summary>
        public override bool Solve() {
            if (!IsSolveable()) {
                return false;
            }

            double? horizDistFromMidToBegin, azimFromMidToBegin, n, e, z;
            // The n and e outputs are reused for the second inverse; only z, the vertical
            // difference, is kept from each call.
            PointMiddle.Value.Inverse(PointBegin.Value, out horizDistFromMidToBegin, out azimFromMidToBegin, out n, out e, out z);
            double? slopeDistMidToBegin = PointMiddle.Value.SlopeDistance(PointBegin.Value);
            double? vertDistMidToBegin = z;

            double? horizDistFromMidToEnd, azimFromMidToEnd;
            PointMiddle.Value.Inverse(PointEnd.Value, out horizDistFromMidToEnd, out azimFromMidToEnd, out n, out e, out z);
            double? slopeDistMidToEnd = PointMiddle.Value.SlopeDistance(PointEnd.Value);
            double? vertDistMidToEnd = z;

            ResultList = new List<IDataExchange>();
            ResultList.Add(new ParameterAzimuth("Azim Mid to Begin", azimFromMidToBegin));
            ResultList.Add(new ParameterHorizDistance("Horiz Dist Mid to Begin", horizDistFromMidToBegin));
            ResultList.Add(new ParameterVertDistance("Vert Dist Mid to Begin", vertDistMidToBegin));
            ResultList.Add(new ParameterSlopeDistance("Slope Dist Mid to Begin", slopeDistMidToBegin));

            ResultList.Add(new ParameterAzimuth("Azim Mid to End", azimFromMidToEnd));
            ResultList.Add(new ParameterHorizDistance("Horiz Dist Mid to End", horizDistFromMidToEnd));
            ResultList.Add(new ParameterVertDistance("Vert Dist Mid to End", vertDistMidToEnd));
            ResultList.Add(new ParameterSlopeDistance("Slope Dist Mid to End", slopeDistMidToEnd));

            // The azimuth difference is brought into a full turn. Example: to End 30° and to
            // Begin 350° gives Angle Right 40° and Angle Left 320°.
            ResultList.Add(new ParameterHorizAngle("Angle Right", SurveyMath.Mod2Pi(azimFromMidToEnd - azimFromMidToBegin)));
            ResultList.Add(new ParameterHorizAngle("Angle Left", SurveyMath.Mod2Pi(azimFromMidToBegin - azimFromMidToEnd)));

            return true;
        }
    }
}
