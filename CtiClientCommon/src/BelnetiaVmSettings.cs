/*
 * Serializable holder for an address, a port that defaults to "1024" and an ID, all kept as
 * strings.
 */
using System;

namespace CtiClientCommon
{
  [Serializable]
  public class BelnetiaVmSettings
  {
    public string BelnetiaAddress = string.Empty;
    public string BelnetiaPort = "1024";
    public string BelnetiaID = string.Empty;
    
    public BelnetiaVmSettings()
    {
    }
  }
}
