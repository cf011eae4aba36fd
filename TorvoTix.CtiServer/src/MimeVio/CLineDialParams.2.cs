using System;
using System.Runtime.InteropServices;

using ACDCOMLib;

namespace MimeVio
{
    /// <summary>
    /// Define the dial parameters used in ATapi to plain C#
    /// </summary>
    public class CLineDialParams : ILineDialParams
    {
        #region Class Variables
        // Object values
        /// <summary>
        /// The handle to the parameter list
        /// </summary>
        protected internal IntPtr m_Handle;

        /// <summary>
        /// The structure of the dial (make call) parameters
        /// </summary>
        protected internal DialParams m_parms;
        #endregion // Class Variables

        #region Constructors
        /// <summary>
        /// Create a CLineDialParams with defaults
        /// </summary>
        internal CLineDialParams( )
        {
            m_Handle = IntPtr.Zero;
            m_parms = new DialParams( );
        }
        /// <summary>
        /// Create a CLineDialParams object from TAPI and copy the parameters in
        /// </summary>
        /// <param name="handle">Handle to the IDL structure</param>
        internal CLineDialParams( IntPtr handle )
        {
            // The handle is kept so the finalizer can free the native block. The properties edit
            // only the managed copy, which is never written back to the handle.
            m_Handle = handle;
            m_parms = new DialParams( );
            if( m_Handle != IntPtr.Zero )
                m_parms = (DialParams)Marshal.PtrToStructure( m_Handle, typeof( DialParams ) );
        }
        /// <summary>
        /// Create a TAPI Dial Params from our object local copy
        /// </summary>
        /// <param name="parms">Our structure, in managed code</param>
        internal CLineDialParams( DialParams parms )
        {
            m_Handle = IntPtr.Zero;
            // No native handle is owned in this case, so the finalizer frees nothing.
            m_parms = parms;
        }
        /// <summary>
        /// Destructs the C++ structure object handle, if it was allocated
        /// </summary>
        ~CLineDialParams( )
        {
            if( m_Handle != IntPtr.Zero )
            {
                // The block is freed only from the finalizer, so its lifetime depends on garbage
                // collection of this object.
                TapiProvider.freeBlock( m_Handle );
                m_Handle = IntPtr.Zero;
            }
        }
        #endregion // Constructors

        #region Properties
        /// <summary>
        /// Gets or sets the number of ms to pause after a comma in the dialable address
        /// </summary>
        public virtual int DialPause
        {
            // All four timing values are in milliseconds and are stored without validation, so
            // zero or negative values pass through unchanged.
            get { return m_parms.dwDialPause; }
            set { m_parms.dwDialPause = value; }
        }
        /// <summary>
        /// Gets or sets the number of ms to pause between digits
        /// </summary>
        public virtual int DialSpeed
        {
            get { return m_parms.dwDialSpeed; }
            set { m_parms.dwDialSpeed = value; }
        }
        /// <summary>
        /// Gets or sets the number of ms to hold each dialed digit
        /// </summary>
        public virtual int DigitDuration
        {
            get { return m_parms.dwDigitDuration; }
            set { m_parms.dwDigitDuration = value; }
        }
        /// <summary>
        /// Gets or sets the number of ms to wait for a dialtone
        /// </summary>
        public virtual int WaitForDialtone
        {
            get { return m_parms.dwWaitForDialtone; }
            set { m_parms.dwWaitForDialtone = value; }
        }
        #endregion // Properties
    } // class CLineDialParams
}
