/*
 * Wraps one tree node, identified by its handle, and works through a Controller bound by Create.
 * Remove deletes the subtree through the controller's GetChildren, GetType and RemoveChild.
 * IsParent climbs ancestors through cached parent handles. Setting Name pushes the value to the
 * controller as the "name" attribute.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ModelController
{
    /// <summary>
    /// Model的属性编辑
    /// </summary>
    public abstract class ModelType
    {
        public ModelType(uint handle)
        {
            _handle = handle;
        }

        public abstract void Edit(Controller ctrlr);

        /// <summary>
        /// Only the first non-null controller is kept. Later calls still pass the new ctrlr to
        /// Update, but Remove and IsParent keep using the first one.
        /// </summary>
        public virtual void Create(Controller ctrlr)
        {
            if (_controller == null)
                _controller = ctrlr;

            Update(ctrlr);
        }

        public abstract void Update(Controller ctrlr);

        /// <summary>
        /// Children are removed depth-first before this node. Children without a cached ModelType
        /// are skipped, and their results are ignored; only this node's RemoveChild result is
        /// returned.
        /// </summary>
        public virtual bool Remove()
        {
            if (_controller == null)
                return false;

            List<uint> childList = new List<uint>();
            _controller.GetChildren(_handle, childList);
            foreach (uint hChild in childList)
            {
                ModelType childType = _controller.GetType(hChild);
                if (childType != null)
                    childType.Remove();
            }

            return _controller.RemoveChild(this);
        }

        /// <summary>
        /// Recursive ancestor check. Example: with chain 3→2→1, calling IsParent(1) on node 3 looks
        /// up 2, then asks 2, which finds 1 and returns true. It stops with false at the first
        /// ancestor missing from the cache.
        /// </summary>
        public bool IsParent(uint handle)
        {
            if (_controller == null)
                return false;

            ModelType tParent = _controller.GetType(_parentHandle);
            if (tParent == null)
                return false;

            if (tParent._handle == handle)
                return true;
            else
                return tParent.IsParent(handle);
        }

        #region Properties
        [Browsable(false)]
        public Controller Controller { get { return _controller; } }
        [Browsable(false)]
        public uint Handle
        {
            get { return _handle; }
            set { _handle = value; }
        }
        [Browsable(false)]
        public uint ParentHandle
        {
            get { return _parentHandle; }
            set { _parentHandle = value; }
        }
        [Browsable(false)]
        public uint AfterHandle
        {
            get { return _afterHandle; }
            set { _afterHandle = value; }
        }

        [Browsable(false)]
        public string Name
        {
            get { return _name; }
            // Sets the field before notifying, so ModelChanged listeners already read the new
            // name.
            set
            {
                _name = value;
                if (this.Controller != null)
                    this.Controller.SetTypeAttribute(this, "name", _name);
            }
        }
        #endregion

        private Controller _controller;
        protected uint _handle;
        protected uint _parentHandle;
        protected uint _afterHandle;
        protected string _name;
    }
}
