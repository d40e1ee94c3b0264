// Stand-in for Esri's ArcGIS Runtime for WPF (not served by NuGet here): only the members that
// HL7000 calls. It keeps the map, its basemap and the graphics but draws nothing, and it grants
// no licence for any key.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.esri.com/arcgis/runtime/2013", "Esri.ArcGISRuntime.UI.Controls")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.esri.com/arcgis/runtime/2013", "Esri.ArcGISRuntime.UI")]

namespace Esri.ArcGISRuntime
{
    public static class ArcGISRuntimeEnvironment
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>No key is accepted: the runtime stays unlicensed.</summary>
        public static void SetLicense(string licenseKey)
        {
        }

        public static void Initialize()
        {
            IsInitialized = true;
        }
    }
}

namespace Esri.ArcGISRuntime.Geometry
{
    public class SpatialReference
    {
    }

    public static class SpatialReferences
    {
        public static SpatialReference Wgs84 { get; } = new SpatialReference();
    }

    public abstract class Geometry
    {
    }

    public class MapPoint : Geometry
    {
        /// <summary>
        /// This stub discards the coordinates; in ArcGIS Runtime a MapPoint keeps them as its X and
        /// Y.
        /// </summary>
        public MapPoint(double x, double y)
        {
        }

        public MapPoint(double x, double y, SpatialReference spatialReference)
        {
        }
    }

    public class Polyline : Geometry
    {
        /// <summary>
        /// The points are discarded here, whereas a real Polyline holds them as its parts.
        /// </summary>
        public Polyline(IEnumerable<MapPoint> points, SpatialReference spatialReference)
        {
        }
    }

    public class Envelope : Geometry
    {
        /// <summary>
        /// The bounds are discarded here; a real Envelope keeps XMin, YMin, XMax and YMax.
        /// </summary>
        public Envelope(double xMin, double yMin, double xMax, double yMax, SpatialReference spatialReference)
        {
        }
    }
}

namespace Esri.ArcGISRuntime.Mapping
{
    public class Basemap
    {
        /// <summary>
        /// Returns an empty basemap; ArcGIS Runtime's factory builds one from Esri's streets vector
        /// basemap.
        /// </summary>
        public static Basemap CreateStreetsVector()
        {
            return new Basemap();
        }

        public static Basemap CreateImagery()
        {
            return new Basemap();
        }
    }

    public class Map
    {
        public Map(Basemap basemap)
        {
            Basemap = basemap;
        }

        public Basemap Basemap { get; set; }
    }

    public class Viewpoint
    {
        public Viewpoint(Geometry.Envelope targetExtent)
        {
        }
    }
}

namespace Esri.ArcGISRuntime.Symbology
{
    public enum SimpleMarkerSymbolStyle { Circle }
    public enum SimpleLineSymbolStyle { Solid }
    public enum FontStyle { Normal }
    public enum FontDecoration { None }
    public enum FontWeight { Bold }
    public enum HorizontalAlignment { Center }
    public enum VerticalAlignment { Middle }

    public abstract class Symbol
    {
    }

    public class TextSymbol : Symbol
    {
        public string Text { get; set; }
        public System.Drawing.Color Color { get; set; }
        public string FontFamily { get; set; }
        public FontStyle FontStyle { get; set; }
        public FontDecoration FontDecoration { get; set; }
        public FontWeight FontWeight { get; set; }
        public double Size { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
    }

    public class SimpleMarkerSymbol : Symbol
    {
        public System.Drawing.Color Color { get; set; }
        public double Size { get; set; }
        public SimpleMarkerSymbolStyle Style { get; set; }
    }

    public class PictureMarkerSymbol : Symbol
    {
        public PictureMarkerSymbol(Uri uri)
        {
        }

        public double Width { get; set; }
        public double Height { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
    }

    public class SimpleLineSymbol : Symbol
    {
        public System.Drawing.Color Color { get; set; }
        public SimpleLineSymbolStyle Style { get; set; }
        public double Width { get; set; }
    }
}

namespace Esri.ArcGISRuntime.UI
{
    public class Graphic
    {
        public Geometry.Geometry Geometry { get; set; }
        public Symbology.Symbol Symbol { get; set; }
    }

    public class GraphicsOverlay
    {
        public ObservableCollection<Graphic> Graphics { get; } = new ObservableCollection<Graphic>();
    }
}

namespace Esri.ArcGISRuntime.UI.Controls
{
    /// <summary>Holds what the map shows; it draws nothing.</summary>
    public class MapView : Control
    {
        public ObservableCollection<GraphicsOverlay> GraphicsOverlays { get; } = new ObservableCollection<GraphicsOverlay>();

        public Mapping.Map Map { get; set; }

        /// <summary>
        /// Does nothing in this stub; in ArcGIS Runtime the view moves to the given viewpoint.
        /// </summary>
        public void SetViewpoint(Mapping.Viewpoint viewpoint)
        {
        }
    }
}
