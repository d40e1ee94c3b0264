/*
 * Exception that puts a fixed import-error line and newline before each message.
 */
using System;

namespace HL7000.Helper
{
    class FileImportException : ApplicationException
    {
        public FileImportException(string message)
            : base("Error occured importing Zone Files! \n" + message)
        {
        }
    }
}
