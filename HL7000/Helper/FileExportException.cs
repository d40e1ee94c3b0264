/*
 * Exception whose message goes unchanged to its ApplicationException base.
 */
using System;

namespace HL7000.Helper
{
    class FileExportException : ApplicationException
    {
        public FileExportException(string message)
            :base(message)
        {
        }
    }
}
