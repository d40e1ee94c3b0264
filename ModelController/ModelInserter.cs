/*
 * Specializes ModelAction so that OnBegin and OnEnd receive the parent handle of each node during
 * a tree walk. The parent is tracked in _currParentHandle: Begin makes the current node the parent
 * for its children, and End resets it to that node's real parent from the controller.
 */
namespace ModelController
{
    public abstract class ModelInserter : ModelAction
    {
        public ModelInserter(Controller ctrlr) : base(ctrlr)
        {

        }

        /// <summary>
        /// Without a controller, OnBegin is skipped and Continue is returned, so the walk still
        /// descends.
        /// </summary>
        protected override ModelAction.EAction Begin(uint handle)
        {
            ModelAction.EAction eRet = EAction.EActionContinue;

            if (_controller != null)
            {
                uint hParent = _currParentHandle;
                uint hAfter = _afterHandle;
                eRet = OnBegin(handle, hParent, hAfter);

                if (eRet != EAction.EActionStop)
                    _currParentHandle = handle;
            }
            return eRet;
        }

        /// <summary>
        /// Unlike Begin, the parent comes from GetParent rather than the tracked value, so the next
        /// sibling's Begin sees the correct parent.
        /// </summary>
        protected override ModelAction.EAction End(uint handle)
        {
            uint hParent = _controller.GetParent(handle);
            uint hAfter = _afterHandle;

            ModelAction.EAction eRet = OnEnd(handle, hParent, hAfter);

            if (eRet != EAction.EActionStop)
                _currParentHandle = hParent;

            return eRet;
        }

        protected abstract ModelAction.EAction OnBegin(uint handle, uint hParent, uint hAfter = 0);
        protected abstract ModelAction.EAction OnEnd(uint handle, uint hParent, uint hAfter = 0);

        /// <summary>
        /// Starts at 0, so the root of an Apply walk is given parent handle 0.
        /// </summary>
        private uint _currParentHandle;
        private uint _afterHandle;

    }
}
