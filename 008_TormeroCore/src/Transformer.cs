namespace Tormero.Core
{
    using System;

    /// <summary>
    /// Maps the world (X east, Y north) onto a device viewport at one scale for both axes. A
    /// device viewport whose Top is less than its Bottom (a screen) has its Y axis downward, so
    /// north is drawn up. The view is kept as the world location under the device center and the
    /// scale.
    /// </summary>
    public class Transformer : IDrawingTransformer
    {
        private Extents device;
        private double scale;
        private double centerX, centerY;

        public Transformer(IExtents deviceViewPort, IExtents worldViewPort)
        {
            this.Reset(deviceViewPort, worldViewPort);
        }

        /// <summary>
        /// Device units per world unit.
        /// </summary>
        public double WorldToDeviceScale => this.scale;

        /// <summary>
        /// World units per device unit.
        /// </summary>
        public double DeviceToWorldScale => 1.0 / this.scale;

        /// <summary>
        /// The world box the device viewport shows (Top the north side).
        /// </summary>
        public IExtents WorldViewPort => this.DeviceToWorld(this.device);

        public IExtents DeviceViewPort => new Extents(this.device);

        public DrawPoint DeviceCenter => new DrawPoint((float)this.DeviceMidX, (float)this.DeviceMidY);

        private double DeviceMidX => (this.device.Left.Value + this.device.Right.Value) / 2.0;

        private double DeviceMidY => (this.device.Top.Value + this.device.Bottom.Value) / 2.0;

        /// <summary>
        /// +1 when device Y grows with north, -1 when it grows downward (Top above Bottom on a screen).
        /// </summary>
        private double YSign => this.device.Top.Value < this.device.Bottom.Value ? -1.0 : 1.0;

        /// <summary>
        /// Multiplies the scale by zoomFactor (above 1 zooms in) keeping the world location under
        /// the device point zoomLocation where it is.
        /// </summary>
        public void Zoom(double zoomFactor, DrawPoint zoomLocation)
        {
            if (!(zoomFactor > 0) || double.IsInfinity(zoomFactor))
            {
                throw new ArgumentOutOfRangeException(nameof(zoomFactor));
            }
            DrawPoint about = zoomLocation ?? this.DeviceCenter;
            double worldX = this.ToWorldX(about.X), worldY = this.ToWorldY(about.Y);
            this.scale *= zoomFactor;
            this.centerX = worldX - (about.X - this.DeviceMidX) / this.scale;
            this.centerY = worldY - (about.Y - this.DeviceMidY) / (this.YSign * this.scale);
        }

        /// <summary>
        /// Moves the drawing by (dx, dy) world units: the view itself moves the opposite way.
        /// </summary>
        public void Translate(double dx, double dy)
        {
            this.centerX -= dx;
            this.centerY -= dy;
        }

        /// <summary>
        /// Fits the world box into the device viewport, centred, at the largest scale that shows
        /// all of it. A box with no width uses its height alone, and the reverse.
        /// </summary>
        public void Reset(IExtents deviceViewPort, IExtents worldViewPort)
        {
            if (deviceViewPort == null || !deviceViewPort.IsValid)
            {
                throw new ArgumentException("The device viewport needs all four sides.", nameof(deviceViewPort));
            }
            if (worldViewPort == null || !worldViewPort.IsValid)
            {
                throw new ArgumentException("The world viewport needs all four sides.", nameof(worldViewPort));
            }
            double deviceWidth = Math.Abs(deviceViewPort.Width()), deviceHeight = Math.Abs(deviceViewPort.Height());
            double worldWidth = Math.Abs(worldViewPort.Width()), worldHeight = Math.Abs(worldViewPort.Height());
            if (deviceWidth == 0 || deviceHeight == 0)
            {
                throw new ArgumentException("The device viewport has no size.", nameof(deviceViewPort));
            }
            double fit = double.PositiveInfinity;
            if (worldWidth > 0)
            {
                fit = deviceWidth / worldWidth;
            }
            if (worldHeight > 0)
            {
                fit = Math.Min(fit, deviceHeight / worldHeight);
            }
            if (double.IsInfinity(fit))
            {
                throw new ArgumentException("The world viewport has no size.", nameof(worldViewPort));
            }

            this.device = new Extents(deviceViewPort);
            this.scale = fit;
            this.centerX = (worldViewPort.Left.Value + worldViewPort.Right.Value) / 2.0;
            this.centerY = (worldViewPort.Top.Value + worldViewPort.Bottom.Value) / 2.0;
        }

        /// <summary>
        /// The world box under a device box, side for side; unset sides stay unset.
        /// </summary>
        public IExtents DeviceToWorld(IExtents deviceExtents)
        {
            return new Extents
            {
                Top = deviceExtents.Top.HasValue ? this.ToWorldY(deviceExtents.Top.Value) : (double?)null,
                Left = deviceExtents.Left.HasValue ? this.ToWorldX(deviceExtents.Left.Value) : (double?)null,
                Bottom = deviceExtents.Bottom.HasValue ? this.ToWorldY(deviceExtents.Bottom.Value) : (double?)null,
                Right = deviceExtents.Right.HasValue ? this.ToWorldX(deviceExtents.Right.Value) : (double?)null,
            };
        }

        /// <summary>
        /// The device point of a world location; null when its plan position is unknown.
        /// </summary>
        public DrawPoint WorldToDevice(ILocation world)
        {
            if (!world.LocationValid2D())
            {
                return null;
            }
            return new DrawPoint((float)this.ToDeviceX(world.X.Value), (float)this.ToDeviceY(world.Y.Value));
        }

        /// <summary>
        /// Writes the device point of a world point into result; an unknown plan position leaves
        /// result as it was.
        /// </summary>
        public void WorldToDevice(IPoint world, DrawPoint result)
        {
            if (!world.LocationValid2D())
            {
                return;
            }
            result.X = (float)this.ToDeviceX(world.X.Value);
            result.Y = (float)this.ToDeviceY(world.Y.Value);
        }

        private double ToDeviceX(double x) => this.DeviceMidX + (x - this.centerX) * this.scale;

        private double ToDeviceY(double y) => this.DeviceMidY + this.YSign * (y - this.centerY) * this.scale;

        private double ToWorldX(double x) => this.centerX + (x - this.DeviceMidX) / this.scale;

        private double ToWorldY(double y) => this.centerY + (y - this.DeviceMidY) / (this.YSign * this.scale);
    }
}
