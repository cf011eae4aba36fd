/*
 * Declares audio buffer callbacks that take a native data pointer and a byte size, and a
 * parameterless playback-complete event.
 */
using System;
using System.Runtime;

namespace WaveLib
{
    public delegate void BufferDoneEventHandler(IntPtr data, int size);
    public delegate void BufferFillEventHandler(IntPtr data, int size);

    #region Events
    public delegate void PlayCompleteEvent();
    #endregion
}
