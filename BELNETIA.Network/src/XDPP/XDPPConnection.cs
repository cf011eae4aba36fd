using System;
using System.Collections.Generic;
using System.Threading;
using NLog;

namespace BELNETIA.Network.XDPP {
	/// <summary>
	/// XDPP connection is an abstract class for XDPP server and client connection classes.
	/// Common overridable methods for these classes are defined in this class.
	/// </summary>
	public abstract class XDPPConnection : TCPIP.TCPIPService {
		/// <summary>
		/// Constant for not waiting for a request.
		/// </summary>
		public const int SEND_WAIT_NONE = 0;
		/// <summary>
		/// Constant for waiting forever for a request.
		/// </summary>
		public const int SEND_WAIT_TIMEOUT = -1;

		/// <summary>
		/// XDPP protocol implementation.
		/// </summary>
		protected XDPPService _service;

		/// <summary>
		/// Communication channel for XDPP.
		/// </summary>
		protected TCPIP.TCPIPConnection _connection;

		/// <summary>
		/// Raised when Packet is received.
		/// </summary>
		public event DataPacketEventHandler PacketReceived;

		/// <summary>
		/// Raised when XDPP Connection status changed.
		/// </summary>
		public event XDPPConnectionChangedEventHandler ConnectionChanged;

		/// <summary>
		/// Raised when raw buffer data received.
		/// </summary>
		public event XDPPConnectionRawDataEventHandler RawDataRecieved;

		/// <summary>
		/// Queue of acknowledged packet IDs. Writers and the waiting sender lock on its
		/// SyncrhonizationObject.
		/// </summary>
		private AcknowledgementQueue _acknowledgements = new AcknowledgementQueue();
		/// <summary>
		/// Acknowledged packet IDs that a waiting sender took from the queue, kept for the sender
		/// of that packet. IDs wrap below 255, so the set stays small. Guarded like the queue.
		/// </summary>
		private HashSet<int> _acknowledged = new HashSet<int>();

        protected static Logger _log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Constructs an instance of XDPPConnection without associated connection.
		/// </summary>
		protected XDPPConnection() {
			// The service raises open and close events, and those handlers set and clear
			// _connection.
			_service = new XDPPService();
			_service.ConnectionClosed += new XDPPService.ConnectionChangedEventHandler(_service_ConnectionClosed);
			_service.ConnectionOpened += new XDPPService.ConnectionChangedEventHandler(_service_ConnectionOpened);
		}

		/// <summary>
		/// Opens the connection to the remote party.
		/// </summary>
		/// <param name="remoteAddress">Address of the remote party.</param>
		/// <param name="remotePort">Port of the remote party.</param>
		/// <param name="localPort">Local port to use.</param>
		public abstract void Connect(string remoteAddress, int remotePort, int localPort);

		/// <summary>
		/// Closes the connection.
		/// </summary>
		public abstract void Disconnect();

		/// <summary>
		/// Returns a boolean indicating the status of the XDPP connection.
		/// </summary>
		public bool Connected {
			// Reading _connection is not locked, so this can change between the check and a later
			// use.
			get {return _connection != null && _connection.IsConnected;}
		}

		/// <summary>
		/// Returns a string containing the address of the
		/// remote party of the connection.
		/// </summary>
		/// <returns>A <see cref="System.String">string</see>
		/// containing the address of the remote party of the connection.</returns>
		public string ConnectionString {
			get {
                if (_connection != null) {
                    // Empty string when no connection has been opened yet or the last one has
                    // closed.
                    return _connection.RemoteEndpoint.ToString();
                }


                return string.Empty;
            
            }
		}

		/// <summary>
		/// Sends data packet.
		/// </summary>
		/// <param name="packet">Packet to be sent.</param>
		public void Send(DataPacket packet) {
            if (_log.IsTraceEnabled) {
                _log.Trace("Send enter");
            }


			// The connection is checked before the packet, so a null packet on a closed link
			// reports the connection error.
			if(!Connected) {
                throw new XDPPConnectionException("There is no active connection");
			}

			if(packet == null) {
				throw new XDPPParameterException("packet");
			}

			// Source and Target are overwritten with the live endpoints, so any values the caller
			// set are lost.
			packet.Source = _connection.LocalEndpoint.ToString();
			packet.Target = _connection.RemoteEndpoint.ToString();
			byte[] buffer = XDPPPacketFormatter.CreateDataPacketBuffer(packet);
			
			_connection.Send(buffer, Common.CommsTypes.SynchMode.Synchronous);

            if (_log.IsTraceEnabled) {
                _log.Trace("Start Packet Received:");
                foreach (String key in packet.Keys) {
                    _log.Trace("Entry: Key={0} Value={1}", key, packet.GetString(key));
                }
                _log.Trace("End Packet Received:");
            }

            buffer = null;


            if (_log.IsTraceEnabled) {
                _log.Trace("Send exit");
            }
		}

        /// <summary>
        /// Sends raw buffer of information. It is expected that both endpoints know how to interpret the buffer.
        /// </summary>
        /// <param name="rawData"></param>
        public void Send(byte[] rawData) {
            if (_log.IsTraceEnabled) {
                _log.Trace("Send enter");
            }


            if (!Connected) {
                throw new XDPPConnectionException("There is no active connection");
            }

            if (rawData == null) {
                throw new XDPPParameterException("rawData");
            }

            // The formatter wraps the bytes for the wire. The receiver has to interpret the
            // contents itself.
            byte[] buffer = XDPPPacketFormatter.CreateRawBuffer(rawData);

            _connection.Send(buffer, Common.CommsTypes.SynchMode.Synchronous);

            if (_log.IsTraceEnabled) {
                _log.Trace("Send Raw Data: Length={0}", rawData.Length);
            }

            buffer = null;


            if (_log.IsTraceEnabled) {
                _log.Trace("Send exit");
            }
        }

		/// <summary>
		/// Sends data packet and waits until the time passes in waitTimeout parameter.
		/// </summary>
		/// <param name="packet">Packet to be sent.</param>
		/// <param name="waitTimeout">Number of miliseconds to wait before timing out.</param>
		/// <returns>Time in miliseconds to receive acknowledgement. Returns -1 if timed out.</returns>
		public int Send(DataPacket packet, int waitTimeout) {
            if (_log.IsTraceEnabled) {
                _log.Trace("Send enter");
            }


			// The start time is taken before the send, so the elapsed time includes the send
			// itself.
			DateTime start = DateTime.Now;
			
			// An acknowledgement kept from an earlier packet with the same ID is not this one's.
			if(packet != null) {
				lock(_acknowledgements.SyncrhonizationObject) {
					_acknowledged.Remove(packet.PID);
				}
			}
			Send(packet);

			int timeNeeded = 0;
			// A timeout of zero or less skips waiting and returns 0, except
			// SEND_WAIT_TIMEOUT, which is -1 and waits without a limit.
			if(waitTimeout > 0 || waitTimeout == SEND_WAIT_TIMEOUT) {
				int tempWait = 0;

				bool isFound = false;
				do{
					lock(_acknowledgements.SyncrhonizationObject) {
						// Each wait covers only the time that remains. For a 5000 ms timeout with
						// 1200 ms already gone, the wait is 3800 ms. There is no wait while an
						// acknowledgement is there to look at, and the look and the wait are under
						// the lock that HandleAcknowledgement pulses, so no arrival is missed.
						if(_acknowledgements.Count > 0 || _acknowledged.Contains(packet.PID) ||
						   Monitor.Wait(_acknowledgements.SyncrhonizationObject, waitTimeout == SEND_WAIT_TIMEOUT ? Timeout.Infinite : (waitTimeout - tempWait))) {
							// Acknowledgements for other packet IDs are kept in _acknowledged, so
							// another sender waiting at the same time still finds its own.
							while(_acknowledgements.Count > 0) {
								int result = _acknowledgements.Dequeue();

                                if (_log.IsTraceEnabled) {
                                    _log.Trace("ACKCHECK: RCV'D=[{0}] SOURCE=[{1}]", result, packet.PID);
                                }

								_acknowledged.Add(result);
							}

							isFound = _acknowledged.Remove(packet.PID);

							if(isFound) {
								// tempWait is the elapsed time measured before this wait. The
								// reported time therefore leaves out the wait that succeeded.
								timeNeeded = tempWait;
							}
						}
					}
					
					if(isFound) {
						break;
					}
					
					// Elapsed time is measured again after every wake-up or timeout, and the loop
					// stops once it reaches waitTimeout.
					tempWait = (int)DateTime.Now.Subtract(start).TotalMilliseconds;
				} while(waitTimeout == SEND_WAIT_TIMEOUT || tempWait < waitTimeout);

				if(!isFound) {
					timeNeeded = -1;
				}
			}

            if (_log.IsTraceEnabled) {
                _log.Trace("Send exit TotalTime=[{0}]", timeNeeded);
            }

			return timeNeeded;
		}

		/// <summary>
		/// Verifies if connection is still connected.
		/// </summary>
		/// <returns>True if connected, False otherwise.</returns>
		public bool Verify() {
            if (_log.IsTraceEnabled) {
                _log.Trace("Verify enter");
            }


			bool result = Connected;
			// Sends a single zero byte as a probe. Any exception from the send is reported as
			// disconnected.
			if(Connected == true) {
				try {
					_connection.Send(new byte[1], Common.CommsTypes.SynchMode.Synchronous);
				} catch(Exception) {
					result = false;
				}
			}

            if (_log.IsTraceEnabled) {
                _log.Trace("Verify exit");
            }

			return result;
		}

		/// <summary>
		/// This method is called when completed data packet is received.
		/// </summary>
		/// <param name="packet">Datapacket received.</param>
		protected internal void HandlePacket(DataPacket packet) {
            if (_log.IsTraceEnabled) {
                _log.Trace("HandlePacket enter");
            }


			// Handlers run on the calling thread. An exception from a handler propagates back to
			// the caller.
			if(PacketReceived != null) {
				PacketReceived(packet);
			}

            if (_log.IsTraceEnabled) {
                _log.Trace("HandlePacket exit");
            }
		}

        /// <summary>
        /// This method is called when raw data is received.
        /// </summary>
        /// <param name="rawData">Raw data buffer received.</param>
        protected internal void HandleRawData(byte[] rawData) {
            if (_log.IsTraceEnabled) {
                _log.Trace("HandleRawData enter");
            }


            if (RawDataRecieved != null) {
                RawDataRecieved(rawData);
            }

            if (_log.IsTraceEnabled) {
                _log.Trace("HandleRawData exit");
            }
        }

		/// <summary>
		/// This method is called when acknowledgement is received.
		/// </summary>
		/// <param name="packetID"></param>
		protected internal void HandleAcknowledgement(int packetID) {
			// Runs on the receiving side. It enqueues the ID and wakes every sender waiting in
			// Send, all under the lock, so no sender misses it between its look and its wait.
			lock(_acknowledgements.SyncrhonizationObject) {
				_acknowledgements.Enqueue(packetID);
				Monitor.PulseAll(_acknowledgements.SyncrhonizationObject);
			}
		}

		private void _service_ConnectionOpened(TCPIP.TCPIPConnection connection) {
            if (_log.IsTraceEnabled) {
                _log.Trace("_service_ConnectionOpened enter");
            }


			_connection = connection;

			if(ConnectionChanged != null) {
				ConnectionChanged(this);
			}

            if (_log.IsTraceEnabled) {
                _log.Trace("_service_ConnectionOpened exit");
            }
		}

		private void _service_ConnectionClosed(TCPIP.TCPIPConnection connection) {
            if (_log.IsTraceEnabled) {
                _log.Trace("_service_ConnectionClosed enter");
            }


			// Listeners are notified while _connection is still set, so the closing connection
			// stays visible to them.
			if(ConnectionChanged != null) {
				ConnectionChanged(this);
			}
			
			_connection = null;

            if (_log.IsTraceEnabled) {
                _log.Trace("_service_ConnectionClosed exit");
            }
		}
	}

	/// <summary>
	/// Queue&lt;int&gt; is not thread-safe, so all access goes through SyncrhonizationObject.
	/// </summary>
	internal class AcknowledgementQueue : Queue<int> {
		public object SyncrhonizationObject = new object();
	}
}
