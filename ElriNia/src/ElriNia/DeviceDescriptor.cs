/*
 * Holds the description and live status of one telephony device: number, name, type, current call,
 * forwarding and presence state. DeviceDescriptorList keeps such devices in an indexable list that
 * wraps a synchronized ArrayList. It offers linear lookups by ID, name and number, each returning
 * the first match or null. Clone copies a device through its public properties rather than field
 * by field.
 */
using System;
using System.Text;
using System.Collections;
using System.Reflection;

using TorvoTix.UdpEvent;

namespace ElriNia
{
  [Serializable()]
  public class DeviceDescriptor
  {
    protected int          m_id;
    protected string       m_name;
    protected string       m_number;
    protected int          m_apiVersion;
    protected int          m_extVersion;
    protected DeviceTypes  m_type;
    protected bool         m_allowBlf;
    /// <summary>
    /// Defaults to true. The DeviceType setter turns it off for any type other than Extension, and
    /// HasDisplay can set it back afterwards.
    /// </summary>
    protected bool         m_hasDisplay = true;

    protected string       m_label = string.Empty;

    protected DeviceStates m_state = DeviceStates.Idle;
    protected UcClientStates m_ucState = UcClientStates.Out;
    protected DateTime     m_uiTime = DateTime.Now;
    protected string       m_fwdDest = string.Empty;
    protected ForwardStates m_fwdMode = ForwardStates.Off;
    protected string       m_owner = string.Empty;
    protected CallDescriptor m_curCall = null;

    public DeviceDescriptor()
    {
      m_name              = string.Empty;
      m_number            = string.Empty;
      m_id                = 0;
      m_type              = DeviceTypes.Extension;
      m_hasDisplay        = true;
      m_allowBlf          = true;
      m_label             = string.Empty;
      m_state             = DeviceStates.Idle;
      m_ucState           = UcClientStates.Out;
      m_uiTime            = DateTime.Now;
      m_fwdDest           = string.Empty;
      m_fwdMode           = ForwardStates.Off;
      m_owner             = string.Empty;
      m_curCall = null;
    }

    public int ID
    {
      set { m_id = value; }
      get { return m_id; }
    }

    public string Name
    {
      set { m_name = value; }
      get { return m_name; }
    }

    public string Number
    {
      set { m_number = value; }
      get { return m_number; }
    }

    public int ApiVersion
    {
      set { m_apiVersion = value; }
      get { return m_apiVersion; }
    }

    public int ExtendedVersion
    {
      set { m_extVersion = value; }
      get { return m_extVersion; }
    }

    public DeviceTypes DeviceType
    {
      set 
      { 
        m_type = value; 
        // This only clears HasDisplay; setting the type back to Extension does not turn the
        // display back on.
        if(m_type != DeviceTypes.Extension)
        {
          m_hasDisplay = false;
        }
      }
      get { return m_type; }
    }

    public bool BlfEnabled
    {
      get { return m_allowBlf; }
      set { m_allowBlf = value; }
    }

    public bool HasDisplay
    {
      get { return m_hasDisplay; }
      set { m_hasDisplay = value; }
    }

    public string BlfLabel
    {
        get { return m_label; }
        set { m_label = value; }
    }

    public DeviceStates CurrentState
    {
        get { return m_state; }
        set { m_state = value; }
    }

    public CallDescriptor CurrentCall
    {
      get { return m_curCall; }
      set { m_curCall = value; }
    }

    public UcClientStates UcState
    {
      get { return m_ucState; }
      set { m_ucState = value; }
    }

    public DateTime LastUIActivity
    {
      get { return m_uiTime; }
      set { m_uiTime = value; }
    }

    public string ForwardDestination
    {
      get { return m_fwdDest; }
      set { m_fwdDest = value; }
    }

    public ForwardStates ForwardState
    {
      get { return m_fwdMode; }
      set { m_fwdMode = value; }
    }

    public string Owner
    {
      get { return m_owner; }
      // Null is stored as an empty string, so this setter never stores null.
      set { if(value == null)
              m_owner = string.Empty;
            else
              m_owner = value;
      }
    }

    /// <summary>
    /// Builds a new DeviceDescriptor and copies each public instance property value read from this
    /// object onto it. The copy is shallow: CurrentCall refers to the same CallDescriptor object.
    /// </summary>
    public DeviceDescriptor Clone()
    {
      DeviceDescriptor dev = new DeviceDescriptor();

      System.Type type = this.GetType();
      PropertyInfo  pInfo;
      object        objVal;

      PropertyInfo[] pInfoArry = type.GetProperties(BindingFlags.SetProperty|
                                                    BindingFlags.Public|
                                                    BindingFlags.Instance);

      for (int i=0; i < pInfoArry.Length; i++)
      {
        pInfo  = pInfoArry[i];
        objVal = pInfo.GetValue(this, null);
        // Null values, such as an unset CurrentCall, are skipped, so the new object keeps its
        // constructor default for them.
        if(objVal != null)
        {
          pInfo.SetValue(dev, objVal, null);
        }
      }
      return dev;
    }

    public override string ToString()
    {
      return string.Format("{0}/{1}", m_number, m_name);
    }

  } //-- DeviceDescriptor

  /// <summary>
  /// Indexed reads and both index-based removals check the range themselves and throw
  /// IndexOutOfRangeException. Insert, CopyTo and IndexOf pass straight to the ArrayList.
  /// </summary>
  [Serializable()]
  public class DeviceDescriptorList: ICollection
  {
    protected ArrayList m_list;

    public DeviceDescriptorList()
    {
      // ArrayList.Synchronized makes each single call on the list take a lock. Replacing the list
      // through the List setter drops this wrapper unless the caller passes a synchronized list.
      m_list = ArrayList.Synchronized(new ArrayList());
    }

    public ArrayList List
    {
      set { m_list = value; }
      get { return m_list; }
    }

    public void Clear() { m_list.Clear(); }

    public void Add(DeviceDescriptor device)
    {
      m_list.Add(device);
    }

    /// <summary>
    /// Removes by position and behaves the same as RemoveAt.
    /// </summary>
    public void Remove(int index)
    {
      if (index >= Count || index < 0) 
      {
        string error = "The supplied index is out of range";
        throw new IndexOutOfRangeException(error);
      }
      m_list.RemoveAt(index);
    }

    public void RemoveAt(int index)
    {
      if (index >= Count || index < 0) 
      {
        string error = "The supplied index is out of range";
        throw new IndexOutOfRangeException(error);
      }
      m_list.RemoveAt(index);
    }

    /// <summary>
    /// ArrayList.Remove uses Equals, which DeviceDescriptor does not override, so only this exact
    /// object is removed. A device not in the list leaves it unchanged, and any exception is
    /// swallowed.
    /// </summary>
    public void Remove(DeviceDescriptor device)
    {
      try
      {
        m_list.Remove(device);
      }
      catch 
      {}
    }

    /// <summary>
    /// This indexer is read-only. An index below 0 or at or past Count throws; for example, index 3
    /// on a three-item list throws.
    /// </summary>
    public DeviceDescriptor this[int index]      
    {
      get 
      {
        if (index >= Count || index < 0) 
        {
          string error = "The supplied index is out of range";
          throw new IndexOutOfRangeException(error);
        }
        return (DeviceDescriptor)m_list[index]; 
      }
    }
    public void Insert(int index, DeviceDescriptor device)
    {
      m_list.Insert(index, device);
    }

    public void CopyTo(Array array, int index)
    {
      m_list.CopyTo(array, index);
    }

    public int IndexOf(DeviceDescriptor device)
    {
      return m_list.IndexOf(device);
    }

    public int Count
    {
      get { return m_list.Count; }
    }

    /// <summary>
    /// This is a linear scan that returns the first device with this ID, or null, so any later
    /// device with the same ID is never returned.
    /// </summary>
    public DeviceDescriptor Find(int devID)
    {
      DeviceDescriptor device;
      for (int i=0; i < m_list.Count; i++)
      {
        device = (DeviceDescriptor)m_list[i];
        if(device.ID == devID)
        {
          return device;
        }
      }
      return null;
    }

    /// <summary>
    /// Compares names case-insensitively with string.Compare, so "Front Desk" matches "front desk".
    /// Returns the first match, or null.
    /// </summary>
    public DeviceDescriptor Find(string name)
    {
      DeviceDescriptor device;
      for (int i=0; i < m_list.Count; i++)
      {
        device = (DeviceDescriptor)m_list[i];
        if(string.Compare(name, device.Name, true) == 0)
        {
          return device;
        }
      }
      return null;
    }

    /// <summary>
    /// Matches Number case-insensitively, and the first match wins. Returns null when no device has
    /// the number.
    /// </summary>
    public DeviceDescriptor FindByNumber(string ext)
    {
      DeviceDescriptor device;
      for (int i=0; i < m_list.Count; i++)
      {
        device = (DeviceDescriptor)m_list[i];
        if(string.Compare(ext, device.Number, true) == 0)
        {
          return device;
        }
      }
      return null;
    }

    /// <summary>
    /// Callers that lock on SyncRoot lock this DeviceDescriptorList, not the inner ArrayList.
    /// </summary>
    public object SyncRoot
    {
      get { return this; }
    }

    public bool IsSynchronized
    {
      get { return false; }
    }

    public System.Collections.IEnumerator GetEnumerator()
    {
      return m_list.GetEnumerator();
    }

    /// <summary>
    /// Joins each device's number/name form with a trailing semicolon, for example
    /// "101/Lobby;102/Desk;". An empty list gives an empty string.
    /// </summary>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      DeviceDescriptor device;
      for (int i=0; i < m_list.Count; i++)
      {
        device = this[i];
        sb.Append(device.ToString());
        sb.Append(";");
      }
      return sb.ToString();
    }

  } //-- end: DeviceDescriptorList
}
