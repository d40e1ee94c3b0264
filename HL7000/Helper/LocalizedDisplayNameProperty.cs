/*
 * Display-name attribute that keeps a resource key and looks the text up in StringResource on
 * every read, using StringResource.Culture, so labels follow that culture setting.
 */
using HL7000.MultiLanguage;
using System;
using System.ComponentModel;
using System.Text;

namespace HL7000.Helper
{
    class LocalizedDisplayNameProperty : DisplayNameAttribute
    {
        private readonly String _resourceName;

        public LocalizedDisplayNameProperty(String resourceName)
        {
            _resourceName = resourceName;
        }

        public override string DisplayName
        {
            get { return StringResource.ResourceManager.GetString(this._resourceName, StringResource.Culture); }
        }
    }
}
