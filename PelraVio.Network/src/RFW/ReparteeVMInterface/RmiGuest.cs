namespace PelraVio.Network.RFW.ReparteeVMInterface
{
   using System;
   using NLog;

   /// <summary>
   /// Interface for accessing a Repartee voicemail guest 'user'
   /// </summary>
   public class RmiGuest : RmiGroupMember
   {
      // Private variables
      private static Logger _log = LogManager.GetCurrentClassLogger();  // Logger      

      /// <summary>
      /// Private constructor, must be created by the voicemail subscriber manager
      /// </summary>
      /// <param name="entityInfo">Guest user info</param>
      /// <exception cref="ArgumentNullException">If a null reference is passed in as a parameter</exception>
      internal RmiGuest(RmiEntityInfo entityInfo)
         : base(entityInfo)
      {
         // A guest adds no state of its own. The null check on entityInfo has already run in the
         // base constructor before this body.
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
