using System;

namespace HL7000.Properties
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// The data folder lies in the user's documents, which no fixed default can name, so an
        /// empty location gets it here (the folder TreeViewNode sets as well).
        /// </summary>
        public Settings()
        {
            if (string.IsNullOrEmpty(location))
                location = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\ObvoLix\\HL7000\\data\\meas";
        }
    }
}
