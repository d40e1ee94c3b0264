using HL7000.Controllers;
using HL7000.Helper;
using HL7000.Model.Types;
using HL7000.MultiLanguage;
using HL7000.Views;
using ModelController;
using Path = System.IO.Path;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace HL7000.Views
{
    /// <summary>
    /// Interaktionslogik für AudioViewControl.xaml
    /// </summary>
    public partial class AudioViewControl : DockPanel
    {
        /// <summary>
        /// Holds "unzoom" or "zoom" and starts as "unzoom". Only the zoom and unzoom buttons change
        /// it. The event handlers always open the bar view with "unzoom" but leave this field as it
        /// is. So after a new measurement is selected, a later play or stop redraws at the scale
        /// last picked with the buttons, not at the scale currently on screen.
        /// </summary>
        public String zoomfaktor = "unzoom";

        /// <summary>
        /// Set once in Initialize and typed as HL7000Controller. The drawing handlers ignore it and
        /// draw from the controller passed with each event. Only play_Sound and stop_Sound read it,
        /// for SearchPath, for Highlight_Marker and for the stored sound path, so Initialize must
        /// have run before any play or stop button is clicked.
        /// </summary>
        private HL7000Controller _controller;

        /// <summary>
        /// The controller whose measurement is on screen. The insert, selection and change handlers
        /// overwrite it before they draw. zoom, unzoom, play_Sound and stop_Sound read its
        /// messungsart and readings to redraw, so these buttons always redraw from the last
        /// controller a handler stored.
        /// </summary>
        public ModelController.Controller _controller_audio;

        /// <summary>
        /// Public text of the header line. It is overwritten for every reading line, so after a
        /// draw it holds the text built from the last line, in the date and time order of whichever
        /// drawing method wrote it last.
        /// </summary>
        public string measurementtitel = "";
        /// <summary>
        /// Public text of the filter part of the header: either "Filter: low-high Hz" or the
        /// NoFilter string from StringResource. It is written only on lines where a HighCutOff
        /// value is already known, so a measurement without cutoff lines leaves the text from an
        /// earlier measurement in place.
        /// </summary>
        public String filter_einst = "";
        public string old_name = "";

        public AudioViewControl()
        {
            // Builds the visual tree of the control. The named panels that the handlers draw into
            // (info, content, content2, mainGrid and NoMeasurements) can be used only after this
            // call, so Initialize and every event handler depend on it.
            this.InitializeComponent();
        }

        /// <summary>
        /// Subscribes to controller events. ctrlr must be an HL7000Controller, otherwise
        /// _controller is null and the next line throws.
        /// </summary>
        public void Initialize(ModelController.Controller ctrlr)
        {
            this._controller = ctrlr as HL7000Controller;
            // Each handler draws from the controller passed with its event, not from _controller.
            // Calling Initialize a second time would subscribe every handler again, and each event
            // would then redraw the view twice.
            this._controller.ModelInserted += new Controller.ModelTypeEventHandler(this.ModelInsertedHandler);
            this._controller.ModelChanged += new Controller.ModelTypeEventHandler(this.ModelChangedHandler);
            this._controller.ModelSelectChanged += new Controller.ModelSelectEventHandler(this.ModelSelectChangedHandler);
            this._controller.ModelLoaded += new Controller.ModelEventHandler(this.ModelSelectLoadedHandler);
            // The placeholder is shown unless countertoBegin is greater than 1, that is, 0 and 1
            // both count as "nothing to show".
            if (this._controller.countertoBegin > 1)
            {
                NoMeasurements.Visibility = Visibility.Hidden;
                mainGrid.Visibility = Visibility.Visible;
            }
            else
            {
                NoMeasurements.Visibility = Visibility.Visible;
                mainGrid.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Rebuilds the whole view for the inserted item's measurement kind. Each branch clears
        /// content and content2 first, so stale bars, charts and play buttons of the previous
        /// measurement disappear.
        /// </summary>
        void ModelInsertedHandler(ModelController.ModelType item, Controller ctrlr)
        {
            // Visibility is switched before anything about the item is known. A folder, a null
            // selection or an unrecognised messungsart therefore still leaves the main grid
            // visible and the placeholder hidden from here on.
            NoMeasurements.Visibility = Visibility.Hidden;
            mainGrid.Visibility = Visibility.Visible;
            // Stored first, so the zoom, play and stop buttons created by the drawing below act on
            // this controller and its readings.
            _controller_audio = ctrlr;
            string path_audio = "";
            string pure_path_audio = "";
            // The as-cast gives null for any other controller class, and the SearchPath call then
            // throws a NullReferenceException. This handler works only with an HL7000Controller.
            HL7000Controller _hl7000Controller = ctrlr as HL7000Controller;
            // SearchPath may return an empty string. In that case path_audio stays empty and
            // daten.ini is looked up relative to the working directory.
            string newpath_audio = _hl7000Controller.SearchPath(ctrlr);

            if (newpath_audio != "")
            {
                pure_path_audio = newpath_audio;
                // Two paths come from the same folder. pure_path_audio is the folder itself and is
                // used to find daten.ini. path_audio adds a backslash and the file name from the
                // dataFile setting, and ReadDocument loads it. For a folder F and a dataFile of
                // d.ini they are F and F\d.ini.
                path_audio = newpath_audio + "\\" + Properties.Settings.Default.dataFile;
            }

            // The filter values start empty and are filled from reading lines as they are met. An
            // empty cut_high also means "no cutoff read yet" and keeps every filter label out of
            // the header until a HighCutOff line has been seen.
            String cut_high = "";
            String cut_low = "";
            String filter_type = "";
            // The readings must be loaded before messungsart and readings are used below. Every
            // branch depends on this call.
            ctrlr.ReadDocument(path_audio);

            // The header parts start empty and show up that way in the text. Before any date or
            // time line is read, the header is baumanzeige followed by two empty parts, as in "X,
            // , ".
            string baumanzeige = "";
            string messungsdate = "";
            string messungszeit = "";
            // With no selection, the info header is also cleared. The folder case below keeps the
            // header.
            if (_hl7000Controller.SelectedType != null)
            {
                // The check compares the full type name, so a folder is recognised only under
                // exactly this name.
                if (_hl7000Controller.SelectedType.ToString() == "HL7000.Types.Folder")
                {
                    // ReadDocument has already run for the folder path, but its readings are not
                    // drawn. _controller_audio now points at the folder's controller, so a later
                    // zoom, play or stop redraws from it.
                    content.Children.Clear();// Wenn die messung gelöscht wird muss alles aus dem audiorecorder gelöscht werden
                    content2.Children.Clear();
                }
                else
                {
                    // Pinpointing and Pipelocating share the bar view. It is always opened here
                    // with "unzoom" and marker 0, so every bar starts with the play icon at the
                    // normal scale, whatever zoomfaktor holds.
                    if(ctrlr.messungsart == "Pinpointing" || ctrlr.messungsart == "Pipelocating")
                    {
                        content.Children.Clear();// Wenn die messung gelöscht wird muss alles aus dem audiorecorder gelöscht werden
                        content2.Children.Clear();
                        // Load_Diagramm_PPT calls SearchPath and ReadDocument again itself, so the
                        // data file is read twice on this path. The readings from the second read
                        // are the ones drawn.
                        Load_Diagramm_PPT("unzoom", ctrlr,0);
                    }
                    else if(ctrlr.messungsart == "Levelmeasurement")
                    {
                        content.Children.Clear();// Wenn die messung gelöscht wird muss alles aus dem audiorecorder gelöscht werden
                        content2.Children.Clear();
                        // The level view does not call ReadDocument, so it draws from the readings
                        // loaded above. Moving that call after this branch would make the view
                        // draw the previous measurement's readings.
                        Load_Diagramm_Levelmeasurement(ctrlr,0);
                    }
                    else if(ctrlr.messungsart == "Longtermmeasurement")
                    {
                        content.Children.Clear();// Wenn die messung gelöscht wird muss alles aus dem audiorecorder gelöscht werden
                        content2.Children.Clear();
                        // Collects (point number, level) pairs for the line chart. Once filled,
                        // the keys run 1..N in ascending order.
                        List<KeyValuePair<int, float>> anzeigewert = new List<KeyValuePair<int, float>>();
                        // Holds the count from the Levels_Cnt line. It stays 0 until that line is
                        // met, and while it is 0 every Levels_Data line is skipped.
                        int anzahl_lzm = 0;
                        // Same parsing as the other long-term branch: the header is rebuilt per
                        // line, and the last matching line wins for every field.
                        foreach (String value in ctrlr.readings)
                        {
                            // The header is emptied at the start of each line. The labels and icon
                            // built for earlier lines are discarded, and only those of the last
                            // line stay visible.
                            info.Children.Clear();
                            info.Height = 50;
                            info.HorizontalAlignment = HorizontalAlignment.Stretch; //Stretch
                            info.VerticalAlignment = VerticalAlignment.Top;
                            info.Background = Brushes.LightGray;
                            // daten.ini is read in full once per reading line. Only its lines
                            // containing Baumanzeige matter, and the last such line sets
                            // baumanzeige.
                            if(File.Exists(pure_path_audio + "\\daten.ini"))
                            {
                                String[] content_load = File.ReadAllLines(pure_path_audio + "\\daten.ini", System.Text.Encoding.UTF8);
                                foreach (String line_daten in content_load)
                                {
                                    if(line_daten.Contains("Baumanzeige"))
                                    {
                                        char[] sprt_char = { '=' };
                                        string[] split = line_daten.Split(sprt_char);
                                        // split[1] is the text between the first '=' and any
                                        // second one. A Baumanzeige line without '=' has no
                                        // split[1] and stops the handler with an
                                        // IndexOutOfRangeException.
                                        baumanzeige = split[1];
                                    }
                                }
                            }
                            // Contains matches the key anywhere in the line, so a line whose value
                            // happens to include Measurementdate would also set the date.
                            if (value.Contains("Measurementdate")) //Auslesen der dokumentierten Messwerte
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                messungsdate = split[1];
                            }
                            if (value.Contains("Measurementname")) //Auslesen der dokumentierten Messwerte
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                            }
                            if (value.Contains("Measurementtime")) //Auslesen der dokumentierten Messwerte
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                messungszeit = split[1];
                            }
                            // A new header label is built on every line from the values known so
                            // far. The one built for the last line is the one left in info.
                            Label headline = new Label();
                            headline.Content = baumanzeige + ", " + messungsdate + ", " + messungszeit;
                            headline.FontSize = 18;
                            headline.Margin = new Thickness(60, 0, 0, 0);
                            info.Children.Add(headline);
                            measurementtitel = baumanzeige + ", " + messungsdate + ", " + messungszeit;
                            // The icon is loaded from the application resources under a name built
                            // from messungsart. Longtermmeasurement gives
                            // Resources/Longtermmeasurement_ws.png.
                            Image messung = new Image();
                            String source = ctrlr.messungsart + "_ws.png";
                            messung.Source =
                            System.Windows.Media.Imaging.BitmapFrame.Create
                            (new Uri("pack://application:,,,/Resources/" + source));
                            messung.Height = 60;
                            messung.Width = 60;
                            messung.HorizontalAlignment = HorizontalAlignment.Left;
                            messung.VerticalAlignment = VerticalAlignment.Top;
                            messung.Margin = new Thickness(0, 0, 0, 0);
                            info.Children.Add(messung);

                            // Any line containing Filter is split, but only a key containing
                            // Filtertype sets filter_type. The text is kept exactly as read, so
                            // the NoFilter comparison below is case-sensitive.
                            if (value.Contains("Filter"))
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                if (split[0].Contains("Filtertype")) //Auslesen des Filtertyps
                                {
                                    filter_type = split[1];
                                }
                            }
                            // HighCutOff and LowCutOff are recognised only on lines that also
                            // contain Frequency. Each may come on its own line, and the last value
                            // read for each wins.
                            if (value.Contains("Frequency")) //Auslesen des Filterbereichs
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                if (split[0].Contains("HighCutOff"))
                                {
                                    cut_high = split[1];
                                }
                                if (split[0].Contains("LowCutOff"))
                                {
                                    cut_low = split[1];
                                }
                            }
                            // The test runs on every line, not once after parsing. A filter_type
                            // not read yet is empty and takes this branch. So the label can show
                            // numeric cutoffs on early lines and switch to NoFilter once the
                            // Filtertype line is reached.
                            if (filter_type != "NoFilter")// wenn ein Filter eingestellt wurde wird dieser in einem Grid hinzugefügt
                            {
                                if (cut_high != "") //Wenn das kein leereintrag ist wird der filter gesetzt
                                {
                                    // This grid stays empty and only takes up space in content.
                                    // The visible filter text is the label added to info right
                                    // after it.
                                    Grid filter_grid = new Grid();
                                    filter_grid.Height = 50;
                                    filter_grid.Width = 250;
                                    filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                                    filter_grid.VerticalAlignment = VerticalAlignment.Top;
                                    filter_grid.Margin = new Thickness(470, 40, 0, 0);
                                    filter_grid.Name = "grid_filter";
                                    content.Children.Add(filter_grid);
                                    Label filter_label = new Label();
                                    // With LowCutOff 100 and HighCutOff 1500 the label reads
                                    // "Filter: 100-1500 Hz". If no LowCutOff has been read yet, it
                                    // reads "Filter: -1500 Hz".
                                    filter_label.Content = "Filter: " + cut_low + "-" + cut_high + " Hz";
                                    filter_label.FontSize = 12;
                                    filter_label.Margin = new Thickness(60, 25, 0, 0);
                                    info.Children.Add(filter_label);
                                    filter_einst = "Filter: " + cut_low + "-" + cut_high + " Hz";
                                }
                            }
                            else//Wenn kein filter gesetzt wurde wird dieser im Grid eingetragen
                            {
                                // Here filter_type is exactly NoFilter. The NoFilter text still
                                // appears only once a HighCutOff value is known, so a reading set
                                // without cutoff lines shows no filter text at all.
                                if (cut_high != "")
                                {
                                    Grid filter_grid = new Grid();
                                    filter_grid.Height = 50;
                                    filter_grid.Width = 250; //250
                                    filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                                    filter_grid.VerticalAlignment = VerticalAlignment.Top;
                                    filter_grid.Margin = new Thickness(470, 40, 0, 0);
                                    filter_grid.Name = "grid_filter";
                                    content.Children.Add(filter_grid);
                                    Label filter_label = new Label();
                                    filter_label.Content = StringResource.NoFilter;
                                    filter_label.FontSize = 12;
                                    filter_label.Margin = new Thickness(60, 25, 0, 0);
                                    info.Children.Add(filter_label);
                                    filter_einst = StringResource.NoFilter;
                                }
                            }
                            // Levels_Cnt tells how many ';'-separated values to take from the data
                            // line. A later Levels_Cnt line replaces an earlier one.
                            if (value.Contains("Levels_Cnt"))
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                // Int32.Parse throws on a non-integer count.
                                anzahl_lzm = Int32.Parse(split[1]);
                            }
                            if (anzahl_lzm != 0)// ließt die dokuemntierten Werte aus
                            {
                                // The match includes the '=' so that a key that only begins with
                                // Levels_Data and goes on with other characters is not taken.
                                if (value.Contains("Levels_Data="))
                                {
                                    char[] splitChar = { '=' };
                                    string[] split = value.Split(splitChar);
                                    string done = split[1];
                                    char[] sprt_sz_char = { ';' };
                                    string[] split_sz = done.Split(sprt_sz_char);
                                    // The count is lowered to the last index before the loop, so
                                    // after this line it no longer holds the announced count.
                                    anzahl_lzm = anzahl_lzm - 1;
                                    // Indexes from count-1 down to 0. A count larger than the
                                    // number of entries throws, and a smaller one drops the
                                    // surplus entries.
                                    for (int m = anzahl_lzm; m >= 0; m--)
                                    {
                                        // Trim strips double quotes only at both ends of each
                                        // entry, so a quoted "12.5" and a bare 12.5 read the same.
                                        string quotation = split_sz[m].Trim('\"');
                                        string key = (m + 1).ToString();
                                        // Inserting at index 0 while m counts down keeps the list
                                        // in key order. For a count of 2 and data 4;7 the loop
                                        // inserts (2,7) and then (1,4), which leaves (1,4),(2,7).
                                        anzeigewert.Insert(0, new KeyValuePair<int, float>(Int32.Parse(key), StringExtensionMethods.ParseFloat(quotation)));
                                    }
                                }
                            }
                        }
                        // Checked once after all lines. A long-term reading set without a usable
                        // Levels_Cnt and Levels_Data pair shows the NoDataAvailable text in
                        // content instead of a chart.
                        if (anzeigewert.Count == 0)//Wenn keiner eingetragen wird --> Error werden NoDataAvailable
                        {
                            Label error_lbl = new Label();
                            error_lbl.Content = StringResource.NoDataAvailable;
                            error_lbl.FontSize = 20;
                            error_lbl.Margin = new Thickness(100, 100, 0, 0);
                            content.Children.Add(error_lbl);
                        }
                        else// Diagramm wird gezeichnet
                        {
                            // The chart is 400 by 200 px and starts 60 px down, below the header
                            // panel.
                            Chart chart = new Chart(); //Initialisierung der Diagrammelemente
                            chart.Height = 200;
                            chart.Width = 400;
                            chart.HorizontalAlignment = HorizontalAlignment.Left;
                            chart.VerticalAlignment = VerticalAlignment.Top;
                            chart.Margin = new Thickness(0, 60, 0, 0);
                            chart.Name = "diagramm";
                            chart.Background = System.Windows.Media.Brushes.Transparent;

                            // The styles hide point markers and the legend, leaving a plain line
                            // over 1..N.
                            Style dataPointStyle = new Style(typeof(LineDataPoint));
                            dataPointStyle.Setters.Add(new Setter(LineDataPoint.TemplateProperty, null));
                            Style legendStyle = new Style(typeof(Control));
                            legendStyle.Setters.Add(new Setter(Control.WidthProperty, 0.0));
                            legendStyle.Setters.Add(new Setter(Control.HeightProperty, 0.0));

                            LineSeries lineseries = new LineSeries();
                            lineseries.Title = "";
                            // KeyValuePair exposes Key and Value properties, so the point number
                            // runs along the x axis and the level along the y axis.
                            lineseries.DependentValuePath = "Value";
                            lineseries.IndependentValuePath = "Key";

                            // The list is bound as built, and nothing changes it afterwards, so
                            // the chart shows a fixed snapshot of this read.
                            lineseries.ItemsSource = anzeigewert;
                            lineseries.DataPointStyle = dataPointStyle;
                            chart.LegendStyle = legendStyle;
                            chart.Series.Add(lineseries);
                            // This white background replaces the transparent one set when the
                            // chart was created, so the finished chart is white.
                            chart.Background = System.Windows.Media.Brushes.White;
                            chart.BorderBrush = Brushes.White;
                            content.Children.Add(chart);
                        }
                    }
                    else if(ctrlr.messungsart == "H2-Sensor")
                    {
                        // The H2-Sensor branch parses the readings the same way as the long-term
                        // branch. It differs only in its fixed header icon and in wrapping the
                        // chart in an extra grid.
                        content.Children.Clear();// Wenn die messung gelöscht wird muss alles aus dem audiorecorder gelöscht werden
                        content2.Children.Clear();
                        List<KeyValuePair<int, float>> anzeigewert = new List<KeyValuePair<int, float>>();
                        int anzahl_lzm = 0;
                        foreach (String value in ctrlr.readings)
                        {
                            info.Children.Clear();
                            info.Height = 50;
                            info.HorizontalAlignment = HorizontalAlignment.Stretch; //Stretch
                            info.VerticalAlignment = VerticalAlignment.Top;
                            info.Background = Brushes.LightGray;
                            if (File.Exists(pure_path_audio + "\\daten.ini"))
                            {
                                String[] content_load = File.ReadAllLines(pure_path_audio + "\\daten.ini", System.Text.Encoding.UTF8);
                                foreach (String line_daten in content_load)
                                {
                                    if (line_daten.Contains("Baumanzeige"))
                                    {
                                        char[] sprt_char = { '=' };
                                        string[] split = line_daten.Split(sprt_char);
                                        baumanzeige = split[1];
                                    }
                                }
                            }
                            if (value.Contains("Measurementdate")) //Auslesen der dokumentierten Messwerte
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                messungsdate = split[1];
                            }
                            if (value.Contains("Measurementname")) //Auslesen der dokumentierten Messwerte
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                            }
                            if (value.Contains("Measurementtime")) //Auslesen der dokumentierten Messwerte
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                messungszeit = split[1];
                            }
                            Label headline = new Label();
                            headline.Content = baumanzeige + ", " + messungsdate + ", " + messungszeit;
                            headline.FontSize = 18;
                            headline.Margin = new Thickness(60, 0, 0, 0);
                            info.Children.Add(headline);
                            measurementtitel = baumanzeige + ", " + messungsdate + ", " + messungszeit;
                            // The H2 icon is a fixed file in the images folder, not a Resources
                            // name built from messungsart.
                            Image messung = new Image();
                            messung.Source =
                            System.Windows.Media.Imaging.BitmapFrame.Create
                            (new Uri("pack://application:,,,/images/h2_sensor_ws.png"));
                            messung.Height = 60;
                            messung.Width = 60;
                            messung.HorizontalAlignment = HorizontalAlignment.Left;
                            messung.VerticalAlignment = VerticalAlignment.Top;
                            messung.Margin = new Thickness(0, 0, 0, 0);
                            info.Children.Add(messung);

                            if (value.Contains("Filter"))
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                if (split[0].Contains("Filtertype")) //Auslesen des Filtertyps
                                {
                                    filter_type = split[1];
                                }
                            }
                            if (value.Contains("Frequency")) //Auslesen des Filterbereichs
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                if (split[0].Contains("HighCutOff"))
                                {
                                    cut_high = split[1];
                                }
                                if (split[0].Contains("LowCutOff"))
                                {
                                    cut_low = split[1];
                                }
                            }
                            if (filter_type != "NoFilter")// wenn ein Filter eingestellt wurde wird dieser in einem Grid hinzugefügt
                            {
                                if (cut_high != "") //Wenn das kein leereintrag ist wird der filter gesetzt
                                {
                                    Grid filter_grid = new Grid();
                                    filter_grid.Height = 50;
                                    filter_grid.Width = 250;
                                    filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                                    filter_grid.VerticalAlignment = VerticalAlignment.Top;
                                    filter_grid.Margin = new Thickness(470, 40, 0, 0);
                                    filter_grid.Name = "grid_filter";
                                    content.Children.Add(filter_grid);
                                    Label filter_label = new Label();
                                    filter_label.Content = "Filter: " + cut_low + "-" + cut_high + " Hz";
                                    filter_label.FontSize = 12;
                                    filter_label.Margin = new Thickness(60, 25, 0, 0);
                                    info.Children.Add(filter_label);
                                    filter_einst = "Filter: " + cut_low + "-" + cut_high + " Hz";
                                }
                            }
                            else//Wenn kein filter gesetzt wurde wird dieser im Grid eingetragen
                            {
                                if (cut_high != "")
                                {
                                    Grid filter_grid = new Grid();
                                    filter_grid.Height = 50;
                                    filter_grid.Width = 250; //250
                                    filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                                    filter_grid.VerticalAlignment = VerticalAlignment.Top;
                                    filter_grid.Margin = new Thickness(470, 40, 0, 0);
                                    filter_grid.Name = "grid_filter";
                                    content.Children.Add(filter_grid);
                                    Label filter_label = new Label();
                                    filter_label.Content = StringResource.NoFilter;
                                    filter_label.FontSize = 12;
                                    filter_label.Margin = new Thickness(60, 25, 0, 0);
                                    info.Children.Add(filter_label);
                                    filter_einst = StringResource.NoFilter;
                                }
                            }
                            if (value.Contains("Levels_Cnt"))
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                anzahl_lzm = Int32.Parse(split[1]);
                            }
                            if (anzahl_lzm != 0)// ließt die dokuemntierten Werte aus
                            {
                                if (value.Contains("Levels_Data="))
                                {
                                    char[] splitChar = { '=' };
                                    string[] split = value.Split(splitChar);
                                    string done = split[1];
                                    char[] sprt_sz_char = { ';' };
                                    string[] split_sz = done.Split(sprt_sz_char);
                                    anzahl_lzm = anzahl_lzm - 1;
                                    for (int m = anzahl_lzm; m >= 0; m--)
                                    {
                                        // Quotes are trimmed from each entry before ParseFloat
                                        // sees it, as in the long-term branch, and the key is the
                                        // entry's position plus one.
                                        string quotation = split_sz[m].Trim('\"');
                                        string key = (m + 1).ToString();
                                        anzeigewert.Insert(0, new KeyValuePair<int, float>(Int32.Parse(key), StringExtensionMethods.ParseFloat(quotation)));
                                    }
                                }
                            }
                        }
                        if (anzeigewert.Count == 0)//Wenn keiner eingetragen wird --> Error werden NoDataAvailable
                        {
                            Label error_lbl = new Label();
                            error_lbl.Content = StringResource.NoDataAvailable;
                            error_lbl.FontSize = 20;
                            error_lbl.Margin = new Thickness(100, 100, 0, 0);
                            content.Children.Add(error_lbl);
                        }
                        else // Diagramm wird gezeichnet
                        {
                            // The chart goes into this extra grid, and the grid goes into content.
                            // The chart's size and offsets are the same as in the long-term
                            // branch.
                            Grid chart_data = new Grid();
                            Chart chart = new Chart(); //Initialisierung der Diagrammelemente
                            chart.Height = 200;
                            chart.Width = 400;
                            chart.HorizontalAlignment = HorizontalAlignment.Left;
                            chart.VerticalAlignment = VerticalAlignment.Top;
                            chart.Margin = new Thickness(0, 60, 0, 0);
                            chart.Name = "diagramm";
                            chart.Background = System.Windows.Media.Brushes.Transparent;

                            Style dataPointStyle = new Style(typeof(LineDataPoint));
                            dataPointStyle.Setters.Add(new Setter(LineDataPoint.TemplateProperty, null));
                            Style legendStyle = new Style(typeof(Control));
                            legendStyle.Setters.Add(new Setter(Control.WidthProperty, 0.0));
                            legendStyle.Setters.Add(new Setter(Control.HeightProperty, 0.0));

                            LineSeries lineseries = new LineSeries();
                            lineseries.Title = "";
                            lineseries.DependentValuePath = "Value";
                            lineseries.IndependentValuePath = "Key";

                            lineseries.ItemsSource = anzeigewert;
                            lineseries.DataPointStyle = dataPointStyle;
                            chart.LegendStyle = legendStyle;
                            chart.Series.Add(lineseries);
                            chart.Background = System.Windows.Media.Brushes.White;
                            chart.BorderBrush = Brushes.White;
                            content.Children.Add(chart_data);
                            chart_data.Children.Add(chart);
                        }
                    }
                }
            }
            else
            {
                // A null selection empties the header too. The main grid stays visible but blank,
                // because visibility was switched on at the top of the handler.
                info.Children.Clear();
                content.Children.Clear();
                content2.Children.Clear();
            }
        }
        /// <summary>
        /// Bound to ModelLoaded with an empty body, so loading a model changes nothing on screen.
        /// The view waits for an insert, selection or change event.
        /// </summary>
        void ModelSelectLoadedHandler(ModelController.Controller ctrlr)
        {
        }

        /// <summary>
        /// Like ModelInsertedHandler, but it also stores the resolved path in aktueller_path.
        /// Unlike that handler, a null SelectedType falls through to the measurement branches
        /// instead of clearing.
        /// </summary>
        void ModelSelectChangedHandler(List<ModelController.ModelType> items, ModelController.Controller ctrlr)
        {
            // Unlike Initialize, this handler never shows the placeholder again. After any
            // selection change the main grid stays visible, even for a folder.
            NoMeasurements.Visibility = Visibility.Hidden;
            mainGrid.Visibility = Visibility.Visible;
            // Stored before drawing, so the zoom, play and stop buttons built below redraw and
            // play from this selection's controller.
            _controller_audio = ctrlr;
            string path_audio = "";
            string pure_path_audio = "";
            HL7000Controller _hl7000Controller = ctrlr as HL7000Controller;
            string newpath_audio = _hl7000Controller.SearchPath(ctrlr);
            // The folder is stored on the controller before the document is read, so
            // aktueller_path is updated even if a later step throws. An empty SearchPath result is
            // stored too.
            _hl7000Controller.aktueller_path = newpath_audio;

            if (newpath_audio != "")
            {
                pure_path_audio = newpath_audio;
                path_audio = newpath_audio + "\\" + Properties.Settings.Default.dataFile;
            }

            String cut_high = "";
            String cut_low = "";
            String filter_type = "";
            // The readings loaded here feed the long-term and H2 branches and the level view. The
            // bar view reloads them itself.
            ctrlr.ReadDocument(path_audio);

            string baumanzeige = "";
            string messungsdate = "";
            string messungszeit = "";
            // Only a selected folder short-circuits. A null selection is treated like a
            // measurement.
            if (_hl7000Controller.SelectedType != null && _hl7000Controller.SelectedType.ToString() == "HL7000.Types.Folder")
            {
                content.Children.Clear();// Wenn die messung gelöscht wird muss alles aus dem audiorecorder gelöscht werden
                content2.Children.Clear();
            }
            else
            {
                if (ctrlr.messungsart == "Pinpointing" || ctrlr.messungsart == "Pipelocating")
                {
                    //Diagramme mit Werten befüllen
                    content.Children.Clear();// Wenn die messung gelöscht wird muss alles aus dem audiorecorder gelöscht werden
                    content2.Children.Clear();
                    // As in the insert handler, the bar view opens unzoomed with no marked bar,
                    // and zoomfaktor is not touched.
                    Load_Diagramm_PPT("unzoom", ctrlr,0);
                }
                else if(ctrlr.messungsart == "Levelmeasurement")
                {
                    content.Children.Clear();// Wenn die messung gelöscht wird muss alles aus dem audiorecorder gelöscht werden
                    content2.Children.Clear();
                    // The level view relies on the readings this handler has just loaded, because
                    // it reads no document itself.
                    Load_Diagramm_Levelmeasurement(ctrlr,0);
                } 
                else if(ctrlr.messungsart == "Longtermmeasurement")
                {
                    content.Children.Clear();// Wenn die messung gelöscht wird muss alles aus dem audiorecorder gelöscht werden
                    content2.Children.Clear();
                    // The list and count for the long-term chart are filled by the same Levels_Cnt
                    // and Levels_Data parsing that the other handlers use.
                    List<KeyValuePair<int, float>> anzeigewert = new List<KeyValuePair<int, float>>();
                    int anzahl_lzm = 0;
                    foreach (String value in ctrlr.readings)
                    {
                        // info is cleared, and its size, alignment and grey background are set
                        // again on every line, with the same values each time.
                        info.Children.Clear();
                        info.Height = 50;
                        info.HorizontalAlignment = HorizontalAlignment.Stretch; //Stretch
                        info.VerticalAlignment = VerticalAlignment.Top;
                        info.Background = Brushes.LightGray;
                        if (File.Exists(pure_path_audio + "\\daten.ini"))
                        {
                            // File.ReadAllLines decodes daten.ini as UTF-8, and the whole file is
                            // read again for each reading line.
                            String[] content_load = File.ReadAllLines(pure_path_audio + "\\daten.ini", System.Text.Encoding.UTF8);
                            foreach (String line_daten in content_load)
                            {
                                if (line_daten.Contains("Baumanzeige"))
                                {
                                    char[] sprt_char = { '=' };
                                    string[] split = line_daten.Split(sprt_char);
                                    baumanzeige = split[1];
                                }
                            }
                        }
                        if (value.Contains("Measurementdate")) //Auslesen der dokumentierten Messwerte
                        {
                            char[] splitChar = { '=' };
                            string[] split = value.Split(splitChar);
                            messungsdate = split[1];
                        }
                        if (value.Contains("Measurementname")) //Auslesen der dokumentierten Messwerte
                        {
                            char[] splitChar = { '=' };
                            string[] split = value.Split(splitChar);
                        }
                        if (value.Contains("Measurementtime")) //Auslesen der dokumentierten Messwerte
                        {
                            char[] splitChar = { '=' };
                            string[] split = value.Split(splitChar);
                            messungszeit = split[1];
                        }
                        // Here messungsdate holds the Measurementdate value and messungszeit the
                        // Measurementtime value, so the header reads baumanzeige, date, time.
                        Label headline = new Label();
                        headline.Content = baumanzeige + ", " + messungsdate + ", " + messungszeit;
                        headline.FontSize = 18;
                        headline.Margin = new Thickness(60, 0, 0, 0);
                        info.Children.Add(headline);
                        measurementtitel = baumanzeige + ", " + messungsdate + ", " + messungszeit;
                        Image messung = new Image();
                        String source = ctrlr.messungsart + "_ws.png";
                        // For "keine" the icon name has no extension, while Load_Diagramm_PPT uses
                        // "folder.ico". Each resolves to whatever resource name it builds.
                        if(ctrlr.messungsart == "keine")
                        {
                            source = "folder_ico";
                        }
                        // The pack URI points into the Resources folder of the application
                        // assembly. For Longtermmeasurement this is
                        // Resources/Longtermmeasurement_ws.png.
                        messung.Source =
                        System.Windows.Media.Imaging.BitmapFrame.Create
                        (new Uri("pack://application:,,,/Resources/" + source));
                        messung.Height = 60;
                        messung.Width = 60;
                        messung.HorizontalAlignment = HorizontalAlignment.Left;
                        messung.VerticalAlignment = VerticalAlignment.Top;
                        messung.Margin = new Thickness(0, 0, 0, 0);
                        info.Children.Add(messung);

                        if (value.Contains("Filter"))
                        {
                            char[] splitChar = { '=' };
                            string[] split = value.Split(splitChar);
                            if (split[0].Contains("Filtertype")) //Auslesen des Filtertyps
                            {
                                filter_type = split[1];
                            }
                        }
                        // A Frequency line whose key holds neither HighCutOff nor LowCutOff is
                        // split but changes nothing.
                        if (value.Contains("Frequency")) //Auslesen des Filterbereichs
                        {
                            char[] splitChar = { '=' };
                            string[] split = value.Split(splitChar);
                            if (split[0].Contains("HighCutOff"))
                            {
                                cut_high = split[1];
                            }
                            if (split[0].Contains("LowCutOff"))
                            {
                                cut_low = split[1];
                            }
                        }
                        // Once a HighCutOff is known, the filter label is rebuilt on every line
                        // with the latest low and high values read so far.
                        if (filter_type != "NoFilter")// wenn ein Filter eingestellt wurde wird dieser in einem Grid hinzugefügt
                        {
                            if (cut_high != "") //Wenn das kein leereintrag ist wird der filter gesetzt
                            {
                                Grid filter_grid = new Grid();
                                filter_grid.Height = 50;
                                filter_grid.Width = 250;
                                filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                                filter_grid.VerticalAlignment = VerticalAlignment.Top;
                                filter_grid.Margin = new Thickness(470, 40, 0, 0);
                                filter_grid.Name = "grid_filter";
                                content.Children.Add(filter_grid);
                                Label filter_label = new Label();
                                filter_label.Content = "Filter: " + cut_low + "-" + cut_high + " Hz";
                                filter_label.FontSize = 12;
                                filter_label.Margin = new Thickness(60, 25, 0, 0);
                                info.Children.Add(filter_label);
                                filter_einst = "Filter: " + cut_low + "-" + cut_high + " Hz";
                            }
                        }
                        else//Wenn kein filter gesetzt wurde wird dieser im Grid eingetragen
                        {
                            // The NoFilter branch needs a HighCutOff value too. Only then is the
                            // NoFilter text put into the header and into filter_einst.
                            if (cut_high != "")
                            {
                                Grid filter_grid = new Grid();
                                filter_grid.Height = 50;
                                filter_grid.Width = 250; //250
                                filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                                filter_grid.VerticalAlignment = VerticalAlignment.Top;
                                filter_grid.Margin = new Thickness(470, 40, 0, 0);
                                filter_grid.Name = "grid_filter";
                                content.Children.Add(filter_grid);
                                Label filter_label = new Label();
                                filter_label.Content = StringResource.NoFilter;
                                filter_label.FontSize = 12;
                                filter_label.Margin = new Thickness(60, 25, 0, 0);
                                info.Children.Add(filter_label);
                                filter_einst = StringResource.NoFilter;
                            }
                        }
                        // A later Levels_Cnt line overwrites the count, and the decrement below
                        // changes it as well, so its value at any moment depends on the order of
                        // the lines.
                        if (value.Contains("Levels_Cnt"))
                        {
                            char[] splitChar = { '=' };
                            string[] split = value.Split(splitChar);
                            anzahl_lzm = Int32.Parse(split[1]);
                        }
                        if (anzahl_lzm != 0)// ließt die dokuemntierten Werte aus
                        {
                            // Only the line with Levels_Data= adds points, and by then the count
                            // must be non-zero.
                            if (value.Contains("Levels_Data="))
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                string done = split[1];
                                char[] sprt_sz_char = { ';' };
                                string[] split_sz = done.Split(sprt_sz_char);
                                anzahl_lzm = anzahl_lzm - 1;
                                for (int m = anzahl_lzm; m >= 0; m--)
                                {
                                    // Trim removes quotes only at the ends of an entry. The FFT
                                    // parsing in the level view uses Replace instead, which
                                    // removes them anywhere.
                                    string quotation = split_sz[m].Trim('\"');
                                    string key = (m + 1).ToString();
                                    anzeigewert.Insert(0, new KeyValuePair<int, float>(Int32.Parse(key), StringExtensionMethods.ParseFloat(quotation)));
                                }
                            }
                        }
                    }
                    // An empty list after all lines means no points were found. The
                    // NoDataAvailable text then takes the chart's place, 100 px in from the left
                    // and 100 px down.
                    if (anzeigewert.Count == 0)//Wenn keiner eingetragen wird --> Error werden NoDataAvailable
                    {
                        Label error_lbl = new Label();
                        error_lbl.Content = StringResource.NoDataAvailable;
                        error_lbl.FontSize = 20;
                        error_lbl.Margin = new Thickness(100, 100, 0, 0);
                        content.Children.Add(error_lbl);
                    }
                    else // Diagramm wird gezeichnet
                    {
                        // This is the same 400 by 200 chart as in the other handlers, placed 60 px
                        // down.
                        Chart chart = new Chart(); //Initialisierung der Diagrammelemente
                        chart.Height = 200;
                        chart.Width = 400;
                        chart.HorizontalAlignment = HorizontalAlignment.Left;
                        chart.VerticalAlignment = VerticalAlignment.Top;
                        chart.Margin = new Thickness(0, 60, 0, 0);
                        chart.Name = "diagramm";
                        chart.Background = System.Windows.Media.Brushes.Transparent;

                        Style dataPointStyle = new Style(typeof(LineDataPoint));
                        dataPointStyle.Setters.Add(new Setter(LineDataPoint.TemplateProperty, null));
                        Style legendStyle = new Style(typeof(Control));
                        legendStyle.Setters.Add(new Setter(Control.WidthProperty, 0.0));
                        legendStyle.Setters.Add(new Setter(Control.HeightProperty, 0.0));

                        LineSeries lineseries = new LineSeries();
                        lineseries.Title = "";
                        lineseries.DependentValuePath = "Value";
                        lineseries.IndependentValuePath = "Key";

                        lineseries.ItemsSource = anzeigewert;
                        lineseries.DataPointStyle = dataPointStyle;
                        chart.LegendStyle = legendStyle;
                        chart.Series.Add(lineseries);
                        chart.Background = System.Windows.Media.Brushes.White;
                        chart.BorderBrush = Brushes.White;
                        content.Children.Add(chart);
                        // The "Sec" caption sits at the lower right of the 400x200 chart (390,
                        // 212). This handler adds it for long-term and H2 charts, whereas the
                        // insert and change handlers do not.
                        Label sec_lbl = new Label();
                        sec_lbl.Content = "Sec";
                        sec_lbl.FontSize = 13;
                        sec_lbl.VerticalAlignment = VerticalAlignment.Top;
                        sec_lbl.HorizontalAlignment = HorizontalAlignment.Left;
                        sec_lbl.Margin = new Thickness(390, 212, 0, 0);
                        content.Children.Add(sec_lbl);
                    }
                }
                else if(ctrlr.messungsart == "H2-Sensor")
                {
                    // In a selection change, H2 readings get the same treatment as long-term
                    // readings, including the Sec caption, but with the fixed H2 icon.
                    content.Children.Clear();// Wenn die messung gelöscht wird muss alles aus dem audiorecorder gelöscht werden
                    content2.Children.Clear();
                    List<KeyValuePair<int, float>> anzeigewert = new List<KeyValuePair<int, float>>();
                    int anzahl_lzm = 0;
                    foreach (String value in ctrlr.readings)
                    {
                        info.Children.Clear();
                        info.Height = 50;
                        info.HorizontalAlignment = HorizontalAlignment.Stretch; //Stretch
                        info.VerticalAlignment = VerticalAlignment.Top;
                        info.Background = Brushes.LightGray;
                        if (File.Exists(pure_path_audio + "\\daten.ini"))
                        {
                            String[] content_load = File.ReadAllLines(pure_path_audio + "\\daten.ini", System.Text.Encoding.UTF8);
                            foreach (String line_daten in content_load)
                            {
                                if (line_daten.Contains("Baumanzeige"))
                                {
                                    char[] sprt_char = { '=' };
                                    string[] split = line_daten.Split(sprt_char);
                                    baumanzeige = split[1];
                                }
                            }
                        }
                        if (value.Contains("Measurementdate")) //Auslesen der dokumentierten Messwerte
                        {
                            char[] splitChar = { '=' };
                            string[] split = value.Split(splitChar);
                            messungsdate = split[1];
                        }
                        if (value.Contains("Measurementname")) //Auslesen der dokumentierten Messwerte
                        {
                            char[] splitChar = { '=' };
                            string[] split = value.Split(splitChar);
                        }
                        if (value.Contains("Measurementtime")) //Auslesen der dokumentierten Messwerte
                        {
                            char[] splitChar = { '=' };
                            string[] split = value.Split(splitChar);
                            messungszeit = split[1];
                        }
                        Label headline = new Label();
                        headline.Content = baumanzeige + ", " + messungsdate + ", " + messungszeit;
                        headline.FontSize = 18;
                        headline.Margin = new Thickness(60, 0, 0, 0);
                        info.Children.Add(headline);
                        measurementtitel = baumanzeige + ", " + messungsdate + ", " + messungszeit;
                        // Only H2-Sensor reaches this branch, so the icon is always
                        // images/h2_sensor_ws.png.
                        Image messung = new Image();
                        messung.Source =
                        System.Windows.Media.Imaging.BitmapFrame.Create
                        (new Uri("pack://application:,,,/images/h2_sensor_ws.png"));
                        messung.Height = 60;
                        messung.Width = 60;
                        messung.HorizontalAlignment = HorizontalAlignment.Left;
                        messung.VerticalAlignment = VerticalAlignment.Top;
                        messung.Margin = new Thickness(0, 0, 0, 0);
                        info.Children.Add(messung);
                        

                        // Filter lines are read here the same way as in every other branch, so the
                        // filter text looks alike for all measurement kinds.
                        if (value.Contains("Filter"))
                        {
                            char[] splitChar = { '=' };
                            string[] split = value.Split(splitChar);
                            if (split[0].Contains("Filtertype")) //Auslesen des Filtertyps
                            {
                                filter_type = split[1];
                            }
                        }
                        if (value.Contains("Frequency")) //Auslesen des Filterbereichs
                        {
                            char[] splitChar = { '=' };
                            string[] split = value.Split(splitChar);
                            if (split[0].Contains("HighCutOff"))
                            {
                                cut_high = split[1];
                            }
                            if (split[0].Contains("LowCutOff"))
                            {
                                cut_low = split[1];
                            }
                        }
                        if (filter_type != "NoFilter")// wenn ein Filter eingestellt wurde wird dieser in einem Grid hinzugefügt
                        {
                            if (cut_high != "") //Wenn das kein leereintrag ist wird der filter gesetzt
                            {
                                Grid filter_grid = new Grid();
                                filter_grid.Height = 50;
                                filter_grid.Width = 250;
                                filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                                filter_grid.VerticalAlignment = VerticalAlignment.Top;
                                filter_grid.Margin = new Thickness(470, 40, 0, 0);
                                filter_grid.Name = "grid_filter";
                                content.Children.Add(filter_grid);
                                Label filter_label = new Label();
                                filter_label.Content = "Filter: " + cut_low + "-" + cut_high + " Hz";
                                filter_label.FontSize = 12;
                                filter_label.Margin = new Thickness(60, 25, 0, 0);
                                info.Children.Add(filter_label);
                                filter_einst = "Filter: " + cut_low + "-" + cut_high + " Hz";
                            }
                        }
                        else//Wenn kein filter gesetzt wurde wird dieser im Grid eingetragen
                        {
                            if (cut_high != "")
                            {
                                Grid filter_grid = new Grid();
                                filter_grid.Height = 50;
                                filter_grid.Width = 250; //250
                                filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                                filter_grid.VerticalAlignment = VerticalAlignment.Top;
                                filter_grid.Margin = new Thickness(470, 40, 0, 0);
                                filter_grid.Name = "grid_filter";
                                content.Children.Add(filter_grid);
                                Label filter_label = new Label();
                                filter_label.Content = StringResource.NoFilter;
                                filter_label.FontSize = 12;
                                filter_label.Margin = new Thickness(60, 25, 0, 0);
                                info.Children.Add(filter_label);
                                filter_einst = StringResource.NoFilter;
                            }
                        }
                        // Levels_Cnt sets how many leading entries of Levels_Data become chart
                        // points.
                        if (value.Contains("Levels_Cnt"))
                        {
                            char[] splitChar = { '=' };
                            string[] split = value.Split(splitChar);
                            anzahl_lzm = Int32.Parse(split[1]);
                        }
                        if (anzahl_lzm != 0)// ließt die dokuemntierten Werte aus
                        {
                            if (value.Contains("Levels_Data="))
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                string done = split[1];
                                char[] sprt_sz_char = { ';' };
                                string[] split_sz = done.Split(sprt_sz_char);
                                anzahl_lzm = anzahl_lzm - 1;
                                for (int m = anzahl_lzm; m >= 0; m--)
                                {
                                    string quotation = split_sz[m].Trim('\"');
                                    string key = (m + 1).ToString();
                                    anzeigewert.Insert(0, new KeyValuePair<int, float>(Int32.Parse(key), StringExtensionMethods.ParseFloat(quotation)));
                                }
                            }
                        }
                    }
                    // Without points, the NoDataAvailable text replaces the chart and the Sec
                    // caption is not added.
                    if (anzeigewert.Count == 0)//Wenn keiner eingetragen wird --> Error werden NoDataAvailable
                    {
                        Label error_lbl = new Label();
                        error_lbl.Content = StringResource.NoDataAvailable;
                        error_lbl.FontSize = 20;
                        error_lbl.Margin = new Thickness(100, 100, 0, 0);
                        content.Children.Add(error_lbl);
                    }
                    else // Diagramm wird gezeichnet
                    {
                        Chart chart = new Chart(); //Initialisierung der Diagrammelemente
                        chart.Height = 200;
                        chart.Width = 400;
                        chart.HorizontalAlignment = HorizontalAlignment.Left;
                        chart.VerticalAlignment = VerticalAlignment.Top;
                        chart.Margin = new Thickness(0, 60, 0, 0);
                        chart.Name = "diagramm";
                        chart.Background = System.Windows.Media.Brushes.Transparent;

                        Style dataPointStyle = new Style(typeof(LineDataPoint));
                        dataPointStyle.Setters.Add(new Setter(LineDataPoint.TemplateProperty, null));
                        Style legendStyle = new Style(typeof(Control));
                        legendStyle.Setters.Add(new Setter(Control.WidthProperty, 0.0));
                        legendStyle.Setters.Add(new Setter(Control.HeightProperty, 0.0));

                        LineSeries lineseries = new LineSeries();
                        lineseries.Title = "";
                        lineseries.DependentValuePath = "Value";
                        lineseries.IndependentValuePath = "Key";

                        lineseries.ItemsSource = anzeigewert;
                        lineseries.DataPointStyle = dataPointStyle;
                        chart.LegendStyle = legendStyle;
                        chart.Series.Add(lineseries);
                        chart.Background = System.Windows.Media.Brushes.White;
                        chart.BorderBrush = Brushes.White;
                        content.Children.Add(chart);
                        // The caption label is added to content after the chart, beside its lower
                        // right corner.
                        Label sec_lbl = new Label();
                        sec_lbl.Content = "Sec";
                        sec_lbl.FontSize = 13;
                        sec_lbl.VerticalAlignment = VerticalAlignment.Top;
                        sec_lbl.HorizontalAlignment = HorizontalAlignment.Left;
                        sec_lbl.Margin = new Thickness(390, 212, 0, 0);
                        content.Children.Add(sec_lbl);
                    } 
                }
            }
        }

        /// <summary>
        /// Draws the level spectrum as a Polyline over a hand-drawn log-frequency axis from 20 Hz
        /// to 4000 Hz, 400 px wide, plus a level bar with a play button. A marker of 1 means the
        /// clip is playing, so the button shows pause and stops it.
        /// </summary>
        void Load_Diagramm_Levelmeasurement(ModelController.Controller ctrlr, int marker)
        {
            // Header and filter values are local to each call and start empty. They are filled
            // while the reading lines are walked below.
            String cut_high = "";
            String cut_low = "";
            String filter_type = "";
            String baumanzeige = "";
            String messungsdate = "";
            String messungszeit = "";
            // time_diag receives the FFT-Size value, and the first pass lowers it by one when it
            // meets the FFT-Values line.
            int time_diag = 0;
            // e_pos stays 0, so the grid with the dB value and play button sits at the left edge
            // of content.
            double e_pos = 0;


            // An unchecked as-cast: for another controller class it is null and the SearchPath
            // call throws.
            HL7000Controller _hl7000Controller = ctrlr as HL7000Controller;
            // Only content is emptied here. The level bar goes into content2, which the event
            // handlers clear before calling this method, while play_Sound and stop_Sound call it
            // without clearing content2.
            content.Children.Clear();// Wenn die messung gelöscht wird muss alles aus dem audiorecorder gelöscht werden

            String path_audio = "";
            // datapath ends up as the data file path but is not read afterwards. path_audio holds
            // the folder.
            string datapath = _hl7000Controller.SearchPath(ctrlr);
            if (datapath != "")
            {
                path_audio = datapath;
                datapath = datapath + "\\" + Properties.Settings.Default.dataFile;
            }

            // baumanzeige is read once from daten.ini before the reading lines are walked, and it
            // is reused in every header built below.
            if (File.Exists(path_audio + "\\daten.ini"))
            {
                String[] contentLoad = File.ReadAllLines(path_audio + "\\daten.ini", System.Text.Encoding.UTF8);
                foreach (String lineArchive in contentLoad)
                {
                    if (lineArchive.Contains("Baumanzeige"))
                    {
                        char[] splitChar = { '=' };
                        string[] split = lineArchive.Split(splitChar);
                        baumanzeige = split[1];
                    }
                }
            }

            //diagramm_fft_wert
            List<KeyValuePair<float, float>> diagramm_fft_wert = new List<KeyValuePair<float, float>>();

            // The first pass only tracks the largest FFT value, and the drawing below does not use
            // it. Note the loop stops at index 1 and never looks at index 0.
            float max_wert_f = 0;
            foreach (String value in ctrlr.readings) // ließt die dokumentierten Daten
            {
                if (value.Contains("FFT-Size"))
                {
                    char[] splitChar = { '=' };
                    string[] split = value.Split(splitChar);
                    time_diag = Int32.Parse(split[1]);
                }
                if (value.Contains("FFT-Values"))
                {
                    char[] splitChar = { '=' };
                    string[] split = value.Split(splitChar);
                    string done = split[1];
                    char[] sprt_sz_char = { ';' };
                    string[] split_sz = done.Split(sprt_sz_char);
                    time_diag = time_diag - 1;
                    for (int m = time_diag; m > 0; m--)
                    {
                        if(max_wert_f < StringExtensionMethods.ParseFloat(split_sz[m]))
                        {
                            max_wert_f = StringExtensionMethods.ParseFloat(split_sz[m]);
                        }
                    }
                }
            }
            // info is placed above content so the header is not covered by the chart grid.
            Panel.SetZIndex(content, 1); 
            Panel.SetZIndex(info, 2);
            // Every axis line, tick, label and the spectrum curve go into this 200-px-high grid.
            // The grid is added to content before any of them is created.
            Grid chart_content = new Grid();
            chart_content.HorizontalAlignment = HorizontalAlignment.Stretch;
            chart_content.VerticalAlignment = VerticalAlignment.Top;
            chart_content.Height = 200;
            content.Children.Add(chart_content);
            // The unit label sits at x 445, to the right of the axis that starts at x 50, at the
            // axis height of y 153.
            Label levelmessung_num = new Label();
            levelmessung_num.Content = "Hz";
            levelmessung_num.FontSize = 13;
            levelmessung_num.Margin = new Thickness(445, 153, 0, 0);
            chart_content.Children.Add(levelmessung_num);
            Chart chart = new Chart(); //Initialisierung der Diagrammelemente
            chart.Height = 180;
            chart.Width = 400;
            chart.HorizontalAlignment = HorizontalAlignment.Left;
            chart.VerticalAlignment = VerticalAlignment.Top;
            chart.BorderThickness = new Thickness(0);
            chart.Margin = new Thickness(0, 20, 0, 0);
            chart.Name = "diagramm";
            chart.Background = System.Windows.Media.Brushes.Transparent;

            Style dataPointStyle = new Style(typeof(LineDataPoint));
            dataPointStyle.Setters.Add(new Setter(LineDataPoint.TemplateProperty, null));
            Style legendStyle = new Style(typeof(Control));
            legendStyle.Setters.Add(new Setter(Control.WidthProperty, 0.0));
            legendStyle.Setters.Add(new Setter(Control.HeightProperty, 0.0));

            LineSeries lineseries = new LineSeries();
            lineseries.Title = "";
            lineseries.DependentValuePath = "Value";
            lineseries.IndependentValuePath = "Key";

            lineseries.ItemsSource = diagramm_fft_wert;
            lineseries.DataPointStyle = dataPointStyle;
            chart.LegendStyle = legendStyle;
            chart.Series.Add(lineseries);
            chart.Background = System.Windows.Media.Brushes.White;
            chart.BorderBrush = Brushes.White;

            // Log-frequency mapping: x = 400 * (log10 f - log10 20) / (log10 4000 - log10 20).
            // Here f = 20, so x = 0. For f = 1000, x = 400 * log10(50) / log10(200), which is
            // about 400 * 1.699 / 2.301, or about 295 px.
            double step1Y = 400.0 / (Math.Log10(4000) - Math.Log10(20)) * (Math.Log10(20) - Math.Log10(20));
            // Each tick is a 6-px vertical line from y -3 to y 3 at its x position. The shared
            // margin of (50, 153) moves all ticks onto the axis origin.
            Line lineY = new Line();
            // Styling Funktionen
            lineY.Stroke = System.Windows.Media.Brushes.Black;
            lineY.StrokeThickness = 2;
            lineY.X1 = step1Y;
            lineY.Y1 = 3;
            lineY.X2 = step1Y;
            lineY.Y2 = -3;
            lineY.Margin = new Thickness(50, 153, 0, 0);
            chart_content.Children.Add(lineY);
            // Tick labels use a left margin of 35 plus the tick position, 15 px less than the tick
            // margin of 50, so each number starts just left of its tick.
            Label lineY20 = new Label();
            lineY20.Content = "20";
            lineY20.FontSize = 13;
            lineY20.Margin = new Thickness(35, 153, 0, 0);
            chart_content.Children.Add(lineY20);

            // f = 40 gives x = 400 * log10(2) / log10(200), about 52 px.
            double step20Y = 400.0 / (Math.Log10(4000) - Math.Log10(20)) * (Math.Log10(40) - Math.Log10(20));
            Line line20Y = new Line();
            // Styling Funktionen
            line20Y.Stroke = System.Windows.Media.Brushes.Black;
            line20Y.StrokeThickness = 2;
            line20Y.X1 = step20Y;
            line20Y.Y1 = 3;
            line20Y.X2 = step20Y;
            line20Y.Y2 = -3;
            line20Y.Margin = new Thickness(50, 153, 0, 0);
            chart_content.Children.Add(line20Y);
            // This label is offset by 25 rather than 35, so it starts 10 px further left of its
            // tick than the other labels do.
            Label line40Y = new Label();
            line40Y.Content = "40";
            line40Y.FontSize = 13;
            line40Y.Margin = new Thickness((step20Y + 25), 153, 0, 0);
            chart_content.Children.Add(line40Y);

            // 60 Hz: 400 * log10(3) / log10(200) = 400 * 0.477 / 2.301, about 83 px.
            double step40Y = 400.0 / (Math.Log10(4000) - Math.Log10(20)) * (Math.Log10(60) - Math.Log10(20));
            Line line40YY = new Line();
            // Styling Funktionen
            line40YY.Stroke = System.Windows.Media.Brushes.Black;
            line40YY.StrokeThickness = 2;
            line40YY.X1 = step40Y;
            line40YY.Y1 = 3;
            line40YY.X2 = step40Y;
            line40YY.Y2 = -3;
            line40YY.Margin = new Thickness(50, 153, 0, 0);
            chart_content.Children.Add(line40YY);
            Label line60Y = new Label();
            line60Y.Content = "60";
            line60Y.FontSize = 13;
            line60Y.Margin = new Thickness((35 + step40Y), 153, 0, 0);
            chart_content.Children.Add(line60Y);

            // 80 Hz: 400 * log10(4) / log10(200) = 400 * 0.602 / 2.301, about 105 px.
            double step60Y = 400.0 / (Math.Log10(4000) - Math.Log10(20)) * (Math.Log10(80) - Math.Log10(20));
            Line line60YY = new Line();
            // Styling Funktionen
            line60YY.Stroke = System.Windows.Media.Brushes.Black;
            line60YY.StrokeThickness = 2;
            line60YY.X1 = step60Y;
            line60YY.Y1 = 3;
            line60YY.X2 = step60Y;
            line60YY.Y2 = -3;
            line60YY.Margin = new Thickness(50, 153, 0, 0);
            chart_content.Children.Add(line60YY);
            Label line80Y = new Label();
            line80Y.Content = "80";
            line80Y.FontSize = 13;
            line80Y.Margin = new Thickness((35 + step60Y), 153, 0, 0);
            chart_content.Children.Add(line80Y);

            // 100 Hz: 400 * log10(5) / log10(200) = 400 * 0.699 / 2.301, about 122 px.
            double step80Y = 400.0 / (Math.Log10(4000) - Math.Log10(20)) * (Math.Log10(100) - Math.Log10(20));
            Line line80YY = new Line();
            // Styling Funktionen
            line80YY.Stroke = System.Windows.Media.Brushes.Black;
            line80YY.StrokeThickness = 2;
            line80YY.X1 = step80Y;
            line80YY.Y1 = 3;
            line80YY.X2 = step80Y;
            line80YY.Y2 = -3;
            line80YY.Margin = new Thickness(50, 153, 0, 0);
            chart_content.Children.Add(line80YY);
            Label line100Y = new Label();
            line100Y.Content = "100";
            line100Y.FontSize = 13;
            line100Y.Margin = new Thickness((35 + step80Y), 153, 0, 0);
            chart_content.Children.Add(line100Y);

            // 200 Hz: 400 * log10(10) / log10(200) = 400 / 2.301, about 174 px.
            double stepZugY = 400.0 / (Math.Log10(4000) - Math.Log10(20)) * (Math.Log10(200) - Math.Log10(20));
            Line lineZugY = new Line();
            // Styling Funktionen
            lineZugY.Stroke = System.Windows.Media.Brushes.Black;
            lineZugY.StrokeThickness = 2;
            lineZugY.X1 = stepZugY;
            lineZugY.Y1 = 3;
            lineZugY.X2 = stepZugY;
            lineZugY.Y2 = -3;
            lineZugY.Margin = new Thickness(50, 153, 0, 0);
            chart_content.Children.Add(lineZugY);
            Label lineZugYY = new Label();
            lineZugYY.Content = "200";
            lineZugYY.FontSize = 13;
            lineZugYY.Margin = new Thickness((35 + stepZugY), 153, 0, 0);
            chart_content.Children.Add(lineZugYY);

            // 400 Hz: 400 * 1.301 / 2.301, about 226 px. This tick and the ones for 600 and 800 Hz
            // get no label.
            double stepZZY = 400.0 / (Math.Log10(4000) - Math.Log10(20)) * (Math.Log10(400) - Math.Log10(20));
            Line lineZZY = new Line();
            // Styling Funktionen
            lineZZY.Stroke = System.Windows.Media.Brushes.Black;
            lineZZY.StrokeThickness = 2;
            lineZZY.X1 = stepZZY;
            lineZZY.Y1 = 3;
            lineZZY.X2 = stepZZY;
            lineZZY.Y2 = -3;
            lineZZY.Margin = new Thickness(50, 153, 0, 0);
            chart_content.Children.Add(lineZZY);

            // 600 Hz: 400 * 1.477 / 2.301, about 257 px.
            double stepZCNTY = 400.0 / (Math.Log10(4000) - Math.Log10(20)) * (Math.Log10(600) - Math.Log10(20));
            Line lineZCNTY = new Line();
            // Styling Funktionen
            lineZCNTY.Stroke = System.Windows.Media.Brushes.Black;
            lineZCNTY.StrokeThickness = 2;
            lineZCNTY.X1 = stepZCNTY;
            lineZCNTY.Y1 = 3;
            lineZCNTY.X2 = stepZCNTY;
            lineZCNTY.Y2 = -3;
            lineZCNTY.Margin = new Thickness(50, 153, 0, 0);
            chart_content.Children.Add(lineZCNTY);

            // 800 Hz: 400 * 1.602 / 2.301, about 278 px.
            double stepZUNY = 400.0 / (Math.Log10(4000) - Math.Log10(20)) * (Math.Log10(800) - Math.Log10(20));
            Line lineZUNY = new Line();
            // Styling Funktionen
            lineZUNY.Stroke = System.Windows.Media.Brushes.Black;
            lineZUNY.StrokeThickness = 2;
            lineZUNY.X1 = stepZUNY;
            lineZUNY.Y1 = 3;
            lineZUNY.X2 = stepZUNY;
            lineZUNY.Y2 = -3;
            lineZUNY.Margin = new Thickness(50, 153, 0, 0);
            chart_content.Children.Add(lineZUNY);

            double stepZTSY = 400.0 / (Math.Log10(4000) - Math.Log10(20)) * (Math.Log10(1000) - Math.Log10(20));
            Line lineZTSY = new Line();
            // Styling Funktionen
            lineZTSY.Stroke = System.Windows.Media.Brushes.Black;
            lineZTSY.StrokeThickness = 2;
            lineZTSY.X1 = stepZTSY;
            lineZTSY.Y1 = 3;
            lineZTSY.X2 = stepZTSY;
            lineZTSY.Y2 = -3;
            lineZTSY.Margin = new Thickness(50, 153, 0, 0);
            chart_content.Children.Add(lineZTSY);
            Label lineZTSYY = new Label();
            lineZTSYY.Content = "1000";
            lineZTSYY.FontSize = 13;
            lineZTSYY.Margin = new Thickness((35 + stepZTSY), 153, 0, 0);
            chart_content.Children.Add(lineZTSYY);

            // 2000 Hz: 400 * 2 / 2.301, about 348 px. This is the last labelled tick, and no tick
            // or label marks 4000 Hz.
            double stepZWSY = 400.0 / (Math.Log10(4000) - Math.Log10(20)) * (Math.Log10(2000) - Math.Log10(20));
            Line lineZWSY = new Line();
            // Styling Funktionen
            lineZWSY.Stroke = System.Windows.Media.Brushes.Black;
            lineZWSY.StrokeThickness = 2;
            lineZWSY.X1 = stepZWSY;
            lineZWSY.Y1 = 3;
            lineZWSY.X2 = stepZWSY;
            lineZWSY.Y2 = -3;
            lineZWSY.Margin = new Thickness(50, 153, 0, 0);
            chart_content.Children.Add(lineZWSY);
            Label lineZWSYY = new Label();
            lineZWSYY.Content = "2000";
            lineZWSYY.FontSize = 13;
            lineZWSYY.Margin = new Thickness((35 + stepZWSY), 153, 0, 0);
            chart_content.Children.Add(lineZWSYY);

            // stepX = 400 marks 4000 Hz, the right end of the axis. The axis line itself stops at
            // 2000 Hz (stepZWSY, about 348 px).
            double stepX = 400.0 / (Math.Log10(4000) - Math.Log10(20)) * (Math.Log10(4000) - Math.Log10(20));
            // The axis line starts at the origin (50, 153) and runs along y = 0 of its own
            // coordinates.
            Line line1 = new Line();
            // Styling Funktionen
            line1.Stroke = System.Windows.Media.Brushes.Black;
            line1.StrokeThickness = 2;
            line1.X1 = 0;
            line1.Y1 = 0;
            line1.X2 = stepZWSY;
            line1.Y2 = 0;
            line1.Margin = new Thickness(50, 153, 0, 0); //50
            chart_content.Children.Add(line1);
            // A light grey copy of the axis over the same width marks the half-height guide.
            Line line_val10 = new Line();
            // Styling Funktionen
            line_val10.Stroke = System.Windows.Media.Brushes.LightGray;
            line_val10.StrokeThickness = 2;
            line_val10.X1 = 0;
            line_val10.Y1 = 0;
            line_val10.X2 = stepZWSY;
            line_val10.Y2 = 0;
            // The grey guide sits 50 px above the axis at y 153. This matches the "0,5" tick, with
            // the "1" tick 100 px up at y 53.
            line_val10.Margin = new Thickness(50, 103, 0, 0); //50
            chart_content.Children.Add(line_val10);
            // The vertical axis runs 100 px from y 53 down to y 153. The curve below uses only 90
            // px of it, so a normalised 0 is drawn at y 143, 10 px above the frequency axis, and a
            // 1 at y 53.
            Line lineY_p = new Line();
            // Styling Funktionen
            lineY_p.Stroke = System.Windows.Media.Brushes.Black;
            lineY_p.StrokeThickness = 2;
            lineY_p.X1 = 0;
            lineY_p.Y1 = 0;
            lineY_p.X2 = 0;
            lineY_p.Y2 = 100;
            lineY_p.Margin = new Thickness(50, 53, 0, 0);
            chart_content.Children.Add(lineY_p);
            // Ticks on the vertical axis are 6-px horizontal lines from x -3 to 3. With its y of
            // 50 inside the margin, this one lands at y 103.
            Line line10 = new Line();
            // Styling Funktionen
            line10.Stroke = System.Windows.Media.Brushes.Black;
            line10.StrokeThickness = 2;
            line10.X1 = -3;
            line10.Y1 = 50;
            line10.X2 = 3;
            line10.Y2 = 50;
            line10.Margin = new Thickness(50, 53, 0, 0);
            chart_content.Children.Add(line10);
            // The "0,5" label at y 90 and the "1" label at y 42 sit beside their ticks at y 103
            // and y 53. Both start at x 20, left of the vertical axis.
            Label line_10 = new Label();
            line_10.Content = "0,5";
            line_10.FontSize = 13;
            line_10.Margin = new Thickness(20, 90, 0, 0);
            chart_content.Children.Add(line_10);
            Line line100 = new Line();
            // Styling Funktionen
            line100.Stroke = System.Windows.Media.Brushes.Black;
            line100.StrokeThickness = 2;
            line100.X1 = -3;
            line100.Y1 = 0;
            line100.X2 = 3;
            line100.Y2 = 0;
            line100.Margin = new Thickness(50, 53, 0, 0);
            chart_content.Children.Add(line100);
            Label line_100 = new Label();
            line_100.Content = "1";
            line_100.FontSize = 13;
            line_100.Margin = new Thickness(20, 42, 0, 0);
            chart_content.Children.Add(line_100);

            // Second pass: every FFT-Values line becomes its own Polyline, so two such lines would
            // draw two curves into the same grid.
            foreach (String value in ctrlr.readings)
            {
                if (value.Contains("FFT-Size"))
                {
                    char[] splitChar = { '=' };
                    string[] split = value.Split(splitChar);
                    time_diag = Int32.Parse(split[1]);
                }
                if (value.Contains("FFT-Values"))
                {
                    char[] splitChar = { '=' };
                    string[] split = value.Split(splitChar);
                    string done = split[1];
                    char[] sprt_sz_char = { ';' };
                    string[] split_sz = done.Split(sprt_sz_char);
                    time_diag = time_diag - 1;
                    // max starts at 0, so if every amplitude is below 1 and all dB values are
                    // negative, the top of the scale is 0 dB rather than the loudest bin. min
                    // starts at 20000, far above any dB value a float amplitude can give, so the
                    // first bin sets it.
                    double max = 0;
                    double min = 20000;
	                // The spectrum is read as 512 bins 7.8125 Hz apart, so bin i is centred on
	                // 7.8125 * (i + 1) Hz. Bin 0 is 7.8 Hz and bin 511 is 4000 Hz.
	                int count = 512;
	                // create the buffer
                    double[] buffer = new double[count];
                    int erg = 0;
                    int ergTwo = 0;
                    for(int i = 0; i < count; i++)
                    {
                        // erg counts the bins that fall below 20 Hz, where conv < step1Y = 0, so
                        // bins 0 and 1 give erg = 2. ergTwo is computed but never used. Also, 4000
                        // / 20 is integer division here and equals 200 exactly.
                        double conv = (Math.Log10((7.8125 * (i + 1))) - Math.Log10(20)) * 400.0 / Math.Log10(4000 / 20);
                        if (conv < step1Y)
                        { erg = erg + 1; }
                        if(conv < stepX)
                        {
                            ergTwo = ergTwo + 1;
                        }
                    }
                    // Converts count/2 + erg bins to dB as 20 * log10(amplitude). Amplitudes below
                    // 1e-8 become 0 dB instead of a large negative number. FFT-Values must have at
                    // least count/2 + erg + 1 entries, or split_sz[i] throws.
                    for (int i = 0; i < count / 2 + erg; i++)
                    {
                        // Replace removes every double quote in the entry before parsing.
                        string quotation = split_sz[i].Replace("\"", "");
                        float db_val = StringExtensionMethods.ParseFloat(quotation);
                        // An amplitude of 0.5 gives 20 * log10(0.5), about -6.02 dB, and an
                        // amplitude of 2 gives about +6.02 dB.
                        if (db_val < 0.00000001)
                        {
                            buffer[i] = 0;
                        }
                        else
                        {
                            buffer[i] = 20 * Math.Log10(db_val);
                        }
                        if (buffer[i] > max)
                        {
                            max = buffer[i];
                        }
                        if (buffer[i] < min)
                        {
                            min = buffer[i];
                        }
                    }
                    // Normalises to 0..1 using the min and max found above, over the same count/2 +
                    // erg bins. If max equals min, the division gives NaN or infinity.
                    for(int i = 0; i < count / 2 + erg; i++)
                    {
                        buffer[i] = (buffer[i] - min) / (max - min);
                        // With min -60 and max 0, a bin at -15 dB becomes (-15 + 60) / 60 = 0.75,
                        // and the quietest bin becomes exactly 0.
                        if (buffer[i] < 0)
                        { buffer[i] = 0; }
                    }

                    // The spectrum is drawn as a gold Polyline in its own pixel coordinates, not
                    // as a chart series.
                    Polyline poliLine = new Polyline();
                    poliLine.Stroke = System.Windows.Media.Brushes.Gold;
                    poliLine.StrokeThickness = 2;
                    PointCollection prozent = new PointCollection();
                    for (int i = 0; i < count / 2 + erg; i++)
                    {
                        // t maps 1.0 to y = 0 and 0.0 to y = 90 within the 90 px plot height. Each
                        // point uses the next bin, i + 1.
                        double t = 0;
                        if (buffer[i + 1] < 0)
                        { t = 90; }
                        else
                        {
                            // With 0.75 in the next bin, t = 90 - 67.5 = 22.5, so the point lies
                            // 22.5 px below the top of the curve area.
                            t = 90 - buffer[i + 1] * 90;
                        }
                        // Unlike the axis, this uses 410 px instead of 400, so the curve is
                        // horizontally stretched relative to the tick marks. Points at or below 20
                        // Hz are dropped.
                        double conv = (Math.Log10((7.8125 * (i + 1))) - Math.Log10(20)) * 410.0 / Math.Log10(4000 / 20);
                        // For i = 2 the bin is 23.4 Hz, and x = 410 * log10(1.172) / 2.301, about
                        // 12 px. The bins for i = 0 and i = 1 give a negative x and are left out.
                        if(conv > step1Y)
                        prozent.Add(new Point(conv, t));
                    }
                    poliLine.Points = prozent;
                    // The margin of (40, 53) puts the curve's origin 10 px left of the axis origin
                    // at x 50, with its top level with the upper tick at y 53.
                    poliLine.Margin = new Thickness(40, 53, 0, 0); //50
                    chart_content.Children.Add(poliLine);
                }
            }

            // The header is rebuilt for each reading line, as in the other views. The level bar is
            // drawn only for the line containing "Level=".
            foreach (String value in ctrlr.readings) // ließt die dokumentierten Daten --> Label für die Messung
            {
                info.Children.Clear();
                info.Height = 50;
                info.HorizontalAlignment = HorizontalAlignment.Stretch; //Stretch
                info.VerticalAlignment = VerticalAlignment.Top;
                info.Background = Brushes.LightGray;
                // A new icon is created for each line. After the next Clear, only the last line's
                // icon remains.
                Image mess_img = new Image();
                String source = ctrlr.messungsart + "_ws.png";
                // H2-Sensor takes the fixed images icon. Every other messungsart loads
                // Resources/<messungsart>_ws.png.
                if (ctrlr.messungsart == "H2-Sensor")
                {
                    mess_img.Source =
                        System.Windows.Media.Imaging.BitmapFrame.Create
                        (new Uri("pack://application:,,,/images/h2_sensor_ws.png"));
                }
                else
                {
                    mess_img.Source =
                    System.Windows.Media.Imaging.BitmapFrame.Create
                    (new Uri("pack://application:,,,/Resources/" + source));
                }
                
                mess_img.Height = 60;
                mess_img.Width = 60;
                mess_img.HorizontalAlignment = HorizontalAlignment.Left;
                mess_img.VerticalAlignment = VerticalAlignment.Top;
                mess_img.Margin = new Thickness(0, 0, 0, 0);
                info.Children.Add(mess_img);

                // Measurementdate and Measurementtime go into the variables of the same meaning
                // here, unlike in the bar view.
                if (value.Contains("Measurementdate")) //Auslesen der dokumentierten Messwerte
                {
                    char[] splitChar = { '=' };
                    string[] split = value.Split(splitChar);
                    messungsdate = split[1];
                }
                if (value.Contains("Measurementname")) //Auslesen der dokumentierten Messwerte
                {
                    char[] splitChar = { '=' };
                    string[] split = value.Split(splitChar);
                }
                if (value.Contains("Measurementtime")) //Auslesen der dokumentierten Messwerte
                {
                    char[] splitChar = { '=' };
                    string[] split = value.Split(splitChar);
                    messungszeit = split[1];
                }
                // The header here reads baumanzeige, date, time, with baumanzeige read from
                // daten.ini before the loop.
                Label headline = new Label();
                headline.Content = baumanzeige + ", " + messungsdate + ", " + messungszeit;
                headline.FontSize = 18;
                headline.Margin = new Thickness(60, 0, 0, 0);//60
                info.Children.Add(headline);
                measurementtitel = baumanzeige + ", " + messungsdate + ", " + messungszeit;

                if (value.Contains("Filter"))
                {
                    char[] splitChar = { '=' };
                    string[] split = value.Split(splitChar);
                    if (split[0].Contains("Filtertype")) //Auslesen des Filtertyps
                    {
                        filter_type = split[1];
                    }
                }
                if (value.Contains("Frequency")) //Auslesen des Filterbereichs
                {
                    char[] splitChar = { '=' };
                    string[] split = value.Split(splitChar);
                    if (split[0].Contains("HighCutOff"))
                    {
                        cut_high = split[1];
                    }
                    if (split[0].Contains("LowCutOff"))
                    {
                        cut_low = split[1];
                    }
                }
                // The filter label follows the same rules as in the handlers. In this view the
                // empty filter grids are added to content next to the spectrum.
                if (filter_type != "NoFilter")// wenn ein Filter eingestellt wurde wird dieser in einem Grid hinzugefügt
                {
                    if (cut_high != "") //Wenn das kein leereintrag ist wird der filter gesetzt
                    {
                        Grid filter_grid = new Grid();
                        filter_grid.Height = 50;
                        filter_grid.Width = 250;
                        filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                        filter_grid.VerticalAlignment = VerticalAlignment.Top;
                        filter_grid.Margin = new Thickness(470, 40, 0, 0);
                        filter_grid.Name = "grid_filter";
                        content.Children.Add(filter_grid);
                        Label filter_label = new Label();
                        filter_label.Content = "Filter: " + cut_low + "-" + cut_high + " Hz";
                        filter_label.FontSize = 12;
                        filter_label.Margin = new Thickness(60, 25, 0, 0);
                        info.Children.Add(filter_label);
                        filter_einst = "Filter: " + cut_low + "-" + cut_high + " Hz";
                    }
                }
                else//Wenn kein filter gesetzt wurde wird dieser im Grid eingetragen
                {
                    if (cut_high != "")
                    {
                        Grid filter_grid = new Grid();
                        filter_grid.Height = 50;
                        filter_grid.Width = 250; //250
                        filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                        filter_grid.VerticalAlignment = VerticalAlignment.Top;
                        filter_grid.Margin = new Thickness(470, 40, 0, 0);
                        filter_grid.Name = "grid_filter";
                        content.Children.Add(filter_grid);
                        Label filter_label = new Label();
                        filter_label.Content = StringResource.NoFilter;
                        filter_label.FontSize = 12;
                        filter_label.Margin = new Thickness(60, 25, 0, 0);
                        info.Children.Add(filter_label);
                        filter_einst = StringResource.NoFilter;
                    }
                }
                // Level= needs the '=' right after Level, so numbered keys such as Level_1 and the
                // Levels_ keys never match here.
                if (value.Contains("Level="))
                {
                    char[] splitChar = { '=' };
                    string[] split = value.Split(splitChar);
                    // referenz decides both the bar width and whether the play button is added.
                    // The same text is parsed again below as dBReferenz for the label.
                    double referenz = StringExtensionMethods.ParseDouble(split[1]);
                    int frequenz = 0;
                    // The last "Frequency=" line wins and picks the gradient colour of the bar.
                    // Int32.Parse throws on a non-integer frequency.
                    foreach(String value_II in ctrlr.readings)
                    {
                        string frequenceText = "Frequency=";
                        if (value_II.Contains(frequenceText))
                        {
                            char[] splitCharFrequency = { '=' };
                            string[] splitFrequency = value_II.Split(splitCharFrequency);
                            frequenz = Int32.Parse(splitFrequency[1]);
                        }
                    }
                    // This 100-px-wide grid holds the dB text and the play button. It sits at the
                    // left edge, 180 px down, below the spectrum grid.
                    Grid id = new Grid();
                    id.Height = 250;
                    id.Width = 100;
                    id.HorizontalAlignment = HorizontalAlignment.Left;
                    id.VerticalAlignment = VerticalAlignment.Top;
                    id.Margin = new Thickness(e_pos, 180, 0, 0);
                    id.Name = "grid_play";
                    content.Children.Add(id);
                    double dBReferenz = StringExtensionMethods.ParseDouble(split[1]);
                    // The value is rounded to one decimal and formatted with the current culture.
                    // 63.46 shows as 63.5, or as 63,5 under a culture with a decimal comma.
                    string dBAnzahl = Math.Round(dBReferenz, 1).ToString();
                    Label dBLabel = new Label();
                    dBLabel.Content = dBAnzahl;
                    dBLabel.FontSize = 15;
                    dBLabel.Margin = new Thickness(17, 20, 0, 0);// nach unten damit zentriert
                    id.Children.Add(dBLabel);// db-Wert einfügen
                    string img = "";
                    // marker 1 comes only from play_Sound. The event handlers and stop_Sound pass
                    // 0, which gives the play icon.
                    if (marker == 1)
                    {
                        img = "pack://application:,,,/images/pause_24.png";
                    }
                    else
                    {
                        img = "pack://application:,,,/images/play_24.png";
                    }
                    // The play or pause picture is used as the button's background brush.
                    var icon = new ImageBrush
                    {
                        ImageSource = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri(img))
                    };
                    Button button = new Button(); //Play Button für die Einzelbilder mit Sound
                    button.Background = icon;
                    button.Height = 30;
                    button.Width = 30;
                    button.VerticalAlignment = VerticalAlignment.Top;
                    // The negative left margin pulls the button 30 px to the left of its place in
                    // the grid, towards the left edge of content.
                    button.Margin = new Thickness(-30, 45, 0, 0);
                    Style play_bt = this.FindResource("PlayButton") as Style;
                    button.Style = play_bt;
                    button.BorderThickness = new Thickness(0);
                    // The name splits on '_' into btn, play and 1. play_Sound and stop_Sound treat
                    // a three-part name as the level button, use "1" as the marker and pick
                    // LE_sound.wav.
                    button.Name = "btn_play_1";
                    // The click handler is fixed when the button is built, so a button only
                    // changes from play to stop when the view is redrawn.
                    if (marker == 1)
                    {
                        button.Click += new RoutedEventHandler(stop_Sound);
                    }
                    else
                    {
                        button.Click += new RoutedEventHandler(play_Sound);
                    }
                    
                    // A level of exactly 0 gets no play button.
                    if (referenz == 0)
                    {
                    }
                    else
                    {
                        id.Children.Add(button);
                    }
                    Grid rect_content = new Grid();
                    rect_content.Height = 250;
                    rect_content.Width = 400;
                    rect_content.HorizontalAlignment = HorizontalAlignment.Left;
                    rect_content.VerticalAlignment = VerticalAlignment.Top;
                    rect_content.Margin = new Thickness(80, 180, 0, 0);
                    rect_content.Name = "grid_rechteck";
                    // The bar grid goes into content2, separate from the spectrum in content. It
                    // starts at x 80, beside the dB grid, at the same y of 180.
                    content2.Children.Add(rect_content);
                    Grid weiss = new Grid();
                    rect_content.Children.Add(weiss);
                    // This ProgressBar serves only as a frame. Its fill is transparent, and the
                    // Rectangle placed over it shows the level.
                    ProgressBar rechteck_weiss = new ProgressBar();//Weißer Kasten
                    rechteck_weiss.Height = 50;
                    rechteck_weiss.Width = 303;
                    rechteck_weiss.Maximum = 100;
                    rechteck_weiss.VerticalAlignment = VerticalAlignment.Top;
                    rechteck_weiss.HorizontalAlignment = HorizontalAlignment.Left;
                    rechteck_weiss.Margin = new Thickness(5, 25, 0, 0);
                    rechteck_weiss.Name = "rectem";
                    // The outline ProgressBar and the filled rectangle share the 0..100 scale. A
                    // level of 50 fills (50 / 100) * 302 = 151 px. Values outside 0..100 are not
                    // clamped here.
                    rechteck_weiss.Value = referenz;
                    rechteck_weiss.Foreground = System.Windows.Media.Brushes.Transparent;
                    rechteck_weiss.BorderThickness = new Thickness(1);
                    rechteck_weiss.BorderBrush = System.Windows.Media.Brushes.DodgerBlue;
                    weiss.Children.Add(rechteck_weiss);
                    // The coloured Rectangle is drawn in the same grid as the frame, aligned to
                    // its top left corner at (5, 25).
                    System.Windows.Shapes.Rectangle rectele = new System.Windows.Shapes.Rectangle(); // Veränderter Kasten
                    rectele.Height = 50;
                    rectele.Width = (referenz / 100) * 302;
                    rectele.Name = "rectem";
                    rectele.HorizontalAlignment = HorizontalAlignment.Left;
                    rectele.VerticalAlignment = VerticalAlignment.Top;
                    rectele.Margin = new Thickness(5, 25, 0, 0);
                    // frequenz comes from the last Frequency= line and is 0 when there is none,
                    // which gives the grey fill. From 1 upward, the colour runs from 0000FF
                    // through FF0000 at 500 to FFFF00 at 1000 and above.
                    rectele.Fill = create_gradient(frequenz, 1000, "0000FF", "FF0000", "FFFF00");
                    weiss.Children.Add(rectele);
                }
            }
        }

        /// <summary>
        /// Draws one bar per "Level_N" reading for pinpointing and pipe locating. v selects the
        /// normal scale ("unzoom") or one stretched between the lowest and highest level ("zoom").
        /// marker is the bar number whose clip is playing, and 0 means none.
        /// </summary>
        void Load_Diagramm_PPT(String v, ModelController.Controller ctrlr, int marker)
        {
            // Only content is emptied here. info is rebuilt in the reading loop, and content2 is
            // left to the callers.
            content.Children.Clear();// Wenn die messung gelöscht wird muss alles aus dem audiorecorder gelöscht werden
            // Used for SearchPath and to store numberofleak, the number of the bar with the
            // highest level.
            HL7000Controller hl7000Controller = ctrlr as HL7000Controller;
            String cut_high = "";
            String cut_low = "";
            String filter_type = "";
            String path_audio = "";
            String pure_path = "";
            String baumanzeige = "";
            String messungsdate = "";
            String messungszeit = "";
            // count is the next expected bar number and e the left offset of its grid. Each drawn
            // bar adds 45 px.
            int count = 1;
            int e = 20;
            // The extremes are kept as the level strings themselves, so bars can be matched to
            // them by plain string equality. "0" also means that no positive level has been seen.
            string maxPipe = "0";
            string minPipe = "0";
            String newpath_audio = hl7000Controller.SearchPath(ctrlr);
            if (newpath_audio != "")
            {
                pure_path = newpath_audio;
                path_audio = newpath_audio + "\\" + Properties.Settings.Default.dataFile;
            }
            // This call reloads the readings even when the caller has just done so. zoom, unzoom,
            // play_Sound and stop_Sound reach this method with a stored controller and read no
            // document themselves, so they rely on this call.
            ctrlr.ReadDocument(path_audio);
            // baumanzeige is read once before the passes, as in the level view.
            if (File.Exists(pure_path + "\\daten.ini"))
            {
                String[] content_load = File.ReadAllLines(pure_path + "\\daten.ini", System.Text.Encoding.UTF8);
                foreach (String line_daten in content_load)
                {
                    if (line_daten.Contains("Baumanzeige"))
                    {
                        char[] sprt_char = { '=' };
                        string[] split = line_daten.Split(sprt_char);
                        baumanzeige = split[1];
                    }
                }
            }
            // The two scales differ only in bar size. Unzoomed, the bar height in px is the level
            // clamped to 0..100. Zoomed, the bars are stretched between the rounded lowest and
            // highest levels.
            if (v == "unzoom") //Wird Reingezoomt wird anders gezoomt
            {
                // Prüft welcher Wert am höchsten und welcher am niedrigsten ist, dafür muss nur die im Messgerät volleingestellte
                // Anzahl der Sensorpunkte angeben werden, max hat auch Vorrang vor den gemessenen Werten
                // Natürlich kann dieser Sensorwert beliebig verändert werden, falls in nöchster Version dort mehr Sensoren genutzt werden

                if (ctrlr.messungsart == "Pinpointing" || ctrlr.messungsart == "Pipelocating")
                {
                    // maxPipe and minPipe are kept as the original strings, so a bar is recognised
                    // as the maximum by string equality with its own level text. If several bars
                    // share the top value, every one of them is marked.
                    foreach (String value in ctrlr.readings)
                    {
                        if (value.Contains("Level_"))
                        {
                            char[] splitChar = { '=' };
                            string[] split = value.Split(splitChar);
                            // A level replaces maxPipe only if it parses higher. For levels 12.5,
                            // 40 and 33 the result is "40", and negative levels never replace the
                            // starting "0".
                            if (StringExtensionMethods.ParseFloat(split[1]) > StringExtensionMethods.ParseFloat(maxPipe))
                            {
                                maxPipe = split[1];
                            }
                        }
                    }
                    // minPipe starts at the maximum, so it ends at the smallest level. If there
                    // are no "Level_" lines, both stay "0".
                    minPipe = maxPipe;
                    foreach (String value in ctrlr.readings)
                    {
                        if (value.Contains("Level_"))
                        {
                            char[] splitChar = { '=' };
                            string[] split = value.Split(splitChar);
                            // For levels 12.5, 40 and 33 this leaves minPipe at "12.5".
                            if ((StringExtensionMethods.ParseFloat(split[1]) < StringExtensionMethods.ParseFloat(minPipe)))
                            {
                                minPipe = split[1];
                            }
                        }
                    }
                }
                // Main pass: the header and filter text are refreshed on each line, and a bar is
                // drawn whenever the line matches the next expected Level_N.
                foreach (String value in ctrlr.readings) // ließt die dokumentierten Daten
                {
                    info.Children.Clear();
                    info.Height = 50;
                    info.HorizontalAlignment = HorizontalAlignment.Stretch; //Stretch
                    info.VerticalAlignment = VerticalAlignment.Top;
                    info.Background = Brushes.LightGray;
                    //Prüft in welcher Zeile welcher Dateninhalt steht, Betitelung mit measure ist die Art des Messungstypen
                    //z.B. Hydrophone
                    if (value.Contains("Measurementdate")) //Auslesen der dokumentierten Messwerte
                    {
                        char[] splitChar = { '=' };
                        string[] split = value.Split(splitChar);
                        // In this method the date goes into messungszeit and the time into
                        // messungsdate. The header therefore reads name, date, time as in the
                        // other views.
                        messungszeit = split[1];
                    }
                    if (value.Contains("Measurementname")) //Auslesen der dokumentierten Messwerte
                    {
                        char[] splitChar = { '=' };
                        string[] split = value.Split(splitChar);
                    }
                    if (value.Contains("Measurementtime")) //Auslesen der dokumentierten Messwerte
                    {
                        char[] splitChar = { '=' };
                        string[] split = value.Split(splitChar);
                        messungsdate = split[1];
                    }
                    Label headline = new Label();
                    headline.Content = baumanzeige + ", " + messungszeit + ", " + messungsdate;
                    headline.FontSize = 18;
                    headline.Margin = new Thickness(60, 0, 0, 0);
                    info.Children.Add(headline);
                    measurementtitel = baumanzeige + ", " + messungszeit + ", " + messungsdate;
                    Image messung = new Image();
                    String source = ctrlr.messungsart + "_ws.png";
                    if(ctrlr.messungsart == "keine")
                    {
                        source = "folder.ico";
                    }
                    messung.Source =
                    System.Windows.Media.Imaging.BitmapFrame.Create
                    (new Uri("pack://application:,,,/Resources/" + source));
                    messung.Height = 60;
                    messung.Width = 60;
                    messung.HorizontalAlignment = HorizontalAlignment.Left;
                    messung.VerticalAlignment = VerticalAlignment.Top;
                    messung.Margin = new Thickness(0, 0, 0, 0);
                    info.Children.Add(messung);

                    if (value.Contains("Filter"))
                    {
                        char[] splitChar = { '=' };
                        string[] split = value.Split(splitChar);
                        if (split[0].Contains("Filtertype")) //Auslesen des Filtertyps
                        {
                            filter_type = split[1];
                        }
                    }
                    if (value.Contains("Frequency")) //Auslesen des Filterbereichs
                    {
                        char[] splitChar = { '=' };
                        string[] split = value.Split(splitChar);
                        if (split[0].Contains("HighCutOff"))
                        {
                            cut_high = split[1];
                        }
                        if (split[0].Contains("LowCutOff"))
                        {
                            cut_low = split[1];
                        }
                    }
                    if (filter_type != "NoFilter")// wenn ein Filter eingestellt wurde wird dieser in einem Grid hinzugefügt
                    {
                        if (cut_high != "") //Wenn das kein leereintrag ist wird der filter gesetzt
                        {
                            Grid filter_grid = new Grid();
                            filter_grid.Height = 50;
                            filter_grid.Width = 250;
                            filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                            filter_grid.VerticalAlignment = VerticalAlignment.Top;
                            filter_grid.Margin = new Thickness(470, 40, 0, 0);
                            filter_grid.Name = "grid_filter";
                            content.Children.Add(filter_grid);
                            Label filter_label = new Label();
                            filter_label.Content = "Filter: " + cut_low + "-" + cut_high + " Hz";
                            filter_label.FontSize = 12;
                            filter_label.Margin = new Thickness(60, 25, 0, 0);
                            info.Children.Add(filter_label);
                            filter_einst = "Filter: " + cut_low + "-" + cut_high + " Hz";
                        }
                    }
                    else//Wenn kein filter gesetzt wurde wird dieser im Grid eingetragen
                    {
                        if (cut_high != "")
                        {
                            Grid filter_grid = new Grid();
                            filter_grid.Height = 50;
                            filter_grid.Width = 250; //250
                            filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                            filter_grid.VerticalAlignment = VerticalAlignment.Top;
                            filter_grid.Margin = new Thickness(470, 40, 0, 0);
                            filter_grid.Name = "grid_filter";
                            content.Children.Add(filter_grid);
                            Label filter_label = new Label();
                            filter_label.Content = StringResource.NoFilter;
                            filter_label.FontSize = 12;
                            filter_label.Margin = new Thickness(60, 25, 0, 0);
                            info.Children.Add(filter_label);
                            filter_einst = StringResource.NoFilter;
                        }
                    }
                    // Bars are matched by Contains. "Level_1" also matches "Level_10" through
                    // "Level_19", so a single reading line can only advance count by one at a
                    // time. The readings must appear in order Level_1, Level_2, ..., or later bars
                    // are skipped.
                    String level_name = "Level_" + count;
                    // On a match the bar is drawn and count advances. Other lines, including Level
                    // lines for later bars, leave count as it is.
                    if (value.Contains(level_name))
                    {
                        char[] splitChar = { '=' };
                        string[] split = value.Split(splitChar);
                        // max_level comes from the text after '=' and is used below as the bar
                        // height in px.
                        double max_level = StringExtensionMethods.ParseDouble(split[1]);
                        // Stays 0 when no exact Frequency_N key is found, which makes the bar
                        // grey.
                        int frequenz = 0;
                        //Gesonderte Behandlung nach Messungsart durchführen
                        if (ctrlr.messungsart != "H2-Sensor")
                        {
                            //Frequenz wird für das jeweilige Einzelbild eruiert, wird für die Farbrechnung
                            foreach (String value_II in ctrlr.readings)
                            {
                                String frequenceText = "Frequency_" + count;
                                if (value_II.Contains(frequenceText))
                                {
                                    char[] splitCharFrequency = { '=' };
                                    string[] splitFrequency = value_II.Split(splitCharFrequency);
                                    // The exact key comparison is needed here because
                                    // Contains("Frequency_1") would also match "Frequency_10".
                                    if (frequenceText == splitFrequency[0])
                                    {
                                        frequenz = Int32.Parse(splitFrequency[1]);
                                    }
                                }
                            }
                        }
                        //Prüfung max WertMax wird
                        if (max_level < 0)
                        {
                            // A negative level draws an empty bar and a level above 100 fills the
                            // whole frame, because the level itself is the height in px.
                            max_level = 0;
                        }
                        else if (max_level > 100)
                        {
                            max_level = 100;
                        }
                        // When every earlier bar was drawn, bar N's grid sits at x = 20 + 45 * (N
                        // - 1): bar 1 at 20 and bar 4 at 155.
                        Grid gr = new Grid();//Grid dient der Darstellung der Messbalken
                        gr.Height = 250;
                        gr.Width = 40;
                        gr.HorizontalAlignment = HorizontalAlignment.Left;
                        gr.VerticalAlignment = VerticalAlignment.Top;
                        gr.Margin = new Thickness(e, 60, 0, 0);
                        gr.Name = "grid_" + count;
                        content.Children.Add(gr);
                        Label lbl = new Label();
                        // The label shows count, the bar number, at the top of the bar grid.
                        lbl.Content = count;
                        lbl.VerticalAlignment = VerticalAlignment.Top;
                        lbl.HorizontalAlignment = HorizontalAlignment.Center;
                        lbl.Margin = new Thickness(-7, 0, 0, 0);
                        gr.Children.Add(lbl);

                        // The bar whose clip is playing gets an OrangeRed frame, and all others
                        // get a DodgerBlue one.
                        if (count == marker)// Ist dies der letzte ausgewählte wert wird dieser unterlegt
                        {
                            if (value.Contains("Level_"))
                            {
                                char[] splitCharLevel = { '=' };
                                string[] splitLevel = value.Split(splitCharLevel);
                                
                                    if (splitLevel[1] == maxPipe)
                                    {
                                        ProgressBar rect_ge = new ProgressBar();
                                        // The frame spans y 25 to y 126 inside the bar grid (top
                                        // margin 25, height 101). That is the same range as the
                                        // filled rectangle, which ends at y 126.
                                        rect_ge.Height = 101;
                                        rect_ge.Width = 25;
                                        rect_ge.Maximum = 100;
                                        rect_ge.VerticalAlignment = VerticalAlignment.Top;
                                        rect_ge.HorizontalAlignment = HorizontalAlignment.Left;
                                        rect_ge.Margin = new Thickness(5, 25, 0, 0);
                                        rect_ge.Name = "rect" + count;
                                        // Value is set, but the transparent Foreground hides the
                                        // ProgressBar's own fill. The Rectangle shows the level.
                                        rect_ge.Value = max_level;
                                        rect_ge.Orientation = System.Windows.Controls.Orientation.Vertical;
                                        rect_ge.Foreground = System.Windows.Media.Brushes.Transparent;
                                        rect_ge.BorderThickness = new Thickness(1);
                                        rect_ge.BorderBrush = System.Windows.Media.Brushes.OrangeRed;
                                        gr.Children.Add(rect_ge);
                                        System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                                        // The height is the clamped level, so a level of 0..100
                                        // maps directly to 0..100 px.
                                        rect.Height = max_level;
                                        rect.Width = 23;
                                        rect.Name = "rect_pro" + count;
                                        // The top margin 126 - height keeps the bar bottom-aligned
                                        // at y 126. A level of 40 starts at y 86.
                                        rect.Margin = new Thickness(6, 126 - max_level, 0, 0);
                                        rect.VerticalAlignment = VerticalAlignment.Top;
                                        rect.HorizontalAlignment = HorizontalAlignment.Left;
                                        rect.Fill = create_gradient(frequenz, 1000, "0000FF", "FF0000", "FFFF00");
                                        gr.Children.Add(rect);
                                    }
                                    else
                                    {
                                        ProgressBar rect_ge = new ProgressBar();
                                        rect_ge.Height = 101;
                                        rect_ge.Width = 25;
                                        rect_ge.Maximum = 100;
                                        rect_ge.VerticalAlignment = VerticalAlignment.Top;
                                        rect_ge.HorizontalAlignment = HorizontalAlignment.Left;
                                        rect_ge.Margin = new Thickness(5, 25, 0, 0);
                                        rect_ge.Name = "rect" + count;
                                        rect_ge.Value = max_level;
                                        rect_ge.Orientation = System.Windows.Controls.Orientation.Vertical;
                                        rect_ge.Foreground = System.Windows.Media.Brushes.Transparent;
                                        rect_ge.BorderThickness = new Thickness(1);
                                        rect_ge.BorderBrush = System.Windows.Media.Brushes.OrangeRed;
                                        gr.Children.Add(rect_ge);
                                        System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                                        rect.Height = max_level;
                                        rect.Width = 23;
                                        rect.Name = "rect_pro" + count;
                                        rect.Margin = new Thickness(6, 126 - max_level, 0, 0);
                                        rect.Fill = create_gradient(frequenz, 1000, "0000FF", "FF0000", "FFFF00");
                                        rect.VerticalAlignment = VerticalAlignment.Top;
                                        rect.HorizontalAlignment = HorizontalAlignment.Left;
                                        gr.Children.Add(rect);
                                    }
                                }
                        }
                        else
                        {
                            if (value.Contains("Level_"))
                            {
                                char[] splitCharLevel = { '=' };
                                string[] splitLevel = value.Split(splitCharLevel);
                                if (splitLevel[1] == maxPipe)
                                {
                                    ProgressBar rect_ge = new ProgressBar();
                                    rect_ge.Height = 101;
                                    rect_ge.Width = 25;
                                    rect_ge.Maximum = 100;
                                    rect_ge.VerticalAlignment = VerticalAlignment.Top;
                                    rect_ge.HorizontalAlignment = HorizontalAlignment.Left;
                                    rect_ge.Margin = new Thickness(5, 25, 0, 0);
                                    rect_ge.Name = "rect" + count;
                                    // No Value is set here, so this frame keeps its default value.
                                    // With a transparent Foreground, that does not change what is
                                    // seen.
                                    rect_ge.Orientation = System.Windows.Controls.Orientation.Vertical;
                                    rect_ge.Foreground = System.Windows.Media.Brushes.Transparent;
                                    rect_ge.BorderThickness = new Thickness(1);
                                    rect_ge.BorderBrush = System.Windows.Media.Brushes.DodgerBlue;
                                    gr.Children.Add(rect_ge);
                                    System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                                    rect.Height = max_level;
                                    rect.Width = 23;
                                    rect.Name = "rect_pro" + count;
                                    rect.Margin = new Thickness(6, 126 - max_level, 0, 0);
                                    rect.VerticalAlignment = VerticalAlignment.Top;
                                    rect.HorizontalAlignment = HorizontalAlignment.Left;
                                    rect.Fill = create_gradient(frequenz, 1000, "0000FF", "FF0000", "FFFF00");
                                    gr.Children.Add(rect);
                                }
                                else
                                {
                                    ProgressBar rect_ge = new ProgressBar();
                                    rect_ge.Height = 101;
                                    rect_ge.Width = 25;
                                    rect_ge.Maximum = 100;
                                    rect_ge.VerticalAlignment = VerticalAlignment.Top;
                                    rect_ge.HorizontalAlignment = HorizontalAlignment.Left;
                                    rect_ge.Margin = new Thickness(5, 25, 0, 0);
                                    rect_ge.Name = "rect" + count;
                                    rect_ge.Orientation = System.Windows.Controls.Orientation.Vertical;
                                    rect_ge.Foreground = System.Windows.Media.Brushes.Transparent;
                                    rect_ge.BorderThickness = new Thickness(1);
                                    rect_ge.BorderBrush = System.Windows.Media.Brushes.DodgerBlue;
                                    gr.Children.Add(rect_ge);
                                    System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                                    rect.Height = max_level;
                                    rect.Width = 23;
                                    rect.Name = "rect_pro" + count;
                                    rect.Margin = new Thickness(6, 126 - max_level, 0, 0);
                                    rect.VerticalAlignment = VerticalAlignment.Top;
                                    rect.HorizontalAlignment = HorizontalAlignment.Left;
                                    rect.Fill = create_gradient(frequenz, 1000, "0000FF", "FF0000", "FFFF00");
                                    gr.Children.Add(rect);
                                }
                            }
                        }
                        if (ctrlr.messungsart == "Pinpointing")
                        {
                            // Only Pinpointing marks the highest bar with the water icon and
                            // records numberofleak. Unlike the Pipelocating case, it does not
                            // require maxPipe to differ from "0".
                            if (value.Contains("Level_"))
                            {
                                char[] splitCharLevel = { '=' };
                                string[] splitLevel = value.Split(splitCharLevel);
                                if (splitLevel[1] == maxPipe)
                                {
                                    //Darstellungsoptionen für Pipe und Pittingsucher
                                    Image pipe_pp = new Image();
                                    pipe_pp.Source =
                                    System.Windows.Media.Imaging.BitmapFrame.Create
                                       (new Uri("pack://application:,,,/images/water.png"));
                                    pipe_pp.Height = 35;
                                    pipe_pp.Width = 30;
                                    pipe_pp.Margin = new Thickness(0, -30, 5, 0);
                                    gr.Children.Add(pipe_pp);
                                    char[] splitCharNumber = { '_' };
                                    // Splitting the key on '_' gives Level and the number, so
                                    // Level_7 yields "7".
                                    string[] splitNumber = splitLevel[0].Split(splitCharNumber);
                                    // The number of the bar holding the maximum is stored on the
                                    // controller as numberofleak, taken from the "Level_N" key.
                                    // With several equal maxima, the last one wins.
                                    hl7000Controller.numberofleak = splitNumber[1];
                                }
                            }
                        }
                        if (ctrlr.messungsart == "Pipelocating")
                        {
                            if (value.Contains("Level_"))
                            {
                                char[] splitCharLevel = { '=' };
                                string[] splitLevel = value.Split(splitCharLevel);
                                // With no positive level, maxPipe is still "0", so no pipe icon is
                                // shown for all-zero bars.
                                if (maxPipe != "0")
                                {
                                    if (splitLevel[1] == maxPipe)
                                    {
                                        // Darstellungsart Maximumsucher PP /Pipelines
                                        Image pipe_png = new Image();
                                        pipe_png.Source =
                                        System.Windows.Media.Imaging.BitmapFrame.Create
                                           (new Uri("pack://application:,,,/images/pipes.png"));
                                        pipe_png.Height = 50;
                                        pipe_png.Width = 22;
                                        pipe_png.Margin = new Thickness(0, -15, 5, 0);
                                        gr.Children.Add(pipe_png);
                                        char[] splitCharNumber = { '_' };
                                        string[] splitNumber = splitLevel[0].Split(splitCharNumber);
                                        hl7000Controller.numberofleak = splitNumber[1];
                                    }
                                }
                            }
                        }
                        //Zeichnen des Play Buttons für die Pinpointingsucher Einzelbilder
                        string img = "";
                        // The bar matching marker gets the pause icon, and all other bars get the
                        // play icon.
                        if (marker == count)
                        {
                            img = "pack://application:,,,/images/pause_24.png";
                        }
                        else
                        {
                            img = "pack://application:,,,/images/play_24.png";
                        }
                        var icon = new ImageBrush
                        {
                            ImageSource = new System.Windows.Media.Imaging.BitmapImage(
                            new Uri(img))
                        };
                        // The dB label and the play-button test use the unclamped level text. A
                        // level of 120 therefore still shows 120, while its bar is capped at 100
                        // px.
                        double dBReferenz = StringExtensionMethods.ParseDouble(split[1]);
                        string dBAnzahl = Math.Round(dBReferenz, 1).ToString();
                        if (ctrlr.messungsart == "Pinpointing") // Hier wird geprüft ob der Play-button geladen wird, wenn der Wert 0,0 oder 0 ist wird kein
                                                                // button geladen und der db-Wert '-' angezeigt
                        {
                            // A zero rounds to "0", as the check for "-" below also knows.
                            if (dBAnzahl != "0,0" && dBAnzahl != "0")
                            {
                                // Only Pinpointing bars get a play button. Pipelocating bars show
                                // the dB text and no button.
                                Button button = new Button(); //Play Button für die Einzelbilder mit Sound
                                button.Background = icon;
                                button.Height = 24;
                                button.Width = 24;
                                // At 100 px down, the button lies inside the frame area, above the
                                // dB label at y 130.
                                button.Margin = new Thickness(-5, 100, 0, 0);
                                button.BorderThickness = new Thickness(0);
                                // For bar 3 the name is btn_play_Pinpointing_3. The sound handlers
                                // read Pinpointing to choose PP_Sound, and 3 as the bar number.
                                button.Name = "btn_play_" + ctrlr.messungsart + "_" + count;
                                Style play_bt = this.FindResource("PlayButton") as Style;
                                button.Style = play_bt;
                                if (marker == count)
                                {
                                    button.Click += new RoutedEventHandler(stop_Sound);
                                }
                                else
                                {
                                    button.Click += new RoutedEventHandler(play_Sound);
                                }
                                // The button is added only when the clip for this bar exists next
                                // to the data file.
                                String filename = pure_path + "\\PP_Sound_" + count + ".wav";
                                if (File.Exists(filename))
                                {
                                    gr.Children.Add(button);
                                }
                            }
                        }
                        // The dB text sits under the frame. Zero-like values become '-', so a
                        // level of 0.04, which rounds to 0, shows '-' and gets no play button.
                        Label references = new Label();
                        if (dBAnzahl == "0,0" || dBAnzahl == "0") // Wenn der db anzahl 0 ist wird statt der 0 ein '-' angezeigt
                        {
                            dBAnzahl = "-";
                        }
                        references.Content = dBAnzahl;
                        references.VerticalAlignment = VerticalAlignment.Top;
                        references.Foreground = System.Windows.Media.Brushes.DarkBlue;
                        references.Margin = new Thickness(0, (120 + 10), 0, 0);
                        gr.Children.Add(references);
                        // count and e advance together, so the next matching bar gets the next
                        // number and a position 45 px to the right.
                        count = count + 1;// Neben der dynamischen erstellung des Panels muss auch der Abstand verändert werden der Messbalken 
                        e = e + 45;
                    }
                }
                // This second pass draws bar 10 on its own, using the count value left by the
                // first pass for frequency and marker matching. It runs for every line containing
                // "Level_10", including "Level_100" and up.
                foreach(String value in ctrlr.readings)
                {
                    if(value.Contains("Level_10"))
                    {
                        char[] splitChar = { '=' };
                        string[] split = value.Split(splitChar);
                        // This pass uses the level text as it is, without the 0..100 clamp.
                        double max_level = StringExtensionMethods.ParseDouble(split[1]);
                        int frequenz = 0;
                        //Gesonderte Behandlung nach Messungsart durchführen
                        if (ctrlr.messungsart != "H2-Sensor")
                        {
                            //Frequenz wird für das jeweilige Einzelbild eruiert, wird für die Farbrechnung
                            foreach (String value_II in ctrlr.readings)
                            {
                                String frequenceText = "Frequency_" + count;
                                if (value_II.Contains(frequenceText))
                                {
                                    char[] splitCharFrequency = { '=' };
                                    string[] splitFrequency = value_II.Split(splitCharFrequency);
                                    if (frequenceText == splitFrequency[0])
                                    {
                                        frequenz = Int32.Parse(splitFrequency[1]);
                                    }
                                }
                            }
                        }
                        // The grid takes the next free x position, e, left by the first pass, not
                        // a fixed place for bar 10.
                        Grid gr = new Grid();//Grid dient der Darstellung der Messbalken
                        gr.Height = 250;
                        gr.Width = 40;
                        gr.HorizontalAlignment = HorizontalAlignment.Left;
                        gr.VerticalAlignment = VerticalAlignment.Top;
                        gr.Margin = new Thickness(e, 60, 0, 0);
                        // The label and name are fixed to 10, while the frequency, marker and
                        // rectangle name still use count.
                        gr.Name = "grid_10";
                        content.Children.Add(gr);
                        Label lbl = new Label();
                        lbl.Content = 10;
                        lbl.VerticalAlignment = VerticalAlignment.Top;
                        lbl.HorizontalAlignment = HorizontalAlignment.Center;
                        lbl.Margin = new Thickness(-7, 0, 0, 0);
                        gr.Children.Add(lbl);

                        if (count == marker)// Ist dies der letzte ausgewählte wert wird dieser unterlegt
                        {
                            ProgressBar rect_ge = new ProgressBar();
                            rect_ge.Height = 101;
                            rect_ge.Width = 25;
                            // The ProgressBar range is widened by 1 on each side of the observed
                            // levels, so the extreme bars never sit exactly at the end of the
                            // scale.
                            rect_ge.Maximum = StringExtensionMethods.ParseDouble(maxPipe) + 1;
                            rect_ge.Minimum = StringExtensionMethods.ParseDouble(minPipe) - 1;
                            rect_ge.VerticalAlignment = VerticalAlignment.Top;
                            rect_ge.HorizontalAlignment = HorizontalAlignment.Left;
                            rect_ge.Margin = new Thickness(5, 25, 0, 0);
                            rect_ge.Name = "rect10";
                            rect_ge.Value = max_level;
                            rect_ge.Orientation = System.Windows.Controls.Orientation.Vertical;
                            rect_ge.Foreground = System.Windows.Media.Brushes.Transparent;
                            rect_ge.BorderThickness = new Thickness(1);
                            rect_ge.BorderBrush = System.Windows.Media.Brushes.OrangeRed;
                            gr.Children.Add(rect_ge);
                            System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                            // The rectangle height is the level itself in px, without the clamp
                            // used in the first pass.
                            rect.Height = max_level;
                            rect.Width = 23;
                            rect.Name = "rect_pro" + count;
                            rect.Margin = new Thickness(6, 126 - max_level, 0, 0);
                            rect.VerticalAlignment = VerticalAlignment.Top;
                            rect.HorizontalAlignment = HorizontalAlignment.Left;
                            rect.Fill = create_gradient(frequenz, 1000, "0000FF", "FF0000", "FFFF00");
                            gr.Children.Add(rect);
                        }
                        else
                        {
                            ProgressBar rect_ge = new ProgressBar();
                            rect_ge.Height = 101;
                            rect_ge.Width = 25;
                            rect_ge.Maximum = StringExtensionMethods.ParseDouble(maxPipe) + 1;
                            rect_ge.Minimum = StringExtensionMethods.ParseDouble(minPipe) - 1;
                            rect_ge.VerticalAlignment = VerticalAlignment.Top;
                            rect_ge.HorizontalAlignment = HorizontalAlignment.Left;
                            rect_ge.Margin = new Thickness(5, 25, 0, 0);
                            rect_ge.Name = "rect10";
                            rect_ge.Value = max_level;
                            rect_ge.Orientation = System.Windows.Controls.Orientation.Vertical;
                            rect_ge.Foreground = System.Windows.Media.Brushes.Transparent;
                            rect_ge.BorderThickness = new Thickness(1);
                            rect_ge.BorderBrush = System.Windows.Media.Brushes.DodgerBlue;
                            gr.Children.Add(rect_ge);
                            System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                            rect.Height = max_level;
                            rect.Width = 23;
                            rect.Name = "rect_pro" + count;
                            rect.Margin = new Thickness(6, 126 - max_level, 0, 0);
                            rect.VerticalAlignment = VerticalAlignment.Top;
                            rect.HorizontalAlignment = HorizontalAlignment.Left;
                            rect.Fill = create_gradient(frequenz, 1000, "0000FF", "FF0000", "FFFF00");
                            gr.Children.Add(rect);
                        }
                        // Bar 10 gets the same maximum icons as in the first pass, but
                        // numberofleak is not set here.
                        if (ctrlr.messungsart == "Pinpointing")
                        {
                            if (value.Contains("Level_"))
                            {
                                char[] splitCharLevel = { '=' };
                                string[] splitLevel = value.Split(splitCharLevel);
                                if (splitLevel[1] == maxPipe)
                                {
                                    //Darstellungsoptionen für Pipe und Pittingsucher
                                    Image pipe_pp = new Image();
                                    pipe_pp.Source =
                                    System.Windows.Media.Imaging.BitmapFrame.Create
                                       (new Uri("pack://application:,,,/images/water.png"));
                                    pipe_pp.Height = 35;
                                    pipe_pp.Width = 30;
                                    pipe_pp.Margin = new Thickness(0, -30, 5, 0);
                                    gr.Children.Add(pipe_pp);
                                }
                            }
                        }
                        if (ctrlr.messungsart == "Pipelocating")
                        {
                            if (value.Contains("Level_"))
                            {
                                char[] splitCharLevel = { '=' };
                                string[] splitLevel = value.Split(splitCharLevel);
                                if (maxPipe != "0")
                                {
                                    if (splitLevel[1] == maxPipe)
                                    {
                                        // Darstellungsart Maximumsucher PP /Pipelines
                                        Image pipe_png = new Image();
                                        pipe_png.Source =
                                        System.Windows.Media.Imaging.BitmapFrame.Create
                                           (new Uri("pack://application:,,,/images/pipes.png"));
                                        pipe_png.Height = 50;
                                        pipe_png.Width = 22;
                                        pipe_png.Margin = new Thickness(0, -15, 5, 0);
                                        gr.Children.Add(pipe_png);
                                    }
                                }
                            }
                        }
                        //Zeichnen des Play Buttons für die Pinpointingsucher Einzelbilder
                        string img = "";
                        if (marker == count)
                        {
                            img = "pack://application:,,,/images/pause_24.png";
                        }
                        else
                        {
                            img = "pack://application:,,,/images/play_24.png";
                        }
                        var icon = new ImageBrush
                        {
                            ImageSource = new System.Windows.Media.Imaging.BitmapImage(
                            new Uri(img))
                        };
                        double dBReferenz = StringExtensionMethods.ParseDouble(split[1]);
                        string dBAnzahl = Math.Round(dBReferenz, 1).ToString();
                        if (ctrlr.messungsart == "Pinpointing") // Hier wird geprüft ob der Play-button geladen wird, wenn der Wert 0,0 oder 0 ist wird kein
                                                                // button geladen und der db-Wert '-' angezeigt
                        {
                            if (dBAnzahl != "0,0" && dBAnzahl != "0")
                            {
                                // This is the same button as in the first pass. Only the clip file
                                // name below is fixed to 10.
                                Button button = new Button(); //Play Button für die Einzelbilder mit Sound
                                button.Background = icon;
                                button.Height = 24;
                                button.Width = 24;
                                button.Margin = new Thickness(-5, 100, 0, 0);
                                button.BorderThickness = new Thickness(0);
                                button.Name = "btn_play_" + ctrlr.messungsart + "_" + count;
                                Style play_bt = this.FindResource("PlayButton") as Style;
                                button.Style = play_bt;
                                if (marker == count)
                                {
                                    button.Click += new RoutedEventHandler(stop_Sound);
                                }
                                else
                                {
                                    button.Click += new RoutedEventHandler(play_Sound);
                                }
                                // Bar 10 always looks for PP_Sound_10.wav, while its button name
                                // uses the current count.
                                String filename = pure_path + "\\PP_Sound_" + 10 + ".wav";
                                if (File.Exists(filename))
                                {
                                    gr.Children.Add(button);
                                }
                            }
                        }
                        Label references = new Label();
                        if (dBAnzahl == "0,0" || dBAnzahl == "0") // Wenn der db anzahl 0 ist wird statt der 0 ein '-' angezeigt
                        {
                            dBAnzahl = "-";
                        }
                        references.Content = dBAnzahl;
                        references.VerticalAlignment = VerticalAlignment.Top;
                        references.Foreground = System.Windows.Media.Brushes.DarkBlue;
                        references.Margin = new Thickness(0, 130, 0, 0);
                        gr.Children.Add(references);
                        // e advances, so any further match of Level_10 lands 45 px to the right.
                        e = e + 45;
                    }
                }
                // The zoom button sits at x 370 and calls zoom, which redraws with v = "zoom".
                if (ctrlr.messungsart == "Pinpointing" || ctrlr.messungsart == "Pipelocating")
                {
                    // The zoom button sits in a 250-px grid at x 370 and is added to content after
                    // the bars.
                    Grid zoom_bt = new Grid();
                    zoom_bt.Height = 250;
                    zoom_bt.Width = 250;
                    zoom_bt.HorizontalAlignment = HorizontalAlignment.Left;
                    zoom_bt.VerticalAlignment = VerticalAlignment.Top;
                    zoom_bt.Margin = new Thickness(370, 0, 0, 0);
                    zoom_bt.Name = "grid_zoom";
                    content.Children.Add(zoom_bt);
                    var zoom_icon = new ImageBrush
                    {
                        ImageSource = new System.Windows.Media.Imaging.BitmapImage(
                            new Uri("pack://application:,,,/images/ScaleMagnifier_sw_44px.png"))
                    };
                    Button button = new Button();
                    button.Background = zoom_icon;
                    button.Height = 30;
                    button.Width = 30;
                    button.Margin = new Thickness(0, 0, 0, 0);
                    button.BorderThickness = new Thickness(0);
                    // FindResource throws if the InformButton style cannot be found, so drawing
                    // stops at this point without it.
                    Style info_bt = this.FindResource("InformButton") as Style;
                    button.Style = info_bt;
                    button.Name = "btn_zoom";
                    button.Click += new RoutedEventHandler(zoom);
                    zoom_bt.Children.Add(button);
                }
            }

            if (v == "zoom")
            {
                // The zoomed view computes its own extremes, because maxPipe and minPipe start
                // again at "0" in every call.
                if (ctrlr.messungsart == "Pinpointing" || ctrlr.messungsart == "Pipelocating")
                {
                    foreach (String value in ctrlr.readings)
                    {
                        if (value.Contains("Level_"))
                        {
                            char[] splitChar = { '=' };
                            string[] split = value.Split(splitChar);
                            if (StringExtensionMethods.ParseFloat(split[1]) > StringExtensionMethods.ParseFloat(maxPipe))
                            {
                                maxPipe = split[1];
                            }
                        }
                    }
                    // minPipe starts from the maximum found above, so only lower, non-zero levels
                    // replace it.
                    minPipe = maxPipe;
                    foreach (String value in ctrlr.readings)
                    {
                        if (value.Contains("Level_"))
                        {
                            char[] splitChar = { '=' };
                            string[] split = value.Split(splitChar);
                            // When zoomed, zero levels are ignored for the minimum, so empty bars
                            // do not pull the scale down to 0.
                            if (StringExtensionMethods.ParseFloat(split[1]) < StringExtensionMethods.ParseFloat(minPipe))
                            {
                                // With levels 0, 12.5 and 40, the 0 is passed over and minPipe
                                // ends at "12.5".
                                float minss = StringExtensionMethods.ParseFloat(split[1]);
                                if(minss != 0.00f)
                                {
                                    minPipe = split[1];
                                }
                            }
                        }
                    }
                }
                // The zoomed main pass repeats the header, filter and Level_N matching of the
                // unzoomed one. Only bar sizing differs, and no 0..100 clamp is applied.
                foreach (String value in ctrlr.readings) // ließt die dokumentierten Daten
                {
                    info.Children.Clear();
                    info.Height = 50;
                    info.HorizontalAlignment = HorizontalAlignment.Stretch; //Stretch
                    info.VerticalAlignment = VerticalAlignment.Top;
                    info.Background = Brushes.LightGray;
                    //Prüft in welcher Zeile welcher Dateninhalt steht, Betitelung mit measure ist die Art des Messungstypen
                    //z.B. Hydrophone
                    if (value.Contains("Measurementdate")) //Auslesen der dokumentierten Messwerte
                    {
                        char[] splitChar = { '=' };
                        string[] split = value.Split(splitChar);
                        // As in the unzoomed pass, Measurementdate goes into messungszeit and
                        // Measurementtime into messungsdate.
                        messungszeit = split[1];
                    }
                    if (value.Contains("Measurementname")) //Auslesen der dokumentierten Messwerte
                    {
                        char[] splitChar = { '=' };
                        string[] split = value.Split(splitChar);
                    }
                    if (value.Contains("Measurementtime")) //Auslesen der dokumentierten Messwerte
                    {
                        char[] splitChar = { '=' };
                        string[] split = value.Split(splitChar);
                        messungsdate = split[1];
                    }
                    Label headline = new Label();
                    headline.Content = baumanzeige + ", " + messungszeit + ", " + messungsdate;
                    headline.FontSize = 18;
                    headline.Margin = new Thickness(60, 0, 0, 0);
                    info.Children.Add(headline);
                    measurementtitel = baumanzeige + ", " + messungszeit + ", " + messungsdate;
                    Image messung = new Image();
                    String source = ctrlr.messungsart + "_ws.png";
                    // In the zoomed view H2-Sensor gets the fixed images icon. The unzoomed view
                    // uses the Resources name, or folder.ico for "keine".
                    if (ctrlr.messungsart == "H2-Sensor")
                    {
                        messung.Source =
                            System.Windows.Media.Imaging.BitmapFrame.Create
                            (new Uri("pack://application:,,,/images/h2_sensor_ws.png"));
                    }
                    else
                    {
                        messung.Source =
                        System.Windows.Media.Imaging.BitmapFrame.Create
                        (new Uri("pack://application:,,,/Resources/" + source));
                    }
                    messung.Height = 60;
                    messung.Width = 60;
                    messung.HorizontalAlignment = HorizontalAlignment.Left;
                    messung.VerticalAlignment = VerticalAlignment.Top;
                    messung.Margin = new Thickness(0, 0, 0, 0);
                    info.Children.Add(messung);
                    if (value.Contains("Filter"))
                    {
                        char[] splitChar = { '=' };
                        string[] split = value.Split(splitChar);
                        if (split[0].Contains("Filtertype")) //Auslesen des Filtertyps
                        {
                            filter_type = split[1];
                        }
                    }
                    if (value.Contains("Frequency")) //Auslesen des Filterbereichs
                    {
                        char[] splitChar = { '=' };
                        string[] split = value.Split(splitChar);
                        if (split[0].Contains("HighCutOff"))
                        {
                            cut_high = split[1];
                        }
                        if (split[0].Contains("LowCutOff"))
                        {
                            cut_low = split[1];
                        }
                    }
                    if (filter_type != "NoFilter")// wenn ein Filter eingestellt wurde wird dieser in einem Grid hinzugefügt
                    {
                        if (cut_high != "") //Wenn das kein leereintrag ist wird der filter gesetzt
                        {
                            Grid filter_grid = new Grid();
                            filter_grid.Height = 50;
                            filter_grid.Width = 250;
                            filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                            filter_grid.VerticalAlignment = VerticalAlignment.Top;
                            filter_grid.Margin = new Thickness(470, 40, 0, 0);
                            filter_grid.Name = "grid_filter";
                            content.Children.Add(filter_grid);
                            Label filter_label = new Label();
                            filter_label.Content = "Filter: " + cut_low + "-" + cut_high + " Hz";
                            filter_label.FontSize = 12;
                            filter_label.Margin = new Thickness(60, 25, 0, 0);
                            info.Children.Add(filter_label);
                            filter_einst = "Filter: " + cut_low + "-" + cut_high + " Hz";
                        }
                    }
                    else//Wenn kein filter gesetzt wurde wird dieser im Grid eingetragen
                    {
                        if (cut_high != "")
                        {
                            Grid filter_grid = new Grid();
                            filter_grid.Height = 50;
                            filter_grid.Width = 250; //250
                            filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                            filter_grid.VerticalAlignment = VerticalAlignment.Top;
                            filter_grid.Margin = new Thickness(470, 40, 0, 0);
                            filter_grid.Name = "grid_filter";
                            content.Children.Add(filter_grid);
                            Label filter_label = new Label();
                            filter_label.Content = StringResource.NoFilter;
                            filter_label.FontSize = 12;
                            filter_label.Margin = new Thickness(60, 25, 0, 0);
                            info.Children.Add(filter_label);
                            filter_einst = StringResource.NoFilter;
                        }
                    }
                    // Bars are matched in sequence as in the unzoomed pass: Level_1 first, then
                    // Level_2, and so on.
                    String leveltext = "Level_" + count;
                    if (value.Contains(leveltext))
                    {
                        char[] splitChar = { '=' };
                        string[] split = value.Split(splitChar);
                        double max_level = StringExtensionMethods.ParseDouble(split[1]);
                        int frequenz = 0;
                        //Gesonderte Behandlung nach Messungsart durchführen
                        if (ctrlr.messungsart != "H2-Sensor")
                        {
                            //Frequenz wird für das jeweilige Einzelbild eruiert, wird für die Farbrechnung
                            foreach (String value_II in ctrlr.readings)
                            {
                                String frequenceText = "Frequency_" + count;
                                if (value_II.Contains(frequenceText))
                                {
                                    char[] splitCharFrequency = { '=' };
                                    string[] splitFrequency = value_II.Split(splitCharFrequency);
                                    if (frequenceText == splitFrequency[0])
                                    {
                                        frequenz = Int32.Parse(splitFrequency[1]);
                                    }
                                }
                            }
                        }
                        Grid gr = new Grid();//Grid dient der Darstellung der Messbalken
                        gr.Height = 250;
                        gr.Width = 40;
                        gr.HorizontalAlignment = HorizontalAlignment.Left;
                        gr.VerticalAlignment = VerticalAlignment.Top;
                        gr.Margin = new Thickness(e, 60, 0, 0);
                        gr.Name = "grid_" + count;
                        content.Children.Add(gr);
                        Label lbl = new Label();
                        lbl.Content = count;
                        lbl.VerticalAlignment = VerticalAlignment.Top;
                        lbl.HorizontalAlignment = HorizontalAlignment.Center;
                        lbl.Margin = new Thickness(-7, 0, 0, 0);
                        gr.Children.Add(lbl);

                        if (count == marker)// Ist dies der letzte ausgewählte wert wird dieser unterlegt
                        {
                            if (ctrlr.messungsart == "Pinpointing" || ctrlr.messungsart == "Pipelocating")
                            {
                                if (value.Contains("Level_"))
                                {
                                    char[] splitCharLevel = { '=' };
                                    string[] splitLevel = value.Split(splitCharLevel);
                                    if (splitLevel[1] == maxPipe)
                                    {
                                        // In zoom, the frame's range runs from minPipe - 1 to
                                        // maxPipe + 1. For levels 12.5 to 40 that is 11.5 to 41.
                                        ProgressBar rect_ge = new ProgressBar();
                                        rect_ge.Height = 101;
                                        rect_ge.Width = 25;
                                        rect_ge.Maximum = StringExtensionMethods.ParseDouble(maxPipe) + 1;
                                        rect_ge.Minimum = StringExtensionMethods.ParseDouble(minPipe) - 1;
                                        rect_ge.VerticalAlignment = VerticalAlignment.Top;
                                        rect_ge.HorizontalAlignment = HorizontalAlignment.Left;
                                        rect_ge.Margin = new Thickness(5, 25, 0, 0);
                                        rect_ge.Name = "rect" + count;
                                        rect_ge.Value = max_level;
                                        rect_ge.Orientation = System.Windows.Controls.Orientation.Vertical;
                                        rect_ge.BorderThickness = new Thickness(1);
                                        rect_ge.BorderBrush = System.Windows.Media.Brushes.OrangeRed;
                                        gr.Children.Add(rect_ge);
                                        // The bar height here is scaled by maxPipe / 100, unlike
                                        // the other zoomed bars; its top follows that height.
                                        double value_footlenght = (max_level * (StringExtensionMethods.ParseDouble(maxPipe) / 100));
                                        System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                                        // With maxPipe "80", this top bar is 80 * 0.8 = 64 px high
                                        // and starts at y 62.
                                        rect.Height = value_footlenght;
                                        rect.Width = 23;
                                        rect.Name = "rect_pro" + count;
                                        rect.Margin = new Thickness(6, 126 - value_footlenght, 0, 0);
                                        rect.VerticalAlignment = VerticalAlignment.Top;
                                        rect.HorizontalAlignment = HorizontalAlignment.Left;
                                        rect.Fill = create_gradient(frequenz, 1000, "0000FF", "FF0000", "FFFF00");
                                        gr.Children.Add(rect);
                                    }
                                    else
                                    {
                                        ProgressBar rect_ge = new ProgressBar();
                                        rect_ge.Height = 101;
                                        rect_ge.Width = 25;
                                        rect_ge.Maximum = StringExtensionMethods.ParseDouble(maxPipe) + 1;
                                        rect_ge.Minimum = StringExtensionMethods.ParseDouble(minPipe) - 1;
                                        rect_ge.VerticalAlignment = VerticalAlignment.Top;
                                        rect_ge.HorizontalAlignment = HorizontalAlignment.Left;
                                        rect_ge.Margin = new Thickness(5, 25, 0, 0);
                                        rect_ge.Name = "rect" + count;
                                        rect_ge.Value = max_level;
                                        rect_ge.Orientation = System.Windows.Controls.Orientation.Vertical;
                                        rect_ge.Foreground = System.Windows.Media.Brushes.Transparent;
                                        rect_ge.BorderThickness = new Thickness(1);
                                        rect_ge.BorderBrush = System.Windows.Media.Brushes.OrangeRed;
                                        gr.Children.Add(rect_ge);
                                        
                                        // Both extremes are parsed again from their strings to
                                        // build the scale.
                                        double max = StringExtensionMethods.ParseDouble(maxPipe);
                                        double min = StringExtensionMethods.ParseDouble(minPipe);
                                        // A zoomed bar is drawn only when both extremes are
                                        // positive. Otherwise only the outline appears.
                                        if (!double.IsNaN(max))
                                        {
                                            if (max > 0)
                                            {
                                                if (!double.IsNaN(min))
                                                {
                                                    if (min > 0)
                                                    {
                                                        // The scale runs from floor(min) - 1 to ceil(max) +
                                                        // 1, clamped to 0..100. With min 42.3 and max 57.8,
                                                        // that is 41 to 59, so a level of 50 draws (50 - 41)
                                                        // / 18 * 100 = 50 px.
                                                        max = (Math.Ceiling(max) + 1);
                                                        if (max > 100)
                                                        {
                                                            max = 100;
                                                        }

                                                        min = (Math.Floor(min) - 1);
                                                        if (min < 0)
                                                        {
                                                            min = 0;
                                                        }
                                                        // Levels below the scale floor are raised to it,
                                                        // which gives a height of 0 rather than a negative
                                                        // one.
                                                        if ((max_level - min) < 0)
                                                        {
                                                            max_level = min;
                                                        }
                                                        double wert = ((max_level - min) / (max - min)) * 100;
                                                        System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                                                        rect.Height = wert;
                                                        rect.Width = 23;
                                                        rect.Name = "rect_pro" + count;
                                                        rect.Margin = new Thickness(6, 126 - wert, 0, 0);
                                                        rect.VerticalAlignment = VerticalAlignment.Top;
                                                        rect.HorizontalAlignment = HorizontalAlignment.Left;
                                                        rect.Fill = create_gradient(frequenz, 1000, "0000FF", "FF0000", "FFFF00");
                                                        gr.Children.Add(rect);
                                                    }
                                                }
                                            }
                                        }   
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Unmarked bars use the same scaling as marked ones. Only the
                            // DodgerBlue frame differs.
                            if (ctrlr.messungsart == "Pinpointing" || ctrlr.messungsart == "Pipelocating")
                            {
                                if (value.Contains("Level_"))
                                {
                                    char[] splitCharLevel = { '=' };
                                    string[] splitLevel = value.Split(splitCharLevel);
                                    if (splitLevel[1] == maxPipe)
                                    {
                                        ProgressBar rect_ge = new ProgressBar();
                                        rect_ge.Height = 101;
                                        rect_ge.Width = 25;
                                        rect_ge.Maximum = StringExtensionMethods.ParseDouble(maxPipe) + 1;
                                        rect_ge.Minimum = StringExtensionMethods.ParseDouble(minPipe) - 1;
                                        rect_ge.VerticalAlignment = VerticalAlignment.Top;
                                        rect_ge.HorizontalAlignment = HorizontalAlignment.Left;
                                        rect_ge.Margin = new Thickness(5, 25, 0, 0);
                                        rect_ge.Name = "rect" + count;
                                        rect_ge.Value = max_level;
                                        rect_ge.Orientation = System.Windows.Controls.Orientation.Vertical;
                                        rect_ge.Foreground = System.Windows.Media.Brushes.Transparent;
                                        rect_ge.BorderThickness = new Thickness(1);
                                        rect_ge.BorderBrush = System.Windows.Media.Brushes.DodgerBlue;
                                        gr.Children.Add(rect_ge);
                                        double max = StringExtensionMethods.ParseDouble(maxPipe);
                                        double min = StringExtensionMethods.ParseDouble(minPipe);
                                        if (!double.IsNaN(max))
                                        {
                                            if (max > 0)
                                            {
                                                if (!double.IsNaN(min))
                                                {
                                                    if (min > 0)
                                                    {
                                                        max = (Math.Ceiling(max) + 1);
                                                        if (max > 100)
                                                        {
                                                            max = 100;
                                                        }

                                                        min = (Math.Floor(min) - 1);
                                                        if (min < 0)
                                                        {
                                                            min = 0;
                                                        }
                                                        if ((max_level - min) < 0)
                                                        {
                                                            max_level = min;
                                                        }
                                                        // With extremes 12.5 and 40 the scale is 11 to 41.
                                                        // The top bar then gets (40 - 11) / 30 * 100, about
                                                        // 96.7 px, and does not reach the full 100.
                                                        double wert = ((max_level - min) / (max - min)) * 100;
                                                        System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                                                        rect.Height = wert;
                                                        rect.Width = 23;
                                                        rect.Name = "rect_pro" + count;
                                                        rect.Margin = new Thickness(6, 126 - wert, 0, 0);
                                                        rect.VerticalAlignment = VerticalAlignment.Top;
                                                        rect.HorizontalAlignment = HorizontalAlignment.Left;
                                                        rect.Fill = create_gradient(frequenz, 1000, "0000FF", "FF0000", "FFFF00");
                                                        gr.Children.Add(rect);
                                                    }
                                                }
                                            }
                                        }   
                                    }
                                    else
                                    {
                                        ProgressBar rect_ge = new ProgressBar();
                                        rect_ge.Height = 101;
                                        rect_ge.Width = 25;
                                        rect_ge.Maximum = StringExtensionMethods.ParseDouble(maxPipe) + 1;
                                        rect_ge.Minimum = StringExtensionMethods.ParseDouble(minPipe) - 1;
                                        rect_ge.VerticalAlignment = VerticalAlignment.Top;
                                        rect_ge.HorizontalAlignment = HorizontalAlignment.Left;
                                        rect_ge.Margin = new Thickness(5, 25, 0, 0);
                                        rect_ge.Name = "rect" + count;
                                        rect_ge.Value = max_level;
                                        rect_ge.Orientation = System.Windows.Controls.Orientation.Vertical;
                                        rect_ge.Foreground = System.Windows.Media.Brushes.Transparent;
                                        rect_ge.BorderThickness = new Thickness(1);
                                        rect_ge.BorderBrush = System.Windows.Media.Brushes.DodgerBlue;
                                        gr.Children.Add(rect_ge);
                                        double max = StringExtensionMethods.ParseDouble(maxPipe);
                                        double min = StringExtensionMethods.ParseDouble(minPipe);
                                        if(!double.IsNaN(max))
                                        {
                                            if(max>0)
                                            {
                                                if(!double.IsNaN(min))
                                                {
                                                    if(min>0)
                                                    {
                                                        max = (Math.Ceiling(max)+1);
                                                        if(max > 100)
                                                        {
                                                            max = 100;
                                                        }

                                                        min = (Math.Floor(min) - 1);
                                                        if(min < 0)
                                                        {
                                                            min = 0;
                                                        }
                                                        if((max_level - min) < 0)
                                                        {
                                                            max_level = min;
                                                        }
                                                        // On the same 11-to-41 scale, a bar at 12.5 gets
                                                        // (12.5 - 11) / 30 * 100 = 5 px, and a bar at 33
                                                        // gets about 73.3 px.
                                                        double wert = ((max_level - min) / (max - min)) * 100;
                                                        System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                                                        rect.Height = wert;
                                                        rect.Width = 23;
                                                        rect.Name = "rect_pro" + count;
                                                        rect.Margin = new Thickness(6, 126 - wert, 0, 0);
                                                        rect.VerticalAlignment = VerticalAlignment.Top;
                                                        rect.HorizontalAlignment = HorizontalAlignment.Left;
                                                        rect.Fill = create_gradient(frequenz, 1000, "0000FF", "FF0000", "FFFF00");
                                                        gr.Children.Add(rect);
                                                    }
                                                }
                                            }
                                        }                   
                                    }
                                }
                            }
                        }
                        // The maximum icons are the same as in the unzoomed view. numberofleak is
                        // not written in the zoomed pass.
                        if (ctrlr.messungsart == "Pinpointing")
                        {
                            if (value.Contains("Level_"))
                            {
                                char[] splitCharLevel = { '=' };
                                string[] splitLevel = value.Split(splitCharLevel);
                                if (splitLevel[1] == maxPipe)
                                {
                                    //Darstellungsoptionen für Pipe und Pittingsucher
                                    Image pipe_pp = new Image();
                                    pipe_pp.Source =
                                    System.Windows.Media.Imaging.BitmapFrame.Create
                                       (new Uri("pack://application:,,,/images/water.png"));
                                    pipe_pp.Height = 35;
                                    pipe_pp.Width = 30;
                                    pipe_pp.Margin = new Thickness(0, -30, 5, 0);
                                    gr.Children.Add(pipe_pp);
                                }
                            }
                        }
                        if (ctrlr.messungsart == "Pipelocating")
                        {
                            if (value.Contains("Level_"))
                            {
                                char[] splitCharLevel = { '=' };
                                string[] splitLevel = value.Split(splitCharLevel);
                                if (maxPipe != "0")
                                {
                                    if (splitLevel[1] == maxPipe)
                                    {
                                        // Darstellungsart Maximumsucher PP /Pipelines
                                        Image pipe_png = new Image();
                                        pipe_png.Source =
                                        System.Windows.Media.Imaging.BitmapFrame.Create
                                           (new Uri("pack://application:,,,/images/pipes.png"));
                                        pipe_png.Height = 50;
                                        pipe_png.Width = 22;
                                        pipe_png.Margin = new Thickness(0, -15, 5, 0);
                                        gr.Children.Add(pipe_png);
                                    }
                                }
                            }
                        }
                        //Zeichnen des Play Buttons für die Pinpointingsucher Einzelbilder
                        string img = "";
                        if (marker == count)
                        {
                            img = "pack://application:,,,/images/pause_24.png";
                        }
                        else
                        {
                            img = "pack://application:,,,/images/play_24.png";
                        }
                        var icon = new ImageBrush
                        {
                            ImageSource = new System.Windows.Media.Imaging.BitmapImage(
                            new Uri(img))
                        };
                        double dBReferenz = StringExtensionMethods.ParseDouble(split[1]);
                        string dBAnzahl = Math.Round(dBReferenz, 1).ToString();
                        if (ctrlr.messungsart == "Pinpointing") // Hier wird geprüft ob der Play-button geladen wird, wenn der Wert 0,0 oder 0 ist wird kein
                                                                // button geladen und der db-Wert '-' angezeigt
                        {
                            if (dBAnzahl != "0,0" && dBAnzahl != "0")
                            {
                                Button button = new Button(); //Play Button für die Einzelbilder mit Sound
                                button.Background = icon;
                                button.Height = 24;
                                button.Width = 24;
                                button.Margin = new Thickness(-5, 100, 0, 0);
                                button.BorderThickness = new Thickness(0);
                                button.Name = "btn_play_" + ctrlr.messungsart + "_" + count;
                                Style play_bt = this.FindResource("PlayButton") as Style;
                                button.Style = play_bt;
                                if (marker == count)
                                {
                                    button.Click += new RoutedEventHandler(stop_Sound);
                                }
                                else
                                {
                                    button.Click += new RoutedEventHandler(play_Sound);
                                }
                                // The clip for bar N is PP_Sound_N.wav in the measurement folder,
                                // and without it the bar has no button.
                                String filename = pure_path + "\\PP_Sound_" + count + ".wav";
                                if (File.Exists(filename))
                                {
                                    gr.Children.Add(button);
                                }
                            }
                        }
                        Label references = new Label();
                        if (dBAnzahl == "0,0" || dBAnzahl == "0") // Wenn der db anzahl 0 ist wird statt der 0 ein '-' angezeigt
                        {
                            dBAnzahl = "-";
                        }
                        references.Content = dBAnzahl;
                        references.VerticalAlignment = VerticalAlignment.Top;
                        references.Foreground = System.Windows.Media.Brushes.DarkBlue;
                        references.Margin = new Thickness(0, (120 + 10), 0, 0);
                        gr.Children.Add(references);
                        count = count + 1;// Neben der dynamischen erstellung des Panels muss auch der Abstand verändert werden der Messbalken 
                        e = e + 45;
                    }
                }
                // Bar 10 again gets its own pass, here with the min-to-max scaling.
                foreach(String value in ctrlr.readings)
                {
                    if(value.Contains("Level_10"))
                    {
                        char[] splitChar = { '=' };
                        string[] split = value.Split(splitChar);
                        double max_level = StringExtensionMethods.ParseDouble(split[1]);
                        int frequenz = 0;
                        //Gesonderte Behandlung nach Messungsart durchführen
                        if (ctrlr.messungsart != "H2-Sensor")
                        {
                            //Frequenz wird für das jeweilige Einzelbild eruiert, wird für die Farbrechnung
                            foreach (String value_II in ctrlr.readings)
                            {
                                String frequenceText = "Frequency_" + count;
                                if (value_II.Contains(frequenceText))
                                {
                                    char[] splitCharFrequency = { '=' };
                                    string[] splitFrequency = value_II.Split(splitCharFrequency);
                                    if (frequenceText == splitFrequency[0])
                                    {
                                        frequenz = Int32.Parse(splitFrequency[1]);
                                    }
                                }
                            }
                        }
                        Grid gr = new Grid();//Grid dient der Darstellung der Messbalken
                        gr.Height = 250;
                        gr.Width = 40;
                        gr.HorizontalAlignment = HorizontalAlignment.Left;
                        gr.VerticalAlignment = VerticalAlignment.Top;
                        gr.Margin = new Thickness(e, 60, 0, 0);
                        gr.Name = "grid_10";
                        content.Children.Add(gr);
                        Label lbl = new Label();
                        lbl.Content = 10;
                        lbl.VerticalAlignment = VerticalAlignment.Top;
                        lbl.HorizontalAlignment = HorizontalAlignment.Center;
                        lbl.Margin = new Thickness(-7, 0, 0, 0);
                        gr.Children.Add(lbl);

                        if (count == marker)// Ist dies der letzte ausgewählte wert wird dieser unterlegt
                        {
                            ProgressBar rect_ge = new ProgressBar();
                            rect_ge.Height = 101;
                            rect_ge.Width = 25;
                            rect_ge.Maximum = StringExtensionMethods.ParseDouble(maxPipe) + 1;
                            rect_ge.Minimum = StringExtensionMethods.ParseDouble(minPipe) - 1;
                            rect_ge.VerticalAlignment = VerticalAlignment.Top;
                            rect_ge.HorizontalAlignment = HorizontalAlignment.Left;
                            rect_ge.Margin = new Thickness(5, 25, 0, 0);
                            rect_ge.Name = "rect10";
                            rect_ge.Value = max_level;
                            rect_ge.Orientation = System.Windows.Controls.Orientation.Vertical;
                            rect_ge.Foreground = System.Windows.Media.Brushes.Transparent;
                            rect_ge.BorderThickness = new Thickness(1);
                            rect_ge.BorderBrush = System.Windows.Media.Brushes.OrangeRed;
                            gr.Children.Add(rect_ge);
                            double max = StringExtensionMethods.ParseDouble(maxPipe);
                            double min = StringExtensionMethods.ParseDouble(minPipe);
                            if (!double.IsNaN(max))
                            {
                                if (max > 0)
                                {
                                    if (!double.IsNaN(min))
                                    {
                                        if (min > 0)
                                        {
                                            max = (Math.Ceiling(max) + 1);
                                            if (max > 100)
                                            {
                                                max = 100;
                                            }

                                            min = (Math.Floor(min) - 1);
                                            if (min < 0)
                                            {
                                                min = 0;
                                            }
                                            if ((max_level - min) < 0)
                                            {
                                                max_level = min;
                                            }
                                            // Bar 10 uses the same min-to-max formula as the other
                                            // zoomed bars, with its level raised to the floor of
                                            // the scale when it lies below it.
                                            double wert = ((max_level - min) / (max - min)) * 100;
                                            System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                                            rect.Height = wert;
                                            rect.Width = 23;
                                            rect.Name = "rect_pro" + count;
                                            rect.Margin = new Thickness(6, 126 - wert, 0, 0);
                                            rect.VerticalAlignment = VerticalAlignment.Top;
                                            rect.HorizontalAlignment = HorizontalAlignment.Left;
                                            rect.Fill = create_gradient(frequenz, 1000, "0000FF", "FF0000", "FFFF00");
                                            gr.Children.Add(rect);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            ProgressBar rect_ge = new ProgressBar();
                            rect_ge.Height = 101;
                            rect_ge.Width = 25;
                            rect_ge.Maximum = StringExtensionMethods.ParseDouble(maxPipe) + 1;
                            rect_ge.Minimum = StringExtensionMethods.ParseDouble(minPipe) - 1;
                            rect_ge.VerticalAlignment = VerticalAlignment.Top;
                            rect_ge.HorizontalAlignment = HorizontalAlignment.Left;
                            rect_ge.Margin = new Thickness(5, 25, 0, 0);
                            rect_ge.Name = "rect10";
                            rect_ge.Value = max_level;
                            rect_ge.Orientation = System.Windows.Controls.Orientation.Vertical;
                            rect_ge.Foreground = System.Windows.Media.Brushes.Transparent;
                            rect_ge.BorderThickness = new Thickness(1);
                            rect_ge.BorderBrush = System.Windows.Media.Brushes.DodgerBlue;
                            gr.Children.Add(rect_ge);
                            double max = StringExtensionMethods.ParseDouble(maxPipe);
                            double min = StringExtensionMethods.ParseDouble(minPipe);
                            if (!double.IsNaN(max))
                            {
                                if (max > 0)
                                {
                                    if (!double.IsNaN(min))
                                    {
                                        if (min > 0)
                                        {
                                            max = (Math.Ceiling(max) + 1);
                                            if (max > 100)
                                            {
                                                max = 100;
                                            }

                                            min = (Math.Floor(min) - 1);
                                            if (min < 0)
                                            {
                                                min = 0;
                                            }
                                            if ((max_level - min) < 0)
                                            {
                                                max_level = min;
                                            }
                                            double wert = ((max_level - min) / (max - min)) * 100;
                                            System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                                            rect.Height = wert;
                                            rect.Width = 23;
                                            rect.Name = "rect_pro" + count;
                                            rect.Margin = new Thickness(6, 126 - wert, 0, 0);
                                            rect.VerticalAlignment = VerticalAlignment.Top;
                                            rect.HorizontalAlignment = HorizontalAlignment.Left;
                                            rect.Fill = create_gradient(frequenz, 1000, "0000FF", "FF0000", "FFFF00");
                                            gr.Children.Add(rect);
                                        }
                                    }
                                }
                            }                            
                        }
                        if (ctrlr.messungsart == "Pinpointing")
                        {
                            if (value.Contains("Level_"))
                            {
                                char[] splitCharLevel = { '=' };
                                string[] splitLevel = value.Split(splitCharLevel);
                                if (splitLevel[1] == maxPipe)
                                {
                                    //Darstellungsoptionen für Pipe und Pittingsucher
                                    Image pipe_pp = new Image();
                                    pipe_pp.Source =
                                    System.Windows.Media.Imaging.BitmapFrame.Create
                                       (new Uri("pack://application:,,,/images/water.png"));
                                    pipe_pp.Height = 35;
                                    pipe_pp.Width = 30;
                                    pipe_pp.Margin = new Thickness(0, -30, 5, 0);
                                    gr.Children.Add(pipe_pp);
                                }
                            }
                        }
                        if (ctrlr.messungsart == "Pipelocating")
                        {
                            if (value.Contains("Level_"))
                            {
                                char[] splitCharLevel = { '=' };
                                string[] splitLevel = value.Split(splitCharLevel);
                                if (maxPipe != "0")
                                {
                                    if (splitLevel[1] == maxPipe)
                                    {
                                        // Darstellungsart Maximumsucher PP /Pipelines
                                        Image pipe_png = new Image();
                                        pipe_png.Source =
                                        System.Windows.Media.Imaging.BitmapFrame.Create
                                           (new Uri("pack://application:,,,/images/pipes.png"));
                                        pipe_png.Height = 50;
                                        pipe_png.Width = 22;
                                        pipe_png.Margin = new Thickness(0, -15, 5, 0);
                                        gr.Children.Add(pipe_png);
                                    }
                                }
                            }
                        }
                        string img = "";
                        if (marker == count)
                        {
                            img = "pack://application:,,,/images/pause_24.png";
                        }
                        else
                        {
                            img = "pack://application:,,,/images/play_24.png";
                        }
                        var icon = new ImageBrush
                        {
                            ImageSource = new System.Windows.Media.Imaging.BitmapImage(
                            new Uri(img))
                        };
                        double dBReferenz = StringExtensionMethods.ParseDouble(split[1]);
                        string dBAnzahl = Math.Round(dBReferenz, 1).ToString();
                        if (ctrlr.messungsart == "Pinpointing") // Hier wird geprüft ob der Play-button geladen wird, wenn der Wert 0,0 oder 0 ist wird kein
                                                                // button geladen und der db-Wert '-' angezeigt
                        {
                            if (dBAnzahl != "0,0" && dBAnzahl != "0")
                            {
                                Button button = new Button(); //Play Button für die Einzelbilder mit Sound
                                button.Background = icon;
                                button.Height = 24;
                                button.Width = 24;
                                button.Margin = new Thickness(-5, 100, 0, 0);
                                Style play_bt = this.FindResource("PlayButton") as Style;
                                button.Style = play_bt;
                                button.BorderThickness = new Thickness(0);
                                button.Name = "btn_play_" + ctrlr.messungsart + "_" + count;
                                if (marker == count)
                                {
                                    button.Click += new RoutedEventHandler(stop_Sound);
                                }
                                else
                                {
                                    button.Click += new RoutedEventHandler(play_Sound);
                                }
                                // As in the unzoomed pass, bar 10 looks for PP_Sound_10.wav.
                                String filename = pure_path + "\\PP_Sound_" + 10 + ".wav";
                                if (File.Exists(filename))
                                {
                                    gr.Children.Add(button);
                                }
                            }
                        }
                        Label references = new Label();
                        if (dBAnzahl == "0,0" || dBAnzahl == "0") // Wenn der db anzahl 0 ist wird statt der 0 ein '-' angezeigt
                        {
                            dBAnzahl = "-";
                        }
                        references.Content = dBAnzahl;
                        references.VerticalAlignment = VerticalAlignment.Top;
                        references.Foreground = System.Windows.Media.Brushes.DarkBlue;
                        references.Margin = new Thickness(0, 130, 0, 0);
                        gr.Children.Add(references);
                        e = e + 45;
                    }
                }
                // When zoomed, the same spot holds an unzoom button that restores the normal
                // scale.
                if (ctrlr.messungsart == "Pinpointing" || ctrlr.messungsart == "Pipelocating")
                {
                    // When zoomed, the same place holds the unzoom button with the full-scale
                    // magnifier icon.
                    Grid zoom_bt = new Grid();
                    zoom_bt.Height = 250;
                    zoom_bt.Width = 250;
                    zoom_bt.HorizontalAlignment = HorizontalAlignment.Left;
                    zoom_bt.VerticalAlignment = VerticalAlignment.Top;
                    zoom_bt.Margin = new Thickness(370, 0, 0, 0);
                    zoom_bt.Name = "grid_zoom";
                    content.Children.Add(zoom_bt);
                    var zoom_icon = new ImageBrush
                    {
                        ImageSource = new System.Windows.Media.Imaging.BitmapImage(
                            new Uri("pack://application:,,,/images/ScaleMagnifierFull_sw_44px.png"))
                    };
                    Button button = new Button();
                    button.Background = zoom_icon;
                    Style info_bt = this.FindResource("InformButton") as Style;
                    button.Style = info_bt;
                    button.Height = 30;
                    button.Width = 30;
                    button.Margin = new Thickness(0, 0, 0, 0);
                    button.BorderThickness = new Thickness(0);
                    // btn_unzoom calls unzoom, which redraws at the normal scale and sets
                    // zoomfaktor back to "unzoom".
                    button.Name = "btn_unzoom";
                    button.Click += new RoutedEventHandler(unzoom);
                    zoom_bt.Children.Add(button);
                }
            }
        }

        /// <summary>
        /// Passes the bar number from the button name on to the controller.
        /// </summary>
        void Highlight_Marker(String i, ModelController.Controller controller)
        {
            // An unchecked as-cast. The sound handlers pass _controller, the HL7000Controller
            // given to Initialize.
            HL7000Controller con = controller as HL7000Controller;
            // play_Sound passes the number taken from the button name, so the level button sends
            // "1".
            con.Highlight_Marker(i);
        }

        //Soundfunktionen
        void stop_Sound(object sender, RoutedEventArgs e)
        {
            // The cast assumes the sender is a Button. These handlers are attached only to buttons
            // built by the drawing methods.
            String myItemName = ((Button)sender).Name;
            // Button names encode what to play. "btn_play_1" splits into three parts, which is the
            // level button. "btn_play_Pinpointing_N" splits into four parts, where N is the bar
            // number.
            char[] splitChar = { '_' }; //Schlüssel für die Darstellung und Umwandlung des Klickvorgangs des jeweiligen Play/stopbuttons in eine Wiedergabefunktion
            string[] split = myItemName.Split(splitChar); // verschiedene Position in der Datei wieder finden
            string val = "0";
            if (split.Count() == 3)// Level
            {
                val = split[2];
            }
            else
            {
                // Any name with other than three parts is read at index 3. Names with fewer than
                // three parts throw.
                val = split[3]; // Pinpointing
            }
            String path_audio = "";
            String path_n = "";
            // The clip folder comes from _controller, while the redraw below uses
            // _controller_audio. Different code sets the two.
            path_n = _controller.SearchPath(_controller);
            // Only the literal "Pinpointing" selects PP_Sound_N.wav. Every other kind falls back
            // to LE_sound.wav.
            if (split[2] == "Pinpointing")
            {
                // btn_play_Pinpointing_4 gives <folder>\PP_Sound_4.wav. For btn_play_1, split[2]
                // is "1", so the else branch picks LE_sound.wav.
                path_audio = path_n + "\\" + "PP_Sound_" + val + ".wav";
            }
            else // split[2] == "Levelmeasurement"
            {
                path_audio = path_n + "\\" + "LE_sound.wav";
            }
            // diagrammdarstellung wird je nach messungsart neu geladen
            if (_controller_audio.messungsart == "Pinpointing")
            {
                // The redraw uses marker 0, so every button is rebuilt with the play icon and the
                // play handler.
                Load_Diagramm_PPT(zoomfaktor, _controller_audio,0);
            }
            // The level view is redrawn with marker 0 as well, which gives its button the play
            // icon and play_Sound again. Other kinds, such as Pipelocating, are not redrawn.
            if (_controller_audio.messungsart == "Levelmeasurement")
            {
                Load_Diagramm_Levelmeasurement(_controller_audio,0);
            }
            // This is a fresh SoundPlayer instance on the same path. Its Stop ends playback
            // through the same system sound channel that PlaySound uses, not a specific earlier
            // instance.
            System.Media.SoundPlayer myPlayer = new System.Media.SoundPlayer(path_audio);
            myPlayer.Stop();
        }

        private void unzoom(object sender, RoutedEventArgs e)
        {
            // The zoom state is stored after the redraw. play_Sound and stop_Sound pass zoomfaktor
            // back in, so the current zoom survives a play or stop.
            Load_Diagramm_PPT("unzoom", _controller_audio,0);
            zoomfaktor = "unzoom";
        }

        void zoom(object sender, RoutedEventArgs e)
        {
            // The redraw runs before zoomfaktor is set, so if drawing throws, the stored scale
            // keeps its old value.
            Load_Diagramm_PPT("zoom", _controller_audio,0);
            zoomfaktor = "zoom";
        }

        /// <summary>
        /// Redraws the diagram with this button marked first, so the marked button is rebuilt with
        /// the pause icon and stop_Sound. Only then does the clip start looping.
        /// </summary>
        void play_Sound(object sender, RoutedEventArgs e)
        {
            // The name decoding matches stop_Sound. Both depend on the names the drawing methods
            // give the buttons.
            String myItemName = ((Button)sender).Name;
            char[] splitChar = { '_' }; //Schlüssel für die Darstellung und Umwandlung des Klickvorgangs des jeweiligen Play/stopbuttons in eine Wiedergabefunktion
            string[] split = myItemName.Split(splitChar);
            string val = "0";
            if (split.Count() == 3)// Level
            {
                val = split[2];
            }
            else
            {
                // For btn_play_Pinpointing_6, val is "6".
                val = split[3];
            }
            String path_audio = "";
            String path_n = "";
            // The folder is resolved again on every click, so the clip comes from whatever folder
            // SearchPath returns at that moment.
            path_n = _controller.SearchPath(_controller);
            if (split[2] == "Pinpointing")
            {
                path_audio = path_n + "\\" + "PP_Sound_" + val + ".wav";
            }
            else // split[2] == "Levelmeasurement"
            {
                // Any name whose third part is not Pinpointing chooses the single level clip
                // LE_sound.wav.
                path_audio = path_n + "\\" + "LE_sound.wav";
            }
            // audio_controller --> damit wir schauen welche Art von messung welche Lautsprechersymbole verwendet werden
            // diagrammdarstellung wird je nach messungsart neu geladen
            if (_controller_audio.messungsart == "Pinpointing")
            {
                // val comes from the button name. For "btn_play_1" it is "1", so Int32.Parse
                // succeeds. A non-numeric part throws.
                Load_Diagramm_PPT(zoomfaktor, _controller_audio, Int32.Parse(val));
            }
            if (_controller_audio.messungsart == "Levelmeasurement")
            {
                // Level measurement has a single clip, so marker 1 only switches its button to
                // pause.
                Load_Diagramm_Levelmeasurement(_controller_audio, 1);
            }
            // Highlight_Marker is called after the redraw and before playback starts.
            Highlight_Marker(val, _controller);
            // The controller keeps the path of the clip currently looping.
            _controller.aktueller_soundpfad = path_audio;
            // A SoundPlayer whose path does not exist throws when PlayLooping tries to load it.
            // Bar buttons exist only when their PP_Sound file exists.
            System.Media.SoundPlayer myPlayer = new System.Media.SoundPlayer(path_audio);
            // PlayLooping repeats the clip until a Stop on the same sound channel. The player
            // instance is not kept.
            myPlayer.PlayLooping();
        }

        /// <summary>
        /// Redraws only for the five measurement model types, and only when no file with the item's
        /// name exists in the configured location. If that file exists, nothing happens.
        /// </summary>
        void ModelChangedHandler(ModelController.ModelType item, Controller ctrlr)
        {
            bool existfile = FindMeasurement(ctrlr, item);
            if (existfile)
            {

            }
            else
            {
                // The comparison is on the full type name returned by ToString. Renaming or moving
                // one of these types silently stops the redraw.
                if (item.ToString() == "HL7000.Model.Types.H2Sensor"
                    || item.ToString() == "HL7000.Model.Types.PinPointing"
                    || item.ToString() == "HL7000.Model.Types.Longtermmeasurement"
                    || item.ToString() == "HL7000.Model.Types.Levelmeasurement"
                    || item.ToString() == "HL7000.Model.Types.Pipelocating")
                {
                    // Only for these five types does the handler take over the controller for the
                    // buttons. Other items leave _controller_audio unchanged.
                    _controller_audio = ctrlr;
                    String path_audio = "";
                    String pure_path_audio = "";
                    HL7000Controller _hl7000Controller = ctrlr as HL7000Controller;
                    // The folder is resolved as in the other handlers, but the result is not
                    // stored as aktueller_path here.
                    string newpath_audio = _hl7000Controller.SearchPath(ctrlr);

                    if (newpath_audio != "")
                    {
                        pure_path_audio = newpath_audio;
                        path_audio = newpath_audio + "\\" + Properties.Settings.Default.dataFile;
                    }

                    String cut_high = "";
                    String cut_low = "";
                    String filter_type = "";
                    // If SearchPath returned an empty string, path_audio stays empty and
                    // ReadDocument receives an empty path.
                    ctrlr.ReadDocument(path_audio);

                    // The header parts start empty for each redraw, so values from the previous
                    // measurement cannot appear in the new header.
                    string baumanzeige = "";
                    string messungsdate = "";
                    string messungszeit = "";
                    // There is no folder or null-selection check here. The branch depends on
                    // messungsart alone, as loaded by the call above.
                    if (ctrlr.messungsart == "Pinpointing" || ctrlr.messungsart == "Pipelocating")
                    {
                        content.Children.Clear();// Wenn die messung gelöscht wird muss alles aus dem audiorecorder gelöscht werden
                        content2.Children.Clear();
                        // The bar view reads the document again itself.
                        Load_Diagramm_PPT("unzoom", ctrlr, 0);
                    }
                    else if (ctrlr.messungsart == "Levelmeasurement")
                    {
                        content.Children.Clear();// Wenn die messung gelöscht wird muss alles aus dem audiorecorder gelöscht werden
                        content2.Children.Clear();
                        Load_Diagramm_Levelmeasurement(ctrlr, 0);
                    }
                    else if (ctrlr.messungsart == "Longtermmeasurement")
                    {
                        content.Children.Clear();// Wenn die messung gelöscht wird muss alles aus dem audiorecorder gelöscht werden
                        content2.Children.Clear();
                        // Points for the long-term chart, keyed 1..N.
                        List<KeyValuePair<int, float>> anzeigewert = new List<KeyValuePair<int, float>>();
                        int anzahl_lzm = 0;
                        // The info header is cleared and rebuilt for every reading line, so only
                        // the state after the last line stays visible. The date, time and filter
                        // values persist across iterations, so a later line still shows values
                        // read from earlier lines.
                        foreach (String value in ctrlr.readings)
                        {
                            info.Children.Clear();
                            info.Height = 50;
                            info.HorizontalAlignment = HorizontalAlignment.Stretch; //Stretch
                            info.VerticalAlignment = VerticalAlignment.Top;
                            info.Background = Brushes.LightGray;
                            // daten.ini is reread on every iteration. The last line containing
                            // "Baumanzeige" wins.
                            if (File.Exists(pure_path_audio + "\\daten.ini"))
                            {
                                String[] content_load = File.ReadAllLines(pure_path_audio + "\\daten.ini", System.Text.Encoding.UTF8);
                                foreach (String line_daten in content_load)
                                {
                                    if (line_daten.Contains("Baumanzeige"))
                                    {
                                        char[] sprt_char = { '=' };
                                        string[] split = line_daten.Split(sprt_char);
                                        baumanzeige = split[1];
                                    }
                                }
                            }
                            if (value.Contains("Measurementdate")) //Auslesen der dokumentierten Messwerte
                            {
                                char[] splitChar = { '=' };
                                // Split on '=' keeps only the part between the first and second
                                // '='. A value that itself contains '=' is cut off, and a line
                                // without '=' throws IndexOutOfRange.
                                string[] split = value.Split(splitChar);
                                messungsdate = split[1];
                            }
                            if (value.Contains("Measurementname")) //Auslesen der dokumentierten Messwerte
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                            }
                            if (value.Contains("Measurementtime")) //Auslesen der dokumentierten Messwerte
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                messungszeit = split[1];
                            }
                            // The header is rebuilt from the date, time and baumanzeige values
                            // collected so far.
                            Label headline = new Label();
                            headline.Content = baumanzeige + ", " + messungsdate + ", " + messungszeit;
                            headline.FontSize = 18;
                            headline.Margin = new Thickness(60, 0, 0, 0);
                            info.Children.Add(headline);
                            measurementtitel = baumanzeige + ", " + messungsdate + ", " + messungszeit;
                            Image messung = new Image();
                            // For this branch the icon is Resources/Longtermmeasurement_ws.png.
                            String source = ctrlr.messungsart + "_ws.png";
                            messung.Source =
                            System.Windows.Media.Imaging.BitmapFrame.Create
                            (new Uri("pack://application:,,,/Resources/" + source));
                            messung.Height = 60;
                            messung.Width = 60;
                            messung.HorizontalAlignment = HorizontalAlignment.Left;
                            messung.VerticalAlignment = VerticalAlignment.Top;
                            messung.Margin = new Thickness(0, 0, 0, 0);
                            info.Children.Add(messung);

                            // Filter lines are parsed here the same way as in the other handlers.
                            if (value.Contains("Filter"))
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                if (split[0].Contains("Filtertype")) //Auslesen des Filtertyps
                                {
                                    filter_type = split[1];
                                }
                            }
                            if (value.Contains("Frequency")) //Auslesen des Filterbereichs
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                if (split[0].Contains("HighCutOff"))
                                {
                                    cut_high = split[1];
                                }
                                if (split[0].Contains("LowCutOff"))
                                {
                                    cut_low = split[1];
                                }
                            }
                            // A filter_type that was never read, and so stays empty, also counts
                            // as "a filter is set". Nothing is drawn until a HighCutOff line has
                            // filled cut_high.
                            if (filter_type != "NoFilter")// wenn ein Filter eingestellt wurde wird dieser in einem Grid hinzugefügt
                            {
                                if (cut_high != "") //Wenn das kein leereintrag ist wird der filter gesetzt
                                {
                                    // A new empty grid_filter is added to content on every
                                    // iteration after cut_high is known. Only the label in info is
                                    // cleared each time.
                                    Grid filter_grid = new Grid();
                                    filter_grid.Height = 50;
                                    filter_grid.Width = 250;
                                    filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                                    filter_grid.VerticalAlignment = VerticalAlignment.Top;
                                    filter_grid.Margin = new Thickness(470, 40, 0, 0);
                                    filter_grid.Name = "grid_filter";
                                    content.Children.Add(filter_grid);
                                    Label filter_label = new Label();
                                    // Uses the latest LowCutOff and HighCutOff read so far, which
                                    // later lines may still change.
                                    filter_label.Content = "Filter: " + cut_low + "-" + cut_high + " Hz";
                                    filter_label.FontSize = 12;
                                    filter_label.Margin = new Thickness(60, 25, 0, 0);
                                    info.Children.Add(filter_label);
                                    filter_einst = "Filter: " + cut_low + "-" + cut_high + " Hz";
                                }
                            }
                            else//Wenn kein filter gesetzt wurde wird dieser im Grid eingetragen
                            {
                                if (cut_high != "")
                                {
                                    Grid filter_grid = new Grid();
                                    filter_grid.Height = 50;
                                    filter_grid.Width = 250; //250
                                    filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                                    filter_grid.VerticalAlignment = VerticalAlignment.Top;
                                    filter_grid.Margin = new Thickness(470, 40, 0, 0);
                                    filter_grid.Name = "grid_filter";
                                    content.Children.Add(filter_grid);
                                    Label filter_label = new Label();
                                    // The NoFilter text comes from StringResource, the same source
                                    // as the NoDataAvailable text.
                                    filter_label.Content = StringResource.NoFilter;
                                    filter_label.FontSize = 12;
                                    filter_label.Margin = new Thickness(60, 25, 0, 0);
                                    info.Children.Add(filter_label);
                                    filter_einst = StringResource.NoFilter;
                                }
                            }
                            // Levels_Cnt must appear before Levels_Data in the readings. Otherwise
                            // anzahl_lzm is still 0 and the data line is skipped.
                            if (value.Contains("Levels_Cnt"))
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                anzahl_lzm = Int32.Parse(split[1]);
                            }
                            // Data lines are ignored until a non-zero count is known.
                            if (anzahl_lzm != 0)// ließt die dokuemntierten Werte aus
                            {
                                if (value.Contains("Levels_Data="))
                                {
                                    char[] splitChar = { '=' };
                                    string[] split = value.Split(splitChar);
                                    string done = split[1];
                                    char[] sprt_sz_char = { ';' };
                                    // If the data line holds fewer ';'-separated entries than
                                    // Levels_Cnt, split_sz[m] throws.
                                    string[] split_sz = done.Split(sprt_sz_char);
                                    // The loop runs from index count-1 down to 0 and inserts each
                                    // value at the front, so the list ends up in ascending key
                                    // order 1..count. With Levels_Cnt=3 and data "a;b;c", the
                                    // result is (1,a),(2,b),(3,c).
                                    anzahl_lzm = anzahl_lzm - 1;
                                    for (int m = anzahl_lzm; m >= 0; m--)
                                    {
                                        // Surrounding quotes are trimmed before parsing, but a
                                        // quote inside the entry stays.
                                        string quotation = split_sz[m].Trim('\"');
                                        string key = (m + 1).ToString();
                                        anzeigewert.Insert(0, new KeyValuePair<int, float>(Int32.Parse(key), StringExtensionMethods.ParseFloat(quotation)));
                                    }
                                }
                            }
                        }
                        // With no Levels_Data at all, a NoDataAvailable label takes the place of
                        // the chart.
                        if (anzeigewert.Count == 0)//Wenn keiner eingetragen wird --> Error werden NoDataAvailable
                        {
                            Label error_lbl = new Label();
                            error_lbl.Content = StringResource.NoDataAvailable;
                            error_lbl.FontSize = 20;
                            error_lbl.Margin = new Thickness(100, 100, 0, 0);
                            content.Children.Add(error_lbl);
                        }
                        else // Diagramm wird gezeichnet
                        {
                            // The chart setup is the same as in the insert handler: 400 by 200 px,
                            // 60 px down, line only and no legend.
                            Chart chart = new Chart(); //Initialisierung der Diagrammelemente
                            chart.Height = 200;
                            chart.Width = 400;
                            chart.HorizontalAlignment = HorizontalAlignment.Left;
                            chart.VerticalAlignment = VerticalAlignment.Top;
                            chart.Margin = new Thickness(0, 60, 0, 0);
                            chart.Name = "diagramm";
                            chart.Background = System.Windows.Media.Brushes.Transparent;

                            // Setting the data point template to null hides the point markers so
                            // that only the line is drawn. The zero-size legend style hides the
                            // legend.
                            Style dataPointStyle = new Style(typeof(LineDataPoint));
                            dataPointStyle.Setters.Add(new Setter(LineDataPoint.TemplateProperty, null));
                            Style legendStyle = new Style(typeof(Control));
                            legendStyle.Setters.Add(new Setter(Control.WidthProperty, 0.0));
                            legendStyle.Setters.Add(new Setter(Control.HeightProperty, 0.0));

                            LineSeries lineseries = new LineSeries();
                            lineseries.Title = "";
                            lineseries.DependentValuePath = "Value";
                            lineseries.IndependentValuePath = "Key";

                            lineseries.ItemsSource = anzeigewert;
                            lineseries.DataPointStyle = dataPointStyle;
                            chart.LegendStyle = legendStyle;
                            chart.Series.Add(lineseries);
                            // The white background replaces the transparent one set above.
                            chart.Background = System.Windows.Media.Brushes.White;
                            chart.BorderBrush = Brushes.White;
                            content.Children.Add(chart);
                        }
                    }
                    else if (ctrlr.messungsart == "H2-Sensor")
                    {
                        // The H2 branch mirrors the long-term one except for its fixed icon. Its
                        // chart goes straight into content, without the wrapping grid the insert
                        // handler uses.
                        content.Children.Clear();// Wenn die messung gelöscht wird muss alles aus dem audiorecorder gelöscht werden
                        content2.Children.Clear();
                        List<KeyValuePair<int, float>> anzeigewert = new List<KeyValuePair<int, float>>();
                        int anzahl_lzm = 0;
                        foreach (String value in ctrlr.readings)
                        {
                            info.Children.Clear();
                            info.Height = 50;
                            info.HorizontalAlignment = HorizontalAlignment.Stretch; //Stretch
                            info.VerticalAlignment = VerticalAlignment.Top;
                            info.Background = Brushes.LightGray;
                            if (File.Exists(pure_path_audio + "\\daten.ini"))
                            {
                                String[] content_load = File.ReadAllLines(pure_path_audio + "\\daten.ini", System.Text.Encoding.UTF8);
                                foreach (String line_daten in content_load)
                                {
                                    if (line_daten.Contains("Baumanzeige"))
                                    {
                                        char[] sprt_char = { '=' };
                                        string[] split = line_daten.Split(sprt_char);
                                        baumanzeige = split[1];
                                    }
                                }
                            }
                            if (value.Contains("Measurementdate")) //Auslesen der dokumentierten Messwerte
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                messungsdate = split[1];
                            }
                            if (value.Contains("Measurementname")) //Auslesen der dokumentierten Messwerte
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                            }
                            if (value.Contains("Measurementtime")) //Auslesen der dokumentierten Messwerte
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                messungszeit = split[1];
                            }
                            Label headline = new Label();
                            headline.Content = baumanzeige + ", " + messungsdate + ", " + messungszeit;
                            headline.FontSize = 18;
                            headline.Margin = new Thickness(60, 0, 0, 0);
                            info.Children.Add(headline);
                            measurementtitel = baumanzeige + ", " + messungsdate + ", " + messungszeit;
                            Image messung = new Image();
                            messung.Source =
                            System.Windows.Media.Imaging.BitmapFrame.Create
                            (new Uri("pack://application:,,,/images/h2_sensor_ws.png"));
                            messung.Height = 60;
                            messung.Width = 60;
                            messung.HorizontalAlignment = HorizontalAlignment.Left;
                            messung.VerticalAlignment = VerticalAlignment.Top;
                            messung.Margin = new Thickness(0, 0, 0, 0);
                            info.Children.Add(messung);

                            if (value.Contains("Filter"))
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                if (split[0].Contains("Filtertype")) //Auslesen des Filtertyps
                                {
                                    filter_type = split[1];
                                }
                            }
                            if (value.Contains("Frequency")) //Auslesen des Filterbereichs
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                if (split[0].Contains("HighCutOff"))
                                {
                                    cut_high = split[1];
                                }
                                if (split[0].Contains("LowCutOff"))
                                {
                                    cut_low = split[1];
                                }
                            }
                            if (filter_type != "NoFilter")// wenn ein Filter eingestellt wurde wird dieser in einem Grid hinzugefügt
                            {
                                if (cut_high != "") //Wenn das kein leereintrag ist wird der filter gesetzt
                                {
                                    Grid filter_grid = new Grid();
                                    filter_grid.Height = 50;
                                    filter_grid.Width = 250;
                                    filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                                    filter_grid.VerticalAlignment = VerticalAlignment.Top;
                                    filter_grid.Margin = new Thickness(470, 40, 0, 0);
                                    filter_grid.Name = "grid_filter";
                                    content.Children.Add(filter_grid);
                                    Label filter_label = new Label();
                                    filter_label.Content = "Filter: " + cut_low + "-" + cut_high + " Hz";
                                    filter_label.FontSize = 12;
                                    filter_label.Margin = new Thickness(60, 25, 0, 0);
                                    info.Children.Add(filter_label);
                                    filter_einst = "Filter: " + cut_low + "-" + cut_high + " Hz";
                                }
                            }
                            else//Wenn kein filter gesetzt wurde wird dieser im Grid eingetragen
                            {
                                if (cut_high != "")
                                {
                                    Grid filter_grid = new Grid();
                                    filter_grid.Height = 50;
                                    filter_grid.Width = 250; //250
                                    filter_grid.HorizontalAlignment = HorizontalAlignment.Left;
                                    filter_grid.VerticalAlignment = VerticalAlignment.Top;
                                    filter_grid.Margin = new Thickness(470, 40, 0, 0);
                                    filter_grid.Name = "grid_filter";
                                    content.Children.Add(filter_grid);
                                    Label filter_label = new Label();
                                    filter_label.Content = StringResource.NoFilter;
                                    filter_label.FontSize = 12;
                                    filter_label.Margin = new Thickness(60, 25, 0, 0);
                                    info.Children.Add(filter_label);
                                    filter_einst = StringResource.NoFilter;
                                }
                            }
                            // The count from Levels_Cnt limits how many data entries become
                            // points.
                            if (value.Contains("Levels_Cnt"))
                            {
                                char[] splitChar = { '=' };
                                string[] split = value.Split(splitChar);
                                anzahl_lzm = Int32.Parse(split[1]);
                            }
                            if (anzahl_lzm != 0)// ließt die dokuemntierten Werte aus
                            {
                                if (value.Contains("Levels_Data="))
                                {
                                    char[] splitChar = { '=' };
                                    string[] split = value.Split(splitChar);
                                    string done = split[1];
                                    char[] sprt_sz_char = { ';' };
                                    string[] split_sz = done.Split(sprt_sz_char);
                                    anzahl_lzm = anzahl_lzm - 1;
                                    for (int m = anzahl_lzm; m >= 0; m--)
                                    {
                                        string quotation = split_sz[m].Trim('\"');
                                        string key = (m + 1).ToString();
                                        anzeigewert.Insert(0, new KeyValuePair<int, float>(Int32.Parse(key), StringExtensionMethods.ParseFloat(quotation)));
                                    }
                                }
                            }
                        }
                        if (anzeigewert.Count == 0)//Wenn keiner eingetragen wird --> Error werden NoDataAvailable
                        {
                            Label error_lbl = new Label();
                            error_lbl.Content = StringResource.NoDataAvailable;
                            error_lbl.FontSize = 20;
                            error_lbl.Margin = new Thickness(100, 100, 0, 0);
                            content.Children.Add(error_lbl);
                        }
                        else // Diagramm wird gezeichnet
                        {
                            Chart chart = new Chart(); //Initialisierung der Diagrammelemente
                            chart.Height = 200;
                            chart.Width = 400;
                            chart.HorizontalAlignment = HorizontalAlignment.Left; 
                            chart.VerticalAlignment = VerticalAlignment.Top;
                            chart.Margin = new Thickness(0, 60, 0, 0);
                            chart.Name = "diagramm";
                            chart.Background = System.Windows.Media.Brushes.Transparent;

                            Style dataPointStyle = new Style(typeof(LineDataPoint));
                            dataPointStyle.Setters.Add(new Setter(LineDataPoint.TemplateProperty, null));
                            Style legendStyle = new Style(typeof(Control));
                            legendStyle.Setters.Add(new Setter(Control.WidthProperty, 0.0));
                            legendStyle.Setters.Add(new Setter(Control.HeightProperty, 0.0));

                            LineSeries lineseries = new LineSeries();
                            lineseries.Title = "";
                            lineseries.DependentValuePath = "Value";
                            lineseries.IndependentValuePath = "Key";

                            lineseries.ItemsSource = anzeigewert;
                            lineseries.DataPointStyle = dataPointStyle;
                            chart.LegendStyle = legendStyle;
                            chart.Series.Add(lineseries);
                            chart.Background = System.Windows.Media.Brushes.White;
                            chart.BorderBrush = Brushes.White;
                            content.Children.Add(chart);
                        }
                    }
                }
            }
        }

        bool FindMeasurement(ModelController.Controller ctrlr, ModelController.ModelType item)
        {
            // Only the file's presence under the configured location decides the result. The ctrlr
            // argument is not used.
            Boolean exist = false;
            // The path is the location setting, a backslash and item.Name. File.Exists returns
            // false for directories and for paths it cannot check, so those count as not found.
            if (File.Exists(Properties.Settings.Default.location + "\\" + item.Name))
            {
                exist = true;
            }
            else
            {
                exist = false;
            }
            return exist;
        }
        #region Liniendarstellung
        /// <summary>
        /// Maps val onto a two-segment colour ramp: 0 to max/2 blends colo1 into colo2, max/2 to
        /// max blends colo2 into colo3, and values at or above max are clamped to max. Values below
        /// 1 give a fixed grey instead. Colours are six hex digits in RRGGBB order, and alpha is
        /// always 250.
        /// </summary>
        public System.Windows.Media.Brush create_gradient(float val, int max, string colo1, string colo2, string colo3)
        {
            System.Windows.Media.Color colw;
            if (val < 1.0f)
            {
                colw = System.Windows.Media.Color.FromArgb(250, 170, 170, 170);
            }
            else
            {
                // This white value is replaced further down in this branch. It only gives colw a
                // value early.
                colw = System.Windows.Media.Color.FromArgb(250, 255, 255, 255);
                // add is half of max and acts as the length of each segment. With max = 1000, add
                // = 500, so val 750 lands in the second segment with val - 500 = 250 and mult =
                // 0.5.
                int add = max / 2;
                if(val >= max)
                {
                    // With max 1000, values of 1000 and 1500 give the same colour.
                    val = max;
                }
                string colo_sh1;
                string colo_sh2;
                // max / 2 is integer division, so for an odd max the split point rounds down. All
                // shown callers pass 1000, which gives a split at 500.
                if (val < (max / 2))
                {
                    // Below the midpoint, the blend runs from colo1 to colo2 as val goes from 0 to
                    // max / 2.
                    colo_sh1 = colo1;
                    colo_sh2 = colo2;
                }
                else
                {
                    colo_sh1 = colo2;
                    colo_sh2 = colo3;
                    // This rebases val to the start of the second segment, so mult again runs from
                    // 0 to 1 within that segment.
                    val = val - (max / 2);
                }
                // Each colour is read as three two-digit hex pairs in RRGGBB order. A string
                // shorter than six characters makes Substring throw, and a non-hex pair makes
                // int.Parse throw.
                int r1 = int.Parse(colo_sh1.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                int g1 = int.Parse(colo_sh1.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                int b1 = int.Parse(colo_sh1.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

                int r2 = int.Parse(colo_sh2.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                int g2 = int.Parse(colo_sh2.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                int b2 = int.Parse(colo_sh2.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

                // The differences can be negative: from 0000FF to FF0000, red rises by 255 while
                // blue falls by 255.
                int radd = r2 - r1;
                int gadd = g2 - g1;
                int badd = b2 - b1;

                // At val = max the second segment ends with mult = 1, which yields colo3 exactly.
                // With "0000FF", "FF0000", "FFFF00" and val 250 of 1000: mult 0.5 in the first
                // segment gives r = 0 + 255 * 0.5 = 127.5, which rounds to 128, and b = 255 -
                // 127.5, which rounds to 128.
                float mult = val / add;
                // For max 1000, mult stays between 0 and 1 in both segments. Each channel
                // therefore stays between its two end values, and the byte casts below keep it
                // unchanged.
                double r = r1 + radd * mult;
                double g = g1 + gadd * mult;
                double b = b1 + badd * mult;
                // Math.Round uses banker's rounding, so 127.5 rounds to 128 and 128.5 also rounds
                // to 128.
                r = Math.Round(r);
                g = Math.Round(g);
                b = Math.Round(b);
                colw = System.Windows.Media.Color.FromArgb(250, (byte)r, (byte)g, (byte)b);
            }
            // A new brush is made on each call, so every bar gets its own brush.
            System.Windows.Media.SolidColorBrush col = new System.Windows.Media.SolidColorBrush(colw);
            return col;
        }
        #endregion
    }
}
