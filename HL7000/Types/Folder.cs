/*
 * Models one folder of a measurement tree and keeps it in step with a directory on disk. Each
 * folder holds typed child lists that the Add and Remove methods update alongside the controller's
 * own tree. Its directory path is rebuilt by walking parent folders up to the one named HL7000.
 * New and Edit show dialogs and validate the name; New then creates a directory with a daten.ini
 * file, and Edit rewrites that file and moves the directory. Edit caches the HL7000Controller that
 * Rename and Remove read, so Rename relies on Edit having run first on the same instance.
 */
using HL7000.Controllers;
using HL7000.DialogControl;
using HL7000.Helper;
using HL7000.Model;
using HL7000.Model.Types;
using HL7000.MultiLanguage;
using ModelController;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;

namespace HL7000.Types
{
   /** 
    * Folder in the department tree
    */
   public class Folder : ModelType
   {
      /// <summary>
      /// Stored copy of the open attribute; it is 0 when that attribute is missing or unparsable,
      /// see Update.
      /// </summary>
      protected int _open = 0;

      /// <summary>
      /// Child lists per kind. The Add methods append only after the controller accepts the
      /// insertion, while the Remove methods take the child out of the list first.
      /// </summary>
      private List<Folder> _folders = new List<Folder>();
      private List<Measurement> _measures = new List<Measurement>();
      private List<PinPointing> _ppt = new List<PinPointing>();
      private List<H2Sensor> _h2 = new List<H2Sensor>();
      private List<Levelmeasurement> _levelmeas = new List<Levelmeasurement>();
      private List<Pipelocating> _pipeloc = new List<Pipelocating>();
      private List<Longtermmeasurement> _longtermmeas = new List<Longtermmeasurement>();

      /// <summary>
      /// Lines of daten.ini as last read by Rename; cleared and refilled on each rename.
      /// </summary>
      public List<string> comment_ini = new List<string>();
      /// <summary>
      /// Set by Edit. Rename calls through it directly, and Remove prefers its search path over the
      /// name-chain path.
      /// </summary>
      private HL7000Controller _controllerHL;

      public string new_name;

      #region Properties

      public bool IsRoot
      {
         // The root is recognized by this fixed handle alone. Update gives it the name HL7000,
         // which the directory walks use as their stop marker.
         get { return _handle == 0xFFFF0000u; }
      }

      public int Open
      {
         get
         {
            return _open;
         }
         set
         {
            // The field changes before the write, so the value is kept in memory even with no
            // controller attached.
            _open = value;
            if (Controller != null)
               Controller.SetTypeAttribute(this, "open", _open.ToString(), true);
         }
      }

      public List<Folder> Folders
      {
         get { return _folders; }
         set { _folders = value; }
      }

      public List<Measurement> Measures
      {
         get { return _measures; }
         set { _measures = value; }
      }

      public List<PinPointing> PinPointing
      {
         get { return _ppt; }
         set { _ppt = value; }
      }

      public List<H2Sensor> H2Sensor
      {
         get { return _h2; }
         set { _h2 = value; }
      }

      public List<Levelmeasurement> Levelmeas
      {
         get { return _levelmeas; }
         set { _levelmeas = value; }
      }

      public List<Pipelocating> Pipeloc
      {
         get { return _pipeloc; }
         set { _pipeloc = value; }
      }

      public List<Longtermmeasurement> Longtermmeas
      {
         get { return _longtermmeas; }
         set { _longtermmeas = value; }
      }

      #endregion

      public Folder(uint handle)
      : base(handle)
      { }

      public Folder(uint handle, uint phandle, string name)
         : this(handle)
      {
         _parentHandle = phandle;
         _name = name;
      }

      #region Actions

      public override void Update(Controller ctrlr)
      {
         if (_handle == 0xFFFF0000u)  // Root
         {
            _name = "HL7000";
         }
         else
         {
            _name = ctrlr.GetTypeAttribute(_handle, "name");

            // A missing or non-numeric open attribute resets Open to 0.
            if (!int.TryParse(ctrlr.GetTypeAttribute(_handle, "open"), out _open))
               _open = 0;
         }
      }

      public override void Create(Controller ctrlr)
      {
         // After the base creation, the folder adds itself to its parent's Folders list, so a
         // parent learns of children as they are created. If the parent is not a Folder, no list
         // is updated.
         base.Create(ctrlr);

         Folder p = ctrlr.GetParentType(_handle) as Folder;
         if (p != null)
            p.Folders.Add(this);
      }

      public bool Remove(Controller ctrl)
      {
         // The parent is looked up through the stored parent handle, and a parent that is not a
         // Folder ends the call with false before anything is touched.
         Folder parent = Controller.GetType(_parentHandle) as Folder;
         if (parent == null)
            return false;

         Folder folder = Controller.GetType(Handle) as Folder;
         // The result of detaching is not checked; once the directory delete returns, the method
         // reports true.
         parent.Remove(folder);


         HL7000Controller ctrllr = ctrl as HL7000Controller;

         // The directory comes from the controller cached by Edit when there is one, and otherwise
         // from this folder's name chain, which is also the fallback when the first finds nothing.
         string verzeichnis = "";
         if (_controllerHL != null)
            verzeichnis = _controllerHL.SearchPath(_controllerHL);
         else
            verzeichnis = GetLocalDirectory();

         if(verzeichnis == "")
         {
            verzeichnis = GetLocalDirectory(false);
         }
         // Deletes recursively, so every file and subfolder under the directory goes with it; an
         // empty path here makes Directory.Delete throw.
         Directory.Delete(verzeichnis, true);

         return true;
      }

      /// <summary>
      /// Detaches a child folder from Folders and from the controller. Returns false for a null
      /// folder, a missing controller, or a refused removal.
      /// </summary>
      private bool Remove(Folder folder)
      {
         if (folder == null)
            return false;

         if (Controller == null)
            return false;

         // The folder leaves Folders before the controller is asked, so a refused removal still
         // leaves it out of the list.
         Folders.Remove(folder);
         if (!Controller.RemoveChild(folder, true))
            return false;

         return true;
      }

      public void New(Controller ctrlr)
      {
         HL7000Controller ctrllr = ctrlr as HL7000Controller;

         // Picks the parent for the new folder: the selected type if there is one, otherwise the
         // handle one past the root. The root assignment here is always replaced, and a choice
         // that is not a Folder ends the call.
         Folder selectedFolder = ctrlr.GetType(ctrllr.Root.Handle) as Folder;
         if (ctrllr.SelectedType == null)
         {
            selectedFolder = ctrlr.GetType(ctrllr.Root.Handle + 1) as Folder;
         }
         else
         {
            selectedFolder = ctrlr.GetType(ctrllr.SelectedType.Handle) as Folder;
         }
         if (selectedFolder == null)
            return;

         NewTreeFolder pView = new NewTreeFolder();

         if (ctrllr != null)
            pView.Owner = ctrllr.MainWnd;
         bool? result = pView.ShowDialog();
         if (result == true)
         {
            if (String.IsNullOrWhiteSpace(pView.foldernew_name.Text)) return;
            // A name is one directory inside the parent: no separators, no "." or "..".
            if (pView.foldernew_name.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || pView.foldernew_name.Text.Trim('.') == "") return;
            
         
            // Duplicates are checked only among the chosen parent's direct children, with an
            // exact, case-sensitive comparison, so Pumps and pumps can coexist.
            foreach (Folder folder in selectedFolder.Folders)
            {
               if ( folder!=null && folder.Name == pView.foldernew_name.Text)
               {
                  System.Windows.Forms.MessageBox.Show(StringResource.Msg_folder_exists);
                  return;
               }
            }

            uint handle = ctrlr.CreateHandle("Folder");

            Folder newFolder = ctrlr.GetType(handle) as Folder;
            
            if (newFolder == null)
               return;

            newFolder.Name = pView.foldernew_name.Text;

            // Resolving the directory also creates it, so the folder exists on disk before the
            // tree insertion below. If AddFolder then fails, the directory and its daten.ini stay.
            string verzeichnis = newFolder.GetLocalDirectory(ctrlr);
            string filename = verzeichnis + "\\daten.ini";
            FileInfo file = new FileInfo(filename);
            FileStream stream = file.Create();
            stream.Close();

            // Overwrites the empty file with three key lines. For a folder named Pumps with handle
            // 42 they read Baumanzeige=Pumps, Handle=42 and Kommentar=.
            using (System.IO.StreamWriter outfile = new System.IO.StreamWriter(filename))
            {

               outfile.WriteLine("Baumanzeige=" + pView.foldernew_name.Text);
               outfile.WriteLine("Handle=" + handle);
               outfile.WriteLine("Kommentar=");
            }
            selectedFolder.AddFolder(newFolder);
         }
      }





      /// <summary>
      /// Liefert das Messverzeichnis im lokalen Dateisystem
      /// </summary>
      public string GetLocalDirectory(Controller ctrlr)
      {
         string directory = "";
         bool create = true;

         HL7000Controller ctrllr = ctrlr as HL7000Controller;

         // The base is the controller's search path while a tree item is selected, and otherwise
         // the configured location plus Messungen. The root returns this base unchanged.
         if (ctrlr.selectedInTree != null)
         {
            directory = ctrllr.SearchPath(ctrlr);
         }
         else
         {
            directory = Properties.Settings.Default.location + "\\Messungen";
         }

         if (!IsRoot)  // Root
         {
            string verzeichnis = _name;

            Folder folder = Controller.GetType(_parentHandle) as Folder;
            // Builds the relative path from this folder's name upward, stopping at a null folder,
            // a null name or the folder named HL7000. For B inside A under the root, this gives
            // A\B.
            for (; folder != null && folder.Name != null && folder.Name != "HL7000"; folder = Controller.GetParentType(folder.Handle) as Folder)
            {
               verzeichnis = Path.Combine(folder.Name, verzeichnis);
            }

            // The relative path is resolved against the base through FileUtility.GetAbsolutePath,
            // and the result is created if missing, since create is always true here.
            directory = FileUtility.GetAbsolutePath(directory, verzeichnis);
            if (create)
            {
               if (!Directory.Exists(directory))
                  Directory.CreateDirectory(directory);
            }
         }
         return directory;
      }

      /// <summary>Create folder on filesystem (import with measurements)</summary>
      public void ImportNew(Controller ctrlr)
      {
         Folder folder = ctrlr.GetType(Handle) as Folder;
         if (folder == null)
            return;

         uint handle = ctrlr.CreateHandle("Folder");
         Folder newFolder = ctrlr.GetType(handle) as Folder;
         if (newFolder == null)
            return;

         // Called with true for its side effect of creating the directory; the returned path is
         // discarded, and the new folder is inserted under this one afterwards.
         newFolder.GetLocalDirectory(true);
         folder.AddFolder(newFolder);
      }

      public override void Edit(Controller ctrlr)
      {
         // The selected tree item must be a Folder, though the dialog and the rename act on this
         // instance.
         Folder folder1 = ctrlr.GetType(ctrlr.selectedInTree.Handle) as Folder;
         if (folder1 == null)
            return;

         // Cached here for Rename and Remove; the cast yields null for other controller kinds.
         _controllerHL = ctrlr as HL7000Controller;

         EditTreeFolder pView = new EditTreeFolder(this);

         if (_controllerHL != null)
            pView.Owner = _controllerHL.MainWnd;
         bool? result = pView.ShowDialog();
         if (result == true)
         {
            if (String.IsNullOrWhiteSpace(pView.folder_name.Text)) return;
            if (pView.folder_name.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || pView.folder_name.Text.Trim('.') == "") return;

            // The duplicate check looks at this folder's siblings, whose directories lie beside
            // the one the rename moves.
            foreach (Folder folder in (ctrlr.GetType(_parentHandle) as Folder).Folders)
            {
               // The comparison includes this folder itself, so confirming the dialog with the
               // unchanged name shows the exists message and renames nothing.
               if (folder != null && folder.Name == pView.folder_name.Text)
               {
                  System.Windows.Forms.MessageBox.Show(StringResource.Msg_folder_exists);
                  return;
               }
            }

            Rename(pView.folder_name.Text);
         }
      }

      internal void RemovePipeloc(Pipelocating pipelocating)
      {
         // The child leaves the list before the controller call, and neither result is checked;
         // the four Remove methods below follow the same pattern.
         Pipeloc.Remove(pipelocating);
         Controller.RemoveChild(pipelocating, true);
      }

      internal void RemoveLongtermmeas(Longtermmeasurement longtermmeasurement)
      {
         Longtermmeas.Remove(longtermmeasurement);
         Controller.RemoveChild(longtermmeasurement, true);
      }

      internal void RemoveLevelmeas(Levelmeasurement levelmeasurement)
      {
         Levelmeas.Remove(levelmeasurement);
         Controller.RemoveChild(levelmeasurement, true);
      }

      internal void RemoveH2(H2Sensor h2Sensor)
      {
         H2Sensor.Remove(h2Sensor);
         Controller.RemoveChild(h2Sensor, true);
      }

      internal void RemovePPT(PinPointing pinPointing)
      {
         PinPointing.Remove(pinPointing);
         Controller.RemoveChild(pinPointing, true);
      }

      public void Copy(Folder folder)
      {
         // Only the name is copied; Open and the child lists keep their own values.
         _name = folder.Name;
      }

      public bool AddFolder(Folder folder)
      {
         if (folder == null)
            return false;

         if (Controller == null)
            return false;

         // Insertion into the controller comes first, and the list is only appended when it
         // succeeds, so the two stay in step. The other Add methods follow the same steps for
         // their own list.
         if (!Controller.InsertChild(folder, _handle, 0, true))
            return false;

         Folders.Add(folder);
         return true;
      }

      public bool AddPPT(PinPointing ppt)
      {
         if (ppt == null)
            return false;

         if (Controller == null)
            return false;

         if (!Controller.InsertChild(ppt, _handle, 0, true))
            return false;

         PinPointing.Add(ppt);
         return true;
      }

      public bool AddH2(H2Sensor h2)
      {
         if (h2 == null)
            return false;

         if (Controller == null)
            return false;

         if (!Controller.InsertChild(h2, _handle, 0, true))
            return false;

         H2Sensor.Add(h2);
         return true;
      }

      public bool AddLevelmeas(Levelmeasurement levelmeas)
      {
         if (levelmeas == null)
            return false;

         if (Controller == null)
            return false;

         if (!Controller.InsertChild(levelmeas, _handle, 0, true))
            return false;

         Levelmeas.Add(levelmeas);
         return true;
      }

      public bool AddPipeloc(Pipelocating pipeloc)
      {
         if (pipeloc == null)
            return false;

         if (Controller == null)
            return false;

         if (!Controller.InsertChild(pipeloc, _handle, 0, true))
            return false;

         Pipeloc.Add(pipeloc);
         return true;
      }

      public bool AddLongtermmeas(Longtermmeasurement longtermmeas)
      {
         if (longtermmeas == null)
            return false;

         if (Controller == null)
            return false;

         if (!Controller.InsertChild(longtermmeas, _handle, 0, true))
            return false;

         Longtermmeas.Add(longtermmeas);
         return true;
      }

      //Umbenennung/verschieben im Verzeichnis
      public void Rename(string newName)
      {
         HL7000Controller f = Controller as HL7000Controller;

         // The old directory comes from the cached controller. It is stored in aktueller_path
         // because the path lookups search for daten.ini files under it.
         string oldDic = _controllerHL.SearchPath(_controllerHL);
         f.aktueller_path = oldDic;
         

         comment_ini.Clear();

         string filename = oldDic + "\\daten.ini";
         if (File.Exists(filename))
         {
            // The file is read as UTF-8. A missing file leaves comment_ini empty, and the writer
            // below then creates an empty daten.ini.
            foreach (string line in File.ReadAllLines(filename, Encoding.UTF8))
            {
               comment_ini.Add(line);
            }

         }

         using (System.IO.StreamWriter outfile = new System.IO.StreamWriter(filename))
         {
            foreach (string str2 in comment_ini)
            {

               // Only lines starting with Baumanzeige= change, so Baumanzeige=Old becomes
               // Baumanzeige=New; every other line, including Handle= and Kommentar=, is written
               // back as read.
               if (str2.StartsWith("Baumanzeige="))
               {
                  outfile.WriteLine("Baumanzeige=" + newName);
               }
               else
               {
                  outfile.WriteLine(str2);
               }
            }
            outfile.Close();
         }

         Name = newName;
         // This calls the private string overload, which may fall back to searching daten.ini
         // files under aktueller_path.
         string newDic = GetLocalDirectory(newName);
         // The comparison ignores case, so renaming Pumps to pumps rewrites daten.ini and the name
         // but moves no directory.
         if (String.Compare(oldDic, newDic, true) != 0)
            Directory.Move(oldDic, newDic);

      }

      private string GetLocalDirectory(string newName)
      {
         HL7000Controller f = Controller as HL7000Controller;

         // Unlike the overload taking a Controller, this base is the configured location with no
         // Messungen part.
         string directory = Properties.Settings.Default.location;

         if (!IsRoot)  // Root
         {
            string verzeichnis = _name;

            Folder folder = Controller.GetType(_parentHandle) as Folder;
            for (; folder != null && folder.Name != null && folder.Name != "HL7000"; folder = Controller.GetParentType(folder.Handle) as Folder)
            {
               verzeichnis = Path.Combine(folder.Name, verzeichnis);
            }

            string verzeichnisv1 = "";

            // A daten.ini already at the computed place is taken as it is, without a trailing
            // backslash.
            if (File.Exists(directory + "\\" + verzeichnis + "\\daten.ini"))
            {
               verzeichnisv1 = directory + "\\" + verzeichnis;
            }
            else
            {

               DirectoryInfo quellpfad_info = new DirectoryInfo(directory);

               // Otherwise every daten.ini below the location is scanned. Only files whose path
               // contains aktueller_path count, and the last one to match decides the result; with
               // no match the method returns an empty string.
               string[] file = Directory.GetFiles(directory, "*daten.ini*", SearchOption.AllDirectories);
               foreach (string str in file)
               {
                  string t1 = str.Replace("\\daten.ini", "");
                  if (str.Contains(f.aktueller_path))
                  {
                     char[] del = { '\\' };
                     string[] result = t1.Split(del);
                     int i = 0;
                     foreach (string ob in result)
                     {
                        i++;
                     }
                     // The counting loop leaves i equal to the segment count. This compares the
                     // last directory name with the whole relative path, which can only match a
                     // one-level path.
                     if (result[i - 1] == verzeichnis)
                     {
                        verzeichnisv1 = str.Replace("daten.ini", "");
                     }
                     else if (verzeichnis.Contains("\\"))
                     {
                        // Replaces the last directory name of the current path with the new name.
                        string newPfad = Path.GetDirectoryName(f.aktueller_path);
                        verzeichnisv1 = Path.GetDirectoryName(newPfad) + "\\" + newName + "\\";
                     }
                     else
                     {
                        string newPfad = Path.GetDirectoryName(f.aktueller_path);
                        // For aktueller_path C:\M\A\Old\ the two GetDirectoryName calls give
                        // C:\M\A\Old and then C:\M\A, so a rename to New yields C:\M\A\New\.
                        verzeichnisv1 = Path.GetDirectoryName(newPfad) + "\\" + newName + "\\";
                     }
                  }
               }
            }
            directory = verzeichnisv1;

         }
         return directory;
      }

      public string GetLocalDirectory(bool create = true)
      {
         HL7000Controller f = Controller as HL7000Controller;

         string directory = Properties.Settings.Default.location;


         if (!IsRoot)  // Root
         {
            string verzeichnis = _name;

            Folder folder = Controller.GetType(_parentHandle) as Folder;
            // Same upward walk as the other overloads, but when GetParentType yields no Folder, it
            // tries the stored ParentHandle before ending.
            while (folder != null && folder.Name != null && folder.Name != "HL7000")
            {
               verzeichnis = Path.Combine(folder.Name, verzeichnis);
               Folder folderNew = Controller.GetParentType(folder.Handle) as Folder;
               if (folderNew == null)
               {
                  folderNew = Controller.GetType(folder.ParentHandle) as Folder;
               }
               folder = folderNew;
            }


            string verzeichnisv1 = "";

            string path = directory + "\\" + verzeichnis + "\\daten.ini";

            if (File.Exists(path))
            {
               verzeichnisv1 = directory + "\\" + verzeichnis;
            }
            else if (File.Exists(directory + "\\" + verzeichnis + "\\daten.ini"))
            {
               verzeichnisv1 = directory + "\\" + verzeichnis;
            }
            else
            {

               DirectoryInfo quellpfad_info = new DirectoryInfo(directory);

               string[] file = Directory.GetFiles(directory, "*daten.ini*", SearchOption.AllDirectories);
               foreach (string str in file)
               {
                  string t1 = str.Replace("\\daten.ini", "");
                  if (str.Contains(f.aktueller_path))
                  {
                     char[] del = { '\\' };
                     string[] result = t1.Split(del);
                     int i = 0;
                     foreach (string ob in result)
                     {
                        i++;
                     }
                     // Same last-segment test as the string overload. On a miss, a multi-level
                     // path takes aktueller_path itself, while a one-level path keeps the previous
                     // value.
                     if (result[i - 1] == verzeichnis)
                     {
                        verzeichnisv1 = str.Replace("daten.ini", "");
                     }
                     else
                     {
                        if (verzeichnis.Contains("\\"))
                        {
                           verzeichnisv1 = f.aktueller_path;
                        }
                     }
                  }
               }
            }
            directory = verzeichnisv1;

            // If nothing matched, directory is an empty string at this point, and nothing is created.
            if (create && directory != "")
            {
               if (!Directory.Exists(directory))
                  Directory.CreateDirectory(directory);
            }
         }
         return directory;
      }

      #endregion
   }
}
