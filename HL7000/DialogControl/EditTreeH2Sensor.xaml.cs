/*
 * A modal dialog for renaming an H2 sensor entry in the tree; the edited text goes back through
 * the public h2_edit field. The text box is not filled from the sensor object but from daten.ini
 * in the directory returned by the controller's SearchPath, read as UTF-8. Save and Enter store
 * the text and set DialogResult to true. Cancel closes with a false result and copies
 * old_folder_name, which the caller has to set, into h2_edit.
 */
using HL7000.Controllers;
using HL7000.Model.Types;
using ModelController;
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using StringResource = HL7000.MultiLanguage.StringResource;

namespace HL7000.DialogControl
{
    /// <summary>
    /// Interaction logic for EditTreeH2Sensor.xaml
    /// </summary>
    public partial class EditTreeH2Sensor : Window
    {
        private HL7000Controller _controller;
        private H2Sensor _h2 = null;

        public string old_folder_name;
        public string h2_edit;
        public System.Collections.Generic.List<String> comment_ini = new System.Collections.Generic.List<String>();
        public EditTreeH2Sensor(H2Sensor h2, Controller ctrlr)
        {
            _controller = ctrlr as HL7000Controller;
            _h2 = h2;
            InitializeComponent();
            this.SetControls();
        }

        public void SetControls()
        {
            Edit_Measurement.Title = StringResource.Edit_Meas;
            lbl_name.Content = StringResource.Name;
            btn_cancel.Content = StringResource.btn_cancel;
            btn_savefolder.Content = StringResource.btn_Save;
            

            string iniFilename = "";
            string FileName = _controller.SearchPath(_controller);
            // A backslash is added by hand, so the file is expected directly inside the returned
            // directory.
            iniFilename = FileName + "\\daten.ini";
            string fileName = iniFilename;
            if (File.Exists(fileName) == true)
            {
                
                string[] lines = File.ReadAllLines(fileName, Encoding.UTF8);
                foreach (string line in lines)
                {
                    // This is a substring test anywhere in the line, and every match overwrites
                    // the text box, so the last matching line wins.
                    if (line.Contains("Baumanzeige"))
                    {
                        // Split cuts at every '=' and only the piece after the first one is used:
                        // the line "Baumanzeige=A=B" gives "A".
                        string[] parts = line.Split('=');
                        h2_name.Text = parts[1];
                    }
                }
              
            }
            else
            {
                // With no file the name starts empty, so saving without typing returns an empty
                // string.
                h2_name.Text = "";
            }
        }

        private void btn_savefolder_Click(object sender, RoutedEventArgs e)
        {
            h2_edit = h2_name.Text;
            this.DialogResult = true;
            this.Close();
        }

        private void h2_name_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                h2_edit = h2_name.Text;
                this.DialogResult = true;
                this.Close();
            }
        }

        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            h2_edit = old_folder_name;
            this.Close();
        }
    }
}
