/*
 * Three static string fields holding fixed label text.
 */
namespace HL7000.Helper
{
    static class FileConstants
    {
        public static string GpsPosition = "GPS-Position";
        public static string Level = "Level";
        public static string Frequency = "Frequency";
    }
}
