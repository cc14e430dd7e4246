/*
 * Provides string helpers for parsing received lines.
 */
using System;
using System.Text;
using CalriNia.Logging;

namespace CalriNia.Controller
{
    public class UtilsClass
    {
        public static string NormalizeString(string data)
        {
            // Removes every CR and LF, not only those at the ends.
            return data.Replace("\r", "").Replace("\n", "");
        }

        /// <summary>
        /// Reads two hex digits per character, so "4142" gives "AB". Null input, odd-length input
        /// and invalid digits are logged and return "". Each byte is cast straight to a char, so
        /// 0x80 to 0xFF become U+0080 to U+00FF.
        /// </summary>
        public static string HexToString(string hexString)
        {
            string rtn = "";
            try
            {
                if (hexString == null || (hexString.Length & 1) == 1)
                {
                    throw new ArgumentException("Empty input");
                }

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hexString.Length; i += 2)
                {
                    var hexChar = hexString.Substring(i, 2);
                    sb.Append((char)Convert.ToByte(hexChar, 16));
                }
                rtn = sb.ToString();
            }
            catch (Exception ex)
            {
                LoggingClass.LogError(ex, "Error in HexToString");
            }
            return rtn;
        }

    }
}
