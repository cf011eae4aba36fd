namespace PelraVio.Network.RFW.ReparteeVMInterface
{
   using System;
   using NLog;

   using PelraVio.Network.Common;

   /// <summary>
   /// Interface for accessing a Repartee voicemail group member
   /// </summary>
   public class RmiGroupMember : AvDisposable
   {
      // Private variables
      private static Logger _log = LogManager.GetCurrentClassLogger();  // Logger

      // Private variables
      private RmiEntityInfo _entityInfo;                                // Member entity info

      /// <summary>
      /// Private constructor, object cannot be created by the client
      /// </summary>
      /// <param name="entityInfo">Group member info</param>
      /// <exception cref="ArgumentNullException">If a null reference is passed in as a parameter</exception>
      internal RmiGroupMember(RmiEntityInfo entityInfo)
      {
         if (_log.IsDebugEnabled)
         {
            _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }

         // Validate parameters
         if (entityInfo == null)
         {
            throw new System.ArgumentNullException();
         }

         // The entity info is kept, not copied, so the properties reflect that object as it is
         // when they are read.
         _entityInfo = entityInfo;

         if (_log.IsDebugEnabled)
         {
            _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
         }
      }


      /// <summary>
      /// Tidy up resources
      /// </summary>
      /// <param name="disposedByUser">Whether the dispose was called by the client or not</param>
      protected override void Free(bool disposedByUser)
      {
         // After this, every property dereferences a null _entityInfo, so none may be read once
         // the member is disposed.
         _entityInfo = null;
         base.Free(disposedByUser);
      }


      /// <summary>
      /// The group member's name
      /// </summary>
      public string Name
      {
         get
         {
            return _entityInfo.Name;
         }
      }


      /// <summary>
      /// The group member's phone extension
      /// </summary>
      public string Phone
      {
         get
         {
            return _entityInfo.Phone;
         }
      }


      /// <summary>
      /// The group member's Repartee personal ID
      /// </summary>
      public string PersonalId
      {
         get
         {
            return _entityInfo.PersonalId;
         }
      }


      /// <summary>
      /// Whether the group member is currently logged into Repartee or not
      /// </summary>
      public bool LoggedIntoRepartee
      {
         get
         {
            // The status bits are independent: 0x1 is view mail, 0x2 is Repartee and 0x4 is view
            // call. More than one login can be true at once.
            if ((_entityInfo.StatusFlags & Defs.Consts.SS_INREPARTEE) != 0)
            {
               return true;
            }
            return false;
         }
      }


      /// <summary>
      /// Whether the group member is currently logged into Repartee view call or not
      /// </summary>
      public bool LoggedIntoViewCall
      {
         get
         {
            if ((_entityInfo.StatusFlags & Defs.Consts.SS_INVIEWCALL) != 0)
            {
               return true;
            }
            return false;
         }
      }


      /// <summary>
      /// Whether the group member is currently logged into Repartee view mail or not
      /// </summary>
      public bool LoggedIntoViewMail
      {
         get
         {
            if ((_entityInfo.StatusFlags & Defs.Consts.SS_INVIEWMAIL) != 0)
            {
               return true;
            }
            return false;
         }
      }
   }
}
