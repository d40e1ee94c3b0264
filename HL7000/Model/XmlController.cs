using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;

namespace HL7000.Model
{
    public abstract class XmlController : ModelController.Controller
    {
        private XmlDocument _doc;
        private Dictionary<uint, XmlElement> _elements;

        public XmlController()
        {
            _doc = null;
            _elements = new Dictionary<uint, XmlElement>();
        }

        protected override uint OnCreateHandle(string sType)
        {
            uint handle = 0;

            if (_doc != null)
            {
                // Create a node from the name
                XmlElement node = _doc.CreateElement(sType);

                // Assign a handle and add to the dictionary
                handle = GetHandleFromNode(node);
                if (handle != 0)
                {
                    // Elements created but not yet inserted are outside the tree, so this
                    // dictionary is the only way GetNodeFromHandle can find them. A new or opened
                    // document empties it, as its handles count up from the start again.
                    _elements.Add(handle, node);
                }
            }

            return handle;
        }

        protected override bool OnInsertChild(ModelController.ModelType item, uint hParent, uint hAfter)
        {
            XmlElement itemNode = GetNodeFromHandle(item.Handle);
            XmlElement parentNode = GetNodeFromHandle(hParent);
            XmlElement afterNode = GetNodeFromHandle(hAfter);

            try
            {
                // With no parent node nothing is inserted and false is returned.
                if (parentNode != null)
                {
                    // A null or unknown hAfter gives a null afterNode, which appends at the end.
                    if (afterNode != null)
                        parentNode.InsertAfter(itemNode, afterNode);
                    else
                        parentNode.AppendChild(itemNode);
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }

            return true;
        }

        protected override bool OnRemveChild(ModelController.ModelType item)
        {
            XmlElement itemNode = GetNodeFromHandle(item.Handle);
            XmlElement parentNode = GetNodeFromHandle(item.ParentHandle);

            try
            {
                // The parent comes from the stored ParentHandle, not from the node itself;
                // RemoveChild throws when the item is not its child, which turns into false.
                parentNode.RemoveChild(itemNode);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }

            return true;
        }

        protected override bool OnSetTypeAttribute(ModelController.ModelType item, string attrName, string value)
        {
            XmlElement itemNode = GetNodeFromHandle(item.Handle);

            try
            {
                itemNode.SetAttribute(attrName, value);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        public override uint GetParent(uint handle)
        {
            // Find the node with the handle and return the parent
            XmlElement node = GetNodeFromHandle(handle);

            if (node != null)
            {
                // The root's parent is the XmlDocument, not an element, so the root returns 0.
                XmlElement parent = node.ParentNode as XmlElement;
                if(parent != null)
                {
                    uint hParent = GetHandleFromNode(parent);
                    return hParent;
                }
            }

            return 0;
        }

        public override int GetChildren(uint handle, List<uint> hChildren)
        {
            // Find the node with the handle
            hChildren.Clear();
            XmlElement node = GetNodeFromHandle(handle);

            // Get its children and add the type and handle to the lists
            XmlNodeList list = node.ChildNodes;
            // Children whose handle cannot be assigned (0) are skipped, so the count can be less
            // than the number of element children. Text and comment children are passed over.
            foreach (XmlElement child in list.OfType<XmlElement>())
            {
                uint hChild = GetHandleFromNode(child);
                if (hChild != 0)
                    hChildren.Add(hChild);
            }

            return hChildren.Count;
        }

        public override string GetTypeName(uint handle)
        {
            // Find the node with the handle
            XmlElement node = GetNodeFromHandle(handle);

            // Its a type of node
            string sName = node.Name;

            return sName;
        }

        public override string GetTypeAttribute(uint handle, string attrName)
        {
            string value = string.Empty;

            // Find the node with the handle
            XmlElement node = GetNodeFromHandle(handle);

            try
            {
                value = node.GetAttribute(attrName);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return string.Empty;
            }

            return value;
        }

        public override void GetChildrenType(uint handle, string typeName, List<uint> hChildren)
        {
            // Find the node with the handle
            XmlElement node = GetNodeFromHandle(handle);

            // Is it a match
            if(node.Name == typeName)
                hChildren.Add(handle);

            // Enumerate its children
            XmlNodeList list = node.ChildNodes;
            // Only element children are walked; text and comment children are passed over.
            foreach (XmlElement child in list.OfType<XmlElement>())
            {
                // Find the handle for each child and see if has matching children
                uint hChild = GetHandleFromNode(child);
                // Recurses through GetNodeFromHandle, so each level does an XPath search from the
                // root. Matches are appended in document order, the node itself before its
                // descendants.
                GetChildrenType(hChild, typeName, hChildren);
            }
        }

        protected override bool OnNewDocument(string name)
        {
            // Replaces any open document and drops the elements created for it.
            _elements.Clear();
            _doc = CreateXmlDocument(name);
            if (_doc != null)
            {
                if(_doc.DocumentElement != null) 
                {
                    // The root takes 4294901760 and counting starts one above it, so a new
                    // document gives handles from 4294901761 upward.
                    _doc.DocumentElement.SetAttribute("handle", String.Format("{0:D}", 4294901760u));
                    _doc.DocumentElement.SetAttribute("nexthandle", String.Format("{0:D}", 4294901761u));
                    return true;
                }
            }
            return false;
        }

        protected override bool OnOpenDocument(string name)
        {
            // Loads into a new document, so handles and nexthandle come from the file. A file that
            // cannot be loaded returns false and leaves the open document as it was.
            XmlDocument doc = null;
            XmlElement element;
            try
            {
                element = LoadXmlFile(name, ref doc);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
            if (element == null)
            {
                return false;
            }

            _doc = doc;
            _elements.Clear();
            return true;
        }

        protected override bool OnSaveDocument(string name)
        {
            try
            {
                _doc.Save(name);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        private XmlDocument CreateXmlDocument(string elementName)
        {
            XmlDocument doc = new XmlDocument();

            // A null or empty name gives an empty document with no declaration or root, which
            // OnNewDocument then reports as failure.
            if (!string.IsNullOrEmpty(elementName))
            {
                XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(xmldecl);

                XmlElement element = doc.CreateElement(elementName);
                doc.AppendChild(element);
            }
            return doc;
        }

        private XmlElement LoadXmlFile(string fileName, ref XmlDocument doc)
        {
            XmlElement root = null;

            if (doc == null)
                doc = CreateXmlDocument(null);

            if (doc != null)
            {
                    doc.Load(fileName);
                    root = doc.DocumentElement;
            }

            return root;
        }

        /// <summary>
        /// Reads the handle attribute, or assigns the document's nexthandle to an element lacking a
        /// valid non-zero one. Returns 0 only when nexthandle cannot be parsed, so callers treat 0
        /// as "no handle".
        /// </summary>
        private uint GetHandleFromNode(XmlElement node)
        {
            // Find the handle of the node, or set one if it does not exist
            XmlElement docXml = _doc.DocumentElement;
            string sHandle = node.GetAttribute("handle");

            if ((!string.IsNullOrEmpty(sHandle)) &&
                (uint.TryParse(sHandle, out uint value)))
            {
                if (value != 0)
                    return value;
            }

            // Every node without a handle is given one, so the next handle is always available
            // Get the next handle
            string sNextHandle = docXml.GetAttribute("nexthandle");

            if (!uint.TryParse(sNextHandle, out uint dHandle))
                return 0;

            // Set it to the node
            node.SetAttribute("handle", sNextHandle);

            // Increment it
            docXml.SetAttribute("nexthandle", (dHandle + 1).ToString());

            // Return the new handle
            return dHandle;
        }

        public XmlElement GetNodeFromHandle(uint handle)
        {
            XmlElement node = null;
            if (handle == 0 || _doc == null)
                return node;

            // Look for the node in our tree and return it
            string sXPath = $"descendant::*[@handle = {handle:D}]";
            XmlElement docXml = _doc.DocumentElement;
            node = docXml.SelectSingleNode(sXPath) as XmlElement;

            // The XPath only searches descendants of the root, so the root's own handle and
            // detached created elements miss here. A handle found nowhere gives null.
            if (node == null)
            {
                // Check the elements we have created but not added to our tree
                if (_elements.ContainsKey(handle))
                    node = _elements[handle];
                else if (docXml.GetAttribute("handle") == handle.ToString())
                    node = docXml;
            }

            return node;
        }
    }
}
