using Tormero.Core;
using Tormero.DataExchange;
using System.Collections.Generic;
using System.Linq;

namespace GallaZo
{
    /// <summary>
    /// Point with optional grid and geodetic coordinates; a null coordinate means no value, and the
    /// location checks decide which display groups appear.
    /// </summary>
    public class GenericPoint : IEvmeriaPoint
    {
        #region Properties
        // Local Coordinates
        public double? X { get; set; }
        public double? Y { get; set; }
        public double? Z { get; set; }

        // Geodetic Coordinates
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public double? Height { get; set; }

        // Document reference
        public string DocumentKey { get; set; }

        // Point properties
        public string Name { get; set; }
        public string Description { get; set; }
        public string Code { get; set; }
        public List<FileDetails> LinkedFiles { get; set; }
        // Extents
        public IExtents Extents
        {
            // A new degenerate box is built on every read, from Y for top and bottom and X for
            // left and right. When X or Y is null the bounds are null too.
            get
            {
                return new Extents
                {
                    Top = Y,
                    Left = X,
                    Bottom = Y,
                    Right = X,
                };
            } 
        }

        // Drawing methods
        public void Draw(IMap map)
        {
            map.DrawPoint(this);
        }
        public bool Intersects(IExtents testRegion)
        {
            // A point intersects a region only when the region contains its zero-size box.
            return testRegion.Contains(Extents);
        }

        //UI
        public bool Selected { get; set; }
        public bool Visible
        {
            get
            {
                return _Visible;
            }
        } // From IDrawable
        /// <summary>
        /// Starts false, so a new point stays hidden until SetVisibilityFlag is called.
        /// </summary>
        public bool _Visible = false;

        /// <summary>
        /// The flag is passed by ref but only read here; the caller's variable is never changed.
        /// </summary>
        public void SetVisibilityFlag(ref bool visible)
        {
            _Visible = visible;
        }

        #endregion

        #region Constructors
        public GenericPoint()
        {
            InitializeValues();
        }
        /// <summary>
        /// sourceFile must not be null, because its DocumentKey is read straight after the defaults
        /// are set.
        /// </summary>
        public GenericPoint(FileDetails sourceFile)
        {
            InitializeValues();
            this.DocumentKey = sourceFile.DocumentKey;
        }
        public GenericPoint(FileDetails sourceFile, string name)
        {
            InitializeValues();
            this.DocumentKey = sourceFile.DocumentKey;
            this.Name = name;
        }
        /// <summary>
        /// North goes to Y and east goes to X, so callers pass northing first even though X comes
        /// first in the properties.
        /// </summary>
        public GenericPoint(FileDetails sourceFile, string name, string description, double north, double east, double elevation)
        {
            InitializeValues();
            this.DocumentKey = sourceFile.DocumentKey;
            this.Name = name;
            this.Description = description;
            this.Y = north;
            this.X = east;
            this.Z = elevation;
        }
        public GenericPoint(FileDetails sourceFile, string name, string description, double north, double east, double elevation, double latitude, double longitude, double height)
        {
            InitializeValues();
            this.DocumentKey = sourceFile.DocumentKey;
            this.Name = name;
            this.Description = description;
            this.Y = north;
            this.X = east;
            this.Z = elevation;
            this.Latitude = latitude;
            this.Longitude = longitude;
            this.Height = height;

        }
        /// <summary>
        /// Resets the strings to empty and all coordinates to null. It does not touch LinkedFiles,
        /// Selected or visibility.
        /// </summary>
        public void InitializeValues()
        {
            DocumentKey = "";
            Name = "";
            Description = "";
            Y = null;
            X = null;
            Z = null;
            Latitude = null;
            Longitude = null;
            Height = null;
        }
        #endregion
        #region  Display Item Interface Support
        /// <summary>
        /// Flattens the grouped lists into one list, keeping the group order and each group's
        /// header.
        /// </summary>
        public List<DisplayItem> ToDisplayItemList()
        {
            List<DisplayItem> List = new List<DisplayItem>();
            foreach (var List1 in this.ToDisplayItemListCollection())
            {
                List.AddRange(List1);
            }
            return List;
        }

        /// <summary>
        /// The point-details group is always first. Grid and geodetic groups are added only when
        /// their checks pass, so the collection holds from one to three lists.
        /// </summary>
        public List<List<DisplayItem>> ToDisplayItemListCollection()
        {
            var Collection = new List<List<DisplayItem>>();
            var List1 = new List<DisplayItem>();
            Collection.Add(List1);
            var Header1 = new DisplayItem()
            {
                Type = DisplayItemType.GroupHeader,
                Text = "Point Details"
            };
            List1.Add(Header1);
            List1.Add(new DisplayItem()
            {
                Type = DisplayItemType.Text,
                Label = "Name",
                Text = this.Name
            });
            List1.Add(new DisplayItem()
            {
                Type = DisplayItemType.Text,
                Label = "Description",
                Text = this.Description
            });
            if (this.LocationValid2D() || this.LocationValidVertical())
            {
                var List2 = new List<DisplayItem>();
                Collection.Add(List2);
                var Header2 = new DisplayItem()
                {
                    Type = DisplayItemType.GridHeader,
                    Text = "Grid Coordinate"
                };
                List2.Add(Header2);
                // FormatLocation is expected to give at least three items in the order horizontal
                // pair then vertical. Indices 0 and 1 are read only when the 2D location is valid,
                // and index 2 only when the vertical one is.
                var Items = this.FormatLocation();
                if (this.LocationValid2D())
                {
                    List2.Add(new DisplayItem()
                    {
                        Type = DisplayItemType.Distance,
                        Label = Labels.LocationLabel(Items[0].Label, true),
                        Text = Items[0].Value,
                        Indent = 1
                    });
                    List2.Add(new DisplayItem()
                    {
                        Type = DisplayItemType.Distance,
                        Label = Labels.LocationLabel(Items[1].Label, true),
                        Text = Items[1].Value,
                        Indent = 1
                    });
                }
                if (this.LocationValidVertical())
                {
                    List2.Add(new DisplayItem()
                    {
                        Type = DisplayItemType.Height,
                        Label = Labels.LocationLabel(Items[2].Label, true),
                        Text = Items[2].Value,
                        Indent = 1
                    });
                }
            }
            if (this.GeodeticValid3D())
            {
                var List2 = new List<DisplayItem>();
                Collection.Add(List2);
                var Header2 = new DisplayItem()
                {
                    Type = DisplayItemType.GeodeticHeader,
                    Text = "Geodetic Coordinate"
                };
                List2.Add(Header2);
                List2.Add(new DisplayItem()
                {
                    Type = DisplayItemType.Latitude,
                    Label = "Latitude",
                    Text = this.Latitude.FormatLatitude(null, 2),
                    Indent = 1
                });
                List2.Add(new DisplayItem()
                {
                    Type = DisplayItemType.Longitude,
                    Label = "Longitude",
                    Text = this.Longitude.FormatLongitude(null, 3),
                    Indent = 1
                });
                // Passes false as the third argument here, while the GNSS record passes true for
                // its height and distance fields.
                List2.Add(new DisplayItem()
                {
                    Type = DisplayItemType.Height,
                    Label = "Height",
                    Text = this.Height.FormatDistance(null, null, false),
                    Indent = 1
                });
            }
            return Collection;
        }
        #endregion
    }
}
