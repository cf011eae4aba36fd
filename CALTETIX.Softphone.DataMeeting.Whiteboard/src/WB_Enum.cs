/*
 * Defines the page-navigation choices and the whiteboard tool kinds; both enums take implicit
 * values from 0 in declaration order.
 */
using System.Drawing;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    // Change page enum
    public enum ChangePageType
    {
        Head,
        Previous,
        Next,
        Tail,
    }

    //  Tool type
    public enum WhiteboardToolType
    {
        Pen,
        Marker,
        TextBox,
        Eraser,
        AllErase,
        Line,
        Rectangle,
        Ellipse,
        Selection,
        Hand,
    }
}
