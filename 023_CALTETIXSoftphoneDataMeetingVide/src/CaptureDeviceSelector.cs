using System;
using System.Runtime.InteropServices;

namespace CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper
{
    /// <summary>
    /// Keeps only a maximum size chosen at construction; Dispose(bool) releases nothing here.
    /// </summary>
    public class CaptureDeviceSelector : IDisposable
    {
        #region define struct
        public class DeviceInfo
        {
            /// <summary>
            /// Typed as ValueType, so a Guid stored here is boxed and has to be cast back with
            /// (Guid) when read.
            /// </summary>
            public ValueType Guid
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
            private ValueType _guid;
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
            // A size of 1 or less, including zero and negatives, falls back to DEFAULT_MAXSIZE,
            // 50; 2 is the smallest size kept as given.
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
        /// Nothing to release at this level; a subclass can override this to free its own
        /// resources.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool t) { }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
