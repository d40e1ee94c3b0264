/*
 * Path and XML helpers. NormalizedPath cleans up separators and dot segments in file paths or
 * URLs. GetAbsolutePath joins two paths without normalizing them. CreateZoneFileHeader starts an
 * XML zone document. ApplicationRoot is a settable static that starts as the app domain's base
 * directory.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;

namespace HL7000.Helper
{
	public class FileUtility
	{
		static string applicationRoot = AppDomain.CurrentDomain.BaseDirectory;

		#region ApplicationRoot
		public static string ApplicationRoot
		{
			get { return FileUtility.applicationRoot; }
			set { FileUtility.applicationRoot = value; }
		}
		#endregion

        /// <summary>
        /// Rebuilds the path one segment at a time, using '/' for URLs and the platform separator
        /// otherwise; null, empty or whitespace input gives an empty string.
        /// </summary>
        public static string NormalizedPath(string pathName)
        {
            if (string.IsNullOrEmpty(pathName) || String.IsNullOrWhiteSpace(pathName))
                return string.Empty;
            bool isURL = false;

            // A colon before the first slash marks a URL only past index 1, so 'http:' counts but
            // 'C:' does not.
            for (int i = 0; i < pathName.Length; i++)
            {
                if (pathName[i] == '/' || pathName[i] == '\\')
                    break;
                if (pathName[i] == ':')
                {
                    if (i > 1) isURL = true; // Differentiate URL from DOS Drive, e.g. C:
                    break;
                }
            }

            char c = isURL ? '/' : System.IO.Path.DirectorySeparatorChar;
            int start = 0;

            StringBuilder builder = new StringBuilder();
            // A UNC path such as \\server\share keeps both leading separators: one is appended
            // here and the next segment adds the other.
            if (!isURL && (pathName.StartsWith(@"\\") || pathName.StartsWith(@"//")))
            {
                start = 2;
                builder.Append(c);
            }
            else
                start = 0;
            int status = start;
            int pos = start;

            // Running to pos == Length flushes the last segment; status is where the current
            // segment began.
            for (; pos <= pathName.Length; pos++)
            {
                if (pos == pathName.Length || pathName[pos] == '/' || pathName[pos] == '\\')
                {
                    int length = pos - status;
                    switch (length)
                    {
                        // Empty segments come from repeated or leading separators and survive only
                        // in URLs, keeping the '//' after 'http:', or as a leading Unix slash.
                        case 0:
                            if (isURL || (pos == 0 && Environment.OSVersion.Platform == PlatformID.Unix))
                            {
                                builder.Append(c);
                            }
                            break;
                        case 1:
                            if (pathName[status] != '.')
                            {
                                if (builder.Length > 0) builder.Append(c);
                                builder.Append(pathName[status]);
                            }
                            break;
                        case 2:
                            if (pathName[status] == '.' && pathName[status + 1] == '.')
                            {
                                // '..' truncates at the last separator, so a\b\..\c becomes a\c;
                                // if that separator is at index 0 or absent, nothing is removed.
                                int prev;
                                for (prev = builder.Length - 1;
                                    prev >= 0 && (builder[prev] != c);
                                    prev--) ;
                                if (prev > 0)
                                {
                                    builder.Length = prev;
                                }
                                break;
                            }
                            if (builder.Length > 0) builder.Append(c);
                            builder.Append(pathName, status, length);
                            break;
                        default:
                            if (builder.Length > 0) builder.Append(c);
                            builder.Append(pathName, status, length);
                            break;
                    }
                    status = pos + 1;
                }
            }

            // A trailing separator is dropped, but a bare drive such as C: gets one back as C:\.
            if (!isURL)
            {
                if (builder.Length > 0 && builder[builder.Length - 1] == c)
                {
                    builder.Length -= 1;
                }
                if (builder.Length == 2 && builder[1] == ':')
                    builder.Append(c);

            }
            return builder.ToString();
        }

        /// <summary>
        /// Path.Combine returns relPath alone when it is rooted.
        /// </summary>
        public static string GetAbsolutePath(string basePath, string relPath)
        {
            return Path.Combine(basePath, relPath);
        }

        /// <summary>
        /// Builds an in-memory document with only the declaration and a zone root carrying id, type
        /// and ver 0.1; nothing is saved here.
        /// </summary>
        public static XmlDocument CreateZoneFileHeader(string zoneId, string type)
        {
            XmlDocument dom = new XmlDocument();
            XmlDeclaration xmldecl = dom.CreateXmlDeclaration("1.0", "UTF-8", null);
            dom.AppendChild(xmldecl);

            XmlElement root = dom.CreateElement("zone");
            dom.AppendChild(root);

            root.SetAttribute("id", zoneId);
            root.SetAttribute("type", type);
            root.SetAttribute("ver", "0.1");

            return dom;
        }
    }
}
