/*
 * Models one telephone terminal and a list of terminals. Each AcdTerminal holds its directory
 * number, channel, lamp, login key, current agent, state and its own call list. Both constructors
 * run Init, so the same defaults apply whether or not a DN is given. TerminalList wraps an
 * ArrayList of terminals and adds lookup by DN.
 */
using System;

namespace AcdCommon {
	public class AcdTerminal {
		// This structure describes the characteristics of a telephone terminal
		#region Class Variables 		
		private string m_dn;
		/// <summary>
		/// Init sets channel and lamp to -1, so any real value must be assigned after construction.
		/// </summary>
		private int m_channel;
		private int m_lamp;
		private string m_loginKey;
		private AcdAgent m_agent;
		/// <summary>
		/// Init does not touch state, key or name, so they start at the enum's zero value, 0 and
		/// null.
		/// </summary>
		private TerminalStates m_state;
		private int m_key;
		private string m_name;
		private AcdCallList m_callList;
		#endregion 

        #region Properties

		public virtual string DN {
			set {
				m_dn = value;
			}
			get {
				return m_dn;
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

		public virtual int OneTouchLamp {
			set {
				m_lamp = value;
			}
			get {
				return m_lamp;
			}
		}

		public virtual string LoginKey {
			set {
				m_loginKey = value;
			}
			get {
				return m_loginKey;
			}
		}

		public virtual AcdAgent CurrentAgent {
			set {
				m_agent = value;
			}
			get {
				return m_agent;
			}
		}

		public TerminalStates State {
			get {
				return m_state;
			}
			set {
				m_state = value;
			}
		}

		public int Key {
			get {
				return m_key;
			}
			set {
				m_key = value;
			}
		}

		public string Name {
			get {
				return m_name;
			}
			set {
				m_name = value;
			}
		}

		public AcdCallList Calls {
			get {
				return m_callList;
			}
			set {
				m_callList = value;
			}
		}
		#endregion


		/// <summary>
		/// The default constructor uses an empty DN, so Find("") would return a terminal built this
		/// way.
		/// </summary>
		public AcdTerminal() {
			m_dn = string.Empty;
			Init();
		}

		public AcdTerminal(string dn) {
			m_dn = dn;
			Init();
		}

		private void Init() {
			m_channel = -1;
			m_lamp = -1;
			m_loginKey = "L16";
			m_agent = null;
			// Each terminal gets its own empty call list; a shared list would mix calls across
			// terminals.
			m_callList = new AcdCallList();
		}
	}

	public class TerminalList : System.Collections.ICollection {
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
		public Int32 Add(AcdTerminal value) {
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

		public void Insert(int index, AcdTerminal value) {
			myList.Insert(index, value);
		}

	    public bool IsFixedSize {
	        get { return false; }
	    }

	    public bool IsReadOnly {
	        get { return false; }
	    }

	    public AcdTerminal this[int index] {
			get { return (AcdTerminal) myList[index]; }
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
		/// Linear scan that returns the first terminal whose DN equals dn, compared
		/// case-sensitively and ordinally, or null when none matches. Later duplicates are never
		/// returned. A terminal whose DN was set to null makes this comparison throw.
		/// </summary>
		public AcdTerminal Find(string dn) {
			AcdTerminal answer = null;
			for (int i = 0; i <= myList.Count - 1; i++) {
				AcdTerminal t = (AcdTerminal) myList[i];
				if (t.DN.Equals(dn)) {
					answer = t;
					break;
				}
			}
			return answer;
		}
	    #endregion

	    #endregion

        public TerminalList() {
			myList = new System.Collections.ArrayList();
		}

	}
}
