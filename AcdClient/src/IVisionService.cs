using System.Data;

namespace AcdClient
{
  /// <summary>
  /// The ACD MIS server's remoting interface, reached at {http|tcp}://ServerIp:ServerPort/VisionService
  /// (AcdConnection.Connect). GetDataTables returns the named tables ("Agent State", "Queue State",
  /// "Filters/Agent Details", "Filters/Group Details") that the server keeps.
  /// </summary>
  public interface IVisionService
  {
    /// <summary>Number of clients the server currently serves.</summary>
    int CurrentClientCount { get; }

    /// <summary>The tables named in tableNames, for the client identified by clientId.</summary>
    DataTable[] GetDataTables(string clientId, string[] tableNames);
  }
}
