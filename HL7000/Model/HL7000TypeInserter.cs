/*
 * Handles the callbacks of a model insertion pass for an HL7000Controller. On begin it reads the
 * type name for the handle, asks the controller to create that type, and stamps the parent and
 * after handles onto it; on end it always continues.
 */
using HL7000.Controllers;
using ModelController;

namespace HL7000.Model {
    public class HL7000TypeInserter : ModelInserter {

        #region Constructors
        public HL7000TypeInserter(HL7000Controller ctrlr)
            : base(ctrlr) { }

        #endregion

        #region Methods

        protected override ModelAction.EAction OnBegin(uint handle, uint hParent, uint hAfter = 0) {
            ModelAction.EAction eAction = ModelAction.EAction.EActionContinue;

            // A zero handle or a controller of another kind stops the pass. An empty name skips
            // creation but continues, while a failed creation stops.
            if (handle != 0) {
                var ctrlr = _controller as HL7000Controller;

                if (ctrlr != null) {
                    string name = ctrlr.GetTypeName(handle);
                    if (!string.IsNullOrEmpty(name)) {
                        ModelType type = ctrlr.CreateType(handle, hParent, name);
                        if (type == null) {
                            return ModelAction.EAction.EActionStop;
                        }
                        type.ParentHandle = hParent;
                        type.AfterHandle = hAfter;
                    }
                } else
                    eAction = ModelAction.EAction.EActionStop;
            } else
                eAction = ModelAction.EAction.EActionStop;

            return eAction;
        }

        protected override ModelAction.EAction OnEnd(uint handle, uint hParent, uint hAfter = 0) {
            ModelAction.EAction eAction = ModelAction.EAction.EActionContinue;

            return eAction;
        }

        #endregion
    }
}
