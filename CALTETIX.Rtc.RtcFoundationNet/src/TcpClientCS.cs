/*
 * Connects a TCP socket to a host and then reads length-prefixed messages from it on a background
 * thread. Connect can first bind a local port, trying each port in the given range in turn. It
 * stores the connected socket in the field that SendData, ReceiveLoop and Close all read. It
 * raises Connected on the caller's thread and only then starts the receive thread, which raises
 * ReceivedCommand once for each complete message. When the stream ends or fails, the thread raises
 * Disconnected and exits.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CALTETIX.Rtc.RtcFoundationNet
{
    /// <summary>
    /// TCP client of the transport's socket path: connects from a local port in [minPort, maxPort]
    /// (0 and 0 let the system choose), and splits the received stream into messages by the
    /// 4-byte big-endian total size that MsgLibrary writes at the head of each message.
    /// </summary>
    public class TcpClientCS
    {
        public event EventHandler Connected;
        public event EventHandler Disconnected;
        public event ReceivedDataEventHandler ReceivedCommand;

        private Socket socket;
        private Thread receiveThread;

        /// <summary>Returns "" on success, else the error text.</summary>
        public string Connect(string hostAddress, int hostPort, int minPort, int maxPort)
        {
            try
            {
                IPAddress address;
                // A literal IP address is used as it is. Otherwise the first address that DNS
                // returns is taken; an empty result throws, and the outer catch returns that
                // error's text.
                if (!IPAddress.TryParse(hostAddress, out address))
                {
                    address = Dns.GetHostAddresses(hostAddress)[0];
                }
                Socket s = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                // Binding happens only for a positive minPort and a range that is not inverted.
                // Otherwise the system picks the local port when the socket connects.
                if (minPort > 0 && maxPort >= minPort)
                {
                    // Ports are tried upward until one binds. Example: for the range 5000–5002
                    // with 5000 already in use, the socket binds to 5001.
                    for (int port = minPort; ; port++)
                    {
                        try
                        {
                            // The socket binds to the any-address of the remote address's family,
                            // so the bound socket can still connect to that host.
                            s.Bind(new IPEndPoint(address.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, port));
                            break;
                        }
                        catch (SocketException)
                        {
                            // The failure on the last port of the range is rethrown, so Connect
                            // returns that error's message.
                            if (port >= maxPort)
                            {
                                throw;
                            }
                        }
                    }
                }
                s.Connect(new IPEndPoint(address, hostPort));
                // The field is set only after Connect succeeds, so until then SendData throws "not
                // connected".
                this.socket = s;
            }
            catch (Exception ex)
            {
                // On failure no event is raised and no receive thread starts.
                return ex.Message;
            }
            // Raised before the receive thread exists, so Connected handlers always finish before
            // the first ReceivedCommand.
            if (Connected != null)
            {
                Connected(this, EventArgs.Empty);
            }
            // ReceiveLoop reads the field that was just set, so the thread starts with this
            // connected socket.
            receiveThread = new Thread(ReceiveLoop);
            receiveThread.IsBackground = true;
            receiveThread.Start();
            return "";
        }

        public void Close()
        {
            Socket s = this.socket;
            // The field is cleared first, so later SendData calls throw. Closing the socket makes
            // the Receive call blocked in ReceiveLoop throw, which ends the loop and raises
            // Disconnected.
            this.socket = null;
            if (s != null)
            {
                // Shutdown can throw on a socket that is already disconnected. That error is
                // ignored so the socket is still closed.
                try { s.Shutdown(SocketShutdown.Both); } catch (SocketException) { }
                s.Close();
            }
        }

        /// <summary>Sends one whole message.</summary>
        public void Send(byte[] data)
        {
            SendData(data);
        }

        /// <summary>Sends one piece of a message that SocketSend divided.</summary>
        public void SendData(byte[] data)
        {
            Socket s = this.socket;
            if (s == null)
            {
                throw new InvalidOperationException("not connected");
            }
            int sent = 0;
            // Socket.Send may accept fewer bytes than requested, so the loop resends from the new
            // offset until every byte has gone.
            while (sent < data.Length)
            {
                sent += s.Send(data, sent, data.Length - sent, SocketFlags.None);
            }
        }

        private void ReceiveLoop()
        {
            // The socket is copied once, so a later Close that clears the field does not change
            // the socket this loop reads.
            Socket s = this.socket;
            try
            {
                byte[] head = new byte[4];
                while (s != null && ReadFull(s, head, 4))
                {
                    // The head is big-endian and counts itself. Example: the bytes 00 00 00 0A
                    // give a size of 10, so 6 more bytes are read.
                    int size = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(head, 0));
                    // A size below 4 cannot even cover its own head, so reading stops and
                    // Disconnected follows.
                    if (size < 4)
                    {
                        break;
                    }
                    // The message passed to handlers still begins with its 4-byte head.
                    byte[] message = new byte[size];
                    Buffer.BlockCopy(head, 0, message, 0, 4);
                    byte[] rest = new byte[size - 4];
                    if (!ReadFull(s, rest, rest.Length))
                    {
                        break;
                    }
                    Buffer.BlockCopy(rest, 0, message, 4, rest.Length);
                    if (ReceivedCommand != null)
                    {
                        // Handlers run on the receive thread, not on the thread that called
                        // Connect.
                        ReceivedCommand(this, new ReceivedDataEventArgs(message));
                    }
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            // Reached on every exit: the peer closed, a message was cut short, a size was bad, or
            // the socket failed.
            if (Disconnected != null)
            {
                Disconnected(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns true once count bytes have arrived. Returns false when Receive returns 0,
        /// meaning the peer closed before the buffer was filled.
        /// </summary>
        private static bool ReadFull(Socket s, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = s.Receive(buffer, read, count - read, SocketFlags.None);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }
    }
}
