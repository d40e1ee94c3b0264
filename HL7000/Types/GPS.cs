/*
 * Models a GPS tree node with a name, an open flag persisted as an attribute, and a list of child
 * GPS nodes. Each child fills that list by adding itself to its parent during Create. The root,
 * recognized by a fixed handle, is named GPS instead of reading attributes.
 */
using System.Collections.Generic;
using ModelController;

namespace HL7000.Types {
    public class GPS : ModelType {
        public string new_name;
        protected int _open = 0;
        private List<GPS> _gps = new List<GPS>();

        #region Properties
        public int Open {
            get { return _open; }
            set {
                _open = value;
                if (Controller != null)
                    Controller.SetTypeAttribute(this, "open", _open.ToString(), true);
            }
        }

        public List<GPS> GPSs {
            get { return _gps; }
            set { _gps = value; }
        }
        #endregion


        public GPS(uint handle)
            : base(handle) { }

        public GPS(uint handle, uint phandle, string name)
            : this(handle) {
            _parentHandle = phandle;
            _name = name;
        }


        #region Actions

        public override void Update(Controller ctrlr) {
            if (_handle != 0xFFFF0000u) {
                _name = ctrlr.GetTypeAttribute(_handle, "name");  // Name
                // A missing or non-numeric open attribute resets the flag to 0.
                if (!int.TryParse(ctrlr.GetTypeAttribute(_handle, "open"), out _open))
                    _open = 0;
            } else
                _name = "GPS";                              // Root
        }

        public override void Create(Controller ctrlr) {
            base.Create(ctrlr);

            GPS p = ctrlr.GetParentType(_handle) as GPS;
            if (p != null)
                p.GPSs.Add(this);
        }

        public override void Edit(Controller ctrlr) {
            // Only checks that the parent is a GPS node; nothing is shown or changed.
            GPS folder1 = ctrlr.GetType(_parentHandle) as GPS;
            if (folder1 == null)
                return;
        }

        public void Copy(GPS folder) {
            _name = folder.Name;
        }

        /// <summary>
        /// Inserts the folder under this node's handle in the controller and returns whether that
        /// worked; no child list here records it.
        /// </summary>
        public bool AddFolder(Folder folder) {
            if (folder == null)
                return false;

            if (Controller == null)
                return false;

            if (!Controller.InsertChild(folder, _handle, 0, true))
                return false;

            return true;
        }
        public bool IsDuplicate(ref string name, bool requireNew) {
            // Returns false with no controller and true otherwise, whether or not the parent
            // lookup finds a type. Neither name nor requireNew affects the result.
            if (Controller == null) return false;
            ModelType mtype = Controller.GetType(_parentHandle);
            if (mtype != null) {
                return true;
            }


            return true;
        }


        public bool IsRoot {
            get { return _handle == 0xFFFF0000u; }
        }

        #endregion



    }
}
