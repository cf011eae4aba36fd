/*
 * Declares two callback delegate signatures, each receiving a native pointer plus status details.
 */
using System;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    public delegate void ShowPageDataHandler(IntPtr p, int status);
    public delegate void OperateHandler(IntPtr p, FlashOperationMode mode,
        string status, string objectXml, string ext);
}
