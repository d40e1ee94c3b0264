/*
 * Builds ArcGIS Runtime graphics for map items. Each item pairs a shape graphic with a text label
 * graphic at the same geometry. A subclass picks Symbol in its constructor and then calls Init,
 * which copies the current Symbol and SymbolText onto the two graphics. Points become either a
 * leak picture marker or a gold circle numbered by index, and pipes become a line between two GPS
 * positions. The static constructor builds the three shape symbols once, and all items share them.
 */
using System.Drawing;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;

namespace HL7000.ArcGisControl
{
    public abstract class MapViewItem
    {
        protected static Symbol SymbolPoint;
        protected static Symbol SymbolLeak;
        protected static Symbol PipeSymbol;

        public Esri.ArcGISRuntime.UI.Graphic Graphic { get; set; } = new Esri.ArcGISRuntime.UI.Graphic();
        public Esri.ArcGISRuntime.UI.Graphic LabelGraphic { get; set; } = new Esri.ArcGISRuntime.UI.Graphic();

        /// <summary>
        /// Each instance gets its own TextSymbol, so setting one point's label text never changes
        /// another point's label.
        /// </summary>
        protected MapViewItem()
        {
            SymbolText = new TextSymbol
            {
                Color = Color.Black,
                FontFamily = "Microsoft Sans Serif",
                FontStyle = Esri.ArcGISRuntime.Symbology.FontStyle.Normal,
                FontDecoration = FontDecoration.None,
                FontWeight = FontWeight.Bold,
                Size = 10,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Middle
            };
        }

        /// <summary>
        /// Init reads Symbol at the moment it is called, so assigning Symbol after Init does not
        /// reach Graphic.
        /// </summary>
        protected void Init(Geometry geometry)
        {
            LabelGraphic.Geometry = geometry;
            LabelGraphic.Symbol = SymbolText;
            Graphic.Geometry = geometry;
            Graphic.Symbol = Symbol;
        }

        public Symbol Symbol { get; set; }
        public TextSymbol SymbolText { get; set; }

        static MapViewItem()
        {
            SymbolPoint = new SimpleMarkerSymbol()
            {
                Color = Color.Gold,
                Size = 15,
                Style = SimpleMarkerSymbolStyle.Circle,
            };

            SymbolLeak = new PictureMarkerSymbol(new System.Uri("pack://application:,,,/images/marker_leak_36.png"))
            {
                Width = 36,
                Height = 36,
                OffsetX = 0,
                OffsetY = 16
            };

            // An alpha of 153 out of 255 leaves the line about 60% opaque, so the map still shows
            // through the pipe.
            PipeSymbol = new SimpleLineSymbol()
            {
                Color = Color.FromArgb(153, 63, 138, 250),
                Style = SimpleLineSymbolStyle.Solid,
                Width = 4
            };
        }
    }

    public class MapViewItemPoint : MapViewItem
    {
        public MapViewItemPoint(GpsData point)
        {
            // A leak point gets no label text here, and its picture marker takes the place of the
            // numbered circle.
            if (point.IsLeak)
            {
                Symbol = SymbolLeak;
            }
            else
            {
                Symbol = SymbolPoint;
                SymbolText.Text = point.Index.ToString();
                SymbolText.Color = Color.Black;
            }

            // MapPoint takes x before y, so longitude is passed first.
            Init(new MapPoint(point.Longitude, point.Latitude, SpatialReferences.Wgs84));
        }
    }

    public class MapViewItemPipe : MapViewItem
    {
        public MapViewItemPipe(GpsData point1, GpsData point2)
        {
            Symbol = PipeSymbol;
            // These points carry no spatial reference of their own; the polyline built from them
            // is given WGS84.
            var p1 = new MapPoint(point1.Longitude, point1.Latitude);
            var p2 = new MapPoint(point2.Longitude, point2.Latitude);

            Init(new Polyline(new[] { p1, p2 }, SpatialReferences.Wgs84));
        }
    }
}
