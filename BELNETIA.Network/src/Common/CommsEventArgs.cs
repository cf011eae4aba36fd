using System;

using NLog;

namespace BELNETIA.Network.Common {
	/// <summary>
	/// Base class for communications event arguments. Provides event methods with
	/// general information on underlying connection.
	/// </summary>
	public class CommsEventArgs {
        /// <summary>
        /// Instance logger, so every event-args object looks one up when it is created.
        /// </summary>
        private Logger _log = LogManager.GetCurrentClassLogger();

		private ICommsConnection _connection;

		/// <summary>
		/// Constructs a new instance of CommsEventArgs class associated with particular connection.
		/// </summary>
		public CommsEventArgs(ICommsConnection connection) {
            if (_log.IsDebugEnabled) {
                _log.Debug("Entry method : CommsEventArgs.CommsEventArgs");
            }
           

			// Every event must carry a connection, so the Connection property is never null after
			// construction.
			if(connection == null) {
				throw new ArgumentNullException();
			}

			_connection = connection;

            if (_log.IsDebugEnabled) {
                _log.Debug("Exit method : CommsEventArgs.CommsEventArgs");
            }
		}

		#region Properties

		/// <summary>
		/// Connection defines valid connection parameters.
		/// </summary>
		public ICommsConnection Connection {
			get {return _connection;}
		}


		#endregion
	}
}
