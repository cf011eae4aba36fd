/*
 * Defines the two numeric log levels and turns a level number into the label printed in each log
 * line.
 */
using System.Security.Cryptography;
using System.Windows.Forms;

namespace LogLibrary
{
    class LogLevel
    {
        public const int ERROR = 0;
        public const int TRACE = 1;
        public static string GetString(int level)
        {
            // Any value other than 0 or 1 falls through the switch and keeps this label.
            string result = "unknow level";
            switch (level)
            {
                case ERROR:
                    result = "ERROR";
                    break;
                case TRACE:
                    result = "TRACE";
                    break;
                default:
                    break;
            }
            return result;
        }
    }
}
