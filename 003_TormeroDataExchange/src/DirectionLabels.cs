namespace Tormero.DataExchange
{
    /// <summary>
    /// Static class providing utility labels for use during IO operations to identify ambiguous coordinate labels.
    /// </summary>
    public static class DirectionLabels
    {

        /// <summary>
        /// Get the north facing direction given the orientation.
        /// </summary>
        /// <param name="orientation">Grid coordinate system orientation.</param>
        /// <returns>The north direction according to grid coordinates which can be interpreted based on the map orientation.</returns>
        public static Directions GetNorthingLabel(GridOrientations orientation)
        {
            if (orientation == GridOrientations.NorthEast) return Directions.North;

            // A SouthWest grid counts positive northing toward the south, so the label is South.
            if (orientation == GridOrientations.SouthWest) return Directions.South;

            // Any orientation other than SouthWest, including values outside the named ones, falls
            // back to North.
            return Directions.North;
        }

        /// <summary>
        /// Get the east-facing direction given the orientation.
        /// </summary>
        /// <param name="orientation">Grid coordinate system orientation.</param>
        /// <returns>The east direction according to grid coordinates which can be interpreted based on the map orientation.</returns>
        public static Directions GetEastingLabel(GridOrientations orientation)
        {
            if (orientation == GridOrientations.NorthEast) return Directions.East;

            if (orientation == GridOrientations.SouthWest) return Directions.West;

            // Any orientation other than SouthWest falls back to East, matching the NorthEast
            // case.
            return Directions.East;
        }

        /// <summary>
        /// Get the directions label for elevation.
        /// </summary>
        /// <returns>The directions label for elevation (Directions.Elevation).</returns>
        public static Directions GetElevationLabel()
        {
            // Elevation does not depend on orientation, since flipping the grid leaves height
            // unchanged.
            return Directions.Elevation;
        }

        /// <summary>
        /// Do the directions need to be swapped?
        /// </summary>
        /// <param name="orientation">Grid coordinate system orientation to check.</param>
        /// <returns>True if the directions are to be swapped, otherwise false.</returns>
        private static bool SwapXY(GridOrientations orientation)
        {
            // Only SouthWest swaps axes, so GetXLabel and GetYLabel stay mirror images of each
            // other.
            if (orientation == GridOrientations.SouthWest) return true;
            return false;
        }

        /// <summary>
        /// Gets the Y direction label from the label.
        /// </summary>
        /// <param name="orientation">Grid coordinate system orientation to check for axis assignment.</param>
        /// <returns>Label representing element in the paired coordinates.</returns>
        public static Directions GetYLabel(GridOrientations orientation)
        {
            if (!SwapXY(orientation)) return Directions.Y;
            // In a SouthWest grid the Y column holds X, for example a row read as Y=100 is
            // labelled X.
            return Directions.X;
        }

        /// <summary>
        /// Gets the X direction label from the label.
        /// </summary>
        /// <param name="orientation">Grid coordinate system orientation to check for axis assignment.</param>
        /// <returns>Label representing element in the paired coordinates.</returns>
        public static Directions GetXLabel(GridOrientations orientation)
        {
            // This must stay the inverse of GetYLabel, otherwise both columns could get the same
            // label.
            if (!SwapXY(orientation)) return Directions.X;
            return Directions.Y;
        }

        /// <summary>
        /// Gets the Z direction label from the label.
        /// </summary>
        /// <returns>Label representing element in the paired coordinates.</returns>
        public static Directions GetZLabel()
        {
            // Z is never swapped, because only the horizontal axes depend on orientation.
            return Directions.Z;
        }
    }
}
