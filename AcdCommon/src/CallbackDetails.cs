using System;

namespace AcdCommon {
	// Messages used to ocmmunicate with the Callback Service
	[Serializable()]
	public class CallbackDetails
	{
		/// <summary>
		/// CallID holds the call record's identifier. ID is the callback's own identifier, and the
		/// two are separate keys.
		/// </summary>
		private Int32 _ID;
		// The Callback identifier

		private CallbackStates _State;
		// The status of the Callback

		private Int32 _CallID;
		// The Callback CallID field from the CALL_RECORT table

		private DateTime _StateTime;
		// The last status change of the Callback message

		private string _Extension;

		private string _Comment;

		public Int32 ID 
		{
			get 
			{
				return _ID;
			}
			set 
			{
				_ID = value;
			}
		}

		public CallbackStates State 
		{
			get 
			{
				return _State;
			}
			set 
			{
				_State  = value;
			}
		}

		public Int32 CallID
		{
			get 
			{	
				return _CallID;
			}
			set 
			{
				_CallID = value;
			}
		}

		public DateTime StateTime
		{
			get 
			{	
				return _StateTime;
			}
			set 
			{
				_StateTime = value;
			}
		}

		public string Extension
		{
			get 
			{	
				return _Extension ;
			}
			set 
			{
				_Extension = value;
			}
		}

		public string Comment
		{
			get 
			{	
				return _Comment ;
			}
			set 
			{
				_Comment = value;
			}
		}

		public CallbackDetails()
		{
			ID = 0;
			// A new callback starts in the Ignore state, with its state time set to when the
			// object was built.
			State  = CallbackStates.Ignore;
			CallID =0;
			StateTime = AcdCommon.Utils.GetNow();
			Extension = string.Empty;
			Comment = string.Empty;
		}

        /// <summary>
        /// An example of the summary is "CallID:42 State:Ignore Ext:2100". The Note part is added
        /// only when Comment is not empty.
        /// </summary>
        public override string ToString() {
			string s = string.Format("CallID:{0} State:{1} Ext:{2}", CallID, State.ToString(), Extension);
			if (!string.IsNullOrEmpty(Comment)) {
				s += " Note: " + Comment;
			}
			return s;
		}
	}
}
