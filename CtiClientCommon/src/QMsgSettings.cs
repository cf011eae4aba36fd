using System;

namespace CtiClientCommon
{
	/// <summary>
	/// Quick messaging starts off, and both removal delays default to 60 minutes.
	/// </summary>
	[Serializable]
	public class QMsgSettings
	{
		public bool Enabled = false;
		public bool MessageRemove = false;
		public int MessageRemoveTime = 60; //Minutes
		public bool ResponseRemove = false;
		public int ResponseRemoveTime = 60; //Minutes
        public bool ChimeOnMsg = false; //Bounce Msg Panel and chime
	}
}
