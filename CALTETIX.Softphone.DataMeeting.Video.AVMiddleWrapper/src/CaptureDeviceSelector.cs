/*
 * Lists the video capture devices the native middleware reports, as name and GUID pairs, capped at
 * a maximum chosen at construction. GetVideoDeviceInfo reads the device count, clamps it, then
 * fetches each device by index into a stack name buffer and a pinned 16-byte array. Dispose calls
 * an overridable hook that does nothing here.
 */
using System;
using System.Runtime.InteropServices;

namespace CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper
{
    public class CaptureDeviceSelector : IDisposable
    {
        #region define struct
        public class DeviceInfo
        {
            public System.Guid Guid
            {
                get
                {
                    return _guid;
                }
                set
                {
                    _guid = value;
                }
            }
            public String DeviceName
            {
                get
                {
                    return _deviceName;
                }
                set
                {
                    _deviceName = value;
                }
            }
            private System.Guid _guid;
            private String _deviceName;
        }
        #endregion

        private static int DEFAULT_MAXSIZE = 50;
        private int _maxSize;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="maxSize"></param>
        public CaptureDeviceSelector(int maxSize)
        {
            // Only values of 2 or more are kept. 1, 0 or a negative number fall back to 50, so new
            // CaptureDeviceSelector(1) allows up to 50 devices.
            if (maxSize > 1)
            {
                _maxSize = maxSize;
            }
            else
            {
                _maxSize = DEFAULT_MAXSIZE;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CaptureDeviceSelector()
        {
            _maxSize = DEFAULT_MAXSIZE;
        }

        private void ho() { }

        /// <summary>
        /// The video capture devices the middleware finds (at most the selector's maximum), each
        /// with its name and GUID.
        /// </summary>
        public unsafe DeviceInfo[] GetVideoDeviceInfo()
        {
            // The native count is capped by _maxSize: with the default limit, 3 devices gives 3,
            // while 80 gives 50.
            int count = Math.Min(CALTETIX.AVM.NativeMethods.CaptureDeviceSelector_GetCount(), _maxSize);
            // Math.Max turns a negative native count into an empty array.
            DeviceInfo[] infos = new DeviceInfo[Math.Max(count, 0)];
            for (int i = 0; i < infos.Length; i++)
            {
                // The 256-byte name buffer; the same size is passed to the native call as its
                // capacity.
                sbyte* name = stackalloc sbyte[256];
                byte[] guid = new byte[16];
                // fixed pins the GUID array so its address stays valid while the native call
                // writes into it.
                fixed (byte* pGuid = guid)
                {
                    CALTETIX.AVM.NativeMethods.CaptureDeviceSelector_GetDevice(i, name, 256, pGuid);
                }
                infos[i] = new DeviceInfo();
                // new string(sbyte*) reads up to the first zero byte and decodes with the system
                // default ANSI code page.
                infos[i].DeviceName = new string(name);
                infos[i].Guid = new System.Guid(guid);
            }
            return infos;
        }


        /// <summary>
        /// A virtual hook with an empty body; a subclass can override it to release resources when
        /// Dispose passes true.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool t) { }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
