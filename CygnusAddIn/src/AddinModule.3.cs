/*
 * Keeps Outlook's call buttons for dialing, conferencing, transferring and dropping in step with
 * the current selection and the telephony client's state, and deletes presence schedule entries
 * that no longer match calendar appointments. Selection changes and folder switches update the
 * main-window buttons. PresenceReady hands the calendar sync to a thread-pool thread. The methods
 * share curInspItem, curExpItem, m_client and IsOnline, and most log exceptions instead of
 * rethrowing them.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;
using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;
using AddinExpress.MSO;
using System.Threading;

using ElriNia;
using PresenceClient;
using PresenceCommon;

namespace CygnusAddIn
{
	public partial class AddinModule : ADXAddinModule
	{
		/// <summary>
		/// Inspector buttons depend on curInspItem, and explorer and ribbon buttons depend on
		/// curExpItem. When the item is null, every button in that group is disabled whatever the
		/// client reports. Otherwise Dial follows IsOnline, while Conference, Transfer and Drop
		/// follow the client's capability flags directly.
		/// </summary>
		internal void EnableButtons(TelephonyFeatures mask)
		{
			if (curInspItem != null)
			{
				adxBtnInspectorDial.Enabled = this.IsOnline;
                adxBtnInspectorConf.Enabled = m_client.CanConference;
                adxBtnInspectorTransfer.Enabled = m_client.CanTransfer;
			}
			else
			{
				adxBtnInspectorDial.Enabled = false;
				adxBtnInspectorConf.Enabled = false;
				adxBtnInspectorTransfer.Enabled = false;
			}
			if (curExpItem != null)
			{
				adxBtnMainDial.Enabled = this.IsOnline;
				adxBtnMainConf.Enabled = m_client.CanConference;
				adxBtnMainTransfer.Enabled = m_client.CanTransfer;
                adxRMDial.Enabled = this.IsOnline;
                adxRMConf.Enabled = m_client.CanConference;
                adxRMTransfer.Enabled = m_client.CanTransfer;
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

		#region PresenceReady
		/// <summary>
		/// The sync is queued so the caller does not wait while the calendar is enumerated.
		/// </summary>
		internal void PresenceReady()
		{
			ThreadPool.QueueUserWorkItem(SyncAppointments, null);
		}

		/// <summary>
		/// The first pass collects the schedule items that match a calendar appointment's EntryID.
		/// The second pass deletes each scheduled item that has a non-empty ForeignID and was not
		/// collected. For example, a calendar with A and B and a schedule with A, C and D, where D
		/// has an empty ForeignID, gives: A retained, C deleted, D untouched.
		/// </summary>
		internal void SyncAppointments(object state)
		{
			Outlook.NameSpace ns = null;
			Outlook.MAPIFolder defFolder = null;
			Outlook.Items cItems = null;
			ArrayList removeList = new ArrayList();

			try
			{
				// If presence is unavailable, nothing is read or deleted.
				if (m_client.PresenceAvailable)
				{
					ns = OutlookApp.GetNamespace("mapi");
					if (ns != null)
					{
						defFolder = ns.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar);
						if (defFolder != null)
						{
							cItems = defFolder.Items;

							object oAppointment = null;
							Log("PresenceReady Appointment Count = " + cItems.Count.ToString());

							PresenceScheduleItem si;

							// Outlook Items collections are 1-based, so the loop runs from 1
							// through Count inclusive.
							for (int i = 1; i <= cItems.Count; i++)
							{
								oAppointment = cItems[i];
								if (oAppointment is Outlook.AppointmentItem)
								{
									si = m_client.FindScheduledItem(((Outlook.AppointmentItem)(oAppointment)).EntryID);
									if(si != null)
										removeList.Add(si);
								}
							}
							PresenceScheduleItem[] items = m_client.GetScheduledItems();
							if (items != null)
							{
								for (int i = 0; i < items.Length; i++)
								{
									if (!string.IsNullOrEmpty(items[i].ForeignID))
									{
										// This test depends on FindScheduledItem returning objects
										// that compare equal to the ones GetScheduledItems
										// returns.
										if (!removeList.Contains(items[i]))
										{
											Log("AddInModule.PresenceReady:  Delete scheduled appointment " + items[i].Title);
											m_client.DeleteScheduledItem(items[i]);
										}
										else
											Log("AddInModule.PresenceReady:  Retaining scheduled appointment " + items[i].Title);
									}
								}
							}
						}
					}
				}
			}
			catch(System.Exception e)
			{
				Log("AddInModule.PresenceReady Error: " + e.Message);
			}

			// These COM references are released after the try/catch, so they are released even
			// when enumeration throws.
			if(ns != null)
				ReleaseObject(ns);
			if (defFolder != null)
				ReleaseObject(defFolder);
			if (cItems != null)
				ReleaseObject(cItems);
		}
		#endregion

		#region Outlook Event Handlers
		/// <summary>
		/// The wrapper logs any exception from SelectionChange so it does not propagate out of the
		/// Add-in Express event.
		/// </summary>
		private void adxOutlookEvents_ExplorerSelectionChange(object sender, object explorer)
		{
			try
			{
				SelectionChange(sender, explorer);
			}
			catch(System.Exception e)
			{
				Log("ExplorerSelectionChange Error: " + e.Message);
			}
		}

		/// <summary>
		/// SetSelectedItem must run first because it sets curExpItem. With a selection, the group
		/// and buttons are shown and Dial needs both CanDial and IsOnline. Conference and Transfer
		/// stay disabled while offline.
		/// </summary>
		private void SelectionChange(object sender, object explorer)
		{
			try
			{
				SetSelectedItem();
				if (curExpItem != null)
				{
					LoadCM(curExpItem);
					Log ("Explorer Selected item = " + curExpItem.FullNameAndCompany);
					adxRGCaltetix.Visible = true;
					adxBtnMainDial.Visible = true;
					adxBtnMainTransfer.Visible = true;
					adxBtnMainConf.Visible = true;
					adxBtnMainDial.Enabled = CanDial && IsOnline;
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
				else  // Disable all other functions
				{
					adxBtnMainDial.Enabled = false;
					adxBtnMainConf.Enabled = false;
					adxBtnMainTransfer.Enabled = false;
					adxRGCaltetix.Visible = false;
					adxBtnMainDial.Visible = false;
					adxBtnMainTransfer.Visible = false;
					adxBtnMainConf.Visible = false;
				}
			}
			catch(System.Exception e)
			{
				Log("ExplorerSelectionChange Error: " + e.Message);
			}
		}

		/// <summary>
		/// A null m_client is re-created before any buttons are touched. All three main buttons
		/// start disabled. Only contact folders queue CheckSelected to decide whether to re-enable
		/// them.
		/// </summary>
		private void adxOutlookEvents_ExplorerBeforeFolderSwitch(object sender, AddinExpress.MSO.ADXOlExplorerBeforeFolderSwitchEventArgs e)
		{
			try
			{
				Log("Explorer Before Folder Switch");
				if (this.m_client == null)
				{
					Log("Before Folder Switch -- attempt to reinitialize client");
					this.InitHandler();	// Reinitialize client if 0x800706d (Remote host not available error) occurred
				}

				//Initialize Dialing, Transfer and Conferencing to be unavailable.
				adxBtnMainConf.Enabled = false;
				adxBtnMainDial.Enabled = false;
				adxBtnMainTransfer.Enabled = false;

				// If we are at the contact folder, check if an item is selected to enable or disable dialing, transfer and conferencing menu/toolbar
				object o = e.NewFolder;
				if (o is Outlook.MAPIFolder)
				{
					if (((Outlook.MAPIFolder)o).DefaultItemType == Outlook.OlItemType.olContactItem)
					{
						Log("Default Item Type for Folder " + ((Outlook.MAPIFolder)o).Name + " is ContactItem");
						ThreadPool.QueueUserWorkItem(CheckSelected, string.Empty);
					}
				}
				// Releases the COM reference to the new folder taken from the event arguments.
				ReleaseObject(o);
			}
			catch(System.Exception ex)
			{
				Log("BeforeFolderSwitch Error: " + ex.Message);
			}
		}

		#endregion
	}
}
