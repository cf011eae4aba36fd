using System;
using System.Runtime.InteropServices;

namespace WaveLib
{
    /// <summary>
    /// Interop wrapper class for MS Windows ACM compression CODECs.
    /// </summary>
    public class AcmConverter
    {
        private WaveFormat srcFormat;
        private WaveFormat destFormat;
        private IntPtr m_acmHandle;
        private AcmStreamHeader m_ash;
        private AcmNative.AcmDelegate m_callback;
        private byte[] m_srcBuf;
        private byte[] m_destBuf;
        private GCHandle m_srcH;
        private GCHandle m_destH;
        private bool m_prepared;
        /// <summary>
        /// Extra destination bytes beyond the size ACM reports, so a PCM source gets sourceSize +
        /// 256 and the fixed destination is 16384 + 256 = 16640.
        /// </summary>
        private const int PAD = 256;

        public AcmConverter(WaveFormat src, WaveFormat dest)
        {
            srcFormat = src;
            destFormat = dest;
            m_callback = new AcmNative.AcmDelegate(ConvertCallback);
            int sourceSize = 0;

            m_ash = new AcmStreamHeader();
            // cbStruct must hold the marshaled header size before the header is prepared.
            m_ash.dwReservedDriver = new int[15];
            m_ash.cbStruct = Marshal.SizeOf(m_ash);

            // Open stream handle.
            int result = AcmNative.acmStreamOpen(
                out m_acmHandle, 0, ref srcFormat, ref destFormat, IntPtr.Zero, null, 0, AcmStreamOpenFlags.NonRealTime);
            if (result == MmSysResults.NoError)
            {
                if (src.wFormatTag == (short)WaveFormats.Pcm)
                {
                    // With the Source flag the out value is the destination size that 16384 source
                    // bytes can produce, and it sizes the destination buffer.
                    result = AcmNative.acmStreamSize(m_acmHandle, 16384, out sourceSize, AcmStreamSizeFlags.Source);
                    m_srcBuf = new byte[16384];
                    // A zero size falls back to 16384 so neither buffer is empty.
                    if (sourceSize == 0) sourceSize = 16384;
                    m_destBuf = new byte[sourceSize + PAD];
                }
                else
                {
                    // With the Destination flag the out value is the source size that fills 16384
                    // destination bytes.
                    result = AcmNative.acmStreamSize(m_acmHandle, 16384, out sourceSize, AcmStreamSizeFlags.Destination);
                    if (sourceSize == 0) sourceSize = 16384;
                    m_srcBuf = new byte[sourceSize];
                    m_destBuf = new byte[16640];
                }

                // Alloc pinned buffers.
                m_srcH = GCHandle.Alloc(m_srcBuf, GCHandleType.Pinned);
                m_destH = GCHandle.Alloc(m_destBuf, GCHandleType.Pinned);

                // Hook up buffers.
                m_ash.pbSrc = m_srcH.AddrOfPinnedObject();
                m_ash.pbDst = m_destH.AddrOfPinnedObject();
                m_ash.cbSrcLength = m_srcBuf.Length;
                m_ash.cbDstLength = m_destBuf.Length;

                // Prepare buffers.
                result = AcmNative.acmStreamPrepareHeader(m_acmHandle, ref m_ash, 0);
            }
            // Prepared is false if the open, the size query or the prepare failed, and Dispose
            // then skips unprepare and close.
            m_prepared = (result == MmSysResults.NoError);	// Flag succesfull stream open.
        }

        // Finalizer
        ~AcmConverter()
        {
            Dispose();
        }

        public bool Prepared
        {
            get
            {
                return m_prepared;
            }
        }

        public void Dispose()
        {
            if (m_prepared)		// Only running if we did succesfully open.
            {
                // Convert shrinks cbSrcLength to each count, so the full prepared length is
                // restored before unpreparing.
                m_ash.cbSrcLength = m_srcBuf.Length;

                AcmNative.acmStreamUnprepareHeader(m_acmHandle, ref m_ash, 0);
                AcmNative.acmStreamClose(m_acmHandle, 0);
            }
            // The handles are freed even when not prepared, because pinning can succeed ahead of a
            // failed prepare.
            if (m_srcH.IsAllocated)
            {
                m_srcH.Free();
            }
            if (m_destH.IsAllocated)
            {
                m_destH.Free();
            }
            // Prevent Finalize() from running.
            GC.SuppressFinalize(this);
        }

        public int SourceSize
        {
            get
            {
                return m_srcBuf.Length;
            }
        }

        public int DestinationSize
        {
            get
            {
                return m_destBuf.Length;
            }
        }

        private void ConvertCallback(IntPtr hdrvr, int uMsg, int dwInstance, int dwParam1, int dwParam2)
        {
        }

        /// <summary>
        /// Convert an incoming uncompressed byte stream to a compressed byte stream.
        /// Conversion generates a byte buffer whose size cannot be predicted ahead of time.
        /// 
        /// If the src parameter in the constructor was for PCM, convert generates
        /// a byte buffer of a predictable compressed size.
        /// </summary>
        /// <param name="src">A buffer of PCM bytes.</param>
        /// <returns>A buffer of compressed bytes.</returns>
        public byte[] Convert(byte[] src)
        {
            return Convert(src, 0, src.Length);
        }
        /// <summary>
        /// count must not exceed SourceSize, or Array.Copy throws. Returns exactly the bytes ACM
        /// reported as written, which can be zero.
        /// </summary>
        public byte[] Convert(byte[] src, int offset, int count)
        {
            Array.Copy(src, offset, m_srcBuf, 0, count);

            m_ash.cbSrcLength = count;
            m_ash.cbSrcLengthUsed = count;
            m_ash.cbDstLengthUsed = 0;

            m_destBuf.Initialize();

            int result = AcmNative.acmStreamConvert(m_acmHandle, ref m_ash, 0);

            byte[] dest = new byte[m_ash.cbDstLengthUsed];
            Array.Copy(m_destBuf, 0, dest, 0, m_ash.cbDstLengthUsed);
            return dest;
        }
    }
}
