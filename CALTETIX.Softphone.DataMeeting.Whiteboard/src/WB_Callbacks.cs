/*
 * Declares the callback delegate signatures for whiteboard events, plus a CallbackData struct that
 * holds one handler of each kind so a caller can supply them all as one value. Every delegate
 * takes an IntPtr as its first parameter.
 */
using System;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// delegate of initialize result
    /// status 0:success / 1:fail
    public delegate void InitializeHandler(IntPtr p, int status);

    public delegate void ShowPageDataHandler(IntPtr p, int status);
    
    /// <summary>
    /// Stroke details arrive as strings, and elementType is passed as a plain int.
    /// </summary>
    public delegate void DrawHandler(IntPtr p, string docId, string pageNum, string descriptor, string userId, string stroke, int elementType);

    public delegate void LButtonDownHandler(IntPtr p, int x, int y);

    public delegate void LButtonUpHandler(IntPtr p, int x, int y);

    public delegate void ErrorHandler(IntPtr p);

    /// <summary>
    /// mode carries FlashOperationMode codes such as Copy or Delete.
    /// </summary>
    public delegate void OperateHandler(IntPtr p, FlashOperationMode mode, string status, string objectXml, string ext);

    public delegate void FlashUIHandler(IntPtr p, FlashOperationMode mode, int x, int y);

    /// <summary>
    /// Any field left unset stays null, as with any default struct.
    /// </summary>
    public struct CallbackData
    {
        public InitializeHandler InitHandler;
        public ShowPageDataHandler ShowPageDataHandler;
        public DrawHandler DrawStrokeHandler;
        public LButtonDownHandler LButtonDownHandler;
        public LButtonUpHandler LButtonUpHandler;
        public ErrorHandler ErrorHandler;
        public OperateHandler OperationHandler;
        public FlashUIHandler UIEventHandler;
    }
}
