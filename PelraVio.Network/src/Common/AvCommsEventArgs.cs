/*
 * Wraps the connection a comms event concerns, rejecting null at construction and exposing it
 * read-only through Connection, with debug entry and exit logging around the constructor.
 */
namespace PelraVio.Network.Common
{
   using NLog;

   /// <summary>
   /// Provides data for generic comms session events.
   /// </summary>
   public class AvCommsEventArgs
   {
      /// <summary>
      /// Instance field, so each event args object looks up its own logger when created.
      /// </summary>
      private NLog.Logger _log = LogManager.GetCurrentClassLogger();

      private IAvCommsConnection _connection;

      public AvCommsEventArgs(IAvCommsConnection connection)
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         // Rejecting null here means Connection can't return null, because _connection is private
         // and set only in this constructor.
         if (connection == null)
         {
           throw new System.ArgumentNullException();
         }

         _connection = connection;

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
      }

      /// <summary>
      /// The session at the time of event.
      /// </summary>
      public IAvCommsConnection Connection
      {
         get
         {
            return _connection;
         }
      }
   }
}
