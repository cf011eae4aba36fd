using System;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// <summary>The zoom chosen in the whiteboard menu, in percent.</summary>
    public class ZoomEventArgs : EventArgs
    {
        public int Scale;
    }

    /// <summary>The line width chosen in the whiteboard menu (bold or thin).</summary>
    public class LineWidthEventArgs : EventArgs
    {
        public bool IsBold;
    }

    /// <summary>The drawing tool chosen in the whiteboard menu.</summary>
    public class ToolEventArgs : EventArgs
    {
        public WhiteboardToolType Tool;
    }

    /// <summary>The page move chosen in the whiteboard menu.</summary>
    public class PageChangedEventArgs : EventArgs
    {
        public ChangePageType Type;
    }

    /// <summary>The drawing-order change chosen in the whiteboard menu.</summary>
    public class OrderChangedEventArgs : EventArgs
    {
        public MoveType Type;
    }
}
