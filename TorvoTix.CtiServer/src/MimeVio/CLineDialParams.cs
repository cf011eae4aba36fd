/*
 * Holds dial settings in a managed DialParams copy and exposes its pause, speed, digit-duration
 * and dial-tone-wait fields as properties. When built from a native pointer, the struct is copied
 * from that memory once. The pointer is then kept only so the finalizer can hand it to
 * TapiProvider.freeBlock.
 */
using System;
using System.Runtime.InteropServices;

namespace MimeVio
{
    public class CLineDialParams:ILineDialParams
    {
        protected internal IntPtr m_Handle;
        protected internal DialParams m_parms;
        public virtual int DialPause
        {
            get
            {
                return m_parms.dwDialPause;
            }
            set
            {
                // Setters change only the managed copy, so the memory at m_Handle is never
                // updated.
                m_parms.dwDialPause = value;
            }
        }
        public virtual int DialSpeed
        {
            get { return m_parms.dwDialSpeed; }
            set { m_parms.dwDialSpeed = value; }
        }
        public virtual int DigitDuration
        {
            get { return m_parms.dwDigitDuration; }
            set { m_parms.dwDigitDuration = value; }
        }
        public virtual int WaitForDialtone
        {
            get { return m_parms.dwWaitForDialtone; }
            set { m_parms.dwWaitForDialtone = value; }
        }

        internal CLineDialParams()
        {
            m_Handle = System.IntPtr.Zero;
            m_parms = new DialParams();
        }
        internal CLineDialParams(IntPtr handle)
        {
            m_Handle = handle;
            m_parms = new DialParams();
            // A zero handle keeps the default-constructed struct instead of reading from address
            // zero.
            if (m_Handle != System.IntPtr.Zero)
                m_parms = (DialParams)System.Runtime.InteropServices.Marshal.PtrToStructure(m_Handle, typeof(DialParams));
        }
        internal CLineDialParams(DialParams parms)
        {
            // With a zero handle, the finalizer frees nothing for a struct passed in by value.
            m_Handle = System.IntPtr.Zero;
            m_parms = parms;
        }
        ~CLineDialParams()
        {
            if (m_Handle != System.IntPtr.Zero)
            {
                TapiProvider.freeBlock(m_Handle);
                m_Handle = System.IntPtr.Zero;
            }
        }
    }
}
