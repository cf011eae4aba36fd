/*
 * Models one incoming trunk and a list of trunks. AcdTrunk keeps the trunk's number, channel, line
 * key, answer ring count, default destination and route, plus live call data. Setting State stamps
 * the change time and, when the new state is Idle, drops the current call. TrunkList wraps an
 * ArrayList of trunks with lookup by trunk number.
 */
using System;

namespace AcdCommon {
	// This object describes te trunks that come into the pre-ACD which will go either to a
	// station Group or the Automated Attendant
	public class AcdTrunk {
		#region Class Variables
		private int m_trunkNo;
		private int m_channel;
		private int m_lamp;
		private int m_ansRings;
		private string m_defDest;
		private string m_trunkRoute;
		private TrunkStates m_state;
		private DateTime m_changeTime;
		/// <summary>
		/// The current call and the active call are separate fields. Only the current call is
		/// cleared when the trunk goes Idle.
		/// </summary>
		private AcdCall m_curCall;
		private string m_callerID;
		private AcdCall m_actCall;
		#endregion

		/// <summary>
		/// Shared setup for both constructors: channel and line key are -1, the answer ring count
		/// is one, the default destination is empty, and the route is "AutoAttendant". The state is
		/// Idle, stamped with the current time, and there are no calls and no caller ID.
		/// </summary>
		private void Init(int trunkNo) {
			m_trunkNo = trunkNo;
			m_channel = -1;
			m_lamp = -1;
			m_ansRings = 1;
			m_defDest = string.Empty;
			m_trunkRoute = "AutoAttendant";
			m_state = TrunkStates.Idle;
			m_changeTime = AcdCommon.Utils.GetNow();
			m_curCall = null;
			m_actCall = null;
			m_callerID = string.Empty;
		}

		/// <summary>
		/// A trunk built without a number gets -1, so TrunkList.Find(-1) would return it.
		/// </summary>
		public AcdTrunk() {
			Init(-1);
		}

		public AcdTrunk(int trunkNo) {
			Init(trunkNo);
		}

			public virtual int TrunkNumber {
			set {
				m_trunkNo = value;
			}
			get {
				return m_trunkNo;
			}
		}

		public virtual int Channel {
			set {
				m_channel = value;
			}
			get {
				return m_channel;
			}
		}

		public virtual int LineKeyNumber {
			set {
				m_lamp = value;
			}
			get {
				return m_lamp;
			}
		}

		public virtual int AnswerRingCount {
			set {
				m_ansRings = value;
			}
			get {
				return m_ansRings;
			}
		}

		public virtual string DefaultDestination {
			set {
				m_defDest = value;
			}
			get {
				return m_defDest;
			}
		}

		public virtual string TrunkRoute {
			set {
				m_trunkRoute = value;
			}
			get {
				return m_trunkRoute;
			}
		}

		/// <summary>
		/// Every assignment, even of the same state, refreshes StateChangeTime. Moving to Idle also
		/// clears CurrentCall, while ActiveCall and CallerID keep their values.
		/// </summary>
		public virtual TrunkStates State {
			set {
				m_state = value;
				m_changeTime = AcdCommon.Utils.GetNow();
				if (m_state == TrunkStates.Idle) {
					CurrentCall = null;
				}
			}
			get {
				return m_state;
			}
		}

		/// <summary>
		/// Can be set directly, but the next State assignment overwrites it with the current time.
		/// </summary>
		public virtual DateTime StateChangeTime {
			set {
				m_changeTime = value;
			}
			get {
				return m_changeTime;
			}
		}

		public virtual AcdCall CurrentCall {
			set {
				m_curCall = value;
			}
			get {
				return m_curCall;
			}
		}

		/// <summary>
		/// Returns the current call's creation time, or the present moment when no call is
		/// attached. With no call, the present time minus CallTime is therefore about zero.
		/// </summary>
		public virtual DateTime CallTime {
			get {
				DateTime answer = AcdCommon.Utils.GetNow();
				if (m_curCall != null) {
					answer = m_curCall.CreateTime;
				}
				return answer;
			}
		}

		public virtual string CallerID {
			set {
				m_callerID = value;
			}
			get {
				return m_callerID;
			}
		}
		public virtual AcdCall ActiveCall {
			set {
				m_actCall = value;
			}
			get {
				return m_actCall;
			}
		}
	}

	public class TrunkList : System.Collections.ICollection {
        #region Members

        private System.Collections.ArrayList myList;

        #region Implementations

		// ICollection
		public void CopyTo(Array array, int index) {
			myList.CopyTo(array, index);
		}

	    public int Count {
	        get { return myList.Count; }
	    }

	    public bool IsSynchronized {
	        get { return myList.IsSynchronized; }
	    }

	    public object SyncRoot {
	        get { return myList.SyncRoot; }
	    }

	    // IEnumerable
		public System.Collections.IEnumerator GetEnumerator() {
			return myList.GetEnumerator();
		}

		// IList
		public int Add(AcdTrunk value) {
			myList.Add(value);
			return 0;
		}

		public void Clear() {
			myList.Clear();
		}

		public bool Contains(object value) {
			return myList.Contains(value);
		}

		public int IndexOf(object value) {
			return myList.IndexOf(value);
		}

		public void Insert(int index, AcdTrunk value) {
			myList.Insert(index, value);
		}

	    public bool IsFixedSize {
	        get { return false; }
	    }

	    public bool IsReadOnly {
	        get { return false; }
	    }

	    public AcdTrunk this[int index] {
			get { return (AcdTrunk) myList[index]; }
			set { myList[index] = value; }
		}

		public void Remove(object value) {
			myList.Remove(value);
		}

		public void RemoveAt(int index) {
            myList.RemoveAt(index);
		}
        #endregion

	    #region Methods
		/// <summary>
		/// Linear scan for the first trunk whose TrunkNumber equals trunkNo. It returns null when
		/// none matches, and later duplicates are never returned.
		/// </summary>
		public AcdTrunk Find(int trunkNo) {
			AcdTrunk answer = null;
			for (int i = 0; i <= myList.Count - 1; i++) {
				AcdTrunk t = (AcdTrunk) myList[i];
				if (t.TrunkNumber == trunkNo) {
					answer = t;
					break;
				}
			}
			return answer;
		}
	    #endregion

	    #endregion

        public TrunkList() {
			myList = new System.Collections.ArrayList();
		}

	}

}
