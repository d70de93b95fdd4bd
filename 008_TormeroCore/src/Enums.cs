namespace Tormero.Core
{
    /// <summary>
    /// Which side of a directed line a point lies on (Left = counter-clockwise).
    /// </summary>
    public enum Side
    {
        Left,
        Right,
        On,
    }

    /// <summary>
    /// The turn of a curve. Clockwise is the same turn as Right, CounterClockwise as Left.
    /// </summary>
    public enum CurveDirection
    {
        Left,
        Right,
        Clockwise = Right,
        CounterClockwise = Left,
    }

    /// <summary>
    /// The state of a list row, shown as an overlay. A new row has the value 0, a plain row
    /// with no overlay.
    /// </summary>
    public enum DisplayItemState
    {
        Current = 1,
        Open,
        Removed,
    }
}
