/*
 * Static helpers for building and loading XML documents. CreateXmlDocument makes either an empty
 * document or one with a UTF-8 declaration and a named root element. LoadXmlFile fills a document
 * from a file, creating it when needed, and returns its root element. CreateZoneFileHeader builds
 * a document whose zone root carries id, type and a fixed ver of 0.1.
 */
using System;
using System.Xml;

namespace HL7000.Helper
{
    public class Xml
    {
        public static XmlDocument CreateXmlDocument(string elementName)
        {
            XmlDocument doc = new XmlDocument();
            // A null or empty name skips both the declaration and the root, so the document has no
            // nodes.
            if (!String.IsNullOrEmpty(elementName))
            {
                XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(xmldecl);

                XmlElement elem = doc.CreateElement(elementName);
                doc.AppendChild(elem);
            }
            return doc;
        }

        /// <summary>
        /// The ref parameter hands back the document created here when the caller passes null;
        /// exceptions from Load are not caught and reach the caller.
        /// </summary>
        public static XmlElement LoadXmlFile(string fileName, ref XmlDocument doc)
        {
            XmlElement root = null;
            // A null name gives a bare document, because Load supplies the declaration and root
            // from the file.
            if (doc == null) doc = Xml.CreateXmlDocument(null);
            if (doc != null)
            {
                doc.Load(fileName);
                
                root = doc.DocumentElement;
            }
            return root;
        }


        public static XmlDocument CreateZoneFileHeader(string name, string type)
        {
            XmlDocument doc = new XmlDocument();

            XmlDeclaration xmldecl = doc.CreateXmlDeclaration(
              "1.0",
              "UTF-8",
              null);
            doc.AppendChild(xmldecl);

            // create <zone id="" type="">-tag
            XmlElement elem = doc.CreateElement("zone");
            doc.AppendChild(elem);
            elem.SetAttribute("id", name);
            elem.SetAttribute("type", type);
            elem.SetAttribute("ver", "0.1");

            return doc;
        }
    }
}
