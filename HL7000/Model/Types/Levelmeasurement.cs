/*
 * Represents a level measurement entry in the model tree; it can hang under a Folder or another
 * Levelmeasurement, whose Levelmeas list holds its children. Update reads the name and the integer
 * "open" attribute, and the Open setter stores that attribute back through the controller. Edit
 * opens the edit dialog, rejects blank names and names already used by a sibling, and then calls
 * Rename, which needs the controller that Edit saved. Rename replaces the "Baumanzeige=" line in
 * the SearchPath folder's daten.ini before setting Name. Remove deletes the entry's folder
 * recursively and detaches the entry from its parent, while GetLocalDirectory maps the entry to a
 * folder below the configured location.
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
    public class Levelmeasurement : ModelType
    {
        /// <summary>
        /// Assigned in Edit only. Rename uses it without a null check, and Remove uses SearchPath
        /// when it is set.
        /// </summary>
        private Controllers.HL7000Controller _controllerHL;
        /// <summary>
        /// Receives the daten.ini lines read during Rename and is emptied at the start of each
        /// call.
        /// </summary>
        public List<string> comment_ini = new List<string>();
        protected int _open = 0;
        private List<Levelmeasurement> _levelmeas = new List<Levelmeasurement>();
        #region Member

        public Levelmeasurement(UInt32 handle)
            : base(handle)
        {
            _name = "Levelmeasurement";
        }
        public Levelmeasurement(UInt32 handle, UInt32 parentHandle)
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
            // For handle 0xffff0000 the name is set to "HL7000" and open keeps its current value.
            // Any other handle reads both attributes, and an unparsable open value falls back to
            // 0.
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
            Levelmeasurement levelmeas = ctrlr.GetType(ctrlr.selectedInTree.Handle) as Levelmeasurement;
            // Returns silently when the tree selection is not a Levelmeasurement. Otherwise the
            // dialog edits this object, not the selection.
            if (levelmeas == null) return;

            // The cast gives null for another controller type, and the dialog then opens without
            // an owner.
            _controllerHL = ctrlr as Controllers.HL7000Controller;

            // Editdialog aufrufen
            EditTreeLevelmeasurement dlg = new EditTreeLevelmeasurement(this, ctrlr);

            // Besitzer (Owner) des Editdialogs ist das Mainwindow
            if (_controllerHL != null)
                dlg.Owner = _controllerHL.MainWnd;

            // Result=True=Weiter/False=Cancel
            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                // A null or false dialog result and a whitespace-only name both end the edit
                // without a change.
                if (String.IsNullOrWhiteSpace(dlg.levelmeas_name.Text)) return;
                // The siblings under the parent are compared, with exact string equality; null
                // entries are skipped.
                foreach(Levelmeasurement levmeas in (ctrlr.GetType(_parentHandle) as Folder)?.Levelmeas ?? (ctrlr.GetType(_parentHandle) as Levelmeasurement).Levelmeas)
                {
                    // The list is the Folder's Levelmeas list when the parent is a Folder,
                    // otherwise the parent measurement's own list. If this entry is in that list,
                    // re-entering its current name counts as a clash.
                    if(levmeas != null)
                    {
                        if(levmeas.Name == dlg.levelmeas_name.Text)
                        {
                            MessageBox.Show(MultiLanguage.StringResource.Msg_measurementname_exists);
                            return;
                        }
                    }
                }
                Rename(dlg.levelmeas_name.Text);
            }

        }

        /// <summary>
        /// Reads daten.ini from the SearchPath folder as UTF-8 and writes every line back, turning
        /// each line that starts with "Baumanzeige=" into "Baumanzeige=" + newName. A missing file
        /// becomes an empty file, and Name is assigned only after the writer is disposed.
        /// </summary>
        public void Rename(string newName)
        {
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

            // All lines are read before this constructor truncates the file, so the original
            // content survives in comment_ini.
            using (StreamWriter streamWriter = new StreamWriter(pathName))
            {
                // Abspeichern 
                foreach (string par in comment_ini)
                {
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

            // Only a Levelmeasurement parent has this entry appended here. A Folder parent is left
            // to other code.
            Levelmeasurement levelmeas = ctrlr.GetParentType(_handle) as Levelmeasurement;
            if (levelmeas != null)
            {
                levelmeas.Levelmeas.Add(this);
            }
        }
        public bool Remove(ModelController.Controller ctrl)
        {
            // The cleanup branch runs when base.Remove() returns false. If base.Remove() returns
            // true, the method returns false without deleting anything.
            if (!base.Remove())
            {
                string directory = "";
                // Without a prior Edit, GetLocalDirectory resolves the folder and may create it
                // first; an empty result falls back to the selected record's folder (SearchPath).
                if (_controllerHL != null)
                {
                    directory = _controllerHL.SearchPath(_controllerHL);
                }
                else directory = GetLocalDirectory();
                if (directory == "")
                    directory = (ctrl as Controllers.HL7000Controller).SearchPath(ctrl);
                // The delete is recursive and happens before the entry is taken out of its
                // parent's list.
                Directory.Delete(directory, true);

                //delete the relationships
                Levelmeasurement levelmeasGruppe = base.Controller.GetType(_parentHandle) as Levelmeasurement;
                if (levelmeasGruppe != null)
                {
                    levelmeasGruppe.Levelmeas.Remove(this);
                    return true;
                }
                // Returns true after unlinking from a Levelmeasurement or a Folder parent. Any
                // other parent gives false even though the folder is gone.
                Folder h = (base.Controller.GetType(_parentHandle) as Folder);
                if (h != null)
                {
                    h.RemoveLevelmeas(this);
                    return true;
                }

            }
            return false;
        }

        public bool AddLevelmeas(Levelmeasurement levelmeas)
        {
            if (levelmeas == null)
                return false;
            if (Controller == null)
                return false;
            // The controller insert comes first, so the local list changes only when InsertChild
            // succeeds. A null child or a missing controller returns false at once.
            if (!Controller.InsertChild(levelmeas, _handle))
                return false;
            Levelmeas.Add(levelmeas);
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
            Levelmeasurement levelmeasGruppe  = Controller.GetType(_parentHandle) as Levelmeasurement;
            // Builds the relative path by prefixing the names of same-type ancestors, up to one
            // named "HL7000". Example: "Run1" under "Site" under "HL7000" becomes "Site\Run1".
            while (levelmeasGruppe != null && levelmeasGruppe.Name != null && levelmeasGruppe.Name != "HL7000") //HL7000 is root
            {
                // add to relative path
                path = System.IO.Path.Combine(levelmeasGruppe.Name, path);

                // next parent
                levelmeasGruppe = Controller.GetParentType(levelmeasGruppe.Handle) as Levelmeasurement;
            }

            // solution 1 for unimportant savepath
            string savePath = "";
            // A folder that contains info.ini is taken directly, with no trailing separator.
            if (File.Exists(targetFolder + "\\" + path + "\\info.ini"))
            {
                savePath = targetFolder + "\\" + path;                
            }

            // solution 2 for wrong contract by opening data via button.: Testfolder\test611 doesnt work when other folder opened
            else
            {
                // Fallback: every daten.ini below location whose path contains aktueller_path and
                // whose folder name equals the last part of path is a candidate, and the last one
                // enumerated wins.
                foreach (string subdir in Directory.GetFiles(targetFolder, "*daten.ini*", SearchOption.AllDirectories))
                {
                    string currendir = subdir.Replace("\\daten.ini", "");
                    if (subdir.Contains(controller.aktueller_path))
                    {
                        string[] pfad_kurz = currendir.Split('\\');
                        int z = 0;
                        // After this loop z equals pfad_kurz.Length, so z - 1 indexes the final
                        // folder name.
                        foreach (string letztertstring in pfad_kurz) { z++; };

                        if (pfad_kurz[z - 1] == System.IO.Path.GetFileName(path))
                        {
                            // Removing "daten.ini" leaves a trailing backslash, e.g.
                            // "D:\loc\Site\Run1\".
                            savePath = subdir.Replace("daten.ini", "");
                        }
                    }
                }
            }
            targetFolder = savePath;
            // When no lookup matched, "" is returned and no directory is created. Remove then
            // falls back to SearchPath.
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
                // Writing through keeps the controller attribute in step with the field. Without a
                // controller only the field changes.
                if (Controller != null)
                    Controller.SetTypeAttribute(this, "open", _open.ToString());
            }
        }
        public List<Levelmeasurement> Levelmeas
        {
            get { return _levelmeas; }
            // The setter swaps the whole list object, so later additions and removals act on the
            // new list.
            set { _levelmeas = value; }
        }
        #endregion

    }
}
