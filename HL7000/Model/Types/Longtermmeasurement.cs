/*
 * Represents a long-term measurement entry in the model tree, nested under a Folder or another
 * Longtermmeasurement whose Longtermmeas list holds its children. Update pulls the name and the
 * integer "open" attribute from the controller, and the Open setter pushes changes back. Edit runs
 * the edit dialog and, for a non-blank name that no sibling already uses, calls Rename. Rename
 * rewrites the "Baumanzeige=" line of daten.ini and then assigns Name. Create and AddLongtermmeas
 * attach entries to a parent list, and Remove deletes the entry's folder tree and detaches it.
 * GetLocalDirectory maps the entry to a folder under the configured location; unlike the other
 * measurement types, its first check looks for daten.ini.
 */
using HL7000.DialogControl;
using HL7000.Types;
using ModelController;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace HL7000.Model.Types
{
    public class Longtermmeasurement : ModelType
    {
        /// <summary>
        /// Only Edit assigns this field. Rename dereferences it, and Remove uses it in place of
        /// GetLocalDirectory whenever it is set.
        /// </summary>
        private Controllers.HL7000Controller _controllerHL;
        /// <summary>
        /// Filled by Rename with the current daten.ini lines after clearing it, so it keeps the
        /// lines of the last call.
        /// </summary>
        public List<string> comment_ini = new List<string>();
        protected int _open = 0;
        /// <summary>
        /// Child entries. Create and AddLongtermmeas append to this list, and Remove drops an entry
        /// from its parent's list.
        /// </summary>
        private List<Longtermmeasurement> _longtermmeas = new List<Longtermmeasurement>();
        #region Member

        public Longtermmeasurement(UInt32 handle)
            : base(handle)
        {
            _name = "Longtermmeasurement";
        }
        public Longtermmeasurement(UInt32 handle, UInt32 parentHandle)
            : this(handle)
        {
            _parentHandle = parentHandle;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Updates the data of the line for the model
        /// </summary>
        /// <param name="ctrlr"></param>
        public override void Update(ModelController.Controller ctrlr)
        {
            // Handle 0xffff0000 always gets the name "HL7000" and no controller lookup. Other
            // handles reload name and open, and open defaults to 0 if it does not parse.
            if (_handle != 0xffff0000)
            {
                _name = ctrlr.GetTypeAttribute(_handle, "name");
                if (!Int32.TryParse(ctrlr.GetTypeAttribute(_handle, "open"), out _open))
                    _open = 0;
            }
            else
                _name = "HL7000";
        }
        public override void Edit(ModelController.Controller ctrlr)
        {
            // Kategoriecheck
            Longtermmeasurement longtermmeas = ctrlr.GetType(ctrlr.selectedInTree.Handle) as Longtermmeasurement;
            // The check uses the tree selection, while the dialog works on this instance. A
            // selection of another type ends the method.
            if (longtermmeas == null) return;

            // Kept for Rename and Remove. A controller of another type yields null, and the dialog
            // then has no owner.
            _controllerHL = ctrlr as Controllers.HL7000Controller;

            // Editdialog aufrufen
            EditTreeLongtermmeas dlg = new EditTreeLongtermmeas(this, ctrlr);

            // Besitzer (Owner) des Editdialogs ist das Mainwindow
            if (_controllerHL != null)
                dlg.Owner = _controllerHL.MainWnd;

            // Result=True=Weiter/False=Cancel
            bool? result = dlg.ShowDialog();
            // Only an explicit true result continues. Cancel or close returns with nothing
            // changed.
            if (result == true)
            {
                // A whitespace-only entry ends the edit without a message.
                if (String.IsNullOrWhiteSpace(dlg.longtermmeas_name.Text)) return;
                // Name clashes are checked against the siblings under the parent; on a match a
                // message is shown and nothing is written.
                foreach (Longtermmeasurement longtermmeaspar in (ctrlr.GetType(_parentHandle) as Folder)?.Longtermmeas ?? (ctrlr.GetType(_parentHandle) as Longtermmeasurement).Longtermmeas)
                {
                    // Siblings are read from the Folder's Longtermmeas list when the parent is a
                    // Folder, else from the parent entry's list. Null entries are passed over, and
                    // this entry's own current name, if it is in the list, also counts as taken.
                    if (longtermmeaspar != null)
                    {
                        if (longtermmeaspar.Name == dlg.longtermmeas_name.Text)
                        {
                            MessageBox.Show(MultiLanguage.StringResource.Msg_measurementname_exists);
                            return;
                        }
                    }
                }
                // Reached only when no sibling carries exactly the new name.
                Rename(dlg.longtermmeas_name.Text);
            }

        }

        /// <summary>
        /// Needs _controllerHL from Edit. The new daten.ini keeps every line except the one
        /// starting "Baumanzeige=", which becomes "Baumanzeige=" + newName; with no file, an empty
        /// one is created.
        /// </summary>
        public void Rename(string newName)
        {
            string cPathName = _controllerHL.SearchPath(_controllerHL);

            comment_ini.Clear();
            // The file name is appended to the SearchPath result with a single backslash.
            string pathName = cPathName + "\\daten.ini";
            if (File.Exists(pathName))
            {
                // Read as UTF-8. The StreamWriter below writes UTF-8 by default, without a byte
                // order mark.
                foreach (string par in File.ReadAllLines(pathName, System.Text.Encoding.UTF8))
                {
                    comment_ini.Add(par);
                }
            }

            // Every line is in memory before this constructor truncates or creates the file.
            using (StreamWriter streamWriter = new StreamWriter(pathName))
            {
                // Abspeichern 
                foreach (string par in comment_ini)
                {
                    // All lines with the prefix are replaced, not only the first. A file without
                    // such a line is written back unchanged.
                    if (par.StartsWith("Baumanzeige="))
                    {
                        streamWriter.WriteLine("Baumanzeige=" + newName);
                    }
                    else
                    {
                        streamWriter.WriteLine(par);
                    }
                }
            }
            // OK
            Name = newName;
        }

        public override void Create(ModelController.Controller ctrlr)
        {
            base.Create(ctrlr);

            // Only a parent of the same type gets this entry in its list here. A Folder parent is
            // not touched.
            Longtermmeasurement longtermmeas = ctrlr.GetParentType(_handle) as Longtermmeasurement;
            if (longtermmeas != null)
            {
                longtermmeas.Longtermmeas.Add(this);
            }
        }
        public bool Remove(ModelController.Controller ctrl)
        {
            // The cleanup branch runs when base.Remove() returns false. Otherwise false is
            // returned and nothing is deleted.
            if (!base.Remove())
            {
                string directory = "";
                // With no controller from Edit, GetLocalDirectory is used with create left true,
                // so it may create the folder just before deleting it. An empty result switches to
                // the passed controller's SearchPath.
                if (_controllerHL != null)
                {
                    directory = _controllerHL.SearchPath(_controllerHL);
                }
                else directory = GetLocalDirectory();
                if (directory == "")
                    directory = (ctrl as Controllers.HL7000Controller).SearchPath(ctrl);
                // The recursive delete removes every file and subfolder.
                Directory.Delete(directory, true);

                //delete the relationships
                Longtermmeasurement longtermmeasGruppe = base.Controller.GetType(_parentHandle) as Longtermmeasurement;
                if (longtermmeasGruppe != null)
                {
                    longtermmeasGruppe.Longtermmeas.Remove(this);
                    return true;
                }
                // A parent that is neither Longtermmeasurement nor Folder leads to false, even
                // though the folder was deleted.
                Folder h = (base.Controller.GetType(_parentHandle) as Folder);
                if (h != null)
                {
                    h.RemoveLongtermmeas(this);
                    return true;
                }

            }
            return false;
        }

        public bool AddLongtermmeas(Longtermmeasurement longtermmeas)
        {
            if (longtermmeas == null)
                return false;
            if (Controller == null)
                return false;
            // The entry must go into the controller tree before the local list is changed. A
            // failed insert returns false and leaves Longtermmeas as it was.
            if (!Controller.InsertChild(longtermmeas, _handle))
                return false;
            Longtermmeas.Add(longtermmeas);
            return true;
        }

        public string GetLocalDirectory(bool create = true)
        {

            // highest directory
            string targetFolder = Properties.Settings.Default.location;
            Controllers.HL7000Controller controller = Controller as Controllers.HL7000Controller;
            // own directory
            string path = Name;

            // get the combined path
            Longtermmeasurement longtermmeasGruppe = Controller.GetType(_parentHandle) as Longtermmeasurement;
            // Collects same-type ancestor names in front of this Name until an ancestor is of
            // another type, has a null name or is called "HL7000". Example: "M2" under "Plant"
            // under "HL7000" gives "Plant\M2".
            while (longtermmeasGruppe != null && longtermmeasGruppe.Name != null && longtermmeasGruppe.Name != "HL7000") //HL7000 is root
            {
                // add to relative path
                path = System.IO.Path.Combine(longtermmeasGruppe.Name, path);

                // next parent
                longtermmeasGruppe = Controller.GetParentType(longtermmeasGruppe.Handle) as Longtermmeasurement;
            }

            // solution 1 for unimportant savepath
            string savePath = "";
            // Here the test is for daten.ini in location\Plant\M2, and a match is returned without
            // a trailing separator.
            if (File.Exists(targetFolder + "\\" + path + "\\daten.ini"))
            {
                savePath = targetFolder + "\\" + path;               
            }

            // solution 2 for wrong contract by opening data via button.: Testfolder\test611 doesnt work when other folder opened
            else
            {
                foreach (string subdir in Directory.GetFiles(targetFolder, "*daten.ini*", SearchOption.AllDirectories))
                {
                    string currendir = subdir.Replace("\\daten.ini", "");
                    // Only daten.ini files whose full path contains aktueller_path are considered.
                    // Of those, the last whose folder name equals "M2" is kept.
                    if (subdir.Contains(controller.aktueller_path))
                    {
                        string[] pfad_kurz = currendir.Split('\\');
                        int z = 0;
                        // The count ends at pfad_kurz.Length, so pfad_kurz[z - 1] is the final
                        // folder segment.
                        foreach (string letztertstring in pfad_kurz) { z++; };

                        if (pfad_kurz[z - 1] == System.IO.Path.GetFileName(path))
                        {
                            // This result keeps its trailing backslash, e.g. "D:\loc\X\M2\".
                            savePath = subdir.Replace("daten.ini", "");
                        }
                    }
                }
            }
            targetFolder = savePath;
            // "" means nothing matched. Then no folder is created, and the empty string is
            // returned.
            if (create && targetFolder != "")
            {
                // Unterverzeichnis erstellen                                 
                if (!Directory.Exists(targetFolder))
                    Directory.CreateDirectory(targetFolder);
            }

            return targetFolder;

        }

        #endregion

        #region Properties
        public int Open
        {
            get { return _open; }
            set
            {
                _open = value;
                // Stored as a decimal string under "open", which Update parses back. Without a
                // controller only the field is updated.
                if (Controller != null)
                    Controller.SetTypeAttribute(this, "open", _open.ToString());
            }
        }
        public List<Longtermmeasurement> Longtermmeas
        {
            get { return _longtermmeas; }
            // Assigning a new list replaces the one that Create, AddLongtermmeas and Remove work
            // on.
            set { _longtermmeas = value; }
        }
        #endregion

    }
}
