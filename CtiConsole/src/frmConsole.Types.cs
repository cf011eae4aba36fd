/*
 * Declares the nested enums and delegate types of the frmConsole partial form. Three flag enums
 * describe resizing. CursorPosition names an edge or corner in bits 0–3. MouseDirection names a
 * drag direction in bits 4–7, plus two higher bits for no movement along an axis. ResizeDirection
 * names each supported pairing of the two as their sum. Because the two parts never share bits,
 * each sum equals a bitwise OR and can be split again by masking. The delegate types fix the
 * signatures for bool, string, parameterless, clipboard, message and reply callbacks.
 */
using System;
using System.Windows.Forms;
using System.Media;

using CtiClientCommon;
using TorvoTix;
using TorvoTix.QuickMessage;
using VelraLin;
using TorvoTix.Controls;

namespace CtiConsole
{
	public partial class frmConsole : Form, IConsoleForm
	{
        #region Enums
        /// <summary>
        /// The diagonals are ORs of two single directions, so a diagonal contains both of its parts
        /// as flags.
        /// </summary>
        [Flags]
        private enum MouseDirection : int
        {
            /// <summary>
            /// UNKNOWN is zero, so HasFlag(UNKNOWN) is true for every value; test for it with
            /// equality instead.
            /// </summary>
            UNKNOWN = 0,

            // 9th bit cannot be used
            DOWN        =  0x0010,
            LEFT        =  0x0020,
            RIGHT       =  0x0040,
            UP          =  0x0080,
            
            /// <summary>
            /// Example: DOWN_LEFT 0x30 is DOWN 0x10 | LEFT 0x20, and UP_RIGHT 0xC0 is UP 0x80 |
            /// RIGHT 0x40.
            /// </summary>
            DOWN_LEFT   =  0x0030,
            DOWN_RIGHT  =  0x0050,
            UP_LEFT     =  0x00A0,
            UP_RIGHT    =  0x00C0,

            // no movement along one axis (bits above the resize directions)
            NO_DIRECTION_HORIZ = 0x0200,
            /// <summary>
            /// Like NO_DIRECTION_HORIZ, this bit lies above both nibbles and is part of no
            /// ResizeDirection member, so a combined value carrying it never equals a named resize
            /// member.
            /// </summary>
            NO_DIRECTION_VERT  = 0x0400
        }
        
        /// <summary>
        /// Each member is a CursorPosition plus a MouseDirection; the low nibble never carries into
        /// the high one, so the sum equals a bitwise OR, and masking with 0x0F or 0xF0 recovers the
        /// edge or the direction.
        /// </summary>
        [Flags]
        private enum ResizeDirection : int
        {
            /// <summary>
            /// Zero is what DONT_CARE combined with an UNKNOWN direction produces.
            /// </summary>
            UNKNOWN = 0,

            // 9th bit cannot be used

            // From top
            DownFromTop   = 0x0018,
            /// <summary>
            /// This member and DownFromTop are literals rather than sums: 0x18 is TOP 0x08 + DOWN
            /// 0x10, and 0x88 is TOP 0x08 + UP 0x80.
            /// </summary>
            UpFromTop     = 0x0088,

            // From bottom
            DownFromBottom = (int)CursorPosition.BOTTOM + (int)MouseDirection.DOWN,
            UpFromBottom   = (int)CursorPosition.BOTTOM + (int)MouseDirection.UP,
        
            // From bottom left
            DownFromBottomLeft  = (int)CursorPosition.BOTTOM_LEFT + (int)MouseDirection.DOWN,
            /// <summary>
            /// Example: BOTTOM_LEFT 0x03 + DOWN_LEFT 0x30 gives 0x33.
            /// </summary>
            DownLeftFromBottomLeft = (int)CursorPosition.BOTTOM_LEFT + (int)MouseDirection.DOWN_LEFT,
            LeftFromBottomLeft     = (int)CursorPosition.BOTTOM_LEFT + (int)MouseDirection.LEFT,
            UpLeftFromBottomLeft   = (int)CursorPosition.BOTTOM_LEFT + (int)MouseDirection.UP_LEFT,
            UpFromBottomLeft       = (int)CursorPosition.BOTTOM_LEFT + (int)MouseDirection.UP,

            // From bottom right
            RightFromBottomRight = (int)CursorPosition.BOTTOM_RIGHT + (int)MouseDirection.RIGHT,
            
            // From left
            DownLeftFromLeft = (int)CursorPosition.LEFT + (int)MouseDirection.DOWN_LEFT,
            LeftFromLeft     = (int)CursorPosition.LEFT + (int)MouseDirection.LEFT,
            UpLeftFromLeft   = (int)CursorPosition.LEFT + (int)MouseDirection.UP_LEFT,

            // From right
            DownRightFromRight = (int)CursorPosition.RIGHT + (int)MouseDirection.DOWN_RIGHT,
            /// <summary>
            /// RIGHT 0x04 + RIGHT 0x40 gives 0x44; the same word names the edge and the direction,
            /// but they sit in different nibbles.
            /// </summary>
            RightFromRight     = (int)CursorPosition.RIGHT + (int)MouseDirection.RIGHT,
            UpRightFromRight   = (int)CursorPosition.RIGHT + (int)MouseDirection.UP_RIGHT,

            // From top left
            DownFromTopLeft        = (int)CursorPosition.TOP_LEFT + (int)MouseDirection.DOWN,
            DownLeftFromTopLeft    = (int)CursorPosition.TOP_LEFT + (int)MouseDirection.DOWN_LEFT,
            LeftFromTopLeft        = (int)CursorPosition.TOP_LEFT + (int)MouseDirection.LEFT,

            // From top right
            DownRightFromTopRight  = (int)CursorPosition.TOP_RIGHT + (int)MouseDirection.DOWN_RIGHT,
            DownFromTopRight       = (int)CursorPosition.TOP_RIGHT + (int)MouseDirection.DOWN,
            RightFromTopRight      = (int)CursorPosition.TOP_RIGHT + (int)MouseDirection.RIGHT,
            
            // From bottom
            DownLeftFromBottom  = (int)CursorPosition.BOTTOM + (int)MouseDirection.DOWN_LEFT,
            /// <summary>
            /// Together with the first group for each position, corners get all eight directions,
            /// while edges get six and leave out pure movement along the edge; an unnamed sum such
            /// as BOTTOM + LEFT = 0x21 therefore has no member name.
            /// </summary>
            DownRightFromBottom = (int)CursorPosition.BOTTOM + (int)MouseDirection.DOWN_RIGHT,
            UpLeftFromBottom    = (int)CursorPosition.BOTTOM + (int)MouseDirection.UP_LEFT,
            UpRightFromBottom   = (int)CursorPosition.BOTTOM + (int)MouseDirection.UP_RIGHT,

            // From bottom left
            DownRightFromBottomLeft        = (int)CursorPosition.BOTTOM_LEFT + (int)MouseDirection.DOWN_RIGHT,
            RightFromBottomLeft            = (int)CursorPosition.BOTTOM_LEFT + (int)MouseDirection.RIGHT,
            UpRightFromBottomLeft          = (int)CursorPosition.BOTTOM_LEFT + (int)MouseDirection.UP_RIGHT,

            // From bottom right
            DownLeftFromBottomRight        = (int)CursorPosition.BOTTOM_RIGHT + (int)MouseDirection.DOWN_LEFT,
            DownFromBottomRight            = (int)CursorPosition.BOTTOM_RIGHT + (int)MouseDirection.DOWN,
            DownRightFromBottomRight       = (int)CursorPosition.BOTTOM_RIGHT + (int)MouseDirection.DOWN_RIGHT,
            LeftFromBottomRight            = (int)CursorPosition.BOTTOM_RIGHT + (int)MouseDirection.LEFT,
            UpLeftFromBottomRight          = (int)CursorPosition.BOTTOM_RIGHT + (int)MouseDirection.UP_LEFT,
            UpFromBottomRight              = (int)CursorPosition.BOTTOM_RIGHT + (int)MouseDirection.UP,
            UpRightFromBottomRight         = (int)CursorPosition.BOTTOM_RIGHT + (int)MouseDirection.UP_RIGHT,

            // From left
            DownRightFromLeft = (int)CursorPosition.LEFT + (int)MouseDirection.DOWN_RIGHT,
            RightFromLeft     = (int)CursorPosition.LEFT + (int)MouseDirection.RIGHT,
            UpRightFromLeft   = (int)CursorPosition.LEFT + (int)MouseDirection.UP_RIGHT,

            // From right
            DownLeftFromRight = (int)CursorPosition.RIGHT + (int)MouseDirection.DOWN_LEFT,
            LeftFromRight = (int)CursorPosition.RIGHT + (int)MouseDirection.LEFT,
            UpLeftFromRight = (int)CursorPosition.RIGHT + (int)MouseDirection.UP_LEFT,

            // From top
            DownLeftFromTop = (int)CursorPosition.TOP + (int)MouseDirection.DOWN_LEFT,
            DownRightFromTop = (int)CursorPosition.TOP + (int)MouseDirection.DOWN_RIGHT,
            UpLeftFromTop = (int)CursorPosition.TOP + (int)MouseDirection.UP_LEFT,
            UpRightFromTop = (int)CursorPosition.TOP + (int)MouseDirection.UP_RIGHT,

            // From top left
            DownRightFromTopLeft = (int)CursorPosition.TOP_LEFT + (int)MouseDirection.DOWN_RIGHT,
            RightFromTopLeft = (int)CursorPosition.TOP_LEFT + (int)MouseDirection.RIGHT,
            UpLeftFromTopLeft = (int)CursorPosition.TOP_LEFT + (int)MouseDirection.UP_LEFT,
            UpFromTopLeft = (int)CursorPosition.TOP_LEFT + (int)MouseDirection.UP,
            UpRightFromTopLeft = (int)CursorPosition.TOP_LEFT + (int)MouseDirection.UP_RIGHT,

            // From top right
            DownLeftFromTopRight = (int)CursorPosition.TOP_RIGHT + (int)MouseDirection.DOWN_LEFT,
            LeftFromTopRight = (int)CursorPosition.TOP_RIGHT + (int)MouseDirection.LEFT,
            UpLeftFromTopRight = (int)CursorPosition.TOP_RIGHT + (int)MouseDirection.UP_LEFT,
            UpFromTopRight = (int)CursorPosition.TOP_RIGHT + (int)MouseDirection.UP,
            UpRightFromTopRight = (int)CursorPosition.TOP_RIGHT + (int)MouseDirection.UP_RIGHT
        }
        
        /// <summary>
        /// Each side has its own bit and a corner is the OR of its two sides, for example TOP_LEFT
        /// 0x0A is TOP 0x08 | LEFT 0x02.
        /// </summary>
        [Flags]
        private enum CursorPosition : int
        {
            /// <summary>
            /// DONT_CARE adds nothing, so combining it with a direction leaves the bare
            /// MouseDirection value.
            /// </summary>
            DONT_CARE = 0,
            BOTTOM = 0x01,
            LEFT = 0x02,
            RIGHT = 0x04,
            TOP = 0x08,
            BOTTOM_LEFT = 0x03,
            BOTTOM_RIGHT = 0x05,
            TOP_LEFT = 0x0A,
            TOP_RIGHT = 0x0C
        }
        #endregion

        #region Global variables
        /// <summary>
        /// Callback shapes taking one bool, one string or no argument, each returning nothing.
        /// </summary>
        private delegate void BoolDelegate(bool b);
        private delegate void TextDelegate(string text);
        private delegate void VoidDelegate();
        /// <summary>
        /// Passes clipboard text together with a clearText flag.
        /// </summary>
        private delegate void ClipboardUpdateEvent(string clipText, bool clearText);
        #endregion

        #region CtiConsole Global
        /// <summary>
        /// Handler shape for an incoming QMsgMessage together with the QMsgUser that sent it.
        /// </summary>
        public delegate void RxMsgHandler(QMsgUser sender, QMsgMessage msg);
        /// <summary>
        /// Like RxMsgHandler, but it also passes the original message and the reply string.
        /// </summary>
        public delegate void RxReplyHandler(QMsgUser sender, QMsgMessage original, string reply);
        #endregion
        
        /// <summary>
        /// This enum is not marked Flags, so its values are plain choices rather than combinable
        /// bits.
        /// </summary>
        private enum ALERT_IMAGE : int
        {
            /// <summary>
            /// BLANK is zero, so it is the value of any unassigned ALERT_IMAGE field.
            /// </summary>
            BLANK = 0,
            EXCLAMATION = 1,

        }
	}

}
