/*
 * Represents an H2 sensor entry in the model tree; it can sit under a Folder or under another
 * H2Sensor, which keeps its child nodes in its H2 list. Update loads the name and the integer
 * "open" attribute from the controller, and the Open setter writes that attribute back. Edit shows
 * the edit dialog and, for a non-blank name not used by a sibling, calls Rename. Rename rewrites
 * the "Baumanzeige=" line of daten.ini in the SearchPath folder and then sets Name. Create and
 * AddH2 link nodes into a parent list, while Remove deletes the node's folder on disk and unlinks
 * it.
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
    public class H2Sensor : ModelType
    {
        /// <summary>
        /// Set only by Edit. Rename dereferences it, so Rename works only after Edit has run, and
        /// Remove picks its folder lookup by whether this field is still null.
        /// </summary>
        private Controllers.HL7000Controller _controllerHL;
        /// <summary>
        /// Holds the daten.ini lines read by the last Rename call and is cleared at the start of
        /// each call.
        /// </summary>
        public List<string> comment_ini = new List<string>();
        protected int _open = 0;
        private List<H2Sensor> _h2 = new List<H2Sensor>();
        #region Member

        public H2Sensor(UInt32 handle)
            : base(handle)
        {
            _name = "H2Sensor";
        }
        public H2Sensor(UInt32 handle, UInt32 parentHandle)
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
            // Only the handle 0xffff0000 gets the fixed name "HL7000" without a controller query.
            // Any other handle reloads name and open, and a missing or non-numeric open value
            // becomes 0.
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
            H2Sensor H2Sensor = ctrlr.GetType(ctrlr.selectedInTree.Handle) as H2Sensor;
            // The type check looks at the tree selection, but the dialog below edits this
            // instance. A selection of any other type shows nothing.
            if (H2Sensor == null) return;

            _controllerHL = ctrlr as Controllers.HL7000Controller;

            // Editdialog aufrufen
            EditTreeH2Sensor dlg = new EditTreeH2Sensor(this, ctrlr);

            // Besitzer (Owner) des Editdialogs ist das Mainwindow
            if (_controllerHL != null)
                dlg.Owner = _controllerHL.MainWnd;

            // Result=True=Weiter/False=Cancel
            bool? result = dlg.ShowDialog();
            // A null or false result, as from closing or cancelling the dialog, leaves the name
            // and the file untouched.
            if (result == true)
            {
                if (String.IsNullOrWhiteSpace(dlg.h2_name.Text)) return;
                // A duplicate is a case-sensitive match among the siblings under the parent; it
                // cancels the rename.
                foreach (H2Sensor h2 in (ctrlr.GetType(_parentHandle) as Folder)?.H2Sensor ?? (ctrlr.GetType(_parentHandle) as H2Sensor).H2)
                {
                    // The siblings come from the Folder's H2Sensor list when the parent is a
                    // Folder, otherwise from the parent sensor's H2 list. If this node is in that
                    // list, keeping its current name also triggers the message below.
                    if (h2 != null)
                    {
                        if (h2.Name == dlg.h2_name.Text)
                        {
                            MessageBox.Show(MultiLanguage.StringResource.Msg_measurementname_exists);
                            return;
                        }
                    }
                }
                Rename(dlg.h2_name.Text);
            }

        }
        /// <summary>
        /// Rewrites daten.ini in the SearchPath folder. The line starting "Baumanzeige=" becomes
        /// "Baumanzeige=&lt;newName&gt;", e.g. "Baumanzeige=Alt" turns into "Baumanzeige=Neu";
        /// other lines stay. A missing file is created empty. Name changes only after the write, so
        /// a failed write keeps the old name.
        /// </summary>
        public void Rename(string newName)
        {
            // The controller passes itself to SearchPath, and "\daten.ini" is appended to the
            // returned folder.
            string cPathName = _controllerHL.SearchPath(_controllerHL);

            comment_ini.Clear();
            string pathName = cPathName + "\\daten.ini";
            if (File.Exists(pathName))
            {
                foreach (string par in File.ReadAllLines(pathName, System.Text.Encoding.UTF8))
                {
                    comment_ini.Add(par);
                }
            }

            // The file is opened only after all its lines are in memory, because this StreamWriter
            // constructor truncates an existing file.
            using (StreamWriter streamWriter = new StreamWriter(pathName))
            {
                // Abspeichern 
                foreach (string par in comment_ini)
                {
                    // Every line with this prefix is replaced. If the file has no such line, it is
                    // written back unchanged and the new name is not stored in it.
                    if (par.StartsWith("Baumanzeige="))
                    {
                        streamWriter.WriteLine("Baumanzeige=" + newName);
                    }
                    else
                    {
                        streamWriter.WriteLine(par);
                    }
                }/* Ende foreach*/
                streamWriter.Close();
            } /*Ende using*/ 
              // OK
            Name = newName;

        }
        public override void Create(ModelController.Controller ctrlr)
        {
            base.Create(ctrlr);

            // Only a parent of type H2Sensor gets this node added to its list here. A Folder
            // parent is not updated by this method.
            H2Sensor h2 = ctrlr.GetParentType(_handle) as H2Sensor;
            if (h2 != null)
            {
                h2.H2.Add(this);
            }
        }
        public bool Remove(ModelController.Controller ctrl)
        {
            // The cleanup runs when base.Remove() returns false. When base.Remove() returns true,
            // this method returns false without touching the disk or the parent lists.
            if (!base.Remove())
            {
                string directory = "";
                // A controller kept from Edit supplies the folder through SearchPath. Otherwise
                // GetLocalDirectory resolves it, creating it if needed, and an empty result falls
                // back to the passed controller's SearchPath.
                if (_controllerHL != null)
                {
                    directory = _controllerHL.SearchPath(_controllerHL);
                }
                else directory = GetLocalDirectory();
                if (directory == "")
                    directory = (ctrl as Controllers.HL7000Controller).SearchPath(ctrl);
                // The recursive delete removes the folder and all of its contents before the tree
                // links are changed.
                Directory.Delete(directory, true);

                //delete the relationships
                H2Sensor H2Sensor = base.Controller.GetType(_parentHandle) as H2Sensor;
                if (H2Sensor != null)
                {
                    H2Sensor.H2.Remove(this);
                    return true;
                }
                // With a parent that is neither an H2Sensor nor a Folder, the folder is already
                // deleted but the method returns false.
                Folder h = (base.Controller.GetType(_parentHandle) as Folder);
                if (h!= null)
                {
                    h.RemoveH2(this);
                    return true;
                }

            }
            return false;
        }

        public bool AddH2(H2Sensor h2)
        {
            if (h2 == null)
                return false;
            if (Controller == null)
                return false;
            // The child goes into the controller tree first, so H2 grows only when InsertChild
            // succeeds.
            if (!Controller.InsertChild(h2, _handle))
                return false;
            H2.Add(h2);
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
            H2Sensor H2Sensor = Controller.GetType(_parentHandle) as H2Sensor;
            // Walks up through parents of the same type and prefixes each name. The walk stops at
            // a parent of another type, a null name or the name "HL7000". Example: Name "B",
            // parent "A" and grandparent "HL7000" give "A\B".
            while (H2Sensor != null && H2Sensor.Name != null && H2Sensor.Name != "HL7000") //HL7000 is root
            {
                // add to relative path
                path = System.IO.Path.Combine(H2Sensor.Name, path);

                // next parent
                H2Sensor = Controller.GetParentType(H2Sensor.Handle) as H2Sensor;
            }

            // solution 1 for unimportant savepath
            string savePath = "";

            // If location\A\B holds info.ini, that folder is used, without a trailing separator.
            if (File.Exists(targetFolder + "\\" + path+"\\info.ini"))
            {
                savePath = targetFolder + "\\" + path;              
            }

            // solution 2 for wrong contract by opening data via button.: Testfolder\test611 doesnt work when other folder opened
            else
            {
                // Fallback scan: among daten.ini files whose path contains aktueller_path and
                // whose folder name equals the last part of path, the last one found wins.
                foreach (string subdir in Directory.GetFiles(targetFolder, "*daten.ini*", SearchOption.AllDirectories))
                {
                    string currendir = subdir.Replace("\\daten.ini", "");
                    if (subdir.Contains(controller.aktueller_path))
                    {
                        string[] pfad_kurz = currendir.Split('\\');
                        int z = 0;
                        // z ends equal to pfad_kurz.Length, so pfad_kurz[z - 1] is the last folder
                        // name. For "D:\loc\X\B\daten.ini" that name is "B", and it is compared
                        // with the last part of path.
                        foreach (string letztertstring in pfad_kurz) { z++; };

                        if (pfad_kurz[z - 1] == System.IO.Path.GetFileName(path))
                        {
                            // The kept path ends with a backslash, e.g. "D:\loc\X\B\".
                            savePath = subdir.Replace("daten.ini", "");
                        }
                    }
                }
            }

            targetFolder = savePath;
            // An empty savePath means neither lookup matched. In that case nothing is created and
            // "" is returned.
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
            // The value is written to the controller as a decimal string, the same attribute that
            // Update parses. Without a controller only the field changes.
            set
            {
                _open = value;
                if (Controller != null)
                    Controller.SetTypeAttribute(this, "open", _open.ToString());
            }
        }
        public List<H2Sensor> H2 { get { return _h2; }
            // Replacing the list object redirects later Create, AddH2 and Remove calls to the new
            // list.
            set { _h2 = value; }
        }
        #endregion

    }
}
