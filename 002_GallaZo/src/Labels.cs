using GallaZo.Properties;
using Tormero.DataExchange;

namespace GallaZo
{
    /// <summary>
    /// Extension methods that turn a Directions value into a localized label. Any direction not
    /// listed gives an empty string.
    /// </summary>
    public static class Labels
    {
        /// <summary>
        /// shortLabel picks the abbreviated form, for example N instead of Northing. X, Y and Z are
        /// never localized.
        /// </summary>
        public static string LocationLabel(this Tormero.DataExchange.Directions direction, bool shortLabel)
        {
            switch (direction)
            {
                case Tormero.DataExchange.Directions.North:
                    return (shortLabel ? Strings.N : Strings.Northing);
                case Tormero.DataExchange.Directions.South:
                    return (shortLabel ? Strings.S : Strings.Southing);
                case Tormero.DataExchange.Directions.East:
                    return (shortLabel ? Strings.E : Strings.Easting);
                case Tormero.DataExchange.Directions.West:
                    return (shortLabel ? Strings.W : Strings.Westing);
                case Tormero.DataExchange.Directions.Elevation:
                    return (shortLabel ? Strings.Elev : Strings.Elevation);

                case Tormero.DataExchange.Directions.X:
                    return "X";
                case Tormero.DataExchange.Directions.Y:
                    return "Y";
                case Tormero.DataExchange.Directions.Z:
                    return "Z";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Full direction names. ELEV still maps to the short Elev string here.
        /// </summary>
        public static string LocationLabel(this Tormero.DataExchange.Directions direction)
        {
            switch (direction)
            {
                case Tormero.DataExchange.Directions.North:
                    return Strings.North;
                case Tormero.DataExchange.Directions.South:
                    return Strings.South;
                case Tormero.DataExchange.Directions.East:
                    return Strings.East;
                case Tormero.DataExchange.Directions.West:
                    return Strings.West;
                case Tormero.DataExchange.Directions.Elevation:
                    return Strings.Elev;

                case Tormero.DataExchange.Directions.X:
                    return "X";
                case Tormero.DataExchange.Directions.Y:
                    return "Y";
                case Tormero.DataExchange.Directions.Z:
                    return "Z";
                default:
                    return "";
            }
        }

        /// <summary>
        /// ELEV and Z have no false-offset label, so they return an empty string.
        /// </summary>
        public static string FalseOffsetLabel(this Tormero.DataExchange.Directions direction)
        {
            switch (direction)
            {
                case Tormero.DataExchange.Directions.North:
                    return Strings.FalseNorthOffset;
                case Tormero.DataExchange.Directions.South:
                    return Strings.FalseSouthOffset;
                case Tormero.DataExchange.Directions.East:
                    return Strings.FalseEastOffset;
                case Tormero.DataExchange.Directions.West:
                    return Strings.FalseWestOffset;
                case Tormero.DataExchange.Directions.X:
                    return Strings.FalseXOffset;
                case Tormero.DataExchange.Directions.Y:
                    return Strings.FalseYOffset;
                default:
                    return "";
            }
        }

        /// <summary>
        /// ELEV and Z share the VRMS label.
        /// </summary>
        public static string DeltaRmsLabel(this Tormero.DataExchange.Directions direction)
        {
            switch (direction)
            {
                case Tormero.DataExchange.Directions.North:
                    return Strings.RmsNorth;
                case Tormero.DataExchange.Directions.South:
                    return Strings.RmsSouth;
                case Tormero.DataExchange.Directions.East:
                    return Strings.RmsEast;
                case Tormero.DataExchange.Directions.West:
                    return Strings.RmsWest;
                case Tormero.DataExchange.Directions.Elevation:
                    return Strings.VRMS;
                case Tormero.DataExchange.Directions.X:
                    return Strings.RmsX;
                case Tormero.DataExchange.Directions.Y:
                    return Strings.RmsY;
                case Tormero.DataExchange.Directions.Z:
                    return Strings.VRMS;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Z is treated as an elevation and shares the ELEV labels.
        /// </summary>
        public static string ReferenceLabel(this Tormero.DataExchange.Directions direction, bool shortLabel = false)
        {
            switch (direction)
            {
                case Tormero.DataExchange.Directions.North:
                    return (shortLabel ? Strings.RefN : Strings.ReferenceNorth);
                case Tormero.DataExchange.Directions.South:
                    return (shortLabel ? Strings.RefS : Strings.ReferenceSouth);
                case Tormero.DataExchange.Directions.East:
                    return (shortLabel ? Strings.RefE : Strings.ReferenceEast);
                case Tormero.DataExchange.Directions.West:
                    return (shortLabel ? Strings.RefW : Strings.ReferenceWest);
                case Tormero.DataExchange.Directions.Elevation:
                case Tormero.DataExchange.Directions.Z:
                    return (shortLabel ? Strings.RefElev : Strings.ReferenceElevation);

                case Tormero.DataExchange.Directions.X:
                    return (shortLabel ? Strings.RefX : Strings.ReferenceX);
                case Tormero.DataExchange.Directions.Y:
                    return (shortLabel ? Strings.RefY : Strings.ReferenceY);
                default:
                    return "";
            }
        }


        /// <summary>
        /// Horizontal axes only; ELEV and Z return an empty string.
        /// </summary>
        public static string Delta_NE_XY_Label(this Tormero.DataExchange.Directions direction)
        {
            switch (direction)
            {
                case Tormero.DataExchange.Directions.North:
                    return Strings.DeltaNorth;
                case Tormero.DataExchange.Directions.South:
                    return Strings.DeltaSouth;
                case Tormero.DataExchange.Directions.East:
                    return Strings.DeltaEast;
                case Tormero.DataExchange.Directions.West:
                    return Strings.DeltaWest;

                case Tormero.DataExchange.Directions.X:
                    return Strings.DeltaX;
                case Tormero.DataExchange.Directions.Y:
                    return Strings.DeltaY;

                default:
                    return "";
            }
        }

        /// <summary>
        /// For X, Y and Z, the short and full labels are the same string.
        /// </summary>
        public static string DesignLabel(this Tormero.DataExchange.Directions direction, bool shortLabel = false)
        {
            switch (direction)
            {
                case Tormero.DataExchange.Directions.North:
                    return (shortLabel ? Strings.DesignN : Strings.DesignNorth);
                case Tormero.DataExchange.Directions.South:
                    return (shortLabel ? Strings.DesignS : Strings.DesignSouth);
                case Tormero.DataExchange.Directions.East:
                    return (shortLabel ? Strings.DesignE : Strings.DesignEast);
                case Tormero.DataExchange.Directions.West:
                    return (shortLabel ? Strings.DesignW : Strings.DesignWest);
                case Tormero.DataExchange.Directions.Elevation:
                    return (shortLabel ? Strings.DesignElev : Strings.DesignElevation);
                case Tormero.DataExchange.Directions.X:
                    return (shortLabel ? Strings.DesignX : Strings.DesignX);
                case Tormero.DataExchange.Directions.Y:
                    return (shortLabel ? Strings.DesignY : Strings.DesignY);
                case Tormero.DataExchange.Directions.Z:
                    return (shortLabel ? Strings.DesignZ : Strings.DesignZ);
                default:
                    return "";
            }
        }

    }
}
