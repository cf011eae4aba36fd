using System;
using System.Text;
using System.Runtime.InteropServices;

namespace WinUtils
{
  /// <summary>
  /// Read and write window initialization files
  /// </summary>
  public class IniFile
  {
    #region P/Invoke functions

    [DllImport("kernel32", EntryPoint="WritePrivateProfileString", SetLastError=true)]
    private static extern int WritePrivateProfileString(string section, string key, string val, string file);

    [DllImport("kernel32", EntryPoint="WritePrivateProfileStruct", SetLastError=true)]
    private static extern int WritePrivateProfileStruct(string section, string key, string val, int len, string file);

    [DllImport("kernel32", EntryPoint="GetPrivateProfileString", SetLastError=true)]
    private static extern int GetPrivateProfileString(string section, string key, string defVal,byte[] result, int len, string file);

    [DllImport("kernel32", EntryPoint="GetPrivateProfileStruct", SetLastError=true)]
    private static extern int GetPrivateProfileStruct(string section, string key, byte[] result, int len, string file);

    [DllImport("kernel32", EntryPoint="GetPrivateProfileSection", SetLastError=true)]
    private static extern int GetPrivateProfileSection(string section, byte[] result, int len, string file);

    [DllImport("kernel32", EntryPoint="GetPrivateProfileSectionNames", SetLastError=true)]
    private static extern int GetPrivateProfileSectionNames(byte[] result, int len, string file);

    #endregion P/Invoke functions

    #region IniFile class members and properties

    private string m_fileName;
    private int m_bufLen = 4096;

    public IniFile(string path)
    {
      m_fileName = path;
    }

    /// <summary>
    /// Gets or sets the ini file name
    /// </summary>
    public string FileName
    {
      get
      {
        return m_fileName;
      }

      set
      {
        m_fileName = value;
      }
    }

    /// <summary>
    /// Gets or sets the length of the internal output buffer
    /// Valid values are from 0 to 32KB, default is 4KB
    /// </summary>
    public int BufferLength
    {
      get
      {
        return m_bufLen;
      }

      set
      {
        // Values above 32767 are clamped to 32767, but zero and negative values are stored
        // unchanged and would then size the read buffers.
        if (value > 32 * 1024 - 1)
          m_bufLen = 32 * 1024 - 1;
        else
          m_bufLen = value;
      }
    }

    #endregion IniFile class members and properties


    #region Class Operations based on section and key basis

    /// <summary>
    /// Read value of the specified key of a section
    /// </summary>
    public string ReadString(string section, string key, string defValue)
    {
      return InternalGetString(section, key, defValue);
    }

    public int ReadInteger(string section, string key, int defValue)
    {
      int val = defValue;
      string res = InternalGetString(section, key, string.Empty);
      // An empty or missing key keeps the default; text that fails to parse makes TryParse write 0
      // over it, so "abc" reads as 0, not defValue.
      if (!string.IsNullOrEmpty(res))
        int.TryParse(res, out val);
      
      return val;
    }

    public bool ReadBoolean(string section, string key, bool defValue)
    {
      bool val = defValue;
      string res = InternalGetString(section, key, string.Empty);
      // As with integers, unparsable text makes TryParse write false over the default, so "yes"
      // reads as false even when defValue is true.
      if (!string.IsNullOrEmpty(res))
       bool.TryParse(res, out val);

      return val;
    }

    /// <summary>
    /// Read value of a key
    /// </summary>
    public string ReadString(string section, string key)
    {
      return InternalGetString(section, key, string.Empty);
    }

    /// <summary>
    /// Write Value to the specified section and key
    /// </summary>
    public void WriteString(string section, string key, string val)
    {
      WritePrivateProfileString(section, key, val, m_fileName);
    }

    /// <summary>
    /// Remove a specified key from a section
    /// </summary>
    public void RemoveValue(string section, string key)
    {
      // Passing a null value to WritePrivateProfileString deletes the key instead of writing an
      // empty string.
      WritePrivateProfileString(section, key, null, m_fileName);
    }

    /// <summary>
    /// Gets all keys within a section as string array
    /// </summary>
    public string[] GetValueNames(string section)
    {
      string[] varValue = new string[0];

      // A null key makes GetPrivateProfileString return every key name in the section, each ending
      // in a null character.
      string tmp = InternalGetString(section, null, null);
      if (tmp != null && tmp.Length > 0)
        varValue = tmp.Split('\0');

      return varValue;
    }

    /// <summary>
    /// Gets all section names in this ini file
    /// </summary>
    public string[] GetSectionNames()
    {
      string[] varValue = new string[0];

      byte[] section = new byte[m_bufLen];
      int loaded = GetPrivateProfileSectionNames(section, m_bufLen, m_fileName);

      if (loaded > 0)
      {
          // The names come back separated by null characters with an extra null at the end;
          // trimming it first keeps Split from adding empty names.
          string tmp = Encoding.Default.GetString(section, 0, loaded).TrimEnd('\0');
          varValue = tmp.Split('\0');
      }

      return varValue;
    }

    /// <summary>
    /// Removes the specified section
    /// </summary>
    public void RemoveSection(string section)
    {
      // A null key deletes the whole section along with all its keys.
      WritePrivateProfileString(section, null, null, m_fileName);
    }

    #endregion Class Operations based on section and key basis

    private string InternalGetString(string section, string key, string defValue)
    {
      string retVal = defValue;
      byte[] buf = new byte[m_bufLen];
      // The result is cut to the byte count returned, so a value longer than the buffer comes back
      // truncated rather than failing.
      int loaded = GetPrivateProfileString(section, key, defValue, buf, m_bufLen, m_fileName);

      // When nothing is loaded the default is returned as given, which may be null for a key-list
      // request.
      if (loaded > 0)
        retVal = Encoding.Default.GetString(buf, 0, loaded).TrimEnd('\0');

      return retVal;
    }
  }
}
