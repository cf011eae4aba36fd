using System;

using NLog;

namespace BELNETIA.Network.TCPIP {
	/// <summary>
	/// TCPIPService class defines a service executing Send and Recieve methods
	/// over TCP/IP protocol.
	/// </summary>
	public class TCPIPService : Common.ICommsService {
        /// <summary>
        /// Logger for the service hooks. The nested event-argument classes each keep their own
        /// logger.
        /// </summary>
        private static Logger _log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// EventArgs class defines buffer for data associated with event.
		/// </summary>
		protected internal class EventArgs : Common.CommsEventArgs {
            /// <summary>
            /// Base for the TCP/IP event arguments. Its constructor is protected, so only the
            /// nested subclasses create instances.
            /// </summary>
            private static Logger _log = LogManager.GetCurrentClassLogger();

			/// <summary>
			/// Constructs an instance of TCPIPService.EventArgs class.
			/// </summary>
			/// <param name="connection"></param>
			protected EventArgs(TCPIPConnection connection) : base(connection) {
                if (_log.IsDebugEnabled) {
                    _log.Debug("Entry method : TCPIPService.EventArgs.EventArgs");
                }

                if (_log.IsDebugEnabled) {
                    _log.Debug("Exit method : ");
                }
			}

			/// <summary>
			/// Gets associated TCPIP connection.
			/// </summary>
			public TCPIPConnection TcpConnection {
				// Yields null when the connection held by the base is not a TCPIPConnection.
				get { return Connection as TCPIPConnection; }
			}
		}

		/// <summary>
		/// ConnectEventArgs class is used when TCP/IP connection is completed.
		/// </summary>
		protected internal class ConnectEventArgs : EventArgs {
            private static Logger _log = LogManager.GetCurrentClassLogger();

			/// <summary>
			/// Constructs an instance of ConnectEventArgs associated with connection.
			/// </summary>
			/// <param name="connection"></param>
			public ConnectEventArgs(TCPIPConnection connection) : base(connection) {
                if (_log.IsDebugEnabled) {
                    _log.Debug("Entry method : TCPIPService.ConnectEventArgs.ConnectEventArgs");
                }
                

                if (_log.IsDebugEnabled) {
                    _log.Debug("Exit method : TCPIPService.ConnectEventArgs.ConnectEventArgs");
                }
			}
		}

		/// <summary>
		/// DisconnectEventArgs class is used when TCP/IP connection is closed.
		/// </summary>
		protected internal class DisconnectEventArgs : EventArgs {
            private static Logger _log = LogManager.GetCurrentClassLogger();

			/// <summary>
			/// Constructs an instance of DisconnectEventArgs associated with connection.
			/// </summary>
			/// <param name="connection"></param>
			public DisconnectEventArgs(TCPIPConnection connection) : base(connection) {
                if (_log.IsDebugEnabled) {
                    _log.Debug("Entry method :TCPIPService.DisconnectEventArgs.DisconnectEventArgs ");
                }
              

                if (_log.IsDebugEnabled) {
                    _log.Debug("Exit method : TCPIPService.DisconnectEventArgs.DisconnectEventArgs");
                }
			}
		}

		/// <summary>
		/// DataTransferEventArgs is used when data send/receive actions are performed over the connection.
		/// </summary>
		protected internal class DataTransferEventArgs : EventArgs {
            private static Logger _log = LogManager.GetCurrentClassLogger();

			/// <summary>
			/// The buffer may be larger than the valid data. Only the first _length bytes count.
			/// </summary>
			private byte[] _buffer;
			private int _length;

			/// <summary>
			/// Constructs an instance of DataTransferEventArgs.
			/// </summary>
			/// <param name="connection"></param>
			/// <param name="buffer"></param>
			/// <param name="dataSize"></param>
			public DataTransferEventArgs(TCPIPConnection connection, byte[] buffer, int dataSize) : base(connection) {
                if (_log.IsDebugEnabled) {
                    _log.Debug("Entry method : TCPIPService.DataTransferEventArgs.DataTransferEventArgs");
                }
                

				
				// A null buffer is rejected, but dataSize is not checked against the buffer
				// length.
				if(buffer == null)
				{
					throw new ArgumentNullException();
				}

				// The caller's array is stored as given, so later writes to it show through
				// Buffer.
				_buffer = buffer;
				_length = dataSize;

                if (_log.IsDebugEnabled) {
                    _log.Debug("Exit method : TCPIPService.DataTransferEventArgs.DataTransferEventArgs");
                }
			}

			/// <summary>
			/// Gets or sets data buffer.
			/// </summary>
			public byte[] Buffer {
				get {return _buffer;}
				set {_buffer = value;}
			}

			/// <summary>
			/// Gets or sets valid data length in the buffer.
			/// </summary>
			public int Length {
				get {return _length;}
				set {_length = value;}
			}
		}

		#region Methods

	
		/// <summary>
		/// Connection initialization is performed this method.
		/// It is called in the OnConnect method in TCPIPService.
		/// Classes that inherit this clas can override this method.
		/// </summary>
		/// <param name="connectEventArgs">EventArgs to define additional data.</param>
		public virtual void OnConnected(Common.CommsEventArgs connectEventArgs){
            // Empty hook that only logs. Overrides do not need to call the base.
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : TCPIPService.OnConnected");
            }
           

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : TCPIPService.OnConnected");
            }
		}

		/// <summary>
		/// Connection cleanup is performed this method.
		/// It is called in the OnDisconnect method in TCPIPService.
		/// Classes that inherit this clas can override this method.
		/// </summary>
		/// <param name="disconnectEventArgs">EventArgs to define additional data.</param>
		public virtual void OnDisconnected(Common.CommsEventArgs disconnectEventArgs){
            // The log text names OnConnected even though this is OnDisconnected.
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : TCPIPService.OnConnected");
            }
            

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : TCPIPService.OnConnected");
            }
		}

		/// <summary>
		/// Actions after the packet is received should be defined by this method.
		/// It is called in the OnReceive method in TCPIPService.
		/// Classes that inherit this clas can override this method.
		/// </summary>
		/// <param name="receivedEventArgs">EventArgs to define additional data.</param>
		public virtual void OnReceived(Common.CommsEventArgs receivedEventArgs){
            // Empty hook for received data. Derived services put their packet handling here.
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : TCPIPService.OnReceived");
            }
          

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : TCPIPService.OnReceived");
            }
		}

		/// <summary>
		/// Actions after the packet is sent should be defined by this method.
		/// It is called in the OnSend method in TCPIPService.
		/// Classes that inherit this clas can override this method.
		/// </summary>
		/// <param name="sentEventArgs">EventArgs to define additional data.</param>
		public virtual void OnSent(Common.CommsEventArgs sentEventArgs){
            // Empty hook called after a send. It only logs unless overridden.
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : TCPIPService.OnSent");
            }
      

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : TCPIPService.OnSent");
            }
		}
		#endregion

	}
}
