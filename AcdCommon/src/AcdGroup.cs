/*
 * Holds one ACD group's configuration and live counters in AcdGroup, and keeps groups in
 * GroupList, a typed wrapper over an ArrayList. AcdGroup fills its fields with defaults in Init,
 * which both constructors call, and then exposes them through plain virtual get/set properties
 * with no validation. GroupList finds groups by ID, name or key with a linear scan that returns
 * the first match, or null if none matches. Callers add groups to the list and then look them up
 * by whichever identifier they hold.
 */
using System;
using System.Collections;
using System.Data.SqlClient;

namespace AcdCommon
{
	/// <summary>
	/// A group of agents with its routing, night, overflow and recording settings. The properties
	/// only store values, so any rule on them is applied by the code that reads them.
	/// </summary>
	public class AcdGroup
	{
		private string		m_id;
		private string		m_name;
		/// <summary>
		/// Numeric key kept apart from the string ID; Init sets it to 0, so every group has key 0
		/// until a caller assigns one.
		/// </summary>
		private int		m_key;

        private bool    m_night;

        private bool    m_enabled;
        private bool    m_logout;

        // Agent sequential ring time
        private int     m_agentWaitTime;
        
        // Call HoldTime
        private int     m_holdTime;
        
        private bool    m_forceGreeting;

        private AcdCAR  m_car;  // Call Appearance Resource

        private bool    m_directDial;

        private DistributionTypes    m_distMode;

        private bool    m_autoWrap;
        private int     m_autoWrapTime;

        private NoAnswerActions     m_noAnsAction;  // No answer after max ring cycles
         
        // Night Mode
        private string  m_nightDest;
        private bool    m_nightDial;
        private bool    m_nightGlobal;
        private bool    m_nightMsg;
        
        // Overflow strategy
        private string  m_ovDest;
        private OverflowTypes   m_ovType;
        private int     m_ovValue;
        private string m_ovDestName;		// name of m_ovDest
        private string m_ovDestID;

		// For service objectives
		// Max time calls can wait - updated periodically from stats list
		private int	m_longWait;

		// Recordings
		private bool	m_headerMsg;
		private bool	m_holdMsg;
		private bool	m_trailerMsg;
		private bool	m_refreshMsg1;
		private bool	m_refreshMsg2;

		// Agents and Group status
		// Store count of members for enum apps on the Admin connection
		private int	m_agentCnt;

        // Store count of queued calls for GroupDataSet apps on the Monitor connection
		private int	m_callCnt;

		/// <summary>
		/// Created in Init and exposed only through a getter, so the list object stays the same for
		/// the group's lifetime while its contents can change.
		/// </summary>
		private AgentList m_members;




		///////////////////////////////////////////////////////////
		// AcdGroup : the bean

		private void Init(string id)
		{
		// Both constructors go through here, so any field not set below keeps its type default:
		// m_nightDest stays null, and m_longWait, m_agentCnt and m_callCnt start at 0.
		m_id = id;
		m_name = string.Empty;

		m_enabled=false;
		m_night = false;
        m_logout = false;
        m_agentWaitTime = 30;
        m_holdTime = 30;
        m_forceGreeting = false;

        // Each group gets its own AcdCAR instance rather than a shared one.
        m_car = new AcdCAR();
        m_directDial = false;
        m_distMode = DistributionTypes.Idle;
        m_noAnsAction = NoAnswerActions.None;

        m_autoWrap = false;
        m_autoWrapTime = 30;

        m_nightDial = false;
        m_nightGlobal = true;
        m_nightMsg = true;

        m_ovDest = string.Empty;
		m_ovDestName = string.Empty;
		m_ovDestID = string.Empty;
        m_ovType = OverflowTypes.TimeInQueue;
        m_ovValue = 0;

        m_holdMsg = false;
        m_refreshMsg1 = true;
        m_refreshMsg2 = true;
        m_headerMsg = true;
        m_trailerMsg = true;

		m_key = 0;
		m_members = new AgentList();
		}

		public AcdGroup()
		{
		// A fresh GUID string becomes the ID, so groups created this way get distinct IDs.
		Init(System.Guid.NewGuid().ToString());
		}

		public AcdGroup(string id)
		{
		// The caller's id is stored as given, with no check for null or uniqueness.
		Init(id);
		}


		public virtual string ID
		{
		get { return m_id; }
		set { m_id = value; }
		}

		public virtual int Key
		{
		get { return m_key; }
		set { m_key = value; }
		}

		public virtual bool Enabled
		{
		get { return m_enabled; }
		set { m_enabled = value; }
		}

        public virtual AcdCAR CAR
        {
        get { return m_car; }
        set { m_car = value; }
        }

        public virtual bool DirectDialEnabled
        {
				get { return m_directDial; }
				set { m_directDial = value; }
        }

        public virtual DistributionTypes Distribution
        {
        get { return m_distMode; }
        set { m_distMode = value; }
        }
        
		public virtual bool HeaderMsgEnabled
		{
		get { return m_headerMsg; }
		set { m_headerMsg = value; }
		}   

		public virtual bool HoldMsgEnabled
		{
		get { return m_holdMsg; }
		set { m_holdMsg = value; }
		}   

		public virtual bool Logout
		{ 
		get { return m_logout; }
		set { m_logout = value; }
		}    

		public virtual int AgentWaitTime
		{
		get { return m_agentWaitTime; }
		set { m_agentWaitTime = value; }
		}

        public virtual int HoldTime
        {
        get { return m_holdTime; }
        set { m_holdTime = value; }
        }

		public virtual bool ForceGreeting
		{
		get { return m_forceGreeting; }
		set { m_forceGreeting = value; }
		}  


		public virtual string Name
		{
		get { return m_name; }
		set { m_name = value; }
		}

        public virtual string NightDestination
        {
				get { return m_nightDest; }
				set { m_nightDest = value; }
        }

        public virtual bool NightDialEnabled
        {
				get { return m_nightDial; }
				set { m_nightDial = value; }
        }         

        public virtual bool NightGlobalEnabled
        {
				get { return m_nightGlobal; }
				set { m_nightGlobal = value; }
        }     

        public virtual bool NightMode
        {
        get { return m_night; }
        set { m_night = value; }
        }

		public virtual bool NightMsgEnabled
		{
		get { return m_nightMsg; }
		set { m_nightMsg = value; }
		}          

        public virtual string OverflowDest
        {
				get { return m_ovDest; }
				set { m_ovDest = value; }
        }

		public virtual string OverflowDestName
		{
		get { return m_ovDestName; }
		set { m_ovDestName = value; }
		}

		public virtual string OverflowDestID
		{
		get { return m_ovDestID; }
		set { m_ovDestID = value; }
		}   
        
		public virtual OverflowTypes OverflowType
        {
        get { return m_ovType; }
        set { m_ovType = value; }
        }

        public virtual int OverflowValue
        {
        get { return m_ovValue; }
        set { m_ovValue = value; }
        }

		public virtual bool RefreshMsg1Enabled
		{
		get { return m_refreshMsg1; }
		set { m_refreshMsg1 = value; }
		}              

		public virtual bool RefreshMsg2Enabled
		{
		get { return m_refreshMsg2; }
		set { m_refreshMsg2 = value; }
		}                  
   
		public virtual bool TrailerMsgEnabled
		{
		get { return m_trailerMsg; }
		set { m_trailerMsg = value; }
		}      

        public virtual NoAnswerActions NoAnswerAction
        {
        get { return m_noAnsAction; }
        set { m_noAnsAction = value; }
        }     

		public virtual bool AutoWrap
		{
		get { return m_autoWrap; }
		set { m_autoWrap = value; }
		} 

		public virtual int AutoWrapTime
		{
		get { return m_autoWrapTime; }
		set { m_autoWrapTime = value; }
		}

        // Store count of memebrs to let enum apps know how many agents
		// are in the group
		public virtual int AgentCount
		{
		// Kept apart from Members: the getter returns the stored count, not the size of Members,
		// so it changes only when set.
		get { return m_agentCnt; }
		set { m_agentCnt = value; }
		}

        // Store count of queued calls for GroupDataSet apps 
		public virtual int CallCount
		{
		get { return m_callCnt; }
		set { m_callCnt = value; }
		}


		public virtual int LongWait
		{
		get { return m_longWait; }
		set { m_longWait = value; }
		}

		// The group of agents tha have this group selected
		public virtual AgentList Members
		{
		// There is no setter, so callers change membership through the returned list rather than
		// by replacing it.
		get { return m_members; }
		}

	}   // End of AcdGroup
	
	
	/// <summary>
	/// Collection of AcdGroup objects in the system.
	/// </summary>
	public class GroupList : ICollection
	{
		/// <summary>
		/// Backing store for every group; it is created in the constructor and never replaced.
		/// </summary>
		private ArrayList myList;
	
		// ICollection methods
		// ==========================================================
		public void CopyTo(Array array, int index) 
		{
		    // Copies in list order starting at array[index]; ArrayList throws if the target array
		    // is too small.
		    myList.CopyTo(array, index);
		}

		public int Count 
		{
		    get { return myList.Count; }
		}

		public bool IsSynchronized 
		{
		    // Reports the inner ArrayList's flag, which is false for a plain ArrayList; SyncRoot
		    // is the object to lock when sharing the list across threads.
		    get { return myList.IsSynchronized; }
		}

		public object SyncRoot 
		{
		    get { return myList.SyncRoot; }
		}                  

		// IEnumerator methods
		// ==========================================================

		public IEnumerator GetEnumerator() 
		{
		    return myList.GetEnumerator();
		}

		// IList methods
		// ==========================================================
		public int Add(AcdGroup value)
		{
		    // Appends at the end, so the returned index is the new Count minus one: adding to a
		    // list of 3 groups returns 3.
		    myList.Add(value);
			return (myList.Count - 1);
		}

		public void Clear() 
		{
		    myList.Clear();
		}

		public bool Contains(object value) 
		{
		    // Contains, IndexOf and Remove take object and compare with Equals; AcdGroup does not
		    // override Equals in this class, so matching is by reference, not by ID.
		    return myList.Contains(value);
		}

		public int IndexOf(object value) 
		{
		    return myList.IndexOf(value);
		}

		public void Insert(int index, AcdGroup value)
		{
		    // The index may range from 0 to Count; inserting shifts later groups up by one, which
		    // changes indices returned earlier by Add.
		    myList.Insert(index, value);
		}

		public bool IsFixedSize 
		{
		    get { return false; }
		}

		public bool IsReadOnly 
		{
		    get { return false; }
		}

		// Additional public methods.
		// =========================================================
		public AcdGroup this[int index] 
		{		    
			get { return (AcdGroup)myList[index]; }		    
			set { myList[index] = value; }
		}

		public AcdGroup Find(string id)
		{
		AcdGroup group, retVal = null;

		// Linear scan in list order: the first group whose ID equals id (ordinal, case-sensitive)
		// is returned, and null comes back when none matches, including on an empty list.
		for (int i = 0; i < myList.Count; i++)
			{
			group = (AcdGroup)myList[i];
			if (group.ID.Equals(id))
				{
				retVal = group;
				break;
				}
			}

		return retVal;
		}

		public AcdGroup FindByName(string testName)
		{
		AcdGroup group, retVal = null;

		for (int i = 0; i < myList.Count; i++)
			{
			group = (AcdGroup)myList[i];
			// Same scan by Name; Equals is case-sensitive, so "Sales" does not match "sales".
			if (group.Name.Equals(testName))
				{
				retVal = group;
				break;
				}
			}

		return retVal;
		}

		public AcdGroup FindByKey(int key)
		{
		AcdGroup group, retVal = null;

		for (int i = 0; i < myList.Count; i++)
			{
			group = (AcdGroup)myList[i];
			// Every new group starts with Key 0, so FindByKey(0) returns the first group whose key
			// was never assigned.
			if (group.Key == key)
				{
				retVal = group;
				break;
				}
			}

		return retVal;
		}

		public void Remove(object value) 
		{
		    // Removing a group that is not in the list does nothing.
		    myList.Remove(value);
		}

		public void RemoveAt(int index) 
		{
		    // Later groups shift down by one, so their indices drop.
		    myList.RemoveAt(index);
		}  


		// ==========================================================

		/// <summary>
		/// Constructor
		/// </summary>
		public GroupList()
		{
		myList = new ArrayList();
		}

	} // End of GroupList

} // End of namespace AcdCommon
