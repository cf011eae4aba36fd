using System.ComponentModel;

namespace Directory
{
    /// <summary>
    /// The list of comma seperated values (CSV) encodings supported.
    /// </summary>
    public enum CsvEncodings
    {
        /// <summary>
        /// The local codepage.
        /// </summary>
        [Description("Local Code Page")]
        Default = -1,
        /// <summary>
        /// Shift-JIS encoding.
        /// </summary>
        [Description("Shift-JIS")]
        ShiftJis = 0,
        /// <summary>
        /// Unicode (UTF-8) encoding with byte-order marks.
        /// </summary>
        [Description("UTF-8 w/BOM")] 
        Utf8Bom = 1,
        /// <summary>
        /// Unicode (UTF-8) encoding without byte-order marks.
        /// </summary>
        [Description("UTF-8 w/o BOM")]
        Utf8NoBom = 2,
    }
}
