/*
 * Parsers that always use invariant number formatting, so "1.5" reads the same on any culture.
 * Null, malformed or out-of-range text throws, as the underlying Parse methods do.
 */
namespace HL7000.Helper
{
    public static class StringExtensionMethods
    {
        public static float ParseFloat(this string str)
        {
            return float.Parse(str, System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        public static double ParseDouble(this string str)
        {
            return double.Parse(str, System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        public static uint ParseUInt32(this string str)
        {
            return uint.Parse(str, System.Globalization.NumberFormatInfo.InvariantInfo);
        }
    }
}
