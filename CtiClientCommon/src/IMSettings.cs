using System;
using System.Drawing;

namespace CtiClientCommon
{
	//Asynchronous Messaging Settings
	[Serializable]
	public class IMSettings
	{
		/// <summary>
		/// Location and Size have no initializer, so they start as Point.Empty and Size.Empty.
		/// MaxHistory starts at 10.
		/// </summary>
		public int FontSize = 8; //Pt
		public bool SendOnEnter = true;

		public bool SavePrompt = true; //Prompt to Save Message
		public string SaveLocation = string.Empty; //Directory to Save Messages

		public bool ShowInvite = false; //Show Invite popup
        public bool ChimeOnInvite = true; //Chime on Invite Received

		public bool PopOnMessage = true; //Popup Message Window on Message Received
        public bool ChimeOnMessage = false; //Chime on Message Received

        public bool DisplayRecent = true; //Display recent converstations in groupbox
		public bool LimitHistory = true;

		public int MaxHistory = 10;

        public bool SaveAll = false;

		public Point Location;
		public Size Size;
	}
}
