using HL7000.Controllers;
using HL7000.DialogControl;
using HL7000.Model.Types;
using HL7000.MultiLanguage;
using HL7000.Properties;
using HL7000.Types;
using ModelController;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace HL7000
{
    /// <summary>
    /// Main window: the measurement tree, the audio view of the selected measurement and its map,
    /// all driven by one HL7000Controller.
    /// </summary>
    public partial class MainWindow : Window
    {
        private HL7000Controller _controller = new HL7000Controller();

        public MainWindow()
        {
            InitializeComponent();
            btn_newFolder.Content = StringResource.NewFolder;
            btn_rename.Content = StringResource.Rename;
            btn_delete.Content = StringResource.Delete;
            btn_import.Content = StringResource.Import;
            btn_map.Content = StringResource.Map;

            _controller.MainWnd = this;
            _controller.NewDocument("DranoniaNetwork");
            treeView.Initialize(_controller);

            // LoadFromDirectroy scans the folder that holds the given path, so Messungen becomes
            // the first node (handle 0xFFFF0001).
            string location = Settings.Default.location;
            Directory.CreateDirectory(location + "\\Messungen");
            _controller.LoadFromDirectroy(location + "\\Messungen", _controller);
            _controller.CheckNew();

            // The views reread the controller's readings on every insert and change, which the
            // loading walks while it inserts, so they start once the tree is loaded.
            audioView.Initialize(_controller);
            mapView.Initialize(_controller);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The welcome window is only hidden.
            Application.Current.Shutdown();
        }

        private void NewFolder_Click(object sender, RoutedEventArgs e)
        {
            _controller.Root.New(_controller);
        }

        private void Rename_Click(object sender, RoutedEventArgs e)
        {
            if (_controller.SelectedType != null)
                _controller.SelectedType.Edit(_controller);
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            switch (_controller.SelectedType)
            {
                case Folder folder:
                    folder.Remove(_controller);
                    break;
                case PinPointing ppt:
                    ppt.Remove(_controller);
                    break;
                case H2Sensor h2:
                    h2.Remove(_controller);
                    break;
                case Levelmeasurement levelmeas:
                    levelmeas.Remove(_controller);
                    break;
                case Pipelocating pipeloc:
                    pipeloc.Remove(_controller);
                    break;
                case Longtermmeasurement longtermmeas:
                    longtermmeas.Remove(_controller);
                    break;
            }
        }

        private void Import_Click(object sender, RoutedEventArgs e)
        {
            // Without a selection the measurement goes under Messungen, as a new folder does.
            ModelType selected = _controller.SelectedType;
            uint handle = selected != null ? selected.Handle : _controller.Root.Handle + 1;

            using (System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog())
            {
                dlg.SelectedPath = Settings.Default.location + "\\Messungen";
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    _controller.LoadImportDirectory(dlg.SelectedPath, handle);
            }
        }

        private void Map_Click(object sender, RoutedEventArgs e)
        {
            BigMap map = new BigMap(_controller);
            map.Owner = this;
            map.Show();
            // The big map draws on the next selection change, so the current selection is handed
            // on again.
            if (_controller.SelectedType != null)
                _controller.SelectType(new List<ModelType> { _controller.SelectedType });
        }
    }
}
