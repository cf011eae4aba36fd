/*
 * Gives access to a fixed set of embedded bitmaps, icons and one stream. Each is an instance
 * property that returns the member of the same name on Properties.Resources, with no caching,
 * checks or state of its own. Callers create a SharedResources and read the properties in any
 * order.
 */
using System.Drawing;

namespace CtiClientCommon
{
	/// <summary>
	/// Has no fields and an empty default constructor, so every instance behaves the same and
	/// creating one costs only the object itself. Six properties return System.Drawing.Icon and one
	/// returns System.IO.Stream; the rest return System.Drawing.Bitmap, so check the declared type
	/// before assigning a property to a control or image slot.
	/// </summary>
	public class SharedResources
	{
		/// <summary>
		/// Each property name must match its Properties.Resources member exactly, including case
		/// and any leading underscore. If a resource is renamed, the getter that names it no longer
		/// compiles until it is renamed here too.
		/// </summary>
		public System.Drawing.Bitmap _16px
		{
			get
			{
				return Properties.Resources._16px;
			}
		}

		public System.Drawing.Bitmap _24px
		{
			get
			{
				return Properties.Resources._24px;
			}
		}

		public System.Drawing.Bitmap _32px
		{
			get
			{
				return Properties.Resources._32px;
			}
		}

		public System.Drawing.Bitmap Answer32
		{
			get
			{
				return Properties.Resources.Answer32;
			}
		}

		public System.Drawing.Bitmap asterisk
		{
			get
			{
				return Properties.Resources.asterisk;
			}
		}

		public System.Drawing.Bitmap B_Answer
		{
			get
			{
				return Properties.Resources.B_Answer;
			}
		}

		public System.Drawing.Bitmap B_AutoCB
		{
			get
			{
				return Properties.Resources.B_AutoCB;
			}
		}

		public System.Drawing.Bitmap B_AutoRedial
		{
			get
			{
				return Properties.Resources.B_AutoRedial;
			}
		}

		public System.Drawing.Bitmap B_Barge
		{
			get
			{
				return Properties.Resources.B_Barge;
			}
		}

		public System.Drawing.Bitmap B_CallLog
		{
			get
			{
				return Properties.Resources.B_CallLog;
			}
		}

		/// <summary>
		/// Returns an Icon, unlike B_CallLog above it, so it fits members typed as Icon (for
		/// example a form's Icon) where a Bitmap would not convert implicitly.
		/// </summary>
		public System.Drawing.Icon B_CallLogIcon
		{
			get
			{
				return Properties.Resources.B_CallLogIcon;
			}
		}

		public System.Drawing.Bitmap B_CallsAll
		{
			get
			{
				return Properties.Resources.B_CallsAll;
			}
		}

		public System.Drawing.Bitmap B_CallsInbound
		{
			get
			{
				return Properties.Resources.B_CallsInbound;
			}
		}

		public System.Drawing.Bitmap B_CallsMissed
		{
			get
			{
				return Properties.Resources.B_CallsMissed;
			}
		}

		public System.Drawing.Bitmap B_CallsOutbound
		{
			get
			{
				return Properties.Resources.B_CallsOutbound;
			}
		}

		public System.Drawing.Bitmap B_CBReq
		{
			get
			{
				return Properties.Resources.B_CBReq;
			}
		}

		public System.Drawing.Bitmap B_Chat
		{
			get
			{
				return Properties.Resources.B_Chat;
			}
		}

		public System.Drawing.Bitmap B_Conf
		{
			get
			{
				return Properties.Resources.B_Conf;
			}
		}

		public System.Drawing.Bitmap B_Cti_Soft
		{
			get
			{
				return Properties.Resources.B_Cti_Soft;
			}
		}

		public System.Drawing.Bitmap B_CustMsg
		{
			get
			{
				return Properties.Resources.B_CustMsg;
			}
		}

		public System.Drawing.Bitmap B_Dial
		{
			get
			{
				return Properties.Resources.B_Dial;
			}
		}

		public System.Drawing.Bitmap B_DirAction
		{
			get
			{
				return Properties.Resources.B_DirAction;
			}
		}

		public System.Drawing.Bitmap B_DirContacts
		{
			get
			{
				return Properties.Resources.B_DirContacts;
			}
		}

		public System.Drawing.Bitmap B_DirDelete
		{
			get
			{
				return Properties.Resources.B_DirDelete;
			}
		}

		public System.Drawing.Bitmap B_DirDirectory
		{
			get
			{
				return Properties.Resources.B_DirDirectory;
			}
		}

		public System.Drawing.Bitmap B_Directory
		{
			get
			{
				return Properties.Resources.B_Directory;
			}
		}

		/// <summary>
		/// Like B_CallLogIcon, this is the Icon counterpart of a Bitmap property (B_Directory), and
		/// the two are read from separate resources.
		/// </summary>
		public System.Drawing.Icon B_DirectoryIcon
		{
			get
			{
				return Properties.Resources.B_DirectoryIcon;
			}
		}

		public System.Drawing.Bitmap B_DirNew
		{
			get
			{
				return Properties.Resources.B_DirNew;
			}
		}

		public System.Drawing.Bitmap B_DirPersonal
		{
			get
			{
				return Properties.Resources.B_DirPersonal;
			}
		}

		public System.Drawing.Bitmap B_DirPrint
		{
			get
			{
				return Properties.Resources.B_DirPrint;
			}
		}

		public System.Drawing.Bitmap B_DirProperties
		{
			get
			{
				return Properties.Resources.B_DirProperties;
			}
		}

		public System.Drawing.Bitmap B_Dnd
		{
			get
			{
				return Properties.Resources.B_Dnd;
			}
		}

		public System.Drawing.Bitmap B_Drop
		{
			get
			{
				return Properties.Resources.B_Drop;
			}
		}

		public System.Drawing.Bitmap B_Encrypt
		{
			get
			{
				return Properties.Resources.B_Encrypt;
			}
		}

		public System.Drawing.Bitmap B_Exit
		{
			get
			{
				return Properties.Resources.B_Exit;
			}
		}

		public System.Drawing.Bitmap B_Ftp
		{
			get
			{
				return Properties.Resources.B_Ftp;
			}
		}

		public System.Drawing.Bitmap B_Fwd
		{
			get
			{
				return Properties.Resources.B_Fwd;
			}
		}

		public System.Drawing.Bitmap B_Help
		{
			get
			{
				return Properties.Resources.B_Help;
			}
		}

		public System.Drawing.Bitmap B_Hold
		{
			get
			{
				return Properties.Resources.B_Hold;
			}
		}

		public System.Drawing.Bitmap B_InCall
		{
			get
			{
				return Properties.Resources.B_InCall;
			}
		}

		public System.Drawing.Bitmap B_More
		{
			get
			{
				return Properties.Resources.B_More;
			}
		}

		public System.Drawing.Bitmap B_Music
		{
			get
			{
				return Properties.Resources.B_Music;
			}
		}

		public System.Drawing.Bitmap B_Night
		{
			get
			{
				return Properties.Resources.B_Night;
			}
		}

		public System.Drawing.Bitmap B_Note
		{
			get
			{
				return Properties.Resources.B_Note;
			}
		}

		public System.Drawing.Bitmap B_Note48
		{
			get
			{
				return Properties.Resources.B_Note48;
			}
		}

		public System.Drawing.Bitmap B_OtherPU
		{
			get
			{
				return Properties.Resources.B_OtherPU;
			}
		}

		public System.Drawing.Bitmap B_OutCall
		{
			get
			{
				return Properties.Resources.B_OutCall;
			}
		}

		public System.Drawing.Bitmap B_Page
		{
			get
			{
				return Properties.Resources.B_Page;
			}
		}

		public System.Drawing.Bitmap B_Park
		{
			get
			{
				return Properties.Resources.B_Park;
			}
		}

		public System.Drawing.Bitmap B_Pause
		{
			get
			{
				return Properties.Resources.B_Pause;
			}
		}

		public System.Drawing.Bitmap B_PhMsg
		{
			get
			{
				return Properties.Resources.B_PhMsg;
			}
		}

		public System.Drawing.Bitmap B_PhMsg48
		{
			get
			{
				return Properties.Resources.B_PhMsg48;
			}
		}

		public System.Drawing.Bitmap B_Pickup
		{
			get
			{
				return Properties.Resources.B_Pickup;
			}
		}

		public System.Drawing.Bitmap B_Pickup2
		{
			get
			{
				return Properties.Resources.B_Pickup2;
			}
		}

		public System.Drawing.Bitmap B_Play
		{
			get
			{
				return Properties.Resources.B_Play;
			}
		}

		public System.Drawing.Bitmap B_PlayStop
		{
			get
			{
				return Properties.Resources.B_PlayStop;
			}
		}

		public System.Drawing.Bitmap B_Prefs
		{
			get
			{
				return Properties.Resources.B_Prefs;
			}
		}

		public System.Drawing.Bitmap B_QMsg
		{
			get
			{
				return Properties.Resources.B_QMsg;
			}
		}

		public System.Drawing.Bitmap B_QMsg48
		{
			get
			{
				return Properties.Resources.B_QMsg48;
			}
		}

		public System.Drawing.Bitmap B_RecAttached
		{
			get
			{
				return Properties.Resources.B_RecAttached;
			}
		}

		public System.Drawing.Bitmap B_Record
		{
			get
			{
				return Properties.Resources.B_Record;
			}
		}

		public System.Drawing.Bitmap B_Redial
		{
			get
			{
				return Properties.Resources.B_Redial;
			}
		}

		public System.Drawing.Bitmap B_Redirect
		{
			get
			{
				return Properties.Resources.B_Redirect;
			}
		}

		public System.Drawing.Bitmap B_Rtc
		{
			get
			{
				return Properties.Resources.B_Rtc;
			}
		}

		public System.Drawing.Bitmap B_Share
		{
			get
			{
				return Properties.Resources.B_Share;
			}
		}

		public System.Drawing.Bitmap B_Soft_Cti
		{
			get
			{
				return Properties.Resources.B_Soft_Cti;
			}
		}

		public System.Drawing.Bitmap B_Stop
		{
			get
			{
				return Properties.Resources.B_Stop;
			}
		}

		public System.Drawing.Bitmap B_Transfer
		{
			get
			{
				return Properties.Resources.B_Transfer;
			}
		}

		public System.Drawing.Bitmap B_Unpark
		{
			get
			{
				return Properties.Resources.B_Unpark;
			}
		}

		public System.Drawing.Bitmap B_Video
		{
			get
			{
				return Properties.Resources.B_Video;
			}
		}

		public System.Drawing.Bitmap B_VideoAdd
		{
			get
			{
				return Properties.Resources.B_VideoAdd;
			}
		}

		public System.Drawing.Bitmap B_VideoEnd
		{
			get
			{
				return Properties.Resources.B_VideoEnd;
			}
		}

		public System.Drawing.Bitmap B_VideoPause
		{
			get
			{
				return Properties.Resources.B_VideoPause;
			}
		}

		public System.Drawing.Bitmap B_VideoSelfHide
		{
			get
			{
				return Properties.Resources.B_VideoSelfHide;
			}
		}

		public System.Drawing.Bitmap B_VideoSelfShow
		{
			get
			{
				return Properties.Resources.B_VideoSelfShow;
			}
		}

		public System.Drawing.Bitmap B_VideoSend
		{
			get
			{
				return Properties.Resources.B_VideoSend;
			}
		}

		public System.Drawing.Bitmap B_VideoSize
		{
			get
			{
				return Properties.Resources.B_VideoSize;
			}
		}

		public System.Drawing.Bitmap B_VMail
		{
			get
			{
				return Properties.Resources.B_VMail;
			}
		}

		public System.Drawing.Bitmap B_VoiceOver
		{
			get
			{
				return Properties.Resources.B_VoiceOver;
			}
		}

		public System.Drawing.Bitmap B_Whiteboard
		{
			get
			{
				return Properties.Resources.B_Whiteboard;
			}
		}

		public System.Drawing.Bitmap BlueLogo
		{
			get
			{
				return Properties.Resources.BlueLogo;
			}
		}

		public System.Drawing.Bitmap Book
		{
			get
			{
				return Properties.Resources.Book;
			}
		}

		public System.Drawing.Bitmap busy
		{
			get
			{
				return Properties.Resources.busy;
			}
		}

		public System.Drawing.Bitmap busy20
		{
			get
			{
				return Properties.Resources.busy20;
			}
		}

		public System.Drawing.Bitmap CallLog
		{
			get
			{
				return Properties.Resources.CallLog;
			}
		}

		public System.Drawing.Bitmap Checkmark
		{
			get
			{
				return Properties.Resources.Checkmark;
			}
		}

		public System.Drawing.Bitmap ClosedLCD
		{
			get
			{
				return Properties.Resources.ClosedLCD;
			}
		}

		public System.Drawing.Bitmap Cti_Soft
		{
			get
			{
				return Properties.Resources.Cti_Soft;
			}
		}

		public System.Drawing.Bitmap CustomWindowBSSD
		{
			get
			{
				return Properties.Resources.CustomWindowBSSD;
			}
		}

		public System.Drawing.Bitmap CustomWindowBSSD16px
		{
			get
			{
				return Properties.Resources.CustomWindowBSSD16px;
			}
		}

		public System.Drawing.Bitmap CustomWindowBSSD24px
		{
			get
			{
				return Properties.Resources.CustomWindowBSSD24px;
			}
		}

		public System.Drawing.Bitmap CustomWindowBSSD48px
		{
			get
			{
				return Properties.Resources.CustomWindowBSSD48px;
			}
		}

		public System.Drawing.Bitmap CustomWindowUBSD
		{
			get
			{
				return Properties.Resources.CustomWindowUBSD;
			}
		}

		public System.Drawing.Bitmap Dial32
		{
			get
			{
				return Properties.Resources.Dial32;
			}
		}

		public System.Drawing.Bitmap Dir
		{
			get
			{
				return Properties.Resources.Dir;
			}
		}

		/// <summary>
		/// dnd and B_Dnd are separate properties over separate resources. C# is case-sensitive, so
		/// names that differ only by case or by the B_ prefix are not aliases of one another; the
		/// same holds for Encrypt, Pickup, Prefs, record and CallLog and their B_ forms.
		/// </summary>
		public System.Drawing.Bitmap dnd
		{
			get
			{
				return Properties.Resources.dnd;
			}
		}

		public System.Drawing.Bitmap dnd20
		{
			get
			{
				return Properties.Resources.dnd20;
			}
		}

		public System.Drawing.Bitmap dock_close1
		{
			get
			{
				return Properties.Resources.dock_close1;
			}
		}

		public System.Drawing.Bitmap Drop32
		{
			get
			{
				return Properties.Resources.Drop32;
			}
		}

		public System.Drawing.Bitmap Encrypt
		{
			get
			{
				return Properties.Resources.Encrypt;
			}
		}

		public System.Drawing.Bitmap forward
		{
			get
			{
				return Properties.Resources.forward;
			}
		}

		public System.Drawing.Bitmap forward20
		{
			get
			{
				return Properties.Resources.forward20;
			}
		}

		public System.Drawing.Bitmap Handset32
		{
			get
			{
				return Properties.Resources.Handset32;
			}
		}

		public System.Drawing.Bitmap Hangup1
		{
			get
			{
				return Properties.Resources.Hangup1;
			}
		}

		public System.Drawing.Bitmap Headset32
		{
			get
			{
				return Properties.Resources.Headset32;
			}
		}

		public System.Drawing.Bitmap idle
		{
			get
			{
				return Properties.Resources.idle;
			}
		}

		public System.Drawing.Bitmap idle20
		{
			get
			{
				return Properties.Resources.idle20;
			}
		}

		public System.Drawing.Bitmap key0
		{
			get
			{
				return Properties.Resources.key0;
			}
		}

		public System.Drawing.Bitmap key1
		{
			get
			{
				return Properties.Resources.key1;
			}
		}

		public System.Drawing.Bitmap key2
		{
			get
			{
				return Properties.Resources.key2;
			}
		}

		public System.Drawing.Bitmap key3
		{
			get
			{
				return Properties.Resources.key3;
			}
		}

		public System.Drawing.Bitmap key4
		{
			get
			{
				return Properties.Resources.key4;
			}
		}

		public System.Drawing.Bitmap key5
		{
			get
			{
				return Properties.Resources.key5;
			}
		}

		public System.Drawing.Bitmap key6
		{
			get
			{
				return Properties.Resources.key6;
			}
		}

		public System.Drawing.Bitmap key7
		{
			get
			{
				return Properties.Resources.key7;
			}
		}

		public System.Drawing.Bitmap key8
		{
			get
			{
				return Properties.Resources.key8;
			}
		}

		public System.Drawing.Bitmap key9
		{
			get
			{
				return Properties.Resources.key9;
			}
		}

		public System.Drawing.Bitmap LeftArrow
		{
			get
			{
				return Properties.Resources.LeftArrow;
			}
		}

		public System.Drawing.Bitmap mnuNormal
		{
			get
			{
				return Properties.Resources.mnuNormal;
			}
		}

		public System.Drawing.Bitmap More16
		{
			get
			{
				return Properties.Resources.More16;
			}
		}

		/// <summary>
		/// Returns a Stream rather than an image, so callers must read its bytes instead of drawing
		/// it. Reading advances the stream's Position, so code that reads the same reference twice
		/// must seek back to the start first.
		/// </summary>
		public System.IO.Stream NewTextMessage
		{
			get
			{
				return Properties.Resources.NewTextMessage;
			}
		}

		/// <summary>
		/// Notes returns an Icon, as do the three phone_unhook properties below it; they cannot be
		/// assigned to a Bitmap without converting, for example through Icon.ToBitmap.
		/// </summary>
		public System.Drawing.Icon Notes
		{
			get
			{
				return Properties.Resources.Notes;
			}
		}

		public System.Drawing.Icon phone_unhook
		{
			get
			{
				return Properties.Resources.phone_unhook;
			}
		}

		public System.Drawing.Icon phone_unhook_green
		{
			get
			{
				return Properties.Resources.phone_unhook_green;
			}
		}

		public System.Drawing.Icon phone_unhook_yellow
		{
			get
			{
				return Properties.Resources.phone_unhook_yellow;
			}
		}

		public System.Drawing.Bitmap PhoneImageUBSD
		{
			get
			{
				return Properties.Resources.PhoneImageUBSD;
			}
		}

		public System.Drawing.Bitmap Pickup
		{
			get
			{
				return Properties.Resources.Pickup;
			}
		}

		public System.Drawing.Bitmap pound
		{
			get
			{
				return Properties.Resources.pound;
			}
		}

		public System.Drawing.Bitmap Prefs
		{
			get
			{
				return Properties.Resources.Prefs;
			}
		}

		public System.Drawing.Bitmap px16_018
		{
			get
			{
				return Properties.Resources.px16_018;
			}
		}

		public System.Drawing.Bitmap px24_018
		{
			get
			{
				return Properties.Resources.px24_018;
			}
		}

		public System.Drawing.Bitmap px32_018
		{
			get
			{
				return Properties.Resources.px32_018;
			}
		}

		public System.Drawing.Bitmap record
		{
			get
			{
				return Properties.Resources.record;
			}
		}

		public System.Drawing.Bitmap recstop
		{
			get
			{
				return Properties.Resources.recstop;
			}
		}

		public System.Drawing.Bitmap ringing
		{
			get
			{
				return Properties.Resources.ringing;
			}
		}

		public System.Drawing.Bitmap ringing20
		{
			get
			{
				return Properties.Resources.ringing20;
			}
		}

		public System.Drawing.Bitmap ringing220
		{
			get
			{
				return Properties.Resources.ringing220;
			}
		}

		public System.Drawing.Bitmap RTC_Session_16
		{
			get
			{
				return Properties.Resources.RTC_Session_16;
			}
		}

		public System.Drawing.Bitmap RTC_Session_24
		{
			get
			{
				return Properties.Resources.RTC_Session_24;
			}
		}

		public System.Drawing.Bitmap RTC_Session_32
		{
			get
			{
				return Properties.Resources.RTC_Session_32;
			}
		}

		/// <summary>
		/// Soft_Cti, Cti_Soft, B_Soft_Cti and B_Cti_Soft are four distinct properties, each reading
		/// a different resource, so swapping the word order or the prefix selects a different
		/// image.
		/// </summary>
		public System.Drawing.Bitmap Soft_Cti
		{
			get
			{
				return Properties.Resources.Soft_Cti;
			}
		}

		public System.Drawing.Bitmap top_02
		{
			get
			{
				return Properties.Resources.top_02;
			}
		}

		public System.Drawing.Bitmap tv_2
		{
			get
			{
				return Properties.Resources.tv_2;
			}
		}

		public System.Drawing.Bitmap tv_4
		{
			get
			{
				return Properties.Resources.tv_4;
			}
		}

		public System.Drawing.Bitmap TypeAClosed
		{
			get
			{
				return Properties.Resources.TypeAClosed;
			}
		}

		public System.Drawing.Bitmap TypeBBottom
		{
			get
			{
				return Properties.Resources.TypeBBottom;
			}
		}

		public System.Drawing.Bitmap TypeBClosed
		{
			get
			{
				return Properties.Resources.TypeBClosed;
			}
		}

		public System.Drawing.Bitmap TypeBToolbar
		{
			get
			{
				return Properties.Resources.TypeBToolbar;
			}
		}

		public System.Drawing.Bitmap TypeBTop
		{
			get
			{
				return Properties.Resources.TypeBTop;
			}
		}

		public System.Drawing.Bitmap TypeBVideo2
		{
			get
			{
				return Properties.Resources.TypeBVideo2;
			}
		}

		public System.Drawing.Bitmap TypeBVideo4
		{
			get
			{
				return Properties.Resources.TypeBVideo4;
			}
		}

		public System.Drawing.Bitmap TypeBWindowBack
		{
			get
			{
				return Properties.Resources.TypeBWindowBack;
			}
		}

		public System.Drawing.Bitmap under_01
		{
			get
			{
				return Properties.Resources.under_01;
			}
		}

		public System.Drawing.Bitmap warning
		{
			get
			{
				return Properties.Resources.warning;
			}
		}

		public System.Drawing.Bitmap WhiteLogo
		{
			get
			{
				return Properties.Resources.WhiteLogo;
			}
		}

		public System.Drawing.Bitmap WindowBack
		{
			get
			{
				return Properties.Resources.WindowBack;
			}
		}
	}
}
