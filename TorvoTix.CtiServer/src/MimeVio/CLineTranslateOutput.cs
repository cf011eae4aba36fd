/*
 * Wraps a translated-address block from TAPI. The handle constructor reads the header into
 * m_output and copies dwTotalSize bytes into m_data, but it keeps the native handle and leaves
 * freeing it to the finalizer. The two string properties slice text out of m_data by offset and
 * size and return an empty string when the size is zero. The country and result fields are read
 * and written on m_output only.
 */
namespace MimeVio
{
    using System;
    using System.Text;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Wrapper class for TAPIs TranslateOutput structure
    /// </summary>
    public class CLineTranslateOutput : ILineTranslateOutput
    {
        #region Protected fields
        /// <summary>
        /// winapi handle to underlying structure. For internal use only
        /// </summary>
        protected internal IntPtr m_Handle = IntPtr.Zero;

        /// <summary>
        /// underlying structure being wrapped
        /// </summary>
        internal TranslateOutput m_output;

        /// <summary>
        /// underlying byte array
        /// </summary>
        internal byte[] m_data;


        #endregion

        #region IDescribeStructure Implementation
 
        public virtual int TotalSize
        {
            get { return this.m_output.dwTotalSize; }
        }

        public virtual int NeededSize
        {
            get { return this.m_output.dwNeededSize; }
        }

        public virtual int UsedSize
        {
            get { return this.m_output.dwUsedSize; }
        }

        #endregion

        #region ILineTranslateOutput Implementation
        public virtual int DialableStringSize
        {
            get { return this.m_output.dwDialableStringSize; }
        }

        public virtual string DialableString
        {
            get 
            {
                string result = string.Empty;
                if (this.DialableStringSize > 0)
                {
                    // Called without an encoding argument, unlike the call-info wrapper; with
                    // dwDialableStringOffset 64 and size 20, bytes 64 through 83 of the copy are
                    // decoded.
                    result = TapiProvider.GetString(this.m_data, this.m_output.dwDialableStringOffset, this.DialableStringSize);
                }
                return result;
            }
        }

        public virtual int DisplayableStringSize
        {
            get { return this.m_output.dwDisplayableStringSize; }
        }

        public virtual string DisplayableString
        {
            get 
            {
                string result = string.Empty;
                if (this.DisplayableStringSize > 0)
                {
                    result = TapiProvider.GetString(this.m_data, this.m_output.dwDisplayableStringOffset, this.DisplayableStringSize);
                }
                return result;
            }
        }

        public virtual int CurrentCountry
        {
            get { return this.m_output.dwCurrentCountry; }
            set { this.m_output.dwCurrentCountry = value; }
        }

        public virtual int DestCountry
        {
            get { return this.m_output.dwDestCountry; }
            set { this.m_output.dwDestCountry = value; }
        }

        public virtual int TranslateResults
        {
            get { return this.m_output.dwTranslateResults; }
            set { this.m_output.dwTranslateResults = value; }
        }
        #endregion


        #region Construction and Destruction
        /// <summary>
        /// Passing IntPtr.Zero skips reading, so m_data stays null; the string getters touch it
        /// only when a size is positive.
        /// </summary>
        internal CLineTranslateOutput() : this(IntPtr.Zero)
        { }

        internal CLineTranslateOutput(int handle) : this(new IntPtr(handle))
        { }

        internal CLineTranslateOutput(IntPtr handle)
        {
            this.m_Handle = handle;
            this.m_output = new TranslateOutput();
            // The native block is read but not freed here; m_Handle keeps it until the finalizer
            // runs, so the native memory lives as long as this object.
            if (this.m_Handle != IntPtr.Zero)
            {
                Marshal.PtrToStructure(this.m_Handle, this.m_output);
                this.m_data = new byte[this.m_output.dwTotalSize];
                Marshal.Copy(this.m_Handle, this.m_data, 0, this.m_data.Length);
            }
        }

        /// <summary>
        /// Releases the block still held from construction; instances built with a zero handle have
        /// nothing to free.
        /// </summary>
        ~CLineTranslateOutput()
        {
            if (this.m_Handle != IntPtr.Zero)
            {
                TapiProvider.FreeHGlobal(this.m_Handle);
                this.m_Handle = IntPtr.Zero;
            }
        }
        #endregion
    }
}
