namespace PelraVio.Network.TCPIP
{

   using PelraVio.Network.Common;

   using NLog;

   /// <summary>
   /// Definitions for event handlers.
   /// </summary>
   public class AvTCPIPService : IAvCommsService
   {
      private static Logger _log = LogManager.GetCurrentClassLogger();

      /// <summary>
      /// Base TCP/IP event args.
      /// </summary>
      protected internal class EventArgs : AvCommsEventArgs
      {
         /// <summary>
         /// This hides the outer service's _log inside the nested class, so its entries go under
         /// the nested class name. Each nested class below does the same.
         /// </summary>
         private static Logger _log = LogManager.GetCurrentClassLogger();

         /// <summary>
         /// Default constructor.
         /// </summary>
         protected EventArgs(AvTCPIPConnection connection)
            : base(connection)
         {
            if (_log.IsDebugEnabled)
            {
               _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            if (_log.IsDebugEnabled)
            {
               _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
         }

         /// <summary>
         /// The session surrounding the event.
         /// </summary>
         public AvTCPIPConnection TcpConnection
         {
            get
            {
               // The only constructor takes an AvTCPIPConnection and the base rejects null, so
               // this cast returns the stored connection and never null.
               return Connection as AvTCPIPConnection;
            }
         }
      }

      /// <summary>
      /// Provides data for connect events.
      /// </summary>
      protected internal class ConnectEventArgs : EventArgs
      {
         private static Logger _log = LogManager.GetCurrentClassLogger();

         /// <summary>
         /// Default constructor.
         /// </summary>
         public ConnectEventArgs(AvTCPIPConnection connection)
            : base(connection)
         {
            if (_log.IsDebugEnabled)
            {
               _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            if (_log.IsDebugEnabled)
            {
               _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
         }
      }

      /// <summary>
      /// Disconnected event args.
      /// </summary>
      protected internal class DisconnectEventArgs : EventArgs
      {
         private static Logger _log = LogManager.GetCurrentClassLogger();

         /// <summary>
         /// Default constructor.
         /// </summary>
         public DisconnectEventArgs(AvTCPIPConnection connection)
            : base(connection)
         {
            if (_log.IsDebugEnabled)
            {
               _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            if (_log.IsDebugEnabled)
            {
               _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
         }
      }

      /// <summary>
      /// Reception event args.
      /// </summary>
      protected internal class DataTransferEventArgs : EventArgs
      {
         private static Logger _log = LogManager.GetCurrentClassLogger();

         /// <summary>
         /// Length, not Buffer.Length, is the count of data bytes. The constructor stores dataSize
         /// as given, and both values can be replaced through the setters afterwards.
         /// </summary>
         private byte[] _buffer;
         private int _length;

         /// <summary>
         /// Default constructor.
         /// </summary>
         public DataTransferEventArgs(AvTCPIPConnection connection, byte[] buffer, int dataSize)
            : base(connection)
         {
            if (_log.IsDebugEnabled)
            {
               _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // Only the constructor rejects a null buffer. The Buffer setter accepts any value.
            if (buffer == null)
            {
               throw new System.ArgumentNullException();
            }

            _buffer = buffer;
            _length = dataSize;

            if (_log.IsDebugEnabled)
            {
               _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
         }

         /// <summary>
         /// The buffer contianing the data.
         /// </summary>
         public byte[] Buffer
         {
            get
            {
               return _buffer;
            }
            set
            {
               _buffer = value;
            }
         }

         /// <summary>
         /// The length of information contained in the buffer.
         /// </summary>
         public int Length
         {
            get
            {
               return _length;
            }
            set
            {
               _length = value;
            }
         }
      }

      /// <summary>
      /// Called when a connection to a server has been established
      /// </summary>
      /// <param name="connectEventArgs">Connection information</param>
      virtual public void OnConnected(AvCommsEventArgs connectEventArgs)
      {
         // The default handlers only log, and a service overrides the ones it needs. They take the
         // base AvCommsEventArgs, so an override that wants TCP/IP details has to cast to the
         // nested types.
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
         
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
      }


      /// <summary>
      /// Called when a disconnection has occured from a client
      /// </summary>
      /// <param name="disconnectEventArgs">Disconnection information</param>
      virtual public void OnDisconnected(AvCommsEventArgs disconnectEventArgs)
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
         
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
      }


      /// <summary>
      /// Called when data is received from a client
      /// </summary>
      /// <param name="receivedEventArgs">Data reception information</param>
      virtual public void OnReceived(AvCommsEventArgs receivedEventArgs)
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
         
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
      }


      /// <summary>
      /// Called when data is sent to a client
      /// </summary>
      /// <param name="sentEventArgs">Data sending information</param>
      virtual public void OnSent(AvCommsEventArgs sentEventArgs)
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
         
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
      }
   }
}
