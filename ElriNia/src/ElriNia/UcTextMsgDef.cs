/*
 * Pairs a message number with its text, defaulting to 0 and an empty string, and formats both as
 * MsgNo=... Message=... for display.
 */
using System;

namespace ElriNia
{
	#region UcTextMsgDef
	
	[Serializable]
	public class UcTextMsgDef
	{
		public UcTextMsgDef():this(0, string.Empty) {  }
		public UcTextMsgDef(int num, string data) {
			MsgNo = num;
			MsgData = data;
		}
		
		public override string ToString() {
			return string.Format("MsgNo={0} Message={1}", this.MsgNo, this.MsgData);
		}
	
		#region Properties
		
		/// <summary>
		/// message number
		/// </summary>
		public int MsgNo { get; set; }
		
		/// <summary>
		/// actual message content
		/// </summary>
		public string MsgData { get; set; }
		
		#endregion
	}
	
	#endregion
}
