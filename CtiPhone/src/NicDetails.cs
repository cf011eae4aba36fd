using TorvoTix.UdpEvent;

namespace CtiPhone
{
  /// <summary>
  /// This class encapsulates IP address, network mask, ip adddress integer values, ip subnet integer values.
  /// This is an internal helper class for the CtPhoneApp.  
  /// </summary>
  internal class NicDetails
  {
    internal string Name;
    internal string IPAddress;
    internal bool   IsEnabled;
    internal string MAC;

    internal string Subnet;
    internal long   SubnetMask;
    internal long   Address;

    /// <summary>
    /// IPAddress starts null and IsEnabled false; the subnet and address fields keep their defaults
    /// until set.
    /// </summary>
    internal NicDetails(string name, string mac)
    {
      MAC       = mac;
      Name      = name;
      IPAddress = null;
      IsEnabled = false;
    }

    public override string ToString()
    {
      // Subnet values are left out, and a null field prints as empty text.
      string message = string.Format("NIC {0} Enabled={1}; MAC={2}; IP={3}", Name, IsEnabled, MAC, IPAddress);
      return message;
    }
  }
}
