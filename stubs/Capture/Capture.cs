// Stand-in for the webcam grabber "Capture" (a DirectShow sample grabber wrapper) that
// 056 CtiClientCommon.frmCapture uses. No camera is reached: each frame is a blank 24-bit
// image of the requested size, handed out in memory the caller frees with FreeCoTaskMem.
using System;
using System.Runtime.InteropServices;

public class Capture : IDisposable
{
    private readonly int _width, _height;
    private bool _running;

    public Capture(int deviceNum, int frameRate, int width, int height)
    {
        _width = width;
        _height = height;
    }

    public int Width { get { return _width; } }
    public int Height { get { return _height; } }
    /// <summary>Bytes per row of a 24-bit frame, rounded up to four bytes.</summary>
    public int Stride { get { return (_width * 3 + 3) & ~3; } }

    public void Start() { _running = true; }
    public void Stop() { _running = false; }

    /// <summary>The current frame: Stride * Height bytes of black, from CoTaskMemAlloc.</summary>
    public IntPtr GetBitMap()
    {
        if (!_running) throw new InvalidOperationException("Capture is not running");
        int size = Stride * _height;
        IntPtr ip = Marshal.AllocCoTaskMem(size);
        Marshal.Copy(new byte[size], 0, ip, size);
        return ip;
    }

    public void Dispose() { Stop(); }
}
