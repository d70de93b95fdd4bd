using System;
using System.Collections.Generic;

using Tormero.Core;
using Tormero.DataExchange;

namespace GallaZo
{
    public class CalcCurveSolution : Calculation
    {
        /// <summary>
        /// Radius1, Delta1, DegArc1 and DegChord1 form the first argument group; only Radius1
        /// starts enabled, and the others are alternatives.
        /// </summary>
        public ParameterHorizDistance Radius1 { get; protected set; } // radius
        public ParameterHorizAngle Delta1 { get; protected set; } // delta angle
        public ParameterHorizAngle DegArc1 { get; protected set; } // degree arc
        public ParameterHorizAngle DegChord1 { get; protected set; } // degree chord

        /// <summary>
        /// Delta2 and the rest form the second argument group, the one extra measure the curve
        /// needs besides radius or degree; only Delta2 starts enabled.
        /// </summary>
        public ParameterHorizAngle Delta2 { get; protected set; } // delta angle
        public ParameterHorizDistance Length2 { get; protected set; } // length
        public ParameterHorizDistance Chord2 { get; protected set; } // chord
        public ParameterHorizDistance Tangent2 { get; protected set; } // tangent
        public ParameterHorizDistance External2 { get; protected set; } // external
        public ParameterHorizDistance MidOrd2 { get; protected set; } // mid ordinate

        public CalcCurveSolution(int imageId)
            : base(imageId)
        {
            Name = "Curve Solution";
            BuildArgumentList();
        }

        /// <summary>
        /// Each inner list is one argument group, added to ArgumentList in display order.
        /// Properties created with Used = false are offered but not applied until switched on.
        /// </summary>
        protected void BuildArgumentList()
        {
            List<IDataExchange> calc = new List<IDataExchange>();
            Radius1 = new ParameterHorizDistance("Radius");
            calc.Add(Radius1);

            Delta1 = new ParameterHorizAngle("Delta")
            {
                Used = false
            };
            calc.Add(Delta1);

            DegArc1 = new ParameterHorizAngle("Deg Arc")
            {
                Used = false
            };
            calc.Add(DegArc1);

            DegChord1 = new ParameterHorizAngle("Deg Chord")
            {
                Used = false
            };
            calc.Add(DegChord1);

            ArgumentList.Add(calc);

            calc = new List<IDataExchange>();

            Delta2 = new ParameterHorizAngle("Delta");
            calc.Add(Delta2);

            Length2 = new ParameterHorizDistance("Length")
            {
                Used = false
            };
            calc.Add(Length2);

            Chord2 = new ParameterHorizDistance("Chord")
            {
                Used = false
            };
            calc.Add(Chord2);

            Tangent2 = new ParameterHorizDistance("Tangent")
            {
                Used = false
            };
            calc.Add(Tangent2);

            External2 = new ParameterHorizDistance("External")
            {
                Used = false
            };
            calc.Add(External2);

            MidOrd2 = new ParameterHorizDistance("Mid Ord.")
            {
                Used = false
            };
            calc.Add(MidOrd2);

            ArgumentList.Add(calc);
        }

        /// <summary>
        /// A parameter reaches the solver only when it both holds a valid value and is switched on.
        /// </summary>
        private bool UseRadius1 => Radius1.IsValid && Radius1.Used;
        private bool UseDelta1 => Delta1.IsValid && Delta1.Used;
        private bool UseDegArc1 => DegArc1.IsValid && DegArc1.Used;
        private bool UseDegChord1 => DegChord1.IsValid && DegChord1.Used;

        private bool UseDelta2 => Delta2.IsValid && Delta2.Used;
        private bool UseLength2 => Length2.IsValid && Length2.Used;
        private bool UseChord2 => Chord2.IsValid && Chord2.Used;
        private bool UseTangent2 => Tangent2.IsValid && Tangent2.Used;
        private bool UseExternal2 => External2.IsValid && External2.Used;
        private bool UseMidOrd2 => MidOrd2.IsValid && MidOrd2.Used;

        /// <summary>
        /// Fills a throwaway solver and asks it whether the enabled inputs are enough, without
        /// solving.
        /// </summary>
        public override bool IsSolveable()
        {
            CurveSolver solver = new CurveSolver();

            FillInCurveSolverArguments(solver);

            return solver.SolutionIsPossible();
        }

        /// <summary>
        /// Order matters: later assignments overwrite earlier ones. If several first-group inputs
        /// are on, DegChord1 wins over DegArc1, which wins over Radius1. Delta2 likewise overrides
        /// Delta1.
        /// </summary>
        public void FillInCurveSolverArguments(CurveSolver solver)
        {
            if (UseRadius1)
            {
                solver.Radius = Radius1.Value;
            }

            if (UseDelta1)
            {
                solver.Delta = Delta1.Value;
            }

            // Arc definition: a 100-unit arc subtends the degree angle, so R = 100 / D with D in
            // radians. Example: D = 1° = 0.0174533 rad gives R ≈ 5729.58.
            if (UseDegArc1)
            {
                // The 100 is converted to the user's distance units first, so the radius comes out
                // in the same units as the other distances.
                solver.Radius = ((double?)100.0).DistanceToUserUnits() / DegArc1.Value;
            }

            // Chord definition: a 100-unit chord subtends the angle, so half the chord (50) over
            // sin(D/2) gives R. Example: D = 1° gives 50 / sin(0.5°) ≈ 5729.65, slightly more than
            // the arc definition.
            if (UseDegChord1)
            {
                solver.Radius = ((double?)50.0).DistanceToUserUnits() / Math.Sin(DegChord1.Value.Value / 2.0);
            }

            if (UseDelta2)
            {
                solver.Delta = Delta2.Value;
            }

            if (UseLength2)
            {
                solver.Length = Length2.Value;
            }

            if (UseChord2)
            {
                solver.Chord = Chord2.Value;
            }

            if (UseTangent2)
            {
                solver.Tangent = Tangent2.Value;
            }

            if (UseExternal2)
            {
                solver.External = External2.Value;
            }

            if (UseMidOrd2)
            {
                solver.MidOrdinate = MidOrd2.Value;
            }
        }

        /// <summary>
        /// Builds a fresh solver from the current inputs. On success it replaces ResultList with
        /// every derived curve element. On failure ResultList is left as it was.
        /// </summary>
        public override bool Solve()
        {
            if (Solveable == false)
            {
                return false;
            }

            CurveSolver solver = new CurveSolver();
            FillInCurveSolverArguments(solver);

            if (solver.Solve())
            {
                ResultList = new List<IDataExchange>();
                ResultList.Add(new ParameterHorizDistance("Radius", solver.Radius));
                ResultList.Add(new ParameterHorizAngle("Delta", solver.Delta));
                ResultList.Add(new ParameterHorizDistance("Length", solver.Length));
                ResultList.Add(new ParameterHorizDistance("Chord", solver.Chord));
                ResultList.Add(new ParameterHorizAngle("Degree Arc", solver.DegreeArc));
                ResultList.Add(new ParameterHorizAngle("Degree Chord", solver.DegreeChord));
                ResultList.Add(new ParameterHorizDistance("Tangent", solver.Tangent));
                ResultList.Add(new ParameterHorizDistance("External", solver.External));
                ResultList.Add(new ParameterHorizDistance("Mid Ord", solver.MidOrdinate));
                ResultList.Add(new ParameterArea("Segment", solver.Segment));
                ResultList.Add(new ParameterArea("Sector", solver.Sector));
                ResultList.Add(new ParameterArea("Fillet", solver.Fillet));
                return true;
            }

            return false;
        }
    }
}
