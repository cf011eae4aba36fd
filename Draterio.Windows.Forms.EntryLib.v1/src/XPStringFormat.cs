/*
 * Holds text layout settings (alignment, direction, hotkey prefix, trimming and format flags) and
 * folds them into one integer of bit flags. GetHashCode builds that integer by OR-ing the enum
 * values. It adds a bit for multi-line vertical alignment and the NoFullWidthCharBreak bit when
 * word breaking is requested. The ModifyString bit is always added. The copy constructor takes all
 * settings from another instance.
 */
namespace Draterio.Windows.Forms.EntryLib.v1 
{ 
    /// <summary>
    /// A mutable settings object. Its computed value changes whenever any property is set.
    /// </summary>
    internal class XPStringFormat
    { 
        /// <summary>
        /// All five enum fields start at their default value, which is numeric zero.
        /// </summary>
        private XPStringAlignment PAlignment;
        private XPStringDirection PDirection;
        private XPHotkeyPrefix PHotkeyPrefix;
        private XPStringTrimming PTrimming;
        private XPStringFormatFlags PFormatFlags;
        /// <summary>
        /// Added to the result when Trimming contains WordBreak.
        /// </summary>
        private int NoFullWidthCharBreak = 0x00080000;
        /// <summary>
        /// Added to every result, since GetHashCode ORs it in unconditionally.
        /// </summary>
        private int ModifyString = 0x00010000;
        //===================================================================================
        public XPStringFormat() 
        { 
            
        }
        //===================================================================================
        public XPStringFormat(XPStringFormat strFormat)
        {
            // With a null source the new instance keeps its default settings instead of throwing.
            if (strFormat == null) return;
            
            PAlignment = strFormat.PAlignment;
            PDirection = strFormat.PDirection;
            PHotkeyPrefix = strFormat.PHotkeyPrefix;
            PTrimming = strFormat.PTrimming;
            PFormatFlags = strFormat.PFormatFlags;
            // The two integer fields are copied as well, so the copy builds the same value as its
            // source.
            NoFullWidthCharBreak = strFormat.NoFullWidthCharBreak;
            ModifyString = strFormat.ModifyString;
        }
        //===================================================================================
        public XPStringAlignment Alignment
        { 
            // Alignment is used by GetHashCode both as a flag source and for the multi-line check.
            get { return PAlignment; }
            set { PAlignment = value; }
        }
        //===================================================================================
        public XPStringDirection Direction
        { 
            get { return PDirection; }
            set { PDirection = value; }
        }
        //===================================================================================
        public XPHotkeyPrefix HotkeyPrefix
        { 
            get { return PHotkeyPrefix; }
            set { PHotkeyPrefix = value; }
        }
        //===================================================================================
        public XPStringTrimming Trimming
        { 
            get { return PTrimming; }
            set { PTrimming = value; }
        }
        //===================================================================================
        public XPStringFormatFlags FormatFlags
        {
            get { return PFormatFlags; }
            set { PFormatFlags = value; }
        }
        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            // The five enum values are OR-ed together, so their numeric values must be bit flags
            // that do not collide for the result to stay unambiguous.
            int Format = (int)PAlignment | (int)PDirection | (int)PHotkeyPrefix | (int)PTrimming | (int)PFormatFlags;

            // When Bottom or VCenter is set and the SingleLine flag is absent, 0x20 is OR-ed in.
            // With SingleLine present this step adds nothing.
            if ((PAlignment & XPStringAlignment.Bottom) == XPStringAlignment.Bottom || (PAlignment & XPStringAlignment.VCenter) == XPStringAlignment.VCenter)
                if ((PFormatFlags & XPStringFormatFlags.SingleLine) != XPStringFormatFlags.SingleLine)
                    Format |= 0x20;

            // Any WordBreak trimming sets the NoFullWidthCharBreak bit, 0x00080000.
            if ((PTrimming & XPStringTrimming.WordBreak) == XPStringTrimming.WordBreak)
                Format |= NoFullWidthCharBreak;

            // Applied last and unconditionally, so every returned value includes 0x00010000.
            Format |= ModifyString;
            return Format;
        }//======= End of Function ==========================================================
    }//=========== End of Class ==============================================================
}//=============== End of Namespace = ========================================================
