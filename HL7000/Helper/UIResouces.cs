/*
 * Loads a BitmapImage from an absolute URI string; new Uri throws if the string is relative or
 * malformed.
 */
using System;
using System.Windows.Media.Imaging;

namespace HL7000.Helper
{
    public class UIResouces
    {
        public static BitmapImage SetImageSource(string uri)
        {
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.UriSource = new Uri(uri);
            bi.EndInit();
            return bi;
        }
    }
}
