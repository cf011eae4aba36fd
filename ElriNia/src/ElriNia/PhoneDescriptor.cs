using System;

namespace ElriNia
{
  public enum PhoneApiStates
  {
    Other = 0,                // Phone does not have the API
    Connected = 1,            // The API is available
    Disconnected = 2,         // The Physical USB connection was dropped
    Reset = 3,                // The API version indicates a reset is required
    Updating = 4              // The API version indicates an upgrade of firmware is required
  }

  /// <summary>
  /// Describes a connected phone and its API state. Both version numbers start at 0.
  /// </summary>
  [Serializable()]
  public class PhoneDescriptor
  {
    protected int m_id;
    protected string m_name;
    protected string m_devName;
    protected string m_info;
    protected PhoneApiStates m_state;
    protected int m_apiVersion;
    protected int m_extVersion;

    public PhoneDescriptor()
    {
      m_name = string.Empty;
      m_devName = string.Empty;
      m_id = 0;
      m_info = string.Empty;
      m_state = PhoneApiStates.Other;
    }

    /// <summary>
    /// DeviceName is not set here and stays null, unlike the parameterless constructor, which sets
    /// it to empty.
    /// </summary>
    public PhoneDescriptor(int id, string name, string info)
    {
      m_id = id;
      m_name = name;
      m_info = info;
      m_state = PhoneApiStates.Other;
    }

    public int ID
    {
      set { m_id = value; }
      get { return m_id; }
    }

    public string DeviceName
    {
      set { m_devName = value; }
      get { return m_devName; }
    }

    public string Name
    {
      set { m_name = value; }
      get { return m_name; }
    }

    public string Info
    {
      set { m_info = value; }
      get { return m_info; }
    }

    public PhoneApiStates State
    {
      set { m_state = value; }
      get { return m_state; }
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

  }
}
