/*
 * Defines the numeric codes for drawing modes, line style, notification, selection and operations
 * used with the Flash whiteboard. Every member has an explicit value, so reordering members does
 * not change the numbers.
 */
using System;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    public enum FlashLineMode
    {
        Normal = 0,
        Fadeout = 1
    }

    public enum FlashMode
    {
        Silent = 0,
        Pen = 1,
        Eraser = 2,
        FreeErase = 3,
        ZoomIn = 4,
        ZoomOut = 5,
        Scale = 6,
        Pan = 7,
        ToggleZoom = 8,
        Marker = 9,
        TextBox = 10,
        Line = 11,
        Rectangle = 12,
        Ellipse = 13,
        Selection = 14,
        PasteImage = 15
    }

    // Call back mode
    public enum FlashNotifyMode
    {
        None = 0,
        Down = 1,
        DownUp = 2
    }

    public enum FlashXmlAttribute
    {
        Show = 1,
        Callback = 2,
        /// <summary>
        /// All equals Show | Callback, since 1 | 2 = 3, so the two values combine as bits.
        /// </summary>
        All = 3
    }

    public enum FlashSelectionMode
    {
        Selected = 0,
        Unselected = 1
    }

    public enum FlashOperationMode
    {
        /// <summary>
        /// Operation codes step by 0x10 per group; the four Move codes share the 0x30 group, from
        /// 0x30 to 0x33.
        /// </summary>
        Copy = 0x10,
        Paste = 0x20,
        MoveTop = 0x30,
        MoveBottom = 0x31,
        MoveUpper = 0x32,
        MoveLower = 0x33,
        DrawCapture = 0x40,
        Selection = 0x50,
        Cut = 0x60,
        RButtonDown = 0x70,
        Delete = 0x80,
        // text input in the selected object (FlashControl.Flash_Operate reads it)
        Text = 0x90,
    }

    // Call Back Element Type
    public enum FlashElementType
    {
        Stroke = 0,
        Marker = 1,
        View = 2,
        All = 3
    }
}
