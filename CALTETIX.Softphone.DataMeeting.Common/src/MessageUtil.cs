/*
 * Looks up localized strings and font settings in message files through a native dictionary
 * library. ReadMessageFile must run after both file names are set. It registers the main file with
 * the sub file as fallback, and only when both files exist. GetMessageString returns the key
 * itself when no entry is found or a call throws. GetMessageFont relies on that to tell a missing
 * entry from a real one before falling back to defaults.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;

namespace CALTETIX.Softphone.DataMeeting.Common
{
    public static class MessageUtil
    {
        public static string MainMessageFileName = string.Empty;
        public static string SubMessageFileName = string.Empty;

        private const string fontSizeExtension = ".size";
        private const string fontBoldExtension = ".bold";
        private const string fontItalicExtension = ".italic";
        private static string defaultFont = "Arial";
        private static float defaultFontSize = 9.0f;
        private static bool defaultFontBold = false;
        private static bool defaultFontItalic = false;

        [DllImport("DtermDictionary.dll", EntryPoint = "CDtermSetDefaultDictionaryFlieA", CharSet = CharSet.Ansi)]
        private static extern int DtermSetDefaultDictionaryFile([MarshalAs(UnmanagedType.LPStr)]string file, [MarshalAs(UnmanagedType.LPStr)]string fallback);

        [DllImport("DtermDictionary.dll", EntryPoint = "CDtermDictLookupA", CharSet = CharSet.Ansi)]
        private static extern IntPtr DtermDictLookup([MarshalAs(UnmanagedType.LPStr)]string key);

        [DllImport("DtermDictionary.dll", EntryPoint = "CDtermDictIsAvailA", CharSet = CharSet.Ansi)]
        private static extern int DtermDictIsAvail([MarshalAs(UnmanagedType.LPStr)]string key);

        public static void ReadMessageFile()
        {
            if (File.Exists(SubMessageFileName) && File.Exists(MainMessageFileName))
            {
                DtermSetDefaultDictionaryFile(MainMessageFileName, SubMessageFileName);
            }
        }

        /// <summary>
        /// Never throws: a failure in either native call, including a missing library, is caught
        /// and the key is returned unchanged.
        /// </summary>
        public static string GetMessageString(string key)
        {
            string rtnString = key;
            try
            {
                int errCode = DtermDictIsAvail(key);
                if (errCode == 1)   // 1 is valid result
                {
                    // Runs only after the availability check returned 1; the returned ANSI pointer
                    // is copied into a managed string.
                    rtnString = Marshal.PtrToStringAnsi(DtermDictLookup(key));
                }
            }
            catch (Exception)
            {
            }
            return rtnString;
        }

        /// <summary>
        /// Reads four entries per key; for fontKey "Title" these are "Title", "Title.size",
        /// "Title.bold" and "Title.italic". If only "Title.size" = "12" exists, the result is
        /// Arial, size 12, regular. Sizes are in pixels, not points, because of GraphicsUnit.Pixel.
        /// </summary>
        public static Font GetMessageFont(string fontKey)
        {
            Font rtnFont;
            try
            {
                string fontFamily = GetMessageString(fontKey);
                if (fontFamily == fontKey)
                {
                    fontFamily = defaultFont;
                }
                string fontSize = GetMessageString(fontKey + fontSizeExtension);
                float fontPoint = defaultFontSize;
                if (fontSize != fontKey + fontSizeExtension)
                {
                    // Parsed with the current culture; text that is not a number throws and lands
                    // in the catch below.
                    fontPoint = Convert.ToSingle(fontSize);
                }
                FontStyle fontStyle = FontStyle.Regular;
                string bold = GetMessageString(fontKey + fontBoldExtension);
                // Bold accepts "true" in any letter case, whereas italic below must be exactly
                // lower-case "true".
                if (bold != fontKey + fontBoldExtension && bold.ToLower() == "true")
                {
                    fontStyle = fontStyle | FontStyle.Bold;
                }
                string italic = GetMessageString(fontKey + fontItalicExtension);
                if (italic != fontKey + fontItalicExtension && italic == "true")
                {
                    fontStyle = fontStyle | FontStyle.Italic;
                }

                rtnFont = new Font(fontFamily, fontPoint, fontStyle, GraphicsUnit.Pixel);
            }
            catch (Exception)
            {
                // Any failure, such as an unparsable size, gives the default font: Arial, 9
                // pixels, regular, since both default style flags are false.
                FontStyle tmpFontStyle = FontStyle.Regular;
                if (defaultFontBold == true)
                {
                    tmpFontStyle = tmpFontStyle | FontStyle.Bold;
                }
                if (defaultFontItalic == true)
                {
                    tmpFontStyle = tmpFontStyle | FontStyle.Italic;
                }
                rtnFont = new Font(defaultFont, defaultFontSize, tmpFontStyle, GraphicsUnit.Pixel);
            }
            return rtnFont;
        }
    }

}
