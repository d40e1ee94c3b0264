/*
 * Serves as the abstract base for a tree of model items addressed by uint handles. Its public
 * methods forward to protected On* hooks that subclasses implement, then raise the matching
 * events. CreateType caches the ModelType objects it builds in _modelTypes so that GetType and
 * GetParentType can find them, while the tree structure itself is queried through the abstract
 * GetParent and GetChildren. The current selection is kept in _selectedTypes, and two public lists
 * hold the lines of a text file and the GPS strings passed to ToGPSList.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ModelController
{
    public abstract class Controller
    {
        public delegate void ModelTypeEventHandler(ModelType item, Controller ctrlr);
        public delegate void ModelSelectEventHandler(List<ModelType> items, Controller ctrlr);
        public delegate void ModelEventHandler(Controller ctrlr);

        public string messungsart = "keine";
        /// <summary>
        /// Filled by ReadDocument with one entry per file line, in file order.
        /// </summary>
        public List<string> readings = new List<string>(); //Read the Doc
        public List<string> gps_list = new List<string>();

        public Controller()
        {
            _selectedTypes = new List<ModelType>();
            _modelTypes = new Dictionary<uint, ModelType>();
        }

        #region For Modify Mode Tree
        public uint CreateHandle(string sType)
        {
            return OnCreateHandle(sType);
        }

        /// <summary>
        /// Whatever OnInsertChild returns, the parent and after handles are stored on the item and
        /// ModelInserted is raised. Listeners therefore also see insertions that the hook rejected.
        /// </summary>
        public bool InsertChild(ModelType item, uint hParent, uint hAfter = 0, bool bAddUndoRedo = true)
        {
            bool bRet = OnInsertChild(item, hParent, hAfter);
            item.ParentHandle = hParent;
            item.AfterHandle = hAfter;

            if (ModelInserted != null)
                ModelInserted(item, this);

            return bRet;
        }

        /// <summary>
        /// The list is cleared before the existence check, so a missing path leaves readings empty
        /// rather than keeping the previous file's lines.
        /// </summary>
        public void ReadDocument(string data) //Read the Doc
        {
            readings.Clear();
            if (File.Exists(data))
            {
                string[] s = File.ReadAllLines(data, Encoding.Default);

                foreach (var line in s)
                {
                    readings.Add(line);
                }
            }
        }

        public void ToGPSList(string act_gps)
        {
            gps_list.Add(act_gps);
        }

        /// <summary>
        /// ModelRemoving fires before the hook and ModelRemoved after it, both regardless of
        /// whether OnRemveChild succeeds.
        /// </summary>
        public bool RemoveChild(ModelType item, bool bAddUndoRedo = true)
        {
            if (ModelRemoving != null)
                ModelRemoving(item, this);

            bool bRet = OnRemveChild(item);

            if (ModelRemoved != null)
                ModelRemoved(item, this);

            return bRet;
        }

        /// <summary>
        /// The reference check matters. Passing _selectedTypes itself would otherwise clear it and
        /// then AddRange an empty list, losing the selection. With bClearOldSelection false, items
        /// are appended without removing duplicates. The hook receives only the new items, but the
        /// event receives the whole selection.
        /// </summary>
        public void SelectType(List<ModelType> items, bool bClearOldSelection = true)
        {
            if (_selectedTypes == items)
                return;

            if (bClearOldSelection)
                _selectedTypes.Clear();
            _selectedTypes.AddRange(items);
            OnSeletctType(items);

            if (ModelSelectChanged != null)
                ModelSelectChanged(_selectedTypes, this);
        }
        #endregion

        /// <summary>
        /// Only handles cached by CreateType are found; any other handle gives null.
        /// </summary>
        public ModelType GetType(uint handle)
        {
            if (_modelTypes.ContainsKey(handle))
                return _modelTypes[handle];
            return null;
        }

        /// <summary>
        /// Returns null both for a root and for a parent whose ModelType was never cached.
        /// </summary>
        public ModelType GetParentType(uint handle)
        {
            uint hParent = GetParent(handle);
            return GetType(hParent);
        }

        /// <summary>
        /// Empties only the handle cache; _selectedTypes and the tree behind GetParent/GetChildren
        /// are untouched.
        /// </summary>
        public void ClearTypes()
        {
            _modelTypes.Clear();
        }

        /// <summary>
        /// When OnCreateType returns null, nothing is cached and null is passed back to the caller.
        /// </summary>
        public ModelType CreateType(uint handle, uint hParent, string sType)
        {
            ModelType mdType = OnCreateType(handle, sType);
            if (mdType != null)
            {
                mdType.ParentHandle = hParent;
                _modelTypes[handle] = mdType; // can override an existing key-value pair            
            }

            return mdType;
        }

        /// <summary>
        /// ModelChanged fires only when the hook reports success and bNotify is true. Callers can
        /// set bNotify to false to batch several attribute changes silently.
        /// </summary>
        public bool SetTypeAttribute(ModelType item, string attrName, string value, bool bNotify = true)
        {
            bool bRet = OnSetTypeAttribute(item, attrName, value);
            if (bRet && bNotify)
                if (ModelChanged != null)
                    ModelChanged(item, this);

            return bRet;
        }

        /// <summary>
        /// When a path is given, OnOpenedDocument's result replaces OnNewDocument's. For example,
        /// OnNewDocument false and OnOpenedDocument true returns true.
        /// </summary>
        public bool NewDocument(string name, string path = "")
        {
            bool bRet = OnNewDocument(name);
            if (!string.IsNullOrEmpty(path))
            {
                bRet = OnOpenedDocument(path);
            }

            return bRet;
        }

        /// <summary>
        /// ModelLoaded fires only if OnOpenDocument succeeds. OnOpenedDocument still runs either
        /// way, and its result is the return value.
        /// </summary>
        public bool OpenDocument(string name)
        {
            if (OnOpenDocument(name))
                if (ModelLoaded != null)
                    ModelLoaded(this);
            return OnOpenedDocument(name);
        }

        public bool SaveDocument(string name)
        {
            return OnSaveDocument(name);
        }

        public abstract uint GetParent(uint handle);
        public abstract int GetChildren(uint handle, List<uint> hChildren);
        public abstract string GetTypeName(uint handle);
        public abstract string GetTypeAttribute(uint handle, string attrName);
        public abstract void GetChildrenType(uint handle, string typeName, List<uint> hChildren);

        protected abstract uint OnCreateHandle(string sType);
        protected abstract bool OnInsertChild(ModelType item, uint hParent, uint hAfter);
        protected abstract bool OnRemveChild(ModelType item);
        protected abstract bool OnSetTypeAttribute(ModelType item, string attrName, string value);
        protected abstract ModelType OnCreateType(uint handle, string sType);
        protected abstract void OnSeletctType(List<ModelType> items);
        protected abstract bool OnOpenDocument(string name);
        protected abstract bool OnNewDocument(string name);
        protected abstract bool OnSaveDocument(string name);
        protected abstract bool OnOpenedDocument(string name);

        public event ModelTypeEventHandler ModelInserted;
        public event ModelTypeEventHandler ModelRemoving;
        public event ModelTypeEventHandler ModelRemoved;
        public event ModelTypeEventHandler ModelChanged;
        public event ModelSelectEventHandler ModelSelectChanged;
        public event ModelEventHandler ModelLoaded;

        public ModelType selectedInTree;

        /// <summary>
        /// Maps each handle to its ModelType wrapper; entries are added or replaced only by
        /// CreateType.
        /// </summary>
        protected Dictionary<uint, ModelType> _modelTypes;
        protected List<ModelType> _selectedTypes;
    }
}
