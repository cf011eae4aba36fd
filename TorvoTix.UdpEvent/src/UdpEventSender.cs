using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TorvoTix.UdpEvent
{
	/// <summary>
	/// Handlers receive a plain text message.
	/// </summary>
	public delegate void EventNotifcation(string msg);

	public class UdpEventSender
	{
		private int                     m_port = 0;
		private UdpClient               m_sock = null;

        // Port used to send out datagrams.
        private UdpClient               m_sendSock = null;

		// Thread for sending wake up messages and pings to receivers

		private Thread                  sendThread = null;
		// Thread for receiving Ping messages from receivers
		private Thread                  rcvThread = null;

		// List of sources for this sender
		private UdpSourceList           m_srcList = null;

        /// <summary>
        /// Wakes the send thread at once instead of waiting for its half-second timeout; the event
        /// is static, so it wakes every sender in the process.
        /// </summary>
        public static void SignalPending()
        {
            EventPending.Set();
        }

		// Current day.  Used to log information at midnight.
		private DateTime                m_currentDay = DateTime.Now;
		private long                    m_packetCount = 0;
		private long                    m_byteCount = 0;

		public static AutoResetEvent EventPending = new AutoResetEvent(false);

		internal static string logName = null;
		/// <summary>
		/// Construct a UdpEventSender object
		/// </summary>
		/// <param name="port">The port which this sender uses</param>
		public UdpEventSender( int port )
		{
			m_port = port;
			m_srcList = new UdpSourceList();
		}

		/// <summary>
		/// Initialize the sender.
		/// This starts a couple of threads that are used to
		/// wake up listeners and to respond to pings from them.
		/// </summary>
		/// <returns>true if no errors occurred</returns>
		public virtual bool Initialize()
		{
			bool retval = false;
			try
			{
				// List all known addresses on this host
				IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
				for (int i=0; i < host.AddressList.Length; i++)
				{
					LogUtil.Log("UdpEventSender.Initialize IP Address {0}", host.AddressList[i].ToString() );
				}

				// Bind local (sending) end point
				IPEndPoint endpoint = new IPEndPoint( IPAddress.Any, m_port );
				m_sock = new UdpClient( endpoint );

                // Port 0 lets the system pick a free port, so notifications and ping replies go
                // out from a port other than the listening one.
                IPEndPoint sendendpoint = new IPEndPoint(IPAddress.Any, 0 );
                m_sendSock = new UdpClient(sendendpoint);

				LogUtil.Log( "UdpEventSender.Initialize port {0}", endpoint.ToString()  );

				m_currentDay = DateTime.Now;
				m_packetCount = 0;
				m_byteCount = 0;

				// Both threads are background threads, so they never keep the process alive on
				// exit.
				sendThread = new Thread( new ThreadStart( SendProc ) );
				sendThread.IsBackground = true;
				sendThread.Start();

				rcvThread = new Thread( new ThreadStart( ReceiveProc ) );
				rcvThread.IsBackground = true;
				rcvThread.Start();
				retval = true;
			}
			catch(System.Exception e)
			{
				Log("UdpEventSender.Initialize Error: " + e.Message );
			}
			return retval;
		}

		/// <summary>
		/// Shut down the sender.
		/// </summary>
		public virtual void Shutdown()
		{
			try
			{
				if ( sendThread != null )
				{
					// Thread.Abort raises ThreadAbortException inside each loop, which the loop
					// catches to exit.
					sendThread.Abort();
					sendThread = null;
				}

				if ( rcvThread != null )
				{
					rcvThread.Abort();
					rcvThread = null;
				}
                if (m_sendSock != null)
                {
                    m_sendSock.Close();
                    m_sendSock = null;
                }

                if (m_sock != null)
				{
					m_sock.Close();
					m_sock = null;
				}
			}
			catch( System.Exception e )
			{
				Log( "UdpEventSender.Shutdown Error: " + e.Message );
			}
			return;
		}
		/// <summary>
		/// Add a source
		/// </summary>
		/// <param name="source">The UdpEventSource which identifies the receiver</param>
		public void AddSource( UdpEventSource source)
		{
			lock( m_srcList.SyncRoot )
			{
				// Duplicates are found by ID, so a second source with the same ID is dropped
				// silently, even if its endpoint differs.
				if ( m_srcList.Find( source.ID) == null )
				{
					String srcstr = source.ToString();
					LogUtil.Log("UdpSender Adding source {0}", srcstr );
					m_srcList.Add( source );
				}
			}
		}
		/// <summary>
		/// Remove a source from the auto responder
		/// </summary>
		/// <param name="source">The UdpEventSource which identifies the receiver</param>
		public void RemoveSource( UdpEventSource source )
		{
			RemoveSource( source.ID );
		}

		/// <summary>
		/// Remove a source from the auto responder
		/// </summary>
		/// <param name="id">The Guid which identifies the receiver</param>
		public void RemoveSource( Guid id )
		{
			lock( m_srcList.SyncRoot )
			{
				UdpEventSource source = m_srcList.Find(id);
				if ( source != null )
				{
					String srcstr = source.ToString();
					m_srcList.Remove( source );
					Log( String.Format( "UdpSender Removing source {0} remaining count = {1}", srcstr, m_srcList.Count ) );
				}
			}
		}
		/// <summary>
		/// Return the list of sources
		/// </summary>
		public UdpSourceList Sources 
		{
			get { return m_srcList; }
		}


        public bool SendNotify(Guid id, IPEndPoint receiver )
        {
            try
            {
                byte[] bytes = id.ToByteArray();
                // Send the notify packet
                m_sendSock.Send(bytes, bytes.Length, receiver);
                return true;
            }
            catch (Exception e)
            {
                Log("UdpEventSender SendNotify Error to " + receiver.Address.ToString() + ": " + e.Message);
            }
            return false;
        }

		/// <summary>
		/// Count the number of events pending
		/// across all sources.
		/// </summary>
		public long TotalPendingEvents
		{
			get
			{
				long numEvents = 0;
				// No lock is taken here, so a change to the list from another thread during the
				// walk can make the enumerator throw.
				foreach( UdpEventSource source in m_srcList )
				{
					numEvents += source.PendingCount;
				}
				return numEvents;
			}
		}

		/// <summary>
		/// Thread which sends to clients.
		/// </summary>
		private void SendProc()
		{
			Byte[] idbytes = null;
			int sentLen = 0;
			UdpSourceList orphans = new UdpSourceList();

			for(;;)
			{
				try
				{
					// Waits up to 500 ms, so the list is checked about twice a second even when
					// nobody signals.
					UdpEventSender.EventPending.WaitOne(500,false);

					if ( m_sendSock != null )
					{
						// See if it's time to log data and zero the counters
						if ( m_currentDay.Day != DateTime.Now.Day )
						{
							Log( String.Format( "UdpEventSender {0}:  Sent {1} bytes in {2} packets on {3}",
								m_sendSock.Client.LocalEndPoint.ToString(), m_byteCount, m_packetCount, m_currentDay.ToLongDateString()) );
							m_currentDay = DateTime.Now;
							m_packetCount = 0;
							m_byteCount = 0;
						}

						// Lock out any reset in the source list during this operation.
						lock( m_srcList.SyncRoot )
						{
							// Sources are gathered during the walk and removed only after the lock
							// is released, because removing inside a foreach would break the
							// enumerator.
							orphans.Clear();
							// Send notifies to everyone in our list

							foreach( UdpEventSource source in m_srcList )
							{
								// Send a notification
								if ( source.IsEventPending )
								{
									// Hack :  Some receiver s don't seem to recieve queued notifications.  In order to
									// compensate, we check to see if there are more than one pending and if so wait
									// a second from the last time the notifaction was sent before sending again

									if ( source.PendingCount <= 1 ||
										source.SendTime <= source.LastFetchTime ||
										( DateTime.Now.Subtract( source.SendTime).TotalSeconds >= 1 ) )
									{
										// Send a notification packet
										try
										{
											idbytes = source.ID.ToByteArray();
											sentLen = m_sendSock.Send( idbytes, idbytes.Length, source.Receiver );

											if ( sentLen != idbytes.Length )
											{
												Log( "UdpEventSender.Send could not send whole message to " + source.ToString() );
											}
											else
											{
												source.SendTime = DateTime.Now;
											}

											// The counters count attempts, so a short send still
											// adds its packet and its actual length.
											m_packetCount++;
											m_byteCount += sentLen;
										}
										catch(System.Exception e)
										{
											Log( "UdpEventSender Send Error to " + source.ToString() + ": " + e.Message );
											orphans.Add( source );
										}
									}

									// Has this source gone orphan?
									TimeSpan elapsed = DateTime.Now.Subtract( source.LastFetchTime);
									// A source counts as an orphan once 600 seconds (ten minutes)
									// pass since its last fetch while events are still pending;
									// the IndexOf check stops it being added twice when a send
									// error already put it in the list.
									if ( elapsed.TotalSeconds > 600 &&
										orphans.IndexOf( source ) < 0 )
									{
										Log("UdpEventSender.SendProc Removing orphan source " + source.ToString() );
										orphans.Add( source );
									}
								}
							}
						}
						// Remove any idle sources
						for (int i=0; i < orphans.Count; i++)
						{
							// RemoveSource takes the list lock again; this happens outside the
							// earlier lock block.
							RemoveSource( orphans[i] );
							orphans[i].IsOrphan = true;
						}
						orphans.Clear();
					}
				}
				catch( System.Threading.ThreadAbortException e )
				{
					Log( "UdpEventSender Send Thread Aborted: " + e.Message );
					break;
				}
				catch(System.Exception e)
				{
					Log("UdpEventSender.SendProc Error: " + e.Message );
				}
			}
		}

		/// <summary>
		/// Receive thread is used to respond to Pings from clients.
		/// </summary>
		private void ReceiveProc()
		{
			Byte[] rcvbytes = null;
			string strmsg;
			IPEndPoint rcvEP = null;

			for(;;)
			{
				try
				{
					// Once Close unbinds the socket, the loop stops.
					if ( m_sock.Client.IsBound )
					{
						// Receive blocks until a datagram arrives and fills rcvEP with the
						// sender's address.
						rcvbytes = m_sock.Receive( ref rcvEP );

						// Get string representation of the message
						if ( rcvbytes != null && rcvbytes.Length > 0 )
						{
							strmsg = System.Text.Encoding.UTF8.GetString(rcvbytes);
							// Check for PING messages
							if ( String.Compare( strmsg, "PING" ) == 0 )
							{
								strmsg = rcvEP.ToString();
								// The reply is the sender's endpoint in text form; a 16-character
								// endpoint gets one trailing space, which makes the reply 17
								// bytes.
								if ( strmsg.Length == 16 )
								{
									strmsg = strmsg + " ";
								}
								Log( "UdpEventSender.ReceiveProc:  Send PING response to " + strmsg );
								rcvbytes = System.Text.Encoding.UTF8.GetBytes( strmsg );

								// Send a Ping response to Ping messages 
								m_sendSock.Send(rcvbytes, rcvbytes.Length, rcvEP);
							}
						}
					}
					else
					{
						Log( "UdpEventSender.ReceiveProc:  Exit due to socket unbind" );
						break;
					}
				}
				catch ( ThreadAbortException e )
				{
					Log("UdpEventSender Receive Thread Aborted: " + e.Message);
					break;
				}
				catch( Exception e )
				{
					Log("UdpEventSender.ReceiveProc Error: " + e.Message );
				}
			}
		}


		/// <summary>
		/// Log a UdpSender message
		/// </summary>
		/// <param name="msg">message to log</param>
		public static void Log( string msg )
		{
			LogUtil.Log( msg );
		}

	}
}
