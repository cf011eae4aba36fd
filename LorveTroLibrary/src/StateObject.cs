/*
 * Holds a socket and a fixed 1024-byte receive buffer, allocated once per instance, for one
 * asynchronous socket operation.
 */
using System.Net.Sockets;
using System.Windows.Forms;

using LogLibrary;

namespace LorveTroLibrary
{
    internal class StateObject
    {
        public Socket workSocket = null;
        public const int BUFFER_SIZE = 1024;
        public byte[] buffer = new byte[BUFFER_SIZE];
    }
}
