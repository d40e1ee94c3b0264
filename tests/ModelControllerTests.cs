/*
 * Exercises ModelController on the TestController tree: insert, remove and attribute events,
 * selection, the type cache, Begin/End walks, removal order, ancestry and the undo/redo stack.
 */
using System;
using System.Collections.Generic;
using ModelController;
using ModelController.UndoRedo;
using Xunit;

namespace HL7000.Tests
{
    public class ModelControllerTests
    {
        /// <summary>
        /// The tree's root handle, the same value PinPointing treats as root.
        /// </summary>
        const uint Root = 0xFFFF0000u;

        /// <summary>A tree root &gt; a &gt; a1 and root &gt; b, every node with its cached type.</summary>
        static TestController NewTree(out TestType root, out TestType a, out TestType a1, out TestType b)
        {
            TestController ctrl = new TestController();
            ctrl.NewDocument("root");
            // The root type is cached with parent 0 but not inserted; a and b are inserted under
            // it.
            root = (TestType)ctrl.CreateType(Root, 0, "root");
            a = ctrl.Add(Root);
            a1 = ctrl.Add(a.Handle);
            b = ctrl.Add(Root);
            return ctrl;
        }

        [Fact]
        public void InsertChild_RecordsHandlesAndRaisesInsertedEvenWhenRefused()
        {
            TestController ctrl = new TestController { RefuseInsert = true };
            ctrl.NewDocument("root");
            List<ModelType> inserted = new List<ModelType>();
            ctrl.ModelInserted += (item, c) => inserted.Add(item);
            ModelType type = ctrl.CreateType(ctrl.CreateHandle("node"), 0, "node");

            // A refused insert returns false yet has set ParentHandle and AfterHandle and raised
            // ModelInserted.
            Assert.False(ctrl.InsertChild(type, Root, 7));

            Assert.Equal(Root, type.ParentHandle);
            Assert.Equal(7u, type.AfterHandle);
            Assert.Equal(new[] { type }, inserted);
        }

        [Fact]
        public void RemoveChild_RaisesRemovingWhileInPlaceAndRemovedAfter()
        {
            TestController ctrl = NewTree(out _, out _, out _, out TestType b);
            List<string> seen = new List<string>();
            ctrl.ModelRemoving += (item, c) => seen.Add("removing under " + c.GetParent(item.Handle));
            ctrl.ModelRemoved += (item, c) => seen.Add("removed under " + c.GetParent(item.Handle));

            Assert.True(ctrl.RemoveChild(b));

            // ModelRemoving fires while b is still under Root; by ModelRemoved its parent reads 0.
            Assert.Equal(new[] { "removing under " + Root, "removed under 0" }, seen);
        }

        [Fact]
        public void SetTypeAttribute_RaisesChangedOnlyWhenSetAndAsked()
        {
            TestController ctrl = NewTree(out _, out TestType a, out _, out _);
            int changed = 0;
            ctrl.ModelChanged += (item, c) => changed++;

            // With false as the fourth argument the value is set silently; a name with spaces is
            // refused with false and raises nothing.
            Assert.True(ctrl.SetTypeAttribute(a, "name", "quiet", false));
            Assert.False(ctrl.SetTypeAttribute(a, "not a name", "x"));
            Assert.Equal(0, changed);

            Assert.True(ctrl.SetTypeAttribute(a, "name", "loud"));
            Assert.Equal(1, changed);
        }

        [Fact]
        public void SelectType_AppendsWithoutClearingAndIgnoresItsOwnList()
        {
            TestController ctrl = NewTree(out _, out TestType a, out _, out TestType b);
            List<ModelType> selection = null;
            ctrl.ModelSelectChanged += (items, c) => selection = items;

            ctrl.SelectType(new List<ModelType> { a });
            // Passing false appends b to the selection that holds a, giving {a, b}.
            ctrl.SelectType(new List<ModelType> { b }, false);
            Assert.Equal(new ModelType[] { a, b }, selection);

            // Selecting with the event's own list leaves it {a, b}, with nothing cleared or
            // doubled.
            ctrl.SelectType(selection);
            Assert.Equal(new ModelType[] { a, b }, selection);
        }

        [Fact]
        public void CreateType_CachesUnderHandleButNotNull()
        {
            TestController ctrl = NewTree(out TestType root, out TestType a, out TestType a1, out _);

            Assert.Same(a1, ctrl.GetType(a1.Handle));
            Assert.Same(a, ctrl.GetParentType(a1.Handle));
            Assert.Same(root, ctrl.GetParentType(a.Handle));

            uint handle = ctrl.CreateHandle("none");
            // A null type from OnCreateType is returned, but nothing is cached under the handle.
            Assert.Null(ctrl.CreateType(handle, Root, "none"));
            Assert.Null(ctrl.GetType(handle));
        }

        [Fact]
        public void Apply_WalksBeginChildrenEnd()
        {
            TestController ctrl = NewTree(out _, out TestType a, out TestType a1, out TestType b);
            RecordingAction action = new RecordingAction(ctrl);

            Assert.Equal(ModelAction.EAction.EActionContinue, action.Apply(Root));

            // Begin/End come in depth-first order: each node's Begin, then its children's whole
            // walks, then its End.
            Assert.Equal(new[] { "B " + Root, "B " + a.Handle, "B " + a1.Handle, "E " + a1.Handle, "E " + a.Handle,
                "B " + b.Handle, "E " + b.Handle, "E " + Root }, action.Calls);
        }

        [Fact]
        public void Apply_RejectSkipsSubtreeAndStopEndsWalk()
        {
            TestController ctrl = NewTree(out _, out TestType a, out _, out TestType b);
            RecordingAction reject = new RecordingAction(ctrl);
            reject.Results[a.Handle] = ModelAction.EAction.EActionReject;
            RecordingAction stop = new RecordingAction(ctrl);
            stop.Results[a.Handle] = ModelAction.EAction.EActionStop;

            reject.Apply(Root);
            Assert.Equal(ModelAction.EAction.EActionStop, stop.Apply(Root));

            // A reject at a skips a1 and a's End, and the walk goes on with b. A stop at a ends
            // everything and Apply returns EActionStop.
            Assert.Equal(new[] { "B " + Root, "B " + a.Handle, "B " + b.Handle, "E " + b.Handle, "E " + Root }, reject.Calls);
            Assert.Equal(new[] { "B " + Root, "B " + a.Handle }, stop.Calls);
        }

        [Fact]
        public void Inserter_OnBeginSeesEachParentFromTheWalk()
        {
            TestController ctrl = NewTree(out _, out TestType a, out TestType a1, out TestType b);
            RecordingInserter inserter = new RecordingInserter(ctrl);

            inserter.Apply(Root);

            // OnBegin gets each node's parent from the walk: Root for a and b, a for a1.
            Assert.Equal(Root, inserter.Parents[a.Handle]);
            Assert.Equal(a.Handle, inserter.Parents[a1.Handle]);
            Assert.Equal(Root, inserter.Parents[b.Handle]);
        }

        [Fact]
        public void Remove_RemovesChildrenBottomUpBeforeTheNode()
        {
            TestController ctrl = NewTree(out _, out TestType a, out TestType a1, out _);
            List<uint> removed = new List<uint>();
            ctrl.ModelRemoved += (item, c) => removed.Add(item.Handle);

            Assert.True(a.Remove());

            // a1 is removed before a, and afterwards a has no children left.
            Assert.Equal(new[] { a1.Handle, a.Handle }, removed);
            Assert.Equal(0, ctrl.GetChildren(a.Handle, new List<uint>()));
        }

        [Fact]
        public void IsParent_WalksUpToAnAncestorAndStopsPastTheRoot()
        {
            NewTree(out _, out TestType a, out TestType a1, out TestType b);

            // Both the root and the direct parent count as ancestors; b, a sibling branch, does
            // not.
            Assert.True(a1.IsParent(Root));
            Assert.True(a1.IsParent(a.Handle));
            Assert.False(a1.IsParent(b.Handle));
        }

        [Fact]
        public void UndoRedo_StepsToTheHandlerAndPushClearsRedo()
        {
            List<string> log = new List<string>();
            UndoRedoManager manager = new UndoRedoManager();
            RecordingStep one = new RecordingStep("1", log), two = new RecordingStep("2", log), three = new RecordingStep("3", log);
            manager.Push(one);
            manager.Push(two);
            manager.Push(three);

            // Undo(two) undoes from the top down to and including two (3, then 2); Redo(three)
            // redoes 2 and then 3.
            manager.Undo(two);
            manager.Redo(three);
            Assert.Equal(new[] { "undo 3", "undo 2", "redo 2", "redo 3" }, log);

            manager.Undo(three);
            // After three is undone, a new push clears the redo steps, so Redo(three) throws
            // InvalidOperationException.
            manager.Push(new RecordingStep("4", log));
            Assert.Throws<InvalidOperationException>(() => manager.Redo(three));
        }
    }
}
