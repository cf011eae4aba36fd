using System.Collections.Generic;
using System.Net.Sockets;
using PelraVio.Network.Common;

namespace PelraVio.Network.XDPP
{
  /// <summary>
  /// Acknowledgement queue for acknowledgment cache storage
  /// </summary>
  internal class AcknowledgementQueue : Queue<int>
  {
    /// <summary>
    /// Queue&lt;int&gt; is not synchronized itself; shared access locks this object.
    /// </summary>
    public object SyncrhonizationObject = new object();
  }
}
