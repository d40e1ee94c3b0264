/*
 * Test doubles for ModelController. TestController builds trees of TestType nodes and can refuse
 * inserts, and ModelTestController does the same for HL7000.Model's XmlController.
 * RecordingAction, RecordingInserter and RecordingStep log the order of walks, the parent seen for
 * each handle, and undo and redo calls.
 */
using System.Collections.Generic;
using HL7000.Controllers;
using ModelController;
using ModelController.UndoRedo;

namespace HL7000.Tests
{
    /// <summary>The least XmlController: every type name but "none" makes a TestType.</summary>
    class TestController : XmlController
    {
        /// <summary>
        /// When set, the base insert is never called; the tests show InsertChild still records the
        /// parent and raises ModelInserted.
        /// </summary>
        public bool RefuseInsert;

        protected override bool OnInsertChild(ModelType item, uint hParent, uint hAfter)
        {
            return !RefuseInsert && base.OnInsertChild(item, hParent, hAfter);
        }

        protected override ModelType OnCreateType(uint handle, string sType)
        {
            // Null for "none" lets the tests check that CreateType caches nothing.
            if (sType == "none")
                return null;
            TestType type = new TestType(handle);
            // The type runs Create before it is returned, as the program's own types do.
            type.Create(this);
            return type;
        }

        protected override void OnSeletctType(List<ModelType> items) { }
        protected override bool OnOpenedDocument(string name) { return true; }

        public TestType Add(uint hParent, string sType = "node")
        {
            return Add(this, hParent, sType);
        }

        /// <summary>Creates a handle and its cached type and inserts it under hParent.</summary>
        public static TestType Add(Controller ctrl, uint hParent, string sType = "node")
        {
            // A handle is created for sType and its type is made under hParent; the cast expects
            // OnCreateType's TestType.
            TestType type = (TestType)ctrl.CreateType(ctrl.CreateHandle(sType), hParent, sType);
            ctrl.InsertChild(type, hParent);
            return type;
        }
    }

    /// <summary>The same least subclass of the other XmlController, in HL7000.Model.</summary>
    class ModelTestController : HL7000.Model.XmlController
    {
        protected override ModelType OnCreateType(uint handle, string sType)
        {
            TestType type = new TestType(handle);
            type.Create(this);
            return type;
        }

        protected override void OnSeletctType(List<ModelType> items) { }
        protected override bool OnOpenedDocument(string name) { return true; }
    }

    class TestType : ModelType
    {
        public TestType(uint handle) : base(handle) { }
        public override void Edit(Controller ctrlr) { }
        public override void Update(Controller ctrlr) { }
    }

    /// <summary>Records "B h" and "E h" and answers Begin from Results (Continue when absent).</summary>
    class RecordingAction : ModelAction
    {
        public List<string> Calls = new List<string>();
        /// <summary>
        /// Per-handle answers for Begin; handles not listed continue the walk.
        /// </summary>
        public Dictionary<uint, EAction> Results = new Dictionary<uint, EAction>();

        public RecordingAction(Controller ctrlr) : base(ctrlr) { }

        protected override EAction Begin(uint handle)
        {
            Calls.Add("B " + handle);
            // Logging happens before the answer, so a rejected or stopping handle still appears as
            // "B h".
            return Results.TryGetValue(handle, out EAction result) ? result : EAction.EActionContinue;
        }

        protected override EAction End(uint handle)
        {
            Calls.Add("E " + handle);
            return EAction.EActionContinue;
        }
    }

    class RecordingInserter : ModelInserter
    {
        /// <summary>
        /// Maps each handle to the parent OnBegin received; a later visit overwrites the entry.
        /// </summary>
        public Dictionary<uint, uint> Parents = new Dictionary<uint, uint>();

        public RecordingInserter(Controller ctrlr) : base(ctrlr) { }

        protected override EAction OnBegin(uint handle, uint hParent, uint hAfter = 0)
        {
            Parents[handle] = hParent;
            return EAction.EActionContinue;
        }

        protected override EAction OnEnd(uint handle, uint hParent, uint hAfter = 0)
        {
            return EAction.EActionContinue;
        }
    }

    class RecordingStep : UndoRedoHandler
    {
        private readonly string _name;
        private readonly List<string> _log;

        /// <summary>
        /// Has no controller; the steps only log to the shared list, so its order shows the
        /// manager's order of calls.
        /// </summary>
        public RecordingStep(string name, List<string> log) : base(null)
        {
            _name = name;
            _log = log;
        }

        public override void Undo() { _log.Add("undo " + _name); }
        public override void Redo() { _log.Add("redo " + _name); }
    }
}
