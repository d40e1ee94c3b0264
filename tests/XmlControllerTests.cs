/*
 * Exercises a controller that stores a tree as XML elements and addresses each element by a
 * numeric handle. The root gets the fixed handle 0xFFFF0000, and later handles count up from the
 * next value. The tests cover lookup, parent and child queries, removal, and opening and saving
 * files. Theory tests run once on TestController and once on ModelTestController through the
 * shared Controller base. Each test builds its own controller, so no state is shared, and temp
 * files are deleted in finally blocks.
 */
using System.Collections.Generic;
using System.IO;
using ModelController;
using Xunit;

namespace HL7000.Tests
{
    public class XmlControllerTests
    {
        /// <summary>
        /// The root element's handle attribute holds this value as a decimal string; 4294901760 in
        /// the file test below is the same number.
        /// </summary>
        const uint Root = 0xFFFF0000u;

        /// <summary>A document root &gt; folder &gt; inner.</summary>
        static TestController NewTree(out TestType folder, out TestType inner)
        {
            TestController ctrl = new TestController();
            ctrl.NewDocument("root");
            folder = ctrl.Add(Root, "folder");
            // Inner is named "meas" like the outer node added later, so GetChildrenType can find
            // matches at two depths.
            inner = ctrl.Add(folder.Handle, "meas");
            return ctrl;
        }

        [Fact]
        public void NewDocument_RootHasFixedHandleAndHandlesCountUpFromTheNext()
        {
            TestController ctrl = new TestController();

            Assert.True(ctrl.NewDocument("root"));

            Assert.Equal(Root.ToString(), ctrl.GetTypeAttribute(Root, "handle"));
            // The first handle after NewDocument is Root + 1, so numbering starts just past the
            // fixed root handle.
            Assert.Equal(0xFFFF0001u, ctrl.CreateHandle("a"));
            Assert.Equal(0xFFFF0002u, ctrl.CreateHandle("b"));
        }

        [Fact]
        public void CreatedElement_IsFoundByHandleBeforeAndAfterInsert()
        {
            TestController ctrl = new TestController();
            ctrl.NewDocument("root");
            uint handle = ctrl.CreateHandle("folder");
            // The element is found by handle before it is placed in the tree.
            System.Xml.XmlElement element = ctrl.GetNodeFromHandle(handle);

            Assert.Equal("folder", element.Name);
            ctrl.InsertChild(ctrl.CreateType(handle, Root, "folder"), Root);
            // Assert.Same checks that lookup after InsertChild returns the identical element
            // object, not an equal copy.
            Assert.Same(element, ctrl.GetNodeFromHandle(handle));
        }

        [Fact]
        public void TreeQueries_AgreeOnOneTree()
        {
            TestController ctrl = NewTree(out TestType folder, out TestType inner);
            TestType outer = ctrl.Add(Root, "meas");
            List<uint> children = new List<uint>();
            List<uint> measurements = new List<uint>();

            Assert.True(ctrl.SetTypeAttribute(inner, "name", "M1"));
            // Searches from the root for "meas" elements. The expected result below includes
            // inner, which sits under folder, so the search reaches past direct children.
            ctrl.GetChildrenType(Root, "meas", measurements);

            Assert.Equal(folder.Handle, ctrl.GetParent(inner.Handle));
            Assert.Equal(Root, ctrl.GetParent(outer.Handle));
            // The root has no parent and reports 0, the same value a detached node reports.
            Assert.Equal(0u, ctrl.GetParent(Root));
            // Only the two direct children count; inner, one level down, is not included.
            Assert.Equal(2, ctrl.GetChildren(Root, children));
            Assert.Equal(new[] { folder.Handle, outer.Handle }, children);
            Assert.Equal("meas", ctrl.GetTypeName(inner.Handle));
            Assert.Equal("M1", ctrl.GetTypeAttribute(inner.Handle, "name"));
            // Results follow document order: inner under folder comes before outer, which was
            // added later at the root.
            Assert.Equal(new[] { inner.Handle, outer.Handle }, measurements);
        }

        [Fact]
        public void RemoveChild_DetachesOnceAndFailsForANodeNotUnderItsParent()
        {
            TestController ctrl = NewTree(out TestType folder, out TestType inner);

            Assert.True(ctrl.RemoveChild(inner));
            Assert.Equal(0, ctrl.GetChildren(folder.Handle, new List<uint>()));
            // A removed node reports parent 0 but can still be queried by handle.
            Assert.Equal(0u, ctrl.GetParent(inner.Handle));

            // A second removal of the same node returns false.
            Assert.False(ctrl.RemoveChild(inner));
        }

        [Fact]
        public void GetNodeFromHandle_FindsTheRootByItsHandleAndNothingForUnknownOrZero()
        {
            TestController ctrl = new TestController();
            ctrl.NewDocument("root");

            Assert.Equal("root", ctrl.GetTypeName(Root));
            Assert.Null(ctrl.GetNodeFromHandle(12345));
            // Handle 0 finds nothing, just like an unknown handle.
            Assert.Null(ctrl.GetNodeFromHandle(0));
        }

        /// <summary>Both XmlControllers: the one in Controllers and the one in Model.</summary>
        static Controller NewController(bool model)
        {
            // The flag selects which of the two controller types is tested; both are used only
            // through Controller.
            Controller ctrl = model ? new ModelTestController() : (Controller)new TestController();
            ctrl.NewDocument("root");
            return ctrl;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void NewDocumentAgain_NumbersAfreshWithoutAClash(bool model)
        {
            Controller ctrl = NewController(model);
            ctrl.CreateHandle("a");

            Assert.True(ctrl.NewDocument("root"));
            // Opening a new document restarts numbering at Root + 1 rather than continuing from
            // the earlier "a".
            Assert.Equal(0xFFFF0001u, ctrl.CreateHandle("b"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UnknownSibling_AppendsAsTheLastChild(bool model)
        {
            Controller ctrl = NewController(model);
            TestType first = TestController.Add(ctrl, Root);
            ModelType last = ctrl.CreateType(ctrl.CreateHandle("node"), Root, "node");
            List<uint> children = new List<uint>();

            // Sibling handle 12345 is not in the tree, yet the insert returns true and the node
            // goes after first.
            Assert.True(ctrl.InsertChild(last, Root, 12345));
            ctrl.GetChildren(Root, children);
            Assert.Equal(new[] { first.Handle, last.Handle }, children);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void OpenedFileWithCommentAndText_ListsOnlyElements(bool model)
        {
            Controller ctrl = NewController(model);
            string file = Path.GetTempFileName();
            // The nexthandle attribute is Root + 3, one past the highest handle in the file. The
            // comment node and the text "text" must not appear as children.
            File.WriteAllText(file, "<root handle=\"4294901760\" nexthandle=\"4294901763\"><!-- note -->" +
                "<a handle=\"4294901761\">text<b handle=\"4294901762\" /></a></root>");
            List<uint> children = new List<uint>();
            List<uint> found = new List<uint>();

            try
            {
                ctrl.OpenDocument(file);
                ctrl.GetChildren(Root, children);
                // Finds b nested inside a, while the text node beside it is skipped.
                ctrl.GetChildrenType(Root, "b", found);
            }
            finally
            {
                // Deleting in finally removes the temp file even if opening throws.
                File.Delete(file);
            }

            Assert.Equal(new[] { 4294901761u }, children);
            Assert.Equal(new[] { 4294901762u }, found);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void OpeningABrokenFile_KeepsTheOpenDocument(bool model)
        {
            Controller ctrl = NewController(model);
            TestType child = TestController.Add(ctrl, Root);
            bool loaded = false;
            ctrl.ModelLoaded += c => loaded = true;
            string file = Path.GetTempFileName();
            // Unterminated XML that cannot parse.
            File.WriteAllText(file, "<root");
            List<uint> children = new List<uint>();

            try
            {
                ctrl.OpenDocument(file);
            }
            finally
            {
                File.Delete(file);
            }

            // ModelLoaded is not raised, and the earlier child is still under the root afterwards.
            Assert.False(loaded);
            ctrl.GetChildren(Root, children);
            Assert.Equal(new[] { child.Handle }, children);
        }

        [Fact]
        public void SaveThenOpen_KeepsHandlesAndGoesOnNumbering()
        {
            TestController ctrl = NewTree(out TestType folder, out TestType inner);
            string file = Path.GetTempFileName();

            try
            {
                Assert.True(ctrl.SaveDocument(file));
                TestController opened = new TestController();
                Assert.True(opened.OpenDocument(file));

                Assert.Equal("meas", opened.GetTypeName(inner.Handle));
                Assert.Equal(folder.Handle, opened.GetParent(inner.Handle));
                // Inner was the last handle created (Root + 2), so the reopened document continues
                // at Root + 3.
                Assert.Equal(inner.Handle + 1, opened.CreateHandle("next"));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
