/*
 * Client end of an XDPP connection wrapping a TCPIPConnection supplied at construction; Connect
 * does nothing here, and Disconnect throws XDPPConnectionException when Connected is false and
 * otherwise disconnects the wrapped connection in synchronous mode.
 */
using BELNETIA.Network.TCPIP;

//******************************************************************************

namespace BELNETIA.Network.XDPP {
//==============================================================================

/// The client class for XDPP.
public sealed class XDPPClientConnection : XDPPConnection {
  /// <summary>
  /// The connection is stored as given, with no null check.
  /// </summary>
  public XDPPClientConnection(TCPIPConnection connection) {
    _connection = connection;
  }

  /// Implements the XDPPConnection class' abstract Connect method;
  /// the client connection takes no action here.
  public override void Connect(
    string remoteAddress,
    int remotePort,
    int localPort) 
  {
    if (_log.IsTraceEnabled) _log.Trace("Connect enter");
    
    if (_log.IsTraceEnabled) _log.Trace("Connect exit");
  }

  public override void Disconnect() {
    if (_log.IsTraceEnabled) _log.Trace("Disconnect enter");
    // Connected is checked first, so disconnecting while not connected throws before _connection
    // is touched.
    if (!Connected)
      throw new XDPPConnectionException("There is no active connection");
    _connection.Disconnect(BELNETIA.Network.Common.CommsTypes.SynchMode.Synchronous);
    if (_log.IsTraceEnabled) _log.Trace("Disconnect exit");
  }
}

//==============================================================================
}
