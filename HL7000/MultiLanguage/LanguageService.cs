using System.Collections.Generic;

namespace HL7000.MultiLanguage
{
    /// <summary>
    /// A language the program offers; Code is a culture name that has a StringResource set.
    /// </summary>
    public class Language
    {
        public Language(string code)
        {
            Code = code;
        }

        public string Code { get; }
    }

    public static class LanguageService
    {
        /// <summary>
        /// In the order of the welcome window's combo box.
        /// </summary>
        public static List<Language> LanguageList { get; } = new List<Language>
        {
            new Language("en-US"),
            new Language("de-DE")
        };
    }
}
