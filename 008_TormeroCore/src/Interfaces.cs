namespace Tormero.Core
{
    using System.Collections.Generic;

    /// <summary>
    /// A position in plan and height: X is east, Y is north and Z is the elevation. A null
    /// component is unknown.
    /// </summary>
    public interface ILocation
    {
        double? X { get; set; }

        double? Y { get; set; }

        double? Z { get; set; }
    }

    /// <summary>
    /// A geodetic position: latitude and longitude in radians, height above the ellipsoid.
    /// </summary>
    public interface IGeodeticLocation
    {
        double? Latitude { get; }

        double? Longitude { get; }

        double? Height { get; }
    }

    /// <summary>
    /// A named location.
    /// </summary>
    public interface IPoint : ILocation
    {
        string Name { get; }

        string Description { get; }

        string Code { get; }
    }

    /// <summary>
    /// An axis-aligned box in world or device units. A null side is unset.
    /// </summary>
    public interface IExtents
    {
        double? Top { get; set; }

        double? Left { get; set; }

        double? Bottom { get; set; }

        double? Right { get; set; }

        /// <summary>
        /// True only when all four sides have values.
        /// </summary>
        bool IsValid { get; }
    }

    /// <summary>
    /// Something the map draws and the quad tree indexes.
    /// </summary>
    public interface IDrawable
    {
        IExtents Extents { get; }

        void Draw(IMap map);

        bool Intersects(IExtents testRegion);

        bool Selected { get; }
    }

    /// <summary>
    /// A drawing surface. The view is changed through MapTransformer and then committed;
    /// drawing uses CurrentTransformer.
    /// </summary>
    public interface IMap
    {
        IDrawingTransformer MapTransformer { get; }

        IDrawingTransformer CurrentTransformer { get; }

        void Commit();

        void MoveTo(DrawPoint point);

        void LineTo(DrawPoint point);

        void DrawPoint(IPoint point);
    }

    /// <summary>
    /// Maps world locations to device points of a map view and back.
    /// </summary>
    public interface IDrawingTransformer
    {
        double WorldToDeviceScale { get; }

        double DeviceToWorldScale { get; }

        IExtents WorldViewPort { get; }

        IExtents DeviceViewPort { get; }

        DrawPoint DeviceCenter { get; }

        void Zoom(double zoomFactor, DrawPoint zoomLocation);

        void Translate(double dx, double dy);

        void Reset(IExtents deviceViewPort, IExtents worldViewPort);

        IExtents DeviceToWorld(IExtents deviceExtents);

        DrawPoint WorldToDevice(ILocation world);

        void WorldToDevice(IPoint world, DrawPoint result);
    }

    /// <summary>
    /// An object that shows itself as rows of a list screen, whole or in sections.
    /// </summary>
    public interface IDisplayItemCollection
    {
        List<DisplayItem> ToDisplayItemList();

        List<List<DisplayItem>> ToDisplayItemListCollection();
    }
}
