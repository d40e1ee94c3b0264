using System;
using System.Xml.Serialization;

namespace ModelController
{
    /// <summary>
    /// ModelData的子类的数据本质上都是从这个类继承的
    /// Keeping data as simple as possible..
    /// </summary>
    public class ModelData
    {
        public ModelData()
        {
        }

        public String DataPath
        {
            get { return strDataPath; }
            set { strDataPath = value; }
        }

        String strDataPath;
    }
}
