/*
 * Builds a tree of measurement nodes by walking folders on disk and reading their key=value files.
 * ImportNewDirecotry follows info.ini downward from one node. SearchDirectory scans every
 * subfolder from the root, picks a node class from a Measurementtype line, and otherwise makes a
 * Folder. Both walks allocate a handle with CreateHandle, fetch the object with GetType, attach it
 * through the parent Folder's Add* method, and recurse with the new handle as parent. Each handle
 * is written into a daten.ini beside its folder, and SearchPath scans those files to turn the tree
 * selection back into a path. The readings list and several path fields are shared across the
 * recursion.
 */
using HL7000.Model;
using HL7000.Model.Types;
using HL7000.Types;
using ModelController;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace HL7000.Controllers
{
    /// <summary>
    /// Controller that builds the measurement tree from folders on disk: one model type per folder,
    /// and a daten.ini index written into each folder it visits. The root always has handle
    /// 0xFFFF0000.
    /// </summary>
    public class HL7000Controller : XmlController
    {
        #region Members

        public int importcounter = 0;
        public bool BigMapOpen = false;

        /// <summary>
        /// CheckNew sets this to the number of registered types at the moment it runs. The value
        /// stays until CheckNew runs again, so later code can compare a new count against it to see
        /// how many types were added since.
        /// </summary>
        public int countertoBegin;
        public string selectedInTreeName = "";
        public string pathtodata = "";
        public string pathwithoutini = "";
        /// <summary>
        /// Holds the text last passed to Highlight_Marker. It starts as "0" and is stored as a
        /// string, so a caller that needs a number must parse it.
        /// </summary>
        public string numberwhichplayed = "0";
        /// <summary>
        /// SearchDirectory writes this for each subfolder it handles. It is the full path of the
        /// configured data file there, or "" when the folder has subfolders but no data file of its
        /// own. Because it is a field, a recursive SearchDirectory call overwrites it. After that
        /// call returns, it holds the value from the last folder the recursion looked at, not from
        /// the folder the caller is still working on.
        /// </summary>
        public string datapath = "";
        /// <summary>
        /// Set together with datapath: the folder that holds the data file, or "" alongside an
        /// empty datapath. SearchDirectory copies it into a local daten.ini path before recursing,
        /// so the local copy decides where each index file goes. Later changes to this field by a
        /// nested call do not move that file.
        /// </summary>
        public string forcomment = "";
        /// <summary>
        /// Both walks set this to the folder of each node just before recursing into it. After a
        /// whole walk it holds the folder of the last node created in depth-first order, not the
        /// folder the walk started from.
        /// </summary>
        public string aktueller_path = "";
        public string aktueller_soundpfad = "";
        public string numberofleak = "0";

        public MainWindow MainWnd = null;


        #endregion
        #region Overrides

        /// <summary>
        /// Every handle made here gets its model type at once, so GetType(handle) right after
        /// CreateHandle finds the object. The import and search code depends on that.
        /// </summary>
        protected override uint OnCreateHandle(string sType)
        {
            uint handle = base.OnCreateHandle(sType);
            // The walks below pass the class spellings listed in OnCreateType, such as
            // "PinPointing" and "H2Sensor", not the Measurementtype values read from disk. Those
            // values differ: "H2-Sensor" is the value in the file, while "H2Sensor" is the class
            // name.
            base.CreateType(handle, 0, sType);
            return handle;
        }

        /// <summary>
        /// Leaves the insert to the base class. The tree is built through the Folder Add* methods,
        /// which add to their lists only when this succeeds.
        /// </summary>
        protected override bool OnInsertChild(ModelType item, uint hParent, uint hAfter)
        {
            return base.OnInsertChild(item, hParent, hAfter);
        }

        /// <summary>
        /// Returns false for every item without calling the base class, so any remove request
        /// routed through this override reports failure.
        /// </summary>
        protected override bool OnRemveChild(ModelType item)
        {
            return false;
        }

        /// <summary>
        /// Maps a stored type name to its model class. "DranoniaNetwork" (the root) is a plain
        /// Folder. An unknown name gives null and nothing gets created.
        /// </summary>
        protected override ModelType OnCreateType(uint handle, string sType)
        {
            ModelType item = null;

            // Matching is exact and case-sensitive. "PinPointing" gives a PinPointing object,
            // while "Pinpointing" or "pinpointing" hits no case and gives null. Both "Folder" and
            // the root name produce a Folder, so the root takes the same Add* calls as any
            // subfolder the walks create.
            switch (sType)
            {
                case "Folder":
                    item = new Folder(handle);
                    break;
                case "PinPointing":
                    item = new PinPointing(handle);
                    break;
                case "H2Sensor":
                    item = new H2Sensor(handle);
                    break;
                case "Levelmeasurement":
                    item = new Levelmeasurement(handle);
                    break;
                case "Pipelocating":
                    item = new Pipelocating(handle);
                    break;
                case "Longtermmeasurement":
                    item = new Longtermmeasurement(handle);
                    break;
                case "DranoniaNetwork":
                    item = new Folder(handle);
                    break;
                case "Pipe":
                    item = new Pipe(handle);
                    break;
                case "GPS":
                    item = new GPS(handle);
                    break;
            }

            // Create runs only for a known type, so a null return is never registered with the
            // controller.
            if (item != null)
            {
                item.Create(this);
            }

            return item;
        }

        protected override void OnSeletctType(List<ModelType> items)
        {

        }

        /// <summary>
        /// Clears old types before the root is made, so the new document never holds entries from
        /// the last one.
        /// </summary>
        protected override bool OnNewDocument(string name)
        {
            // ClearTypes runs before the root is made and before the base class is asked. If
            // base.OnNewDocument then fails, the method returns false, but the old types are
            // already gone and the new root stays registered.
            ClearTypes();
            //Create Root
            ModelType root = CreateType(0xFFFF0000, 0, "DranoniaNetwork");
            if (base.OnNewDocument(name))
            {
                //Setzen der Rootattribute
                SetTypeAttribute(root, "lastHandle", string.Format("{0:D}", 0), false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lets the base class load the file, and then clears old types and lets
        /// HL7000TypeInserter rebuild the tree under the root handle. A file that cannot be loaded
        /// leaves the open document and its types as they were.
        /// </summary>
        protected override bool OnOpenDocument(string name)
        {
            if (base.OnOpenDocument(name))
            {
                ClearTypes();
                HL7000TypeInserter inserter = new HL7000TypeInserter(this);
                // Rebuilding starts at the root handle. ClearTypes just above removed every
                // earlier object, so the rebuild begins from an empty set of types.
                inserter.Apply(0xFFFF0000);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Records the type count at this moment, as a baseline for later counts.
        /// </summary>
        internal void CheckNew()
        {
            // The LINQ Count here counts every registered type. Once a document exists, that
            // includes the root, because the walks look up the root handle in this same
            // collection.
            countertoBegin = _modelTypes.Count();
        }

        protected override bool OnSaveDocument(string name)
        {
            if (base.OnSaveDocument(name))
            {
                return true;
            }
            return false;
        }

        protected override bool OnOpenedDocument(string name)
        {
            return true;
        }
        #endregion
        #region Eigenschaften
        
        /// <summary>
        /// The root folder, or null if no document has been created or opened.
        /// </summary>
        public Folder Root
        {
            // The as-cast also yields null when the object under the root handle is not a Folder.
            // OnCreateType maps the root name only to a Folder.
            get { return GetType(0xFFFF0000) as Folder; }
        }

        /// <summary>
        /// The first selected type, or null when nothing is selected.
        /// </summary>
        public ModelType SelectedType
        {
            get { return _selectedTypes.Count > 0 ? _selectedTypes[0] : null; }
            // The setter only replaces an existing first selection. With no selection the value is
            // dropped.
            set { if (SelectedType != null) { _selectedTypes[0] = value; } }
        }
        #endregion
        #region Methoden

        #region Import
        /// <summary>
        /// Returns false if the import throws and writes the message to the console. Anything
        /// already added to the tree before the exception stays there.
        /// </summary>
        public bool LoadImportDirectory(string pathto, uint handle)
        {
            try
            {
                // If handle does not name a Folder, the callee returns after reading its two ini
                // files, and this method still reports true with nothing added. An exception ends
                // the import at the point where it occurs, for example an IndexOutOfRangeException
                // from a matching key line that has no '='.
                ImportNewDirecotry(pathto, handle);

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Imports one measurement folder under hParent and then recurses into the child's local
        /// directory. Reads info.ini into readings. The tree label comes from daten.ini, or the
        /// folder name when that file is missing.
        /// </summary>
        private void ImportNewDirecotry(string dir, uint hParent)
        {
            // Paths are joined with a literal backslash. A dir of C:\m\a gives C:\m\a\info.ini and
            // C:\m\a\daten.ini. A dir that already ends in a separator gets a doubled one, which
            // Windows file calls accept.
            string fileinfo = dir + "\\info.ini";
            string filedata = dir + "\\daten.ini";
            // Fills the shared readings list. The recursive calls below refill it, so the outer
            // foreach walks a list the nested call has just reloaded.
            ReadDocument(fileinfo);
            String Baumanzeige = "";

            uint new_handle = 0;

            if (!File.Exists(filedata))
            {
                // TrimEnd first drops trailing separators, so C:\m\a\ yields "a". Without it,
                // GetFileName of a path ending in a separator would return "" and the node would
                // get an empty label.
                Baumanzeige = Path.GetFileName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            else
            {
                // The last line containing "Baumanzeige" wins. Split on '=' keeps only the part
                // between the first and second '=', so "Baumanzeige=a=b" gives "a". A line with no
                // '=' throws at [1].
                foreach (String tempstring in File.ReadAllLines(filedata, System.Text.Encoding.GetEncoding("utf-8")))
                {
                    if (tempstring.Contains("Baumanzeige"))
                    {
                        char[] charsToTrim = { '=' };
                        String[] dirresult = tempstring.Split(charsToTrim);
                        Baumanzeige = dirresult[1];
                    }
                }
            }
            // Stops when the parent handle is not a Folder, and then nothing is imported.
            Folder temp = _modelTypes[hParent] as Folder;
            if (temp == null) return;

            foreach (String readingsize in readings)
            {
                // Contains does a substring match, so any line mentioning Measurementtype counts,
                // not just the key. Each match creates one tree node.
                if (readingsize.Contains("Measurementtype"))
                {
                    char[] charsToTrim = { '=' };
                    // Split on '=' runs without a limit, so "Measurementtype=H2-Sensor" gives
                    // ["Measurementtype", "H2-Sensor"]. dirresult[1] is compared exactly, so a
                    // value with spaces such as " H2-Sensor", or any value not listed below,
                    // matches no branch, and the line adds no node. A matching line without '='
                    // throws IndexOutOfRangeException at dirresult[1], and LoadImportDirectory
                    // then returns false.
                    String[] dirresult = readingsize.Split(charsToTrim);

                    // "Histogram" and "Pinpointing" both become a PinPointing node.
                    if (dirresult[1] == "Histogram" || dirresult[1] == "Pinpointing")
                    {
                        // Requests the class name "PinPointing" for both file values. The text
                        // read from info.ini is never passed to CreateHandle.
                        new_handle = CreateHandle("PinPointing");

                        PinPointing new_pip = GetType(new_handle) as PinPointing;

                        // If the created type is not the expected class, this entry is skipped.
                        // Its handle has already been allocated.
                        if (new_pip == null)
                        {

                            continue;
                        }

                        // daten.ini is written only if it did not exist before this import. The
                        // label is Measurementname from info.ini and the handle is the newly
                        // allocated one. Mdate and Mtime are read but not written.
                        if (!File.Exists(filedata))
                        {
                            // Create and then Close leave an empty file and release its handle at
                            // once, so the StreamWriter below can open the same path. The writer
                            // then replaces whatever the file holds.
                            FileInfo fi = new FileInfo(filedata);
                            FileStream fs = fi.Create();
                            fs.Close();
                            // write a line of text to the file
                            string Mdate = "";
                            string Mname = "";
                            string Mtime = "";
                            // All three keys are found by substring and cut with an unlimited
                            // Split, so the last matching line wins and the value stops at the
                            // next '='. "Measurementname=Pump=2" gives "Pump".
                            foreach (String tempstring in readings)
                            {
                                if (tempstring.Contains("Measurementdate"))
                                {
                                    char[] charsToTrim1 = { '=' };
                                    String[] result = tempstring.Split(charsToTrim1);
                                    Mdate = result[1];
                                }
                                if (tempstring.Contains("Measurementname"))
                                {
                                    char[] charsToTrim1 = { '=' };
                                    String[] result = tempstring.Split(charsToTrim1);
                                    Mname = result[1];
                                }
                                if (tempstring.Contains("Measurementtime"))
                                {
                                    char[] charsToTrim1 = { '=' };
                                    String[] result = tempstring.Split(charsToTrim1);
                                    Mtime = result[1];
                                }
                            }
                            // StreamWriter(path) overwrites the file and writes UTF-8, which
                            // matches the utf-8 read used for daten.ini elsewhere. With handle 17
                            // and dir C:\m\a, the file holds four lines: Baumanzeige=<name>,
                            // Kommentar=, Handle=17 and Pfad=C:\m\a.
                            using (StreamWriter sw = new StreamWriter(filedata))
                            {
                                sw.WriteLine("Baumanzeige=" + Mname);
                                sw.WriteLine("Kommentar=");
                                // The handle is written in decimal. That is the form SearchPath
                                // compares against Handle.ToString() when it maps a selected node
                                // back to its folder.
                                sw.WriteLine("Handle=" + new_handle);
                                sw.WriteLine("Pfad=" + dir);
                            }
                        }
                        // Baumanzeige was read before the file was written here, so a freshly
                        // created daten.ini leaves the name empty. It is not the Mname just
                        // written.
                        new_pip.Name = Baumanzeige;

                        aktueller_path = dir;
                        // An archive attribute on the directory marks the node closed (Open = 0).
                        // Otherwise the node is open (Open = 1).
                        DirectoryInfo di = new DirectoryInfo(new_pip.GetLocalDirectory(false));
                        if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_pip.Open = 0; else new_pip.Open = 1;
                        // The node is attached to temp before the recursion below. Its own
                        // children are therefore added under a parent that is already in the tree.
                        temp.AddPPT(new_pip);

                        // Recurses into the node's own directory, with the new node as parent.
                        string newDir = new_pip.GetLocalDirectory(true);
                        ImportNewDirecotry(newDir, new_pip.Handle);
                    }
                    else if (dirresult[1] == "H2-Sensor")
                    {
                        // The file value "H2-Sensor" (with a hyphen) maps to the class name
                        // "H2Sensor". Apart from that and AddH2, this branch repeats the
                        // PinPointing steps, including the one-time daten.ini write.
                        new_handle = CreateHandle("H2Sensor");

                        H2Sensor new_h2 = GetType(new_handle) as H2Sensor;

                        if (new_h2 == null)
                        {

                            continue;
                        }

                        // As in the branch above, only the first node created in a folder without
                        // daten.ini has its handle recorded there. A later matching line from the
                        // same info.ini finds the file already present and skips the write.
                        if (!File.Exists(filedata))
                        {
                            FileInfo fi = new FileInfo(filedata);
                            FileStream fs = fi.Create();
                            fs.Close();
                            // write a line of text to the file
                            string Mdate = "";
                            string Mname = "";
                            string Mtime = "";
                            foreach (String tempstring in readings)
                            {
                                if (tempstring.Contains("Measurementdate"))
                                {
                                    char[] charsToTrim1 = { '=' };
                                    String[] result = tempstring.Split(charsToTrim1);
                                    Mdate = result[1];
                                }
                                if (tempstring.Contains("Measurementname"))
                                {
                                    char[] charsToTrim1 = { '=' };
                                    String[] result = tempstring.Split(charsToTrim1);
                                    Mname = result[1];
                                }
                                if (tempstring.Contains("Measurementtime"))
                                {
                                    char[] charsToTrim1 = { '=' };
                                    String[] result = tempstring.Split(charsToTrim1);
                                    Mtime = result[1];
                                }
                            }
                            using (StreamWriter sw = new StreamWriter(filedata))
                            {
                                sw.WriteLine("Baumanzeige=" + Mname);
                                sw.WriteLine("Kommentar=");
                                sw.WriteLine("Handle=" + new_handle);
                                sw.WriteLine("Pfad=" + dir);
                            }
                        }
                        // Baumanzeige is the label read once at the top of this call. Every node
                        // made from this info.ini shares it, whichever branch creates the node.
                        new_h2.Name = Baumanzeige;
                        aktueller_path = dir;
                        DirectoryInfo di = new DirectoryInfo(new_h2.GetLocalDirectory(false));
                        if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_h2.Open = 0; else new_h2.Open = 1;
                        temp.AddH2(new_h2);
                        string newDir = new_h2.GetLocalDirectory(true);
                        ImportNewDirecotry(newDir, new_h2.Handle);
                    }
                    else if (dirresult[1] == "Levelmeasurement")
                    {
                        // For this type the file value and the class name are both
                        // "Levelmeasurement". The node joins the parent through AddLevelmeas, and
                        // the other steps match the PinPointing branch.
                        new_handle = CreateHandle("Levelmeasurement");

                        Levelmeasurement new_la = GetType(new_handle) as Levelmeasurement;

                        if (new_la == null)
                        {

                            continue;
                        }

                        if (!File.Exists(filedata))
                        {
                            FileInfo fi = new FileInfo(filedata);
                            FileStream fs = fi.Create();
                            fs.Close();
                            // write a line of text to the file
                            string Mdate = "";
                            string Mname = "";
                            string Mtime = "";
                            foreach (String tempstring in readings)
                            {
                                if (tempstring.Contains("Measurementdate"))
                                {
                                    char[] charsToTrim1 = { '=' };
                                    String[] result = tempstring.Split(charsToTrim1);
                                    Mdate = result[1];
                                }
                                if (tempstring.Contains("Measurementname"))
                                {
                                    char[] charsToTrim1 = { '=' };
                                    String[] result = tempstring.Split(charsToTrim1);
                                    Mname = result[1];
                                }
                                if (tempstring.Contains("Measurementtime"))
                                {
                                    char[] charsToTrim1 = { '=' };
                                    String[] result = tempstring.Split(charsToTrim1);
                                    Mtime = result[1];
                                }
                            }
                            using (StreamWriter sw = new StreamWriter(filedata))
                            {
                                sw.WriteLine("Baumanzeige=" + Mname);
                                sw.WriteLine("Kommentar=");
                                sw.WriteLine("Handle=" + new_handle);
                                sw.WriteLine("Pfad=" + dir);
                            }
                        }
                        new_la.Name = Baumanzeige;
                        aktueller_path = dir;
                        DirectoryInfo di = new DirectoryInfo(new_la.GetLocalDirectory(false));
                        if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_la.Open = 0; else new_la.Open = 1;
                        temp.AddLevelmeas(new_la);
                        string newDir = new_la.GetLocalDirectory(true);
                        ImportNewDirecotry(newDir, new_la.Handle);
                    }
                    else if (dirresult[1] == "Pipelocating")
                    {
                        // "Pipelocating" is spelled the same as value and as class. The node joins
                        // the parent through AddPipeloc, and the other steps match the branches
                        // above.
                        new_handle = CreateHandle("Pipelocating");

                        Pipelocating new_pilo = GetType(new_handle) as Pipelocating;

                        if (new_pilo == null)
                        {

                            continue;
                        }

                        if (!File.Exists(filedata))
                        {
                            FileInfo fi = new FileInfo(filedata);
                            FileStream fs = fi.Create();
                            fs.Close();
                            // write a line of text to the file
                            string Mdate = "";
                            string Mname = "";
                            string Mtime = "";
                            foreach (String tempstring in readings)
                            {
                                if (tempstring.Contains("Measurementdate"))
                                {
                                    char[] charsToTrim1 = { '=' };
                                    String[] result = tempstring.Split(charsToTrim1);
                                    Mdate = result[1];
                                }
                                if (tempstring.Contains("Measurementname"))
                                {
                                    char[] charsToTrim1 = { '=' };
                                    String[] result = tempstring.Split(charsToTrim1);
                                    Mname = result[1];
                                }
                                if (tempstring.Contains("Measurementtime"))
                                {
                                    char[] charsToTrim1 = { '=' };
                                    String[] result = tempstring.Split(charsToTrim1);
                                    Mtime = result[1];
                                }
                            }

                            using (StreamWriter sw = new StreamWriter(filedata))
                            {
                                sw.WriteLine("Baumanzeige=" + Mname);
                                sw.WriteLine("Kommentar=");
                                sw.WriteLine("Handle=" + new_handle);
                                sw.WriteLine("Pfad=" + dir);
                            }
                        }
                        new_pilo.Name = Baumanzeige;
                        aktueller_path = dir;
                        DirectoryInfo di = new DirectoryInfo(new_pilo.GetLocalDirectory(false));
                        if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_pilo.Open = 0; else new_pilo.Open = 1;
                        temp.AddPipeloc(new_pilo);
                        string newDir = new_pilo.GetLocalDirectory(true);
                        ImportNewDirecotry(newDir, new_pilo.Handle);
                    }
                    else if (dirresult[1] == "Longtermmeasurement")
                    {
                        // Long-term measurements join the parent through AddLongtermmeas. The
                        // daten.ini written here records the folder itself in Pfad, with an empty
                        // Kommentar line, like the other branches of this walk.
                        new_handle = CreateHandle("Longtermmeasurement");

                        Longtermmeasurement new_ltm = GetType(new_handle) as Longtermmeasurement;

                        if (new_ltm == null)
                        {

                            continue;
                        }

                        if (!File.Exists(filedata))
                        {
                            FileInfo fi = new FileInfo(filedata);
                            FileStream fs = fi.Create();
                            fs.Close();
                            // write a line of text to the file
                            string Mdate = "";
                            string Mname = "";
                            string Mtime = "";
                            foreach (String tempstring in readings)
                            {
                                if (tempstring.Contains("Measurementdate"))
                                {
                                    char[] charsToTrim1 = { '=' };
                                    String[] result = tempstring.Split(charsToTrim1);
                                    Mdate = result[1];
                                }
                                if (tempstring.Contains("Measurementname"))
                                {
                                    char[] charsToTrim1 = { '=' };
                                    String[] result = tempstring.Split(charsToTrim1);
                                    Mname = result[1];
                                }
                                if (tempstring.Contains("Measurementtime"))
                                {
                                    char[] charsToTrim1 = { '=' };
                                    String[] result = tempstring.Split(charsToTrim1);
                                    Mtime = result[1];
                                }
                            }

                            using (StreamWriter sw = new StreamWriter(filedata))
                            {
                                sw.WriteLine("Baumanzeige=" + Mname);
                                sw.WriteLine("Kommentar=");
                                sw.WriteLine("Handle=" + new_handle);
                                sw.WriteLine("Pfad=" + dir);
                            }
                        }

                        new_ltm.Name = Baumanzeige;
                        aktueller_path = dir;
                        DirectoryInfo di = new DirectoryInfo(new_ltm.GetLocalDirectory(false));
                        if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_ltm.Open = 0; else new_ltm.Open = 1;
                        temp.AddLongtermmeas(new_ltm);

                        string newDir = new_ltm.GetLocalDirectory(true);
                        ImportNewDirecotry(newDir, new_ltm.Handle);
                    }
                }
            }
        }

        #endregion

        #region 
        /// <summary>
        /// Builds the tree under the root from the directory that contains the given file. Returns
        /// false on any exception, and the tree may then be partly built.
        /// </summary>
        public bool LoadFromDirectroy(String name, Controller ctrlr)
        {
            try
            {
                // name is a file path, and only its folder is scanned: C:\data\net.xml gives
                // C:\data. The scan always starts under the root handle, whatever node is
                // selected.
                string dir = Path.GetDirectoryName(name);
                SearchDirectory(dir, 0xFFFF0000, ctrlr);

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Scans every daten.ini under the configured location for the one whose Handle equals the
        /// handle selected in the tree, and returns that folder path with a trailing separator.
        /// With nothing selected it returns location + "\\Messungen\\". With no match it returns
        /// "".
        /// </summary>
        public String SearchPath(Controller ctrlr)
        {
            String selectedInTreePath = "";
            // The pattern "*daten.ini*" matches any file name that contains daten.ini, in every
            // subfolder of the configured location. Files are visited in the order GetFiles
            // returns them.
            foreach (String path in Directory.GetFiles(Properties.Settings.Default.location, "*daten.ini*", SearchOption.AllDirectories))
            {

                string sourcePath = path;
                if (File.Exists(sourcePath))
                {
                    // This starts empty for each file. A daten.ini with no Handle= line therefore
                    // never matches a selected node, because a handle's decimal text is never
                    // empty.
                    String file_handle = "";
                    foreach (String tempstring in File.ReadAllLines(sourcePath, System.Text.Encoding.GetEncoding("utf-8")))
                    {
                        // The last line starting "Handle=" decides.
                        if (tempstring.StartsWith("Handle="))
                        {
                            char[] charsToTrim = { '=' };
                            String[] dirresult = tempstring.Split(charsToTrim);
                            file_handle = dirresult[1];
                        }
                    }
                    // This test sits inside the loop, so the fallback path is set only when at
                    // least one daten.ini exists. With none, the method returns "" even when
                    // nothing is selected.
                    if (ctrlr.selectedInTree == null)
                    {
                        selectedInTreePath = Properties.Settings.Default.location + "\\Messungen\\";
                    }
                    else
                    {
                        // Handles compare as decimal text: a selected node with handle 42 matches
                        // the line Handle=42. When several files carry the same handle, the last
                        // one visited decides the result.
                        if (ctrlr.selectedInTree.Handle.ToString() == file_handle)
                        {
                            // Replace removes every "daten.ini" in the path, not only the file
                            // name at the end.
                            selectedInTreePath = path.Replace("daten.ini", "");
                        }
                    }
                }
            }
            return selectedInTreePath;
        }

        /// <summary>
        /// Recursive scan of sourcePath. Subfolders that have info.ini are handled first, then the
        /// rest. Each folder becomes either a measurement node (from the data file's
        /// Measurementtype) or a plain Folder node. daten.ini is rewritten with the new handle each
        /// time.
        /// </summary>
        private void SearchDirectory(string sourcePath, uint hParent, Controller ctrlr)
        {
            // When hParent names a measurement node rather than a Folder, this returns at once. A
            // measurement folder's subfolders are therefore scanned only if that node type is a
            // Folder.
            Folder parent = _modelTypes[hParent] as Folder;
            if (parent == null) return;

            uint tempHandle = hParent;
            uint new_handle = 0; //Handle for new types

            // Searches the whole subtree, but it is only used below to test whether a direct child
            // has info.ini.
            string[] iniPaths = Directory.GetFiles(sourcePath, "*info.ini*", SearchOption.AllDirectories);

            // Only the direct subfolders are walked in this call. Deeper levels come from the
            // recursive calls made for each node below.
            var dirs = System.IO.Directory.GetDirectories(sourcePath);
            List<string> FilesWithIni = new List<string>();
            List<string> FilesWithoutIni = new List<string>();

            foreach (var t in dirs)
            {
                string serchfile = t + "\\info.ini";
                if (iniPaths.Contains(serchfile))
                {
                    FilesWithIni.Add(t);
                }
                else
                {
                    FilesWithoutIni.Add(t);
                }
            }

            String[] directoriesWithIni = FilesWithIni.ToArray();
            String[] directoriesWithoutIni = FilesWithoutIni.ToArray();

            foreach (String directory in directoriesWithIni)
            {
                // result is the subfolder's own name. It is used both for the duplicate check and
                // as the new node's Name.
                String result = Path.GetFileName(directory.TrimEnd(Path.DirectorySeparatorChar));
                // A subfolder with the same name already under this parent is skipped, so a second
                // scan does not add duplicates by name.
                Folder child = parent.Folders.Find(f => f.Name == result);
                if (child == null)
                {
                    // Chooses datapath/forcomment: the dataFile in this folder if present.
                    // Otherwise, when subfolders exist, both are cleared. With no subfolders it
                    // falls back to the path here even though that file is missing.
                    if (File.Exists(directory + "\\" + Properties.Settings.Default.dataFile))
                    {
                        // Example: directory C:\m\a with the data file present gives datapath
                        // C:\m\a\<dataFile> and forcomment C:\m\a, so the index file becomes
                        // C:\m\a\daten.ini.
                        datapath = directory + "\\" + Properties.Settings.Default.dataFile;
                        forcomment = directory;
                    }
                    else
                    {
                        DirectoryInfo new_dir = new DirectoryInfo(directory);

                        // The else branch below runs only if the dataFile exists, which was just
                        // ruled out above. So with subfolders both fields always end up "".
                        if (new_dir.GetDirectories().Count() != 0)
                        {
                            if (!File.Exists(directory + "\\" + Properties.Settings.Default.dataFile))
                            {
                                datapath = "";
                                forcomment = "";
                            }
                            else
                            {
                                foreach (DirectoryInfo direContent in new_dir.GetDirectories())
                                {
                                    if (File.Exists(direContent + "\\" + Properties.Settings.Default.dataFile))
                                    {
                                        datapath = direContent + "\\" + Properties.Settings.Default.dataFile;
                                        forcomment = direContent.ToString();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Here datapath names a file that does not exist, so the File.Exists
                            // test below fails. A leaf folder without a data file therefore
                            // becomes a Folder node, just like one with subfolders.
                            datapath = directory + "\\" + Properties.Settings.Default.dataFile;
                            forcomment = directory;
                        }
                    }

                    // The index file for this node. An empty forcomment gives "\\daten.ini".
                    string filedata = forcomment + "\\daten.ini";

                    // With no readable data file the directory becomes a plain Folder node (the
                    // else branch).
                    if (File.Exists(datapath))
                    {
                        // Refills the shared readings. Recursion inside the loop reloads it for
                        // children.
                        ReadDocument(datapath);
                        foreach (String readingsize in readings)
                        {
                            if (readingsize.Contains("Measurementtype"))
                            {
                                char[] charsToTrim = { '=' };
                                // Parsing and matching are the same as in ImportNewDirecotry: an
                                // unlimited Split, an exact compare of dirresult[1], and an
                                // exception for a matching line without '='. Here that exception
                                // ends the whole scan, and LoadFromDirectroy returns false.
                                String[] dirresult = readingsize.Split(charsToTrim);

                                if (dirresult[1] == "Histogram" || dirresult[1] == "Pinpointing")
                                {
                                    // Requests the class name "PinPointing" for both the
                                    // "Histogram" and "Pinpointing" values.
                                    new_handle = CreateHandle("PinPointing");

                                    PinPointing new_pip = GetType(new_handle) as PinPointing;

                                    if (new_pip == null)
                                    {
                                        // continue goes to the next line of readings, not to the
                                        // next folder, so this folder can still get nodes from
                                        // later matching lines.
                                        continue;
                                    }
                                    // A new index file gets label, handle and path. An existing
                                    // one keeps its label, Kommentar and Pfad and gets only the
                                    // handle replaced. Any other keys are lost.
                                    if (!File.Exists(filedata))
                                    {
                                        FileInfo fi = new FileInfo(filedata);
                                        FileStream fs = fi.Create();
                                        fs.Close();
                                        string Mdate = "";
                                        string Mname = "";
                                        string Mtime = "";
                                        foreach (String tempstring in readings)
                                        {
                                            if (tempstring.Contains("Measurementdate"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mdate = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementname"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mname = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementtime"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mtime = result1[1];
                                            }
                                        }
                                        // write a line of text to the file
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            // In this branch a new file holds three lines, for
                                            // example Baumanzeige=Pump, Handle=17 and Pfad=C:\m\a,
                                            // with no Kommentar line.
                                            sw.WriteLine("Baumanzeige=" + Mname);
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + directory);
                                        }
                                    }
                                    else
                                    {
                                        string Baumanzeige = "";
                                        string Kommentar = "";
                                        string Path = "";
                                        // Values are cut with a limit of 2, so everything after
                                        // the first '=' is kept: "Kommentar=see=note" gives
                                        // "see=note". Keys are found with StartsWith, so their
                                        // order in the file does not matter, and the last
                                        // occurrence of a key wins.
                                        foreach (String tempstring in File.ReadAllLines(filedata, System.Text.Encoding.GetEncoding("utf-8")))
                                        {
                                            if (tempstring.StartsWith("Baumanzeige="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Baumanzeige = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Kommentar="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Kommentar = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Pfad="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Path = dirresult1[1];
                                            }
                                        }
                                        // The file is rebuilt in a fixed order: Baumanzeige,
                                        // Kommentar, Handle, Pfad. A key that was missing comes
                                        // back with an empty value, so a file without a Kommentar
                                        // line gains the line "Kommentar=".
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Baumanzeige);
                                            sw.WriteLine("Kommentar=" + Kommentar);
                                            // The old Handle line is not read back. Each scan
                                            // writes the handle just allocated, so the number in
                                            // daten.ini matches the node created in this run.
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + Path);
                                        }

                                    }

                                    // The node name is always the directory name, not the
                                    // Baumanzeige stored in daten.ini.
                                    new_pip.Name = result;
                                    aktueller_path = directory;
                                    DirectoryInfo di = new DirectoryInfo(new_pip.GetLocalDirectory(false));
                                    if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_pip.Open = 0; else new_pip.Open = 1;
                                    parent.AddPPT(new_pip);
                                    string newDir = new_pip.GetLocalDirectory(true);
                                    // Recurses into the node's directory so nested measurements
                                    // and folders hang under it.
                                    SearchDirectory(newDir, new_pip.Handle, ctrlr);
                                }
                                else if (dirresult[1] == "H2-Sensor")
                                {
                                    // The file value "H2-Sensor" becomes the class "H2Sensor", and
                                    // the node joins the parent through AddH2. The other steps
                                    // follow the PinPointing branch.
                                    new_handle = CreateHandle("H2Sensor");

                                    H2Sensor new_h2 = GetType(new_handle) as H2Sensor;

                                    if (new_h2 == null)
                                    {
                                        continue;
                                    }

                                    // The H2 branch is the only measurement branch that writes
                                    // an empty Kommentar on create.
                                    if (!File.Exists(filedata))
                                    {
                                        FileInfo fi = new FileInfo(filedata);
                                        FileStream fs = fi.Create();
                                        fs.Close();
                                        string Mdate = "";
                                        string Mname = "";
                                        string Mtime = "";
                                        foreach (String tempstring in readings)
                                        {
                                            if (tempstring.Contains("Measurementdate"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mdate = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementname"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mname = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementtime"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mtime = result1[1];
                                            }
                                        }
                                        // write a line of text to the file
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Mname);
                                            sw.WriteLine("Kommentar=");
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + directory);
                                        }
                                    }
                                    else
                                    {
                                        string Baumanzeige = "";
                                        string Kommentar = "";
                                        string Path = "";
                                        // An existing index is rebuilt with the same limit-2
                                        // parsing as in the PinPointing branch, so its Kommentar
                                        // survives unchanged.
                                        foreach (String tempstring in File.ReadAllLines(filedata, System.Text.Encoding.GetEncoding("utf-8")))
                                        {
                                            if (tempstring.StartsWith("Baumanzeige="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Baumanzeige = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Kommentar="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Kommentar = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Pfad="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Path = dirresult1[1];
                                            }
                                        }
                                        // write a line of text to the file
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Baumanzeige);
                                            sw.WriteLine("Kommentar=" + Kommentar);
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + Path);
                                        }
                                    }

                                    // Name comes from the folder on disk. Renaming the folder
                                    // renames the node on the next scan, while the Baumanzeige
                                    // kept in daten.ini stays as it was.
                                    new_h2.Name = result;
                                    aktueller_path = directory;
                                    DirectoryInfo di = new DirectoryInfo(new_h2.GetLocalDirectory(false));
                                    if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_h2.Open = 0; else new_h2.Open = 1;
                                    parent.AddH2(new_h2);
                                    string newDir = new_h2.GetLocalDirectory(true);
                                    SearchDirectory(newDir, new_h2.Handle, ctrlr);
                                }
                                else if (dirresult[1] == "Levelmeasurement")
                                {
                                    // Level measurements join the parent through AddLevelmeas.
                                    // Creating and rewriting daten.ini work as in the PinPointing
                                    // branch, with no Kommentar line on create.
                                    new_handle = CreateHandle("Levelmeasurement");

                                    Levelmeasurement new_la = GetType(new_handle) as Levelmeasurement;

                                    if (new_la == null)
                                    {

                                        continue;
                                    }
                                    if (!File.Exists(filedata))
                                    {
                                        FileInfo fi = new FileInfo(filedata);
                                        FileStream fs = fi.Create();
                                        fs.Close();
                                        string Mdate = "";
                                        string Mname = "";
                                        string Mtime = "";
                                        foreach (String tempstring in readings)
                                        {
                                            if (tempstring.Contains("Measurementdate"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mdate = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementname"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mname = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementtime"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mtime = result1[1];
                                            }
                                        }
                                        // write a line of text to the file
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Mname);
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + directory);
                                        }
                                    }
                                    else
                                    {
                                        string Baumanzeige = "";
                                        string Kommentar = "";
                                        string Path = "";
                                        foreach (String tempstring in File.ReadAllLines(filedata, System.Text.Encoding.GetEncoding("utf-8")))
                                        {
                                            if (tempstring.StartsWith("Baumanzeige="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Baumanzeige = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Kommentar="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Kommentar = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Pfad="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Path = dirresult1[1];
                                            }
                                        }
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Baumanzeige);
                                            sw.WriteLine("Kommentar=" + Kommentar);
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + Path);
                                        }

                                    }
                                    new_la.Name = result;
                                    aktueller_path = directory;
                                    DirectoryInfo di = new DirectoryInfo(new_la.GetLocalDirectory(false));
                                    if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_la.Open = 0; else new_la.Open = 1;
                                    parent.AddLevelmeas(new_la);
                                    string newDir = new_la.GetLocalDirectory(true);
                                    SearchDirectory(newDir, new_la.Handle, ctrlr);
                                }
                                else if (dirresult[1] == "Pipelocating")
                                {
                                    // Pipelocating keeps one spelling for value and class, and the
                                    // node joins the parent through AddPipeloc.
                                    new_handle = CreateHandle("Pipelocating");

                                    Pipelocating new_pilo = GetType(new_handle) as Pipelocating;

                                    if (new_pilo == null)
                                    {

                                        continue;
                                    }
                                    if (!File.Exists(filedata))
                                    {
                                        FileInfo fi = new FileInfo(filedata);
                                        FileStream fs = fi.Create();
                                        fs.Close();
                                        string Mdate = "";
                                        string Mname = "";
                                        string Mtime = "";
                                        foreach (String tempstring in readings)
                                        {
                                            if (tempstring.Contains("Measurementdate"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mdate = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementname"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mname = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementtime"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mtime = result1[1];
                                            }
                                        }
                                        // write a line of text to the file
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Mname);
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + directory);
                                        }
                                    }
                                    else
                                    {
                                        string Baumanzeige = "";
                                        string Kommentar = "";
                                        string Path = "";
                                        foreach (String tempstring in File.ReadAllLines(filedata, System.Text.Encoding.GetEncoding("utf-8")))
                                        {
                                            if (tempstring.StartsWith("Baumanzeige="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Baumanzeige = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Kommentar="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Kommentar = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Pfad="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Path = dirresult1[1];
                                            }
                                        }
                                        // write a line of text to the file
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Baumanzeige);
                                            sw.WriteLine("Kommentar=" + Kommentar);
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + Path);
                                        }

                                    }
                                    new_pilo.Name = result;
                                    aktueller_path = directory;
                                    DirectoryInfo di = new DirectoryInfo(new_pilo.GetLocalDirectory(false));
                                    if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_pilo.Open = 0; else new_pilo.Open = 1;
                                    parent.AddPipeloc(new_pilo);
                                    string newDir = new_pilo.GetLocalDirectory(true);
                                    SearchDirectory(newDir, new_pilo.Handle, ctrlr);
                                }
                                else if (dirresult[1] == "Longtermmeasurement")
                                {
                                    // Long-term measurements join the parent through
                                    // AddLongtermmeas. On create their daten.ini gets no Kommentar
                                    // line.
                                    new_handle = CreateHandle("Longtermmeasurement");

                                    Longtermmeasurement new_ltm = GetType(new_handle) as Longtermmeasurement;

                                    if (new_ltm == null)
                                    {

                                        continue;
                                    }
                                    // datapath is a field. If an earlier matching line in this
                                    // folder has already recursed, the field holds the value left
                                    // by that deeper scan when this line is reached.
                                    if (!File.Exists(filedata))
                                    {
                                        FileInfo fi = new FileInfo(filedata);
                                        FileStream fs = fi.Create();
                                        fs.Close();
                                        string Mdate = "";
                                        string Mname = "";
                                        string Mtime = "";
                                        foreach (String tempstring in readings)
                                        {
                                            if (tempstring.Contains("Measurementdate"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mdate = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementname"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mname = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementtime"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mtime = result1[1];
                                            }
                                        }
                                        // write a line of text to the file
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Mname);
                                            sw.WriteLine("Handle=" + new_handle);
                                            // This branch writes Pfad as datapath (the data file
                                            // path). The other branches write the directory.
                                            sw.WriteLine("Pfad=" + datapath);
                                        }
                                    }
                                    else
                                    {
                                        string Baumanzeige = "";
                                        string Kommentar = "";
                                        string Path = "";
                                        foreach (String tempstring in File.ReadAllLines(filedata, System.Text.Encoding.GetEncoding("utf-8")))
                                        {
                                            if (tempstring.StartsWith("Baumanzeige="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Baumanzeige = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Kommentar="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Kommentar = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Pfad="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Path = dirresult1[1];
                                            }
                                        }
                                        // write a line of text to the file
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Baumanzeige);
                                            sw.WriteLine("Kommentar=" + Kommentar);
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + Path);
                                        }

                                    }
                                    new_ltm.Name = result;
                                    aktueller_path = directory;
                                    DirectoryInfo di = new DirectoryInfo(new_ltm.GetLocalDirectory(false));
                                    if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_ltm.Open = 0; else new_ltm.Open = 1;
                                    parent.AddLongtermmeas(new_ltm);
                                    string newDir = new_ltm.GetLocalDirectory(true);
                                    SearchDirectory(newDir, new_ltm.Handle, ctrlr);
                                }

                            }
                        }

                    }
                    else
                    { //Folder//
                        // A directory with no data file becomes a Folder. Its daten.ini gets
                        // label and handle anew and keeps its other lines, such as Kommentar or
                        // Pfad.
                        new_handle = CreateHandle("Folder");

                        Folder new_fol = GetType(new_handle) as Folder;

                        if (new_fol == null)
                        {

                            // This continue sits directly in the foreach over directories, so it
                            // skips the whole directory.
                            continue;
                        }
                        // write a line of text to the file
                        string[] kept = File.Exists(directory + "\\daten.ini") ? File.ReadAllLines(directory + "\\daten.ini", System.Text.Encoding.GetEncoding("utf-8")) : new string[0];
                        // This branch writes directory\daten.ini directly, not the path built from
                        // forcomment. That path is "" here whenever the folder has subfolders.
                        using (StreamWriter sw = new StreamWriter(directory + "\\daten.ini"))
                        {
                            sw.WriteLine("Baumanzeige=" + result);
                            sw.WriteLine("Handle=" + new_handle);
                            foreach (String line in kept)
                                if (!line.StartsWith("Baumanzeige=") && !line.StartsWith("Handle="))
                                    sw.WriteLine(line);
                        }

                        new_fol.Name = result;
                        aktueller_path = directory;
                        DirectoryInfo di = new DirectoryInfo(new_fol.GetLocalDirectory(false));
                        if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_fol.Open = 0; else new_fol.Open = 1;
                        parent.AddFolder(new_fol);
                        string newDir = new_fol.GetLocalDirectory(true);
                        // tempHandle keeps its value across loop passes. If the lookup failed, the
                        // recursion would use the previous folder's handle or hParent.
                        Folder temp = _modelTypes[new_fol.Handle] as Folder;
                        if (temp != null)
                        {
                            tempHandle = new_fol.Handle;
                        }
                        SearchDirectory(newDir, tempHandle, ctrlr);
                    }
                }

            }
            // Same handling as above for subfolders without info.ini. Whether a folder has
            // info.ini only changes the order, not how it is treated.
            foreach (String directory in directoriesWithoutIni)
            {
                // Folders reach this loop when no info.ini sits directly in them, including ones
                // that hold only the data file.
                String result = Path.GetFileName(directory.TrimEnd(Path.DirectorySeparatorChar));
                Folder child = parent.Folders.Find(f => f.Name == result);
                if (child == null)
                {
                    // datapath and forcomment are chosen as in the first loop. The new values
                    // replace whatever the previous directory or a recursive call left in these
                    // fields.
                    if (File.Exists(directory + "\\" + Properties.Settings.Default.dataFile))
                    {
                        datapath = directory + "\\" + Properties.Settings.Default.dataFile;
                        forcomment = directory;
                    }
                    else
                    {
                        DirectoryInfo new_dir = new DirectoryInfo(directory);
                        if (new_dir.GetDirectories().Count() != 0)
                        {
                            if (!File.Exists(directory + "\\" + Properties.Settings.Default.dataFile))
                            {
                                datapath = "";
                                forcomment = "";
                            }
                            else
                            {
                                foreach (DirectoryInfo direContent in new_dir.GetDirectories())
                                {
                                    if (File.Exists(direContent + "\\" + Properties.Settings.Default.dataFile))
                                    {
                                        datapath = direContent + "\\" + Properties.Settings.Default.dataFile;
                                        forcomment = direContent.ToString();
                                    }
                                }
                            }
                        }
                        else
                        {
                            datapath = directory + "\\" + Properties.Settings.Default.dataFile;
                            forcomment = directory;
                        }
                    }

                    // Built before any recursion, so every node made from this folder's data file
                    // uses the same daten.ini path.
                    string filedata = forcomment + "\\daten.ini";

                    if (File.Exists(datapath))
                    {
                        // readings now holds this folder's data file, replacing what the previous
                        // directory or its recursive calls loaded.
                        ReadDocument(datapath);
                        foreach (String readingsize in readings)
                        {
                            if (readingsize.Contains("Measurementtype"))
                            {
                                char[] charsToTrim = { '=' };
                                String[] dirresult = readingsize.Split(charsToTrim);

                                if (dirresult[1] == "Histogram" || dirresult[1] == "Pinpointing")
                                {
                                    // PinPointing is handled as in the first loop: the class
                                    // "PinPointing", a three-line file on create, a four-line
                                    // rewrite when the file exists, then AddPPT and recursion.
                                    new_handle = CreateHandle("PinPointing");

                                    PinPointing new_pip = GetType(new_handle) as PinPointing;

                                    if (new_pip == null)
                                    {

                                        continue;
                                    }
                                    if (!File.Exists(filedata))
                                    {
                                        FileInfo fi = new FileInfo(filedata);
                                        FileStream fs = fi.Create();
                                        fs.Close();
                                        string Mdate = "";
                                        string Mname = "";
                                        string Mtime = "";
                                        foreach (String tempstring in readings)
                                        {
                                            if (tempstring.Contains("Measurementdate"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mdate = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementname"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mname = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementtime"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mtime = result1[1];
                                            }
                                        }
                                        // write a line of text to the file
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Mname);
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + directory);
                                        }
                                    }
                                    else
                                    {
                                        string Baumanzeige = "";
                                        string Kommentar = "";
                                        string Path = "";
                                        foreach (String tempstring in File.ReadAllLines(filedata, System.Text.Encoding.GetEncoding("utf-8")))
                                        {
                                            if (tempstring.StartsWith("Baumanzeige="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Baumanzeige = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Kommentar="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Kommentar = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Pfad="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Path = dirresult1[1];
                                            }
                                        }
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Baumanzeige);
                                            sw.WriteLine("Kommentar=" + Kommentar);
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + Path);
                                        }

                                    }
                                    new_pip.Name = result;
                                    aktueller_path = directory;
                                    DirectoryInfo di = new DirectoryInfo(new_pip.GetLocalDirectory(false));
                                    if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_pip.Open = 0; else new_pip.Open = 1;
                                    parent.AddPPT(new_pip);
                                    string newDir = new_pip.GetLocalDirectory(true);
                                    SearchDirectory(newDir, new_pip.Handle, ctrlr);
                                }
                                else if (dirresult[1] == "H2-Sensor")
                                {
                                    // H2 nodes join the parent through AddH2, and their create
                                    // step writes an empty Kommentar line, as in the first loop.
                                    new_handle = CreateHandle("H2Sensor");

                                    H2Sensor new_h2 = GetType(new_handle) as H2Sensor;

                                    if (new_h2 == null)
                                    {

                                        continue;
                                    }
                                    if (!File.Exists(filedata))
                                    {
                                        FileInfo fi = new FileInfo(filedata);
                                        FileStream fs = fi.Create();
                                        fs.Close();
                                        string Mdate = "";
                                        string Mname = "";
                                        string Mtime = "";
                                        foreach (String tempstring in readings)
                                        {
                                            if (tempstring.Contains("Measurementdate"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mdate = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementname"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mname = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementtime"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mtime = result1[1];
                                            }
                                        }
                                        // write a line of text to the file
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Mname);
                                            sw.WriteLine("Kommentar=");
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + directory);
                                        }
                                    }
                                    else
                                    {
                                        string Baumanzeige = "";
                                        string Kommentar = "";
                                        string Path = "";
                                        foreach (String tempstring in File.ReadAllLines(filedata, System.Text.Encoding.GetEncoding("utf-8")))
                                        {
                                            if (tempstring.StartsWith("Baumanzeige="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Baumanzeige = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Kommentar="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Kommentar = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Pfad="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Path = dirresult1[1];
                                            }
                                        }
                                        // write a line of text to the file
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Baumanzeige);
                                            sw.WriteLine("Kommentar=" + Kommentar);
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + Path);
                                        }
                                    }
                                    new_h2.Name = result;
                                    aktueller_path = directory;
                                    DirectoryInfo di = new DirectoryInfo(new_h2.GetLocalDirectory(false));
                                    if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_h2.Open = 0; else new_h2.Open = 1;
                                    parent.AddH2(new_h2);
                                    string newDir = new_h2.GetLocalDirectory(true);
                                    SearchDirectory(newDir, new_h2.Handle, ctrlr);
                                }
                                else if (dirresult[1] == "Levelmeasurement")
                                {
                                    // Level measurements join the parent through AddLevelmeas,
                                    // with the same three-line file on create.
                                    new_handle = CreateHandle("Levelmeasurement");

                                    Levelmeasurement new_la = GetType(new_handle) as Levelmeasurement;

                                    if (new_la == null)
                                    {

                                        continue;
                                    }
                                    if (!File.Exists(filedata))
                                    {
                                        FileInfo fi = new FileInfo(filedata);
                                        FileStream fs = fi.Create();
                                        fs.Close();
                                        string Mdate = "";
                                        string Mname = "";
                                        string Mtime = "";
                                        foreach (String tempstring in readings)
                                        {
                                            if (tempstring.Contains("Measurementdate"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mdate = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementname"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mname = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementtime"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mtime = result1[1];
                                            }
                                        }
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Mname);
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + directory);
                                        }
                                    }
                                    else
                                    {
                                        string Baumanzeige = "";
                                        string Kommentar = "";
                                        string Path = "";
                                        foreach (String tempstring in File.ReadAllLines(filedata, System.Text.Encoding.GetEncoding("utf-8")))
                                        {
                                            if (tempstring.StartsWith("Baumanzeige="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Baumanzeige = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Kommentar="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Kommentar = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Pfad="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Path = dirresult1[1];
                                            }
                                        }
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Baumanzeige);
                                            sw.WriteLine("Kommentar=" + Kommentar);
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + Path);
                                        }

                                    }
                                    new_la.Name = result;
                                    aktueller_path = directory;
                                    DirectoryInfo di = new DirectoryInfo(new_la.GetLocalDirectory(false));
                                    if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_la.Open = 0; else new_la.Open = 1;
                                    parent.AddLevelmeas(new_la);
                                    string newDir = new_la.GetLocalDirectory(true);
                                    SearchDirectory(newDir, new_la.Handle, ctrlr);
                                }
                                else if (dirresult[1] == "Pipelocating")
                                {
                                    // Pipelocating nodes join the parent through AddPipeloc, and
                                    // all other steps follow the first loop.
                                    new_handle = CreateHandle("Pipelocating");

                                    Pipelocating new_pilo = GetType(new_handle) as Pipelocating;

                                    if (new_pilo == null)
                                    {

                                        continue;
                                    }
                                    if (!File.Exists(filedata))
                                    {
                                        FileInfo fi = new FileInfo(filedata);
                                        FileStream fs = fi.Create();
                                        fs.Close();
                                        string Mdate = "";
                                        string Mname = "";
                                        string Mtime = "";
                                        foreach (String tempstring in readings)
                                        {
                                            if (tempstring.Contains("Measurementdate"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mdate = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementname"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mname = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementtime"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mtime = result1[1];
                                            }
                                        }
                                        // write a line of text to the file
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Mname);
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + directory);
                                        }
                                    }
                                    else
                                    {
                                        string Baumanzeige = "";
                                        string Kommentar = "";
                                        string Path = "";
                                        foreach (String tempstring in File.ReadAllLines(filedata, System.Text.Encoding.GetEncoding("utf-8")))
                                        {
                                            if (tempstring.StartsWith("Baumanzeige="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Baumanzeige = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Kommentar="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Kommentar = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Pfad="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Path = dirresult1[1];
                                            }
                                        }
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Baumanzeige);
                                            sw.WriteLine("Kommentar=" + Kommentar);
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + Path);
                                        }

                                    }
                                    new_pilo.Name = result;
                                    aktueller_path = directory;
                                    DirectoryInfo di = new DirectoryInfo(new_pilo.GetLocalDirectory(false));
                                    if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_pilo.Open = 0; else new_pilo.Open = 1;
                                    parent.AddPipeloc(new_pilo);
                                    string newDir = new_pilo.GetLocalDirectory(true);
                                    SearchDirectory(newDir, new_pilo.Handle, ctrlr);
                                }
                                else if (dirresult[1] == "Longtermmeasurement")
                                {
                                    // Long-term measurements join the parent through
                                    // AddLongtermmeas. As in the first loop, the create step takes
                                    // Pfad from the datapath field.
                                    new_handle = CreateHandle("Longtermmeasurement");

                                    Longtermmeasurement new_ltm = GetType(new_handle) as Longtermmeasurement;

                                    if (new_ltm == null)
                                    {

                                        continue;
                                    }
                                    if (!File.Exists(filedata))
                                    {
                                        FileInfo fi = new FileInfo(filedata);
                                        FileStream fs = fi.Create();
                                        fs.Close();
                                        string Mdate = "";
                                        string Mname = "";
                                        string Mtime = "";
                                        foreach (String tempstring in readings)
                                        {
                                            if (tempstring.Contains("Measurementdate"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mdate = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementname"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mname = result1[1];
                                            }
                                            if (tempstring.Contains("Measurementtime"))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] result1 = tempstring.Split(charsToTrim1);
                                                Mtime = result1[1];
                                            }
                                        }
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Mname);
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + datapath);
                                        }
                                    }
                                    else
                                    {
                                        string Baumanzeige = "";
                                        string Kommentar = "";
                                        string Path = "";
                                        foreach (String tempstring in File.ReadAllLines(filedata, System.Text.Encoding.GetEncoding("utf-8")))
                                        {
                                            if (tempstring.StartsWith("Baumanzeige="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Baumanzeige = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Kommentar="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Kommentar = dirresult1[1];
                                            }
                                            if (tempstring.StartsWith("Pfad="))
                                            {
                                                char[] charsToTrim1 = { '=' };
                                                String[] dirresult1 = tempstring.Split(charsToTrim1, 2);
                                                Path = dirresult1[1];
                                            }
                                        }
                                        using (StreamWriter sw = new StreamWriter(filedata))
                                        {
                                            sw.WriteLine("Baumanzeige=" + Baumanzeige);
                                            sw.WriteLine("Kommentar=" + Kommentar);
                                            sw.WriteLine("Handle=" + new_handle);
                                            sw.WriteLine("Pfad=" + Path);
                                        }

                                    }
                                    new_ltm.Name = result;
                                    aktueller_path = directory;
                                    DirectoryInfo di = new DirectoryInfo(new_ltm.GetLocalDirectory(false));
                                    if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_ltm.Open = 0; else new_ltm.Open = 1;
                                    parent.AddLongtermmeas(new_ltm);
                                    string newDir = new_ltm.GetLocalDirectory(true);
                                    SearchDirectory(newDir, new_ltm.Handle, ctrlr);
                                }
                            }
                        }
                    }
                    else
                    { //Folder//
                        
                        // Directories without a readable data file become Folder nodes here too,
                        // with the same daten.ini rewrite that keeps other lines.
                        new_handle = CreateHandle("Folder");

                        Folder new_fol = GetType(new_handle) as Folder;

                        if (new_fol == null)
                        {

                            continue;
                        }
                        // Read before the writer truncates the file, as in the first loop. A
                        // folder without daten.ini starts from an empty line array, so its new
                        // file holds only the Baumanzeige and Handle lines.
                        string[] kept = File.Exists(directory + "\\daten.ini") ? File.ReadAllLines(directory + "\\daten.ini", System.Text.Encoding.GetEncoding("utf-8")) : new string[0];
                        using (StreamWriter sw = new StreamWriter(directory + "\\daten.ini"))
                        {
                            sw.WriteLine("Baumanzeige=" + result);
                            sw.WriteLine("Handle=" + new_handle);
                            foreach (String line in kept)
                                if (!line.StartsWith("Baumanzeige=") && !line.StartsWith("Handle="))
                                    sw.WriteLine(line);
                        }

                        new_fol.Name = result;
                       
                        aktueller_path = directory;
                        DirectoryInfo di = new DirectoryInfo(new_fol.GetLocalDirectory(false));
                        if ((di.Attributes & FileAttributes.Archive) == FileAttributes.Archive) new_fol.Open = 0; else new_fol.Open = 1;
                        parent.AddFolder(new_fol);
                        string newDir = new_fol.GetLocalDirectory(true);
                        // tempHandle is shared by both loops, so here it may still hold a handle
                        // that was set during the first loop.
                        Folder temp = _modelTypes[new_fol.Handle] as Folder;
                        if (temp != null)
                        {
                            tempHandle = new_fol.Handle;
                        }
                        SearchDirectory(newDir, tempHandle, ctrlr);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the marker number as given. It is not checked.
        /// </summary>
        internal void Highlight_Marker(String i)
        {

            numberwhichplayed = i;

        }

        /// <summary>
        /// Checks that parent is a Folder, then returns 0 in every case.
        /// </summary>
        private uint ImportMeasurement(string sourcePath, uint parent)
        {
            uint new_handle = 0;
            String[] dirName = sourcePath.Split('\\');
            String folder = dirName[dirName.Length - 1];
            Folder hasparent = GetType(parent) as Folder;

            if (hasparent == null) return 0;

            return new_handle;
        }
        #endregion
        #endregion
    }
}
