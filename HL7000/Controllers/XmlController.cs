/*
 * Stores a model tree in an XmlDocument and gives each element a numeric handle kept in its
 * "handle" attribute. The root's "nexthandle" attribute holds the next free number. The base
 * Controller's hooks and queries all work by handle. GetNodeFromHandle maps a handle back to an
 * element by searching the document, then _elements for created but unattached elements, then the
 * root. GetHandleFromNode reads an element's handle or assigns the next number, so even read-only
 * queries can change the document. A document must be created or opened before any handle is made.
 * Several members catch exceptions, write the message to the console and return false or an empty
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using HL7000.Helper;
using ModelController;

namespace HL7000.Controllers
{
    public abstract class XmlController : Controller
    {
        private XmlDocument _doc;
        /// <summary>
        /// Holds elements made by OnCreateHandle, keyed by handle, so they can be found before they
        /// are attached to the tree. It is emptied whenever a document is created or opened.
        /// </summary>
        private Dictionary<uint, XmlElement> _elements;

        public XmlController()
        {
            _doc = null;
            _elements = new Dictionary<uint, XmlElement>();
        }

        /// <summary>
        /// Returns 0 when no document is open. Otherwise the new element is numbered at once from
        /// "nexthandle" but stays outside the tree until OnInsertChild places it.
        /// </summary>
        protected override uint OnCreateHandle(string sType)
        {
            uint result = 0;
            
            if (_doc != null)
            {
                var node = _doc.CreateElement(sType);
                result = GetHandleFromNode(node);
                if (result != 0)
                    _elements.Add(result, node);
            }

            return result;
        }

        /// <summary>
        /// A null parent leaves the tree unchanged and returns false. A null or unknown hAfter
        /// appends the child as the last child.
        /// </summary>
        protected override bool OnInsertChild(ModelType item, uint hParent, uint hAfter)
        {
            XmlElement childNode = GetNodeFromHandle(item.Handle);
            XmlElement parent = GetNodeFromHandle(hParent);
            XmlElement after = GetNodeFromHandle(hAfter);

            try
            {
                if (parent != null)
                {
                    if (after != null)
                        parent.InsertAfter(childNode, after);
                    else
                        parent.AppendChild(childNode);
                }
                else
                    return false;
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// If the parent handle is unknown, or the node is not a child of that parent, the call
        /// fails inside the try and returns false.
        /// </summary>
        protected override bool OnRemveChild(ModelType item)
        {
            XmlElement node = GetNodeFromHandle(item.Handle);
            XmlElement parent = GetNodeFromHandle(item.ParentHandle);
            try
            {
                parent.RemoveChild(node);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
                return false;
            }
            return true;
        }

        protected override bool OnSetTypeAttribute(ModelType item, string attrName, string value)
        {
            XmlElement node = GetNodeFromHandle(item.Handle);
            try
            {
                node.SetAttribute(attrName, value);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The root's ParentNode is the XmlDocument rather than an element, so asking for the
        /// root's parent returns 0, as an unknown handle does.
        /// </summary>
        public override uint GetParent(uint handle)
        {
            XmlElement node = GetNodeFromHandle(handle);

            if (node != null)
            {
                var parent = node.ParentNode as XmlElement;
                if (parent != null)
                {
                    var result = GetHandleFromNode(parent);
                    return result;
                }
            }

            return 0;
        }

        /// <summary>
        /// Non-element children, such as text or comments, are passed over. Elements that have no
        /// handle are given one as they are read.
        /// </summary>
        public override int GetChildren(uint handle, List<uint> hChildren)
        {
            // The caller's list is emptied first, so it ends up holding only this element's direct
            // children.
            hChildren.Clear();

            XmlElement node = GetNodeFromHandle(handle);
            XmlNodeList childNodes = node.ChildNodes;
            foreach (XmlElement childNode in childNodes.OfType<XmlElement>())
            {
                uint result = GetHandleFromNode(childNode);
                if (result != 0)
                    hChildren.Add(result);
            }

            return hChildren.Count;
        }

        public override string GetTypeName(uint handle)
        {
            XmlElement element = GetNodeFromHandle(handle);

            string result = element.Name;
            return result;
        }

        public override string GetTypeAttribute(uint handle, string attrName)
        {
            string result = string.Empty;
            XmlElement element = GetNodeFromHandle(handle);

            try
            {
                result = element.GetAttribute(attrName);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
                return string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Walks the subtree depth-first in document order and includes the starting element if its
        /// name matches. Results are appended without clearing the list, so repeated calls
        /// accumulate. Elements met without a handle are numbered along the way.
        /// </summary>
        public override void GetChildrenType(uint handle, string typeName, List<uint> hChildren)
        {
            XmlElement element = GetNodeFromHandle(handle);

            if (element.Name == typeName)
                hChildren.Add(handle);

            XmlNodeList childNodes = element.ChildNodes;
            foreach (XmlElement childNode in childNodes.OfType<XmlElement>())
            {
                uint childHandle = GetHandleFromNode(childNode);
                GetChildrenType(childHandle, typeName, hChildren);
            }
        }

        /// <summary>
        /// The root takes the fixed handle 0xFFFF0000, and numbering for all other elements starts
        /// one above it. An example is 4294901760 for the root and 4294901761 for the first
        /// element. Elements created for an earlier document are dropped.
        /// </summary>
        protected override bool OnNewDocument(string name)
        {
            _elements.Clear();
            _doc = Helper.Xml.CreateXmlDocument(name);
            if (_doc != null)
            {
                if (_doc.DocumentElement != null)
                {
                    _doc.DocumentElement.SetAttribute("handle", string.Format("{0:D}", 0xFFFF0000u));
                    _doc.DocumentElement.SetAttribute("nexthandle", string.Format("{0:D}", 0xFFFF0001u));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The loaded document keeps its own "nexthandle", so numbering continues from the saved
        /// file. A file that cannot be loaded leaves the open document as it was.
        /// </summary>
        protected override bool OnOpenDocument(string name)
        {
            XmlDocument doc = null;
            XmlElement root;
            try
            {
                // The loaded document comes back through the ref argument, and _doc is replaced
                // only once a root element was found.
                root = Helper.Xml.LoadXmlFile(name, ref doc);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
                return false;
            }
            if (root == null)
                return false;
            _doc = doc;
            _elements.Clear();
            return true;
        }

        protected override bool OnSaveDocument(string name)
        {
            try
            {
                // With no document open, the call fails inside the try and returns false.
                _doc.Save(name);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the element's stored handle if that handle parses as a nonzero number; otherwise
        /// it assigns one. For an element with no handle while "nexthandle" is 4294901765, the
        /// element gets 4294901765 and the root moves on to 4294901766. A handle of "0" or
        /// non-numeric text is overwritten. If the root's "nexthandle" does not parse, 0 is
        /// returned and the element is left unchanged.
        /// </summary>
        private uint GetHandleFromNode(XmlElement node)
        {
            XmlElement root = _doc.DocumentElement;
            string attr = node.GetAttribute("handle");

            if (!string.IsNullOrEmpty(attr))
            {
                if (uint.TryParse(attr, out var handle))
                {
                    if (handle != 0)
                        return handle;
                }
            }

            string attrNextHandle = root.GetAttribute("nexthandle"); 
            if (!uint.TryParse(attrNextHandle, out var newHandle))
                return 0;

            node.SetAttribute("handle", attrNextHandle);
            root.SetAttribute("nexthandle", (newHandle + 1).ToString());

            return newHandle;
        }

        /// <summary>
        /// A handle of 0, an unknown handle or a missing document yields null.
        /// </summary>
        public XmlElement GetNodeFromHandle(uint handle)
        {
            XmlElement result = null;

            if ((handle == 0) || (_doc == null))
                return result;

            // "descendant" excludes the root itself, so the root's handle is found only through
            // the check below.
            string xpath = $"descendant::*[@handle = {handle:D}]";

            XmlElement root = _doc.DocumentElement;

            // If several elements carry the same handle, the first one in document order is
            // returned.
            result = (XmlElement)root.SelectSingleNode(xpath);

            // Detached elements and the root are looked up only when the search of the tree finds
            // nothing.
            if (result == null)
            {
                if (_elements.ContainsKey(handle))
                    result = _elements[handle];
                else if (root.GetAttribute("handle") == handle.ToString())
                    result = root;
            }

            return result;
        }
    }
}
