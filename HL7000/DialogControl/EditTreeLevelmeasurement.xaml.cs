/*
 * A modal dialog for renaming a level measurement entry in the tree, handing the edited text back
 * in the public levelmeas_edit field. Its starting text comes from daten.ini in the directory that
 * the controller's SearchPath returns, read as UTF-8, not from the measurement object. Save and
 * Enter store the text and set DialogResult to true. Cancel closes with a false result and copies
 * old_folder_name, which the caller has to assign, into levelmeas_edit.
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
    /// Interaction logic for EditTreeLevelmeasurement.xaml
    /// </summary>
    public partial class EditTreeLevelmeasurement : Window
    {
        private HL7000Controller _controller;
        private Levelmeasurement _levelmeas = null;

        public string old_folder_name;
        public string levelmeas_edit;

        public EditTreeLevelmeasurement(Levelmeasurement levelmeas, Controller ctrlr)
        {
            _controller = ctrlr as HL7000Controller;
            _levelmeas = levelmeas;
            InitializeComponent();
            this.SetControls();
        }

        public void SetControls()
        {
            Edit_Meas_Level.Title = StringResource.Edit_Meas;
            lbl_Name.Content = StringResource.Name;
            btn_cancel.Content = StringResource.btn_cancel;
            btn_savefolder.Content = StringResource.btn_Save;


            string iniFilename = "";
            string FileName = _controller.SearchPath(_controller);
            // The file name is joined with a literal backslash, so daten.ini must sit directly
            // inside the returned directory.
            iniFilename = FileName + "\\daten.ini";
            string fileName = iniFilename;
            if (File.Exists(fileName) == true)
            {

                string[] lines = File.ReadAllLines(fileName, Encoding.UTF8);
                foreach (string line in lines)
                {
                    // Any line containing the key anywhere counts, and each match overwrites the
                    // text box, so the last one in the file wins.
                    if (line.Contains("Baumanzeige"))
                    {
                        // Splitting at every '=' and taking index 1 keeps only the text between
                        // the first and second '=': "Baumanzeige=X=Y" yields "X".
                        string[] parts = line.Split('=');
                        levelmeas_name.Text = parts[1];
                    }
                }

            }
            else
            {
                // When the file is missing the box starts empty, and saving unchanged hands back
                // an empty string.
                levelmeas_name.Text = "";
            }
        }


        private void btn_savefolder_Click(object sender, RoutedEventArgs e)
        {
            levelmeas_edit = levelmeas_name.Text;
            this.DialogResult = true;
            this.Close();
        }

        private void levelmeas_name_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                levelmeas_edit = levelmeas_name.Text;
                this.DialogResult = true;
                this.Close();
            }
        }

        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            levelmeas_edit = old_folder_name;
            this.Close();
        }
    }
}
