/*
 * Draws a controller's readings as graphics on an ArcGIS map view. Initialize subscribes to the
 * controller's events. Later, each selection change, and each model insertion once countertoBegin
 * is positive, rebuilds the graphics layer. FileParser turns the readings into data points. Each
 * point becomes a point graphic, and each consecutive pair of points is joined by a pipe graphic.
 * The view is then fitted around the data's extent, and the map and both basemaps are created when
 * the map type is first chosen.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Esri.ArcGISRuntime.Mapping;
using ModelController;
using Esri.ArcGISRuntime.Geometry;

namespace HL7000.ArcGisControl
{
	public partial class ArcGisControl : UserControl
	{
		private Basemap _streetsBasemap;
		private Basemap _imageryBasemap;
		private FileParser _fileData;

		private Controllers.HL7000Controller _controller;

		public ArcGisControl()
		{
			InitializeComponent();
		}

		public void Initialize(Controller ctrlr)
		{
			// Initialize expects an HL7000Controller; the as-cast yields null for any other
			// controller, and the event subscriptions below would then throw.
			_controller = ctrlr as Controllers.HL7000Controller;

			_controller.ModelInserted += ModelInsertedHandler;
			_controller.ModelSelectChanged += ModelSelectChangedHandler;

            // Hide contents
            Karte.Visibility = System.Windows.Visibility.Hidden;
            NoGPS.Visibility = System.Windows.Visibility.Hidden;
            World.Source = System.Windows.Media.Imaging.BitmapFrame.Create(new System.Uri("pack://application:,,,/images/globe.png"));

            lbl_NoGPS.Content = MultiLanguage.StringResource.NoGPS;

        }

		private void ModelSelectChangedHandler(List<ModelType> types, Controller ctrlr)
		{
			LoadCard(ctrlr);
		}

		private void ModelInsertedHandler(ModelType type, Controller ctrlr)
		{
            // No map data if controller is just started
            if (_controller.countertoBegin > 0)
                LoadCard(ctrlr);
		}

		private void LoadCard(Controller ctrlr)
		{
			// Clearing first keeps graphics from an earlier load from piling up under the new
			// ones.
			graphicsLayer.Graphics.Clear();
            Controllers.HL7000Controller tempctrl = ctrlr as Controllers.HL7000Controller;

            _fileData = new FileParser(ctrlr.readings);

			for (int i = 0; i < _fileData.Data.Count; i++)
			{
				var item = new MapViewItemPoint(_fileData.Data[i]);
				InsertItem(item);

				// Each pipe joins a point to the one before it, so n points give n−1 pipes; three
				// points give pipes 0–1 and 1–2.
				if (i > 0)
				{
					var item2 = new MapViewItemPipe(_fileData.Data[i - 1], _fileData.Data[i]);
					InsertItem(item2);
				}
			}

            if (_fileData.Data.Count == 0)
            {
                Karte.Visibility = System.Windows.Visibility.Hidden;

                // With no data, the no-GPS notice shows only for a selected non-folder item; for a
                // folder it keeps whatever visibility it had.
                if (tempctrl.SelectedType != null)
                {
                    if (tempctrl.SelectedType is Types.Folder)
                    {
                    }
                    else
                    {
                        NoGPS.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                else
                {
                    NoGPS.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else
            {
                Karte.Visibility = System.Windows.Visibility.Visible;
                NoGPS.Visibility = System.Windows.Visibility.Hidden;
            }

            double deviceFactor = 1.0;
			var xSize = (_fileData.MaxX - _fileData.MinX) * deviceFactor;
			var ySize = (_fileData.MaxY - _fileData.MinY) * deviceFactor;
			// The larger span pads every side. An X span of 0.02 and a Y span of 0.01 give max
			// 0.02, so the envelope extends 0.02 past each edge.
			var max = System.Math.Max(xSize, ySize);

			var envelope = new Esri.ArcGISRuntime.Geometry.Envelope(_fileData.MinX - max, _fileData.MinY - max, _fileData.MaxX + max, _fileData.MaxY + max, Esri.ArcGISRuntime.Geometry.SpatialReferences.Wgs84);
			HL7000MapView.SetViewpoint(new Esri.ArcGISRuntime.Mapping.Viewpoint(envelope));
		}

		public void InsertItem(MapViewItem item)
		{
			graphicsLayer.Graphics.Add(item.Graphic);
			graphicsLayer.Graphics.Add(item.LabelGraphic);
		}

		private void MapTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The map starts on the streets basemap; later switches reuse the two cached basemaps
			// instead of creating new ones.
			if (HL7000MapView.Map == null)
			{
				_streetsBasemap = Basemap.CreateStreetsVector();
				_imageryBasemap = Basemap.CreateImagery();
				HL7000MapView.Map = new Esri.ArcGISRuntime.Mapping.Map(_streetsBasemap);
			}

			// Index 0 selects streets and 1 selects imagery; any other index leaves the current
			// basemap in place.
			switch (MapType.SelectedIndex)
			{
				case 0:
					HL7000MapView.Map.Basemap = _streetsBasemap;
					break;
				case 1:
					HL7000MapView.Map.Basemap = _imageryBasemap;
					break;
				default:
					break;
			}
		}
	}
}
