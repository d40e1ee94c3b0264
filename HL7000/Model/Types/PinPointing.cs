/*
 * A tree node type for a pinpointing measurement. It takes its name and open flag from the
 * controller's attributes and carries renames and removals through to the measurement's folder on
 * disk. Edit shows a dialog and checks the new name against the sibling list of the parent Folder
 * or parent PinPointing; Rename then rewrites the Baumanzeige line of daten.ini. Create adds the
 * node to a parent PinPointing's PPT list, and Remove deletes the folder and drops the node from
 * its parent's list. Rename depends on Edit having run first, because it uses the controller
 * stored there.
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
    /// <summary>
    /// Tree node for a pinpointing measurement record; child records of the same type are listed
    /// in PPT.
    /// </summary>
    public class PinPointing : ModelType
    {
        /// <summary>
        /// Assigned only in Edit; Rename and Remove read it, and Remove falls back to other path
        /// lookups while it is null.
        /// </summary>
        private Controllers.HL7000Controller _controllerHL;
        /// <summary>
        /// Holds the daten.ini lines from the last Rename, refilled on each call.
        /// </summary>
        public List<string> comment_ini = new List<string>();
        /// <summary>
        /// The parsed "open" attribute; 0 when the attribute is missing or is not an integer.
        /// </summary>
        protected int _open = 0;
        /// <summary>
        /// Child pinpointing records, filled by the children's Create.
        /// </summary>
        private List<PinPointing> _ppt = new List<PinPointing>();
        #region Member

        public PinPointing(UInt32 handle)
            : base(handle)
        {
            // Placeholder name until Update reads the "name" attribute.
            _name = "PinPointing";
        }
        #endregion

        #region Methods
        public override void Update(ModelController.Controller ctrlr)
        {
            // 0xffff0000 is the tree's root handle; it has no attributes to read and always shows
            // as HL7000.
            if (_handle != 0xffff0000)
            {
                _name = ctrlr.GetTypeAttribute(_handle, "name");
                // TryParse sets _open to 0 on failure anyway; the explicit reset keeps that rule
                // visible, e.g. "yes" gives 0.
                if (!Int32.TryParse(ctrlr.GetTypeAttribute(_handle, "open"), out _open))
                    _open = 0;
            }
            else
                _name = "HL7000";
        }
        public override void Edit(ModelController.Controller ctrlr)
        {
            // Kategoriecheck
            PinPointing ppt = ctrlr.GetType(ctrlr.selectedInTree.Handle) as PinPointing;
            // The check uses the controller's tree selection, not this instance, so nothing
            // happens unless a PinPointing is selected.
            if (ppt == null) return;

            _controllerHL = ctrlr as Controllers.HL7000Controller;

            // Editdialog aufrufen
            EditTreePinPointing dlg = new EditTreePinPointing(this, ctrlr);

            // Besitzer (Owner) des Editdialogs ist das Mainwindow
            if (_controllerHL != null)
                dlg.Owner = _controllerHL.MainWnd;

            // Result=True=Weiter/False=Cancel
            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                // A blank or whitespace name changes nothing and shows no message.
                if (String.IsNullOrWhiteSpace(dlg.ppt_name.Text)) return;
                // Siblings come from the parent Folder's PinPointing list, or else from the parent
                // PinPointing's PPT. A child of a PinPointing was put in PPT by Create, so keeping
                // its current name also counts as taken.
                foreach (PinPointing pptpar in (ctrlr.GetType(_parentHandle) as Folder)?.PinPointing ?? (ctrlr.GetType(_parentHandle) as PinPointing).PPT)
                {
                    if (pptpar != null)
                    {
                        if (pptpar.Name == dlg.ppt_name.Text)
                        {
                            MessageBox.Show(MultiLanguage.StringResource.Msg_measurementname_exists);
                            return;
                        }
                    }
                }
                // Reached only when no sibling has the new name.
                Rename(dlg.ppt_name.Text);
            }
        }

        public void Rename(string newName)
        {
            // The measurement folder comes from the controller stored by Edit, which is why Rename
            // needs Edit to have run.
            string cPathName = _controllerHL.SearchPath(_controllerHL);

            comment_ini.Clear();
            string pathName = cPathName + "\\daten.ini";
            // If daten.ini is missing, the writer below creates it empty and only Name changes.
            if (File.Exists(pathName))
            {
                // The file is read as UTF-8, and StreamWriter(path) writes UTF-8 without a byte
                // order mark, so the text survives the rewrite.
                foreach (string par in File.ReadAllLines(pathName, System.Text.Encoding.UTF8))
                {
                    comment_ini.Add(par);
                }
            }

            using (StreamWriter streamWriter = new StreamWriter(pathName))
            {
                // Abspeichern 
                foreach (string par in comment_ini)
                {
                    // Every line with this prefix is replaced, e.g. "Baumanzeige=Alt" becomes
                    // "Baumanzeige=Neu". Without such a line the file is rewritten unchanged. The
                    // folder on disk keeps its name.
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

            // Only a PinPointing parent is updated here; List.Add does not check for duplicates,
            // so a second Create would list the node twice.
            PinPointing ppt = ctrlr.GetParentType(_handle) as PinPointing;
            if (ppt != null)
            {
                ppt.PPT.Add(this);
            }
        }
        public bool Remove(ModelController.Controller ctrl)
        {
            // The folder and the parent's lists are touched only when base.Remove() returns false;
            // otherwise the method returns false at once.
            if (!base.Remove())
            {
                string directory = "";
                // The folder lookup goes in order: the controller kept from Edit, then
                // GetLocalDirectory, then SearchPath on the passed controller when the earlier
                // lookup gave "".
                if (_controllerHL != null)
                {
                    directory = _controllerHL.SearchPath(_controllerHL);
                }
                else directory = GetLocalDirectory();
                if (directory == "")
                    directory = (ctrl as Controllers.HL7000Controller).SearchPath(ctrl);
                // Recursive delete removes all files and subfolders; Directory.Delete throws if
                // the folder does not exist.
                Directory.Delete(directory, true);

                //delete the relationships
                PinPointing pptGruppe = base.Controller.GetType(_parentHandle) as PinPointing;
                // A PinPointing parent drops the node from PPT and a Folder parent from its own
                // list; with neither, the method ends with false.
                if (pptGruppe != null)
                {
                    pptGruppe.PPT.Remove(this);
                    return true;
                }
                Folder h = (base.Controller.GetType(_parentHandle) as Folder);
                if (h != null)
                {
                    h.RemovePPT(this);
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Builds the node's folder path from the names of its PinPointing ancestors and checks it
        /// for info.ini. Failing that, it searches every daten.ini under the data location for a
        /// folder with the node's name.
        /// </summary>
        public string GetLocalDirectory(bool create = true)
        {
            // highest directory
            string targetFolder = Properties.Settings.Default.location;
            Controllers.HL7000Controller controller = Controller as Controllers.HL7000Controller;
            // own directory
            string path = Name;

            // get the combined path
            PinPointing pptGruppe = Controller.GetType(_parentHandle) as PinPointing;
            // For P3 under P2 under P1 this gives "P1\P2\P3". The walk stops at the first ancestor
            // that is not a PinPointing or is named HL7000.
            while (pptGruppe != null && pptGruppe.Name != null && pptGruppe.Name != "HL7000") //HL7000 is root
            {
                // add to relative path
                path = System.IO.Path.Combine(pptGruppe.Name, path);

                // next parent
                pptGruppe = Controller.GetParentType(pptGruppe.Handle) as PinPointing;
            }

            string savePath = "";
            // When location\P1\P2\P3\info.ini exists, that folder is used as it is, without a
            // trailing backslash.
            if (File.Exists(targetFolder + "\\" + path + "\\info.ini"))
            {
                savePath = targetFolder + "\\" + path;
            }
            else
            {
                // The pattern matches every file whose name contains daten.ini, in all subfolders.
                foreach (string subdir in Directory.GetFiles(targetFolder, "*daten.ini*", SearchOption.AllDirectories))
                {
                    string currendir = subdir.Replace("\\daten.ini", "");
                    // Only files whose path contains the controller's aktueller_path count.
                    if (subdir.Contains(controller.aktueller_path))
                    {
                        string[] pfad_kurz = currendir.Split('\\');
                        // The last folder name must equal the node's own name, so the ancestor
                        // names in path play no part here.
                        if (pfad_kurz[pfad_kurz.Length - 1] == System.IO.Path.GetFileName(path))
                        {
                            // Keeps the trailing backslash, e.g. "...\X\P3\". When several files
                            // match, the last one found wins.
                            savePath = subdir.Replace("daten.ini", "");
                        }
                    }
                }
            }
            // "" means nothing matched; Remove takes that as a cue to try SearchPath.
            targetFolder = savePath;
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
            // Also writes the "open" attribute through the controller when one is set, so that
            // Update reads the value back.
            set
            {
                _open = value;
                if (Controller != null)
                    Controller.SetTypeAttribute(this, "open", _open.ToString());
            }
        }
        public List<PinPointing> PPT
        {
            get { return _ppt; }
            // Replaces the whole list; later children of Create go into the new list.
            set { _ppt = value; }
        }
        #endregion
    }
}
