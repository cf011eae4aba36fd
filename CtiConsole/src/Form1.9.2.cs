/*
 * Declares helper types nested in the Form1 partial class: a two-state alert enum, flag enums for
 * where the cursor sits on the window edge and which way the mouse moves, a resize-direction enum
 * built from both, and delegate signatures for bool, parameterless, clipboard and message or reply
 * callbacks. The two flag enums use separate bit ranges, so one value of each can be OR-ed into a
 * single ResizeDirection.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using System.Diagnostics.Eventing.Reader;

using TorvoTix.UdpEvent;
using Draterio.Windows.Forms.EntryLib.V2._2008;
using CtiClientCore;
using CtiClientCommon;

using OS_Info;
using TorvoTix.QuickMessage;

namespace CtiConsole
{
    public partial class Form1 : System.Windows.Forms.Form, IConsoleForm
    {
        /// <summary>
        /// BLANK is 0, so an unset field of this type holds BLANK by default.
        /// </summary>
        private enum ALERT_IMAGE
        {
            BLANK = 0,
            EXCLAMATION = 1
        }

        private delegate void BoolDelegate(bool b);

        /// <summary>
        /// Takes the clipboard text together with a flag named clearText, both passed through
        /// unchanged to whatever handler is bound.
        /// </summary>
        private delegate void ClipboardUpdateEvent(string clipText, bool clearText);

        /// <summary>
        /// Edge flags use bits 0 to 3 (1 to 8), so a corner is one vertical edge OR-ed with one
        /// horizontal edge; TOP_LEFT is 8 | 2 = 10.
        /// </summary>
        [Flags]
        private enum CursorPosition
        {
            DONT_CARE = 0,
            BOTTOM = 1,
            LEFT = 2,
            RIGHT = 4,
            TOP = 8,
            BOTTOM_LEFT = BOTTOM | LEFT,
            BOTTOM_RIGHT = BOTTOM | RIGHT,
            TOP_LEFT = TOP | LEFT,
            TOP_RIGHT = TOP | RIGHT
        }

        /// <summary>
        /// Direction flags start at 16 and use bits 4 to 7, so they never share a bit with
        /// CursorPosition.
        /// </summary>
        [Flags]
        private enum MouseDirection
        {
            UNKNOWN = 0,
            DOWN = 16,
            LEFT = 32,
            RIGHT = 64,
            UP = 128,
            DOWN_LEFT = DOWN | LEFT,
            DOWN_RIGHT = DOWN | RIGHT,
            UP_LEFT = UP | LEFT,
            UP_RIGHT = UP | RIGHT
        }

        /// <summary>
        /// Each named value is a MouseDirection OR-ed with a CursorPosition, with the movement in
        /// the high nibble and the edge in the low nibble. For example, DownLeftFromBottomLeft is
        /// DOWN_LEFT (16 | 32 = 48) | BOTTOM_LEFT (1 | 2 = 3) = 51, and UpFromTop is 128 | 8 = 136.
        /// </summary>
        [Flags]
        private enum ResizeDirection
        {
            UNKNOWN = 0,
            DownFromBottom = 17,
            DownFromBottomLeft = 19,
            DownFromBottomRight = 21,
            DownFromTop = 24,
            DownFromTopLeft = 26,
            DownFromTopRight = 28,
            DownLeftFromBottom = 49,
            DownLeftFromBottomLeft = 51,
            DownLeftFromBottomRight = 53,
            DownLeftFromLeft = 50,
            DownLeftFromRight = 52,
            DownLeftFromTop = 56,
            DownLeftFromTopLeft = 58,
            DownLeftFromTopRight = 60,
            DownRightFromBottom = 81,
            DownRightFromBottomLeft = 83,
            DownRightFromBottomRight = 85,
            DownRightFromLeft = 82,
            DownRightFromRight = 84,
            DownRightFromTop = 88,
            DownRightFromTopLeft = 90,
            DownRightFromTopRight = 92,
            LeftFromBottomLeft = 35,
            LeftFromBottomRight = 37,
            LeftFromLeft = 34,
            LeftFromRight = 36,
            LeftFromTopLeft = 42,
            LeftFromTopRight = 44,
            RightFromBottomLeft = 67,
            RightFromBottomRight = 69,
            RightFromLeft = 66,
            RightFromRight = 68,
            RightFromTopLeft = 74,
            RightFromTopRight = 76,
            UpFromBottom = 129,
            UpFromBottomLeft = 131,
            UpFromBottomRight = 133,
            UpFromTop = 136,
            UpFromTopLeft = 138,
            UpFromTopRight = 140,
            UpLeftFromBottom = 161,
            UpLeftFromBottomLeft = 163,
            UpLeftFromBottomRight = 165,
            UpLeftFromLeft = 162,
            UpLeftFromRight = 164,
            UpLeftFromTop = 168,
            UpLeftFromTopLeft = 170,
            UpLeftFromTopRight = 172,
            UpRightFromBottom = 193,
            UpRightFromBottomLeft = 195,
            UpRightFromBottomRight = 197,
            UpRightFromLeft = 194,
            UpRightFromRight = 196,
            UpRightFromTop = 200,
            UpRightFromTopLeft = 202,
            UpRightFromTopRight = 204
        }

        /// <summary>
        /// Signature for an incoming quick message, giving the sending user and the message.
        /// </summary>
        public delegate void RxMsgHandler(QMsgUser sender, QMsgMessage msg);

        /// <summary>
        /// Signature for a reply, giving the sender, the message being answered and the reply text.
        /// </summary>
        public delegate void RxReplyHandler(QMsgUser sender, QMsgMessage original, string reply);

        private delegate void VoidDelegate();
    }
}
