/*
 * Keeps the add-in's dial, conference, transfer and drop controls in step with the current contact
 * selection and the telephony client's abilities, and removes schedule entries whose Outlook
 * appointments have gone. EnableButtons sets all controls from curInspItem, curExpItem and
 * m_client, while SelectionChange resets the main ones on each explorer selection, choosing ribbon
 * menus or command bar buttons by m_is2010. PresenceReady only posts MSG_SYNC, and
 * SyncAppointments then walks the default calendar on the thread that handles that message. Folder
 * switches disable the main buttons and, for contact folders, queue CheckSelected on the thread
 * pool. Each handler logs and swallows its exceptions.
 */
using System;
using System.Collections.Specialized;

using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;

using AddinExpress.MSO;

using Outlook = Microsoft.Office.Interop.Outlook;
using ElriNia;

using PresenceCommon;
using PresenceClient;

using Localization;

namespace CygnusAddIn
{
  public partial class AddinModule : ADXAddinModule
  {
    #region Enable Buttons
    /// <summary>
    /// Inspector controls are set first because the contact ribbon menus below copy their values;
    /// with no inspector item open, dial, conference and transfer end up disabled in both places.
    /// </summary>
    internal void EnableButtons(ElriNia.TelephonyFeatures mask)
    {
      if (curInspItem != null)
      {
        // toolbar buttons
        adxBtnInspectorDial.Enabled = IsOnline;
        adxBtnInspectorConf.Enabled = m_client.CanConference;
        adxBtnInspectorTransfer.Enabled = m_client.CanTransfer;

        // drop
        adxRBContactDrop.Enabled = m_client.CanDrop;
      }
      else
      {
        adxBtnInspectorDial.Enabled = false;
        adxBtnInspectorConf.Enabled = false;
        adxBtnInspectorTransfer.Enabled = false;
      }

      // ContactColMenus + appropriate contacts
      adxRMContactDial.Enabled = adxBtnInspectorDial.Enabled;
      adxRMContactConf.Enabled = adxBtnInspectorConf.Enabled;
      adxRMContactTransfer.Enabled = adxBtnInspectorTransfer.Enabled;

      // Here dial depends only on IsOnline, whereas SelectionChange also requires CanDial for the
      // current contact.
      if (curExpItem != null)
      {
        // toolbar buttons
        adxBtnMainDial.Enabled = IsOnline;
        adxBtnMainConf.Enabled = m_client.CanConference;
        adxBtnMainTransfer.Enabled = m_client.CanTransfer;

        // ribbon menus
        adxRMDial.Enabled = IsOnline;
        adxRMConf.Enabled = m_client.CanConference;
        adxRMTransfer.Enabled = m_client.CanTransfer;

        // drop
        adxRBDrop.Enabled = m_client.CanDrop;
      }
      else
      {
        adxBtnMainDial.Enabled = false;
        adxBtnMainConf.Enabled = false;
        adxBtnMainTransfer.Enabled = false;
        adxRMDial.Enabled = false;
        adxRMConf.Enabled = false;
        adxRMTransfer.Enabled = false;
        adxRBDrop.Enabled = false;
      }
    }
    #endregion Enable Buttons

    #region Synchronize appointments
    internal void PresenceReady()
    {
      // The ready event can come on any thread, but Outlook's objects answer only on the
      // add-in's main thread, so the sync is posted there.
      SendMessage(MSG_SYNC, IntPtr.Zero, IntPtr.Zero);
    }

    /// <summary>
    /// Collects the UniqueIDs of schedule items that match an Outlook calendar appointment by
    /// EntryID, then deletes every schedule item that has a ForeignID but was not matched. Example:
    /// the calendar matches items 1 and 2, and the schedule also holds item 3 with a ForeignID and
    /// item 4 without one, so only item 3 is deleted.
    /// </summary>
    internal void SyncAppointments(object state)
    {
      // Get the Outlook appointments and sync to Presence Schedule
      Outlook.NameSpace oNameSpace = null;
      Outlook.MAPIFolder oFolder = null;
      Outlook.Items oItems = null;
      string entryId;
      // Holds UniqueIDs of schedule items still backed by an appointment in the default calendar.
      StringCollection appIDs = new StringCollection();

      // Every failure is logged and swallowed, so that none escapes the message handler it runs in.
      try
      {
        Log("Synchronize Outlook Appointments with Presence Schedule");
        // When presence is unavailable nothing is read or deleted, and only the start and
        // completion messages are logged.
        if (m_client.PresenceAvailable)
        {
          oNameSpace = this.OutlookApp.GetNamespace("mapi");
          if (oNameSpace != null)
          {
            oFolder = oNameSpace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar);
            if (oFolder != null)
            {
              oItems = oFolder.Items;

              object item = null;
              PresenceCommon.PresenceScheduleItem si;
              Log("PresenceReady Appointment Count = " + oItems.Count.ToString());
              // Outlook's Items collection is 1-based, so the index runs from 1 through Count
              // inclusive.
              for (int I = 1; I <= oItems.Count; I++)
              {
                item = oItems.Item(I);
                // Only appointment items are matched; anything else in the folder is ignored.
                if (item is Outlook.AppointmentItem)
                {
                  Outlook.AppointmentItem appt = (Outlook.AppointmentItem)item;
                  entryId = appt.EntryID;
                  if ((si = m_client.FindScheduledItem(entryId)) != null)
                    appIDs.Add(si.UniqueID);
                }
              } // end for

              // if appointments are not found in Outlook then delete appointment from Presence Engine
              PresenceCommon.PresenceScheduleItem[] app;
              // A null result from the client means nothing is pruned.
              if ((app = m_client.GetScheduledItems()) != null)
              {
                for (int I = 0; I < app.Length; I++)
                {
                  // Entries without a ForeignID are left untouched, so they are never deleted
                  // here.
                  if(String.IsNullOrEmpty(app[I].ForeignID))
                    continue;
                  if(! appIDs.Contains(app[I].UniqueID))
                  {
                    Log(String.Format("AddInModule.SyncAppointments: Delete scheduled appointment {0}/{1}", app[I].Title, app[I].ForeignID));
                    m_client.DeleteScheduledItem(app[I]);
                  }
                  else
                  {
                    Log(String.Format("AddInModule.SyncAppointments: Retaining scheduled appointment {0}/{1}", app[I].Title, app[I].ForeignID));
                  }
                } // end for
              } // end if app found
            } // end if oFolder
          } // end if oNameSpace
        } // end if PresencAvailable
      } // end try
      catch (Exception e)
      {
        Log("AddInModule.PresenceReady Error: " + e.Message);
      }
      finally
      {
        // Released in finally so the COM references are freed even when a call above throws.
        if (oNameSpace != null) ReleaseObject(oNameSpace);
        if (oFolder != null) ReleaseObject(oFolder);
        if (oItems != null) ReleaseObject(oItems);

        Log("Synchronize Outlook Appointments Complete");
      }
    }
    #endregion Synchronize appointments

    #region Outlook Event Handlers
    /// <summary>
    /// Outer guard so no exception from the selection logic reaches Outlook's event source.
    /// </summary>
    private void adxOutlookEvents_ExplorerSelectionChange(object sender, object explorer)
    {
      try
      {
        SelectionChange(sender, explorer);
      }
      catch (Exception e)
      {
        Log("ExplorerSelectionChange Error: " + e.Message);
      }
    }

    /// <summary>
    /// SetSelectedItem refreshes curExpItem and reports success; if an item exists but the call
    /// fails, the controls keep their previous state. Example: online with CanDial true and
    /// CanConference false gives dial enabled and conference disabled.
    /// </summary>
    private void SelectionChange(object sender, object explorer)
    {
      try
      {
        bool isOk = SetSelectedItem();
        if (curExpItem != null)
        {
          if (isOk)
          {
            LoadCM(curExpItem);
            Log("Explorer Selected item = " + curExpItem.FullNameAndCompany);
            if (m_is2010)
            {
              // load the ribbon menu items
              LoadMainRibbon(curExpItem);

              // disable if cannot place calls
              adxRMDial.Enabled = (CanDial && IsOnline) ? true : false;
              // Conference and transfer follow the item's abilities only while online; offline
              // they are always disabled.
              if (IsOnline)
              {
                adxRMConf.Enabled = CanConference;
                adxRMTransfer.Enabled = CanTransfer;
              }
              else
              {
                adxRMConf.Enabled = false;
                adxRMTransfer.Enabled = false;
              }
            }
            else
            {
              // load CommandBarButtons
              adxBtnMainDial.Visible = true;
              adxBtnMainTransfer.Visible = true;
              adxBtnMainConf.Visible = true;

              adxBtnMainDial.Enabled = (CanDial && IsOnline) ? true : false;
              if (IsOnline)
              {
                adxBtnMainConf.Enabled = CanConference;
                adxBtnMainTransfer.Enabled = CanTransfer;
              }
              else
              {
                adxBtnMainConf.Enabled = false;
                adxBtnMainTransfer.Enabled = false;
              }
            }
          }
        }
        else
        {
          // Controls are only rewritten when one is still visible or enabled, so repeated empty
          // selections change nothing.
          if (adxBtnMainDial.Visible || adxBtnMainDial.Enabled || adxRMDial.Enabled || adxRMConf.Enabled || adxRMTransfer.Enabled)
          {
            adxBtnMainDial.Enabled = false;
            adxBtnMainConf.Enabled = false;
            adxBtnMainTransfer.Enabled = false;

            adxBtnMainDial.Visible = false;
            adxBtnMainTransfer.Visible = false;
            adxBtnMainConf.Visible = false;
            adxRMDial.Enabled = false;
            adxRMConf.Enabled = false;
            adxRMTransfer.Enabled = false;
          }
        }
      }
      catch (Exception e)
      {
        Log("ExplorerSelectionChange Error: " + e.Message);
      }
    }

    private void adxOutlookEvents_ExplorerBeforeFolderSwitch(object sender, ADXOlExplorerBeforeFolderSwitchEventArgs e)
    {
      try
      {
        Log("Explorer Before Folder Switch");
        // A missing client is rebuilt here, before any later code relies on it.
        if (m_client == null)
        {
          Log("Before Folder Switch -- attempt to reinitialize client");
          InitHandler();
        }
        // Main buttons stay disabled until a selection in the new folder re-enables them.
        adxBtnMainConf.Enabled = false;
        adxBtnMainDial.Enabled = false;
        adxBtnMainTransfer.Enabled = false;

        object folder = e.NewFolder;
        if (folder is Outlook.MAPIFolder)
        {
          Outlook.MAPIFolder objFolder = (Outlook.MAPIFolder)folder;
          if (objFolder.DefaultItemType == Outlook.OlItemType.olContactItem)
          {
            Log("Default Item Type for Folder " + objFolder.Name + " is ContactItem");
            // CheckSelected runs on a pool thread with an empty string as its state, so the folder
            // switch is not held up.
            ThreadPool.QueueUserWorkItem(CheckSelected, String.Empty);
          }
        }
        // The folder object from the event args is released whether or not it was a contact
        // folder.
        ReleaseObject(folder);
      }
      catch (Exception ex)
      {
        Log("BeforeFolderSwitch Error: " + ex.Message);
      }
    }
    #endregion Outlook Event Handlers
  }
}
