/*
 * Represents a pipe-locating entry in the model tree; it can lie under a Folder or under another
 * Pipelocating, whose Pipeloc list holds its children. Update reads the name and the integer
 * "open" attribute, and the Open setter writes it back to the controller. Edit opens the edit
 * dialog, refuses blank names and names already held by a sibling, and then calls Rename. Rename
 * depends on the controller that Edit stores and replaces the "Baumanzeige=" line of daten.ini
 * before setting Name. Remove deletes the entry's folder recursively and unlinks the entry, and
 * GetLocalDirectory finds that folder below the configured location.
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
    public class Pipelocating : ModelType
    {
        /// <summary>
        /// Written only in Edit. Rename uses it unchecked, and Remove uses SearchPath through it
        /// when it is set.
        /// </summary>
        private Controllers.HL7000Controller _controllerHL;
        /// <summary>
        /// Holds the daten.ini lines of the most recent Rename and is cleared at the start of each
        /// call.
        /// </summary>
        public List<string> comment_ini = new List<string>();
        protected int _open = 0;
        private List<Pipelocating> _pipeloc = new List<Pipelocating>();
        #region Member

        public Pipelocating(UInt32 handle)
            : base(handle)
        {
            _name = "Pipelocating";
        }
        public Pipelocating(UInt32 handle, UInt32 parentHandle)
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
            // For handle 0xffff0000 the name becomes "HL7000" and open is not read. Other handles
            // take both attributes from the controller, and open becomes 0 when it does not parse.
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
            Pipelocating pipeloc = ctrlr.GetType(ctrlr.selectedInTree.Handle) as Pipelocating;
            // Exits when the tree selection is not a Pipelocating. The dialog itself is built for
            // this instance.
            if (pipeloc == null) return;

            _controllerHL = ctrlr as Controllers.HL7000Controller;

            // Editdialog aufrufen
            EditTreePipelocating dlg = new EditTreePipelocating(this, ctrlr);

            // Besitzer (Owner) des Editdialogs ist das Mainwindow
            if (_controllerHL != null)
                dlg.Owner = _controllerHL.MainWnd;

            // Result=True=Weiter/False=Cancel
            bool? result = dlg.ShowDialog();
            // Anything but a true result, such as Cancel, keeps the current name.
            if (result == true)
            {
                if (String.IsNullOrWhiteSpace(dlg.pipeloc_name.Text)) return;
                foreach (Pipelocating pipelocpar in (ctrlr.GetType(_parentHandle) as Folder)?.Pipeloc ?? (ctrlr.GetType(_parentHandle) as Pipelocating).Pipeloc)
                {
                    // The sibling list is the Folder's Pipeloc list for a Folder parent, otherwise
                    // the parent entry's Pipeloc list. A name equal by exact comparison shows the
                    // message and stops. This entry's own name counts too if it is in the list.
                    if (pipelocpar != null)
                    {
                        if (pipelocpar.Name == dlg.pipeloc_name.Text)
                        {
                            MessageBox.Show(MultiLanguage.StringResource.Msg_measurementname_exists);
                            return;
                        }
                    }
                }
                // Reached only when the name is non-blank and unused among siblings.
                Rename(dlg.pipeloc_name.Text);
            }

        }

        /// <summary>
        /// Rewrites daten.ini found via SearchPath: the line starting "Baumanzeige=" is replaced by
        /// "Baumanzeige=" + newName, and the rest are copied unchanged.
        /// </summary>
        public void Rename(string newName)
        {
            string cPathName = _controllerHL.SearchPath(_controllerHL);

            comment_ini.Clear();
            string pathName = cPathName + "\\daten.ini";
            // A missing file leaves comment_ini empty, so the writer below creates an empty
            // daten.ini.
            if (File.Exists(pathName))
            {
                foreach (string par in File.ReadAllLines(pathName, System.Text.Encoding.UTF8))
                {
                    comment_ini.Add(par);
                }
            }

            // Opening the writer truncates the file, which is why every line is read first.
            using (StreamWriter streamWriter = new StreamWriter(pathName))
            {
                // Abspeichern 
                foreach (string par in comment_ini)
                {
                    // An unmatched file is written back unchanged, without a new "Baumanzeige="
                    // line.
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

            // A Pipelocating parent gets this entry in its list. Other parent types are not
            // updated here.
            Pipelocating pipeloc = ctrlr.GetParentType(_handle) as Pipelocating;
            if (pipeloc != null)
            {
                pipeloc.Pipeloc.Add(this);
            }
        }
        public bool Remove(ModelController.Controller ctrl)
        {
            // The cleanup runs when base.Remove() returns false. If base.Remove() returns true,
            // the method returns false with nothing deleted.
            if (!base.Remove())
            {
                string directory = "";
                if (_controllerHL != null)
                {
                    // Set only if Edit ran earlier. Otherwise GetLocalDirectory resolves the
                    // folder and may create it first.
                    directory = _controllerHL.SearchPath(_controllerHL);
                }
                else directory = GetLocalDirectory();
                // An empty path would make Directory.Delete throw, hence the SearchPath fallback.
                if (directory == "")
                    directory = (ctrl as Controllers.HL7000Controller).SearchPath(ctrl);
                // The recursive delete runs before the parent links are removed.
                Directory.Delete(directory, true);

                //delete the relationships
                Pipelocating pipelocGruppe = base.Controller.GetType(_parentHandle) as Pipelocating;
                if (pipelocGruppe != null)
                {
                    pipelocGruppe.Pipeloc.Remove(this);
                    return true;
                }
                // Returns true after unlinking from a Pipelocating or Folder parent. Any other
                // parent yields false with the folder already deleted.
                Folder h = (base.Controller.GetType(_parentHandle) as Folder);
                if (h != null)
                {
                    h.RemovePipeloc(this);
                    return true;
                }

            }
            return false;
        }

        public bool AddPipeloc(Pipelocating pipeloc)
        {
            if (pipeloc == null)
                return false;
            if (Controller == null)
                return false;
            // The controller tree is updated first, and the list only after a successful
            // InsertChild. A null entry or a missing controller returns false.
            if (!Controller.InsertChild(pipeloc, _handle))
                return false;
            Pipeloc.Add(pipeloc);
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
            Pipelocating pipelocGruppe = Controller.GetType(_parentHandle) as Pipelocating;
            // Prefixes the names of same-type ancestors until one is of another type, unnamed or
            // named "HL7000". Example: "P7" under "Net" under "HL7000" gives "Net\P7".
            while (pipelocGruppe != null && pipelocGruppe.Name != null && pipelocGruppe.Name != "HL7000") //HL7000 is root
            {
                // add to relative path
                path = System.IO.Path.Combine(pipelocGruppe.Name, path);

                // next parent
                pipelocGruppe = Controller.GetParentType(pipelocGruppe.Handle) as Pipelocating;
            }

            // solution 1 for unimportant savepath
            string savePath = "";
            // A folder that holds info.ini is taken directly, without a trailing separator.
            if (File.Exists(targetFolder + "\\" + path + "\\info.ini"))
            {
                savePath = targetFolder + "\\" + path;                
            }

            // solution 2 for wrong contract by opening data via button.: Testfolder\test611 doesnt work when other folder opened
            else
            {
                // Fallback: among daten.ini files below location whose path contains
                // aktueller_path, the last one whose folder name equals "P7" wins.
                foreach (string subdir in Directory.GetFiles(targetFolder, "*daten.ini*", SearchOption.AllDirectories))
                {
                    string currendir = subdir.Replace("\\daten.ini", "");
                    if (subdir.Contains(controller.aktueller_path))
                    {
                        string[] pfad_kurz = currendir.Split('\\');
                        int z = 0;
                        // z finishes at pfad_kurz.Length, so z - 1 points to the last folder name.
                        foreach (string letztertstring in pfad_kurz) { z++; };

                        if (pfad_kurz[z - 1] == System.IO.Path.GetFileName(path))
                        {
                            // The result ends in a backslash, e.g. "D:\loc\Y\P7\".
                            savePath = subdir.Replace("daten.ini", "");
                        }
                    }
                }
            }
            targetFolder = savePath;
            // An empty result means no match. Then no directory is created, and Remove falls back
            // to SearchPath.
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
                // Saved as a decimal string under "open", which Update parses back. Without a
                // controller only the field is set.
                if (Controller != null)
                    Controller.SetTypeAttribute(this, "open", _open.ToString());
            }
        }
        public List<Pipelocating> Pipeloc { get { return _pipeloc; }
            // The setter swaps the list object, so later additions and removals act on the new
            // list.
            set { _pipeloc = value; }
        }
        #endregion

    }
}
