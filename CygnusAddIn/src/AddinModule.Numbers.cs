/*
 * Fills the Dial, Transfer and Conference popups of the add-in's context menu with the current
 * Outlook contact's phone numbers. LoadCM finds each popup in m_menu by its control tag and passes
 * it to LoadNumbers with a matching prefix. It then enables the popup only when the matching
 * permission flag is set and at least one number was loaded. LoadNumbers gathers the contact's
 * non-empty numbers in a fixed order and pairs each with a localized caption. It writes prefix
 * plus number into the Tag of each filled slot and hides the slots left over. Transfer menus are
 * handled apart: one number shows two direct buttons, while any other count uses two popups.
 */
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;

using AddinExpress.MSO;

using TorvoTix.Directory;

using PresenceCommon;
using Constants;

using Outlook = Microsoft.Office.Interop.Outlook;
using TorvoTix.CtiClient;

namespace CygnusAddIn
{
	/// <summary>
	/// Add-in Express Add-in Module
	/// </summary>
	public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
	{
		#region variables/properties
		internal enum CallAction { Dial, Transfer, Conference }
		/// <summary>
		/// Pairs an Outlook appointment with a presence schedule item so both can be handed over as
		/// one argument object.
		/// </summary>
		internal class ApptWaitArgs 
		{
			internal Outlook.AppointmentItem Appointment;
			internal PresenceCommon.PresenceScheduleItem Schedule;
		
			internal ApptWaitArgs(Outlook.AppointmentItem appt,PresenceCommon.PresenceScheduleItem sched ) 
			{
				Appointment = appt;
				Schedule = sched;
			}
		}
		#endregion

		/// <summary>
		/// Normalizes prefix first, so null or empty becomes DIAL_PREFIX and "Dial" becomes
		/// "Dial:". The later Equals checks against DIAL_PREFIX and TRANSFER_PREFIX therefore match
		/// only if those constants end in a colon. Returns the number of numbers found, or 0 after
		/// a COM failure, and LoadCM uses that count to enable the popup.
		/// </summary>
		internal int LoadNumbers(AddinExpress.MSO.ADXCommandBarPopup bar,string prefix,Outlook.ContactItem item)
		{
			// Assure prefix ends in a colon
			if (string.IsNullOrEmpty(prefix))
				prefix = DIAL_PREFIX;
			else if (!prefix.EndsWith(":"))
				prefix = prefix + ":";

			// contacts and caption always grow together, so index i in one matches index i in the
			// other.
			StringCollection contacts = new StringCollection();
			StringCollection caption = new StringCollection();
			try
			{
				// Numbers are read in a fixed order, primary first and other last, and empty
				// fields are skipped; with only business and mobile set, those two fill slots 0
				// and 1.
				if (!string.IsNullOrEmpty(item.PrimaryTelephoneNumber))
				{
					caption.Add(Constants.Strings.Format(Constants.Strings.GetString("Primary_Number"),item.PrimaryTelephoneNumber));
					contacts.Add(item.PrimaryTelephoneNumber);
				}
				if (!string.IsNullOrEmpty(item.BusinessTelephoneNumber))
				{
					caption.Add(Constants.Strings.Format(Constants.Strings.GetString("OutlookBusiness"),item.BusinessTelephoneNumber));
					contacts.Add(item.BusinessTelephoneNumber);
				}
				if (!string.IsNullOrEmpty(item.HomeTelephoneNumber))
				{
					contacts.Add(item.HomeTelephoneNumber);
					caption.Add(Constants.Strings.Format(Constants.Strings.GetString("OutlookHome"),item.HomeTelephoneNumber));
				}
				if (!string.IsNullOrEmpty(item.MobileTelephoneNumber))
				{
					contacts.Add(item.MobileTelephoneNumber);
					caption.Add(Constants.Strings.Format(Constants.Strings.GetString("OutlookMobile"),item.MobileTelephoneNumber));
				}
				if (!string.IsNullOrEmpty(item.Business2TelephoneNumber))
				{
					contacts.Add(item.Business2TelephoneNumber);
					caption.Add(Constants.Strings.Format(Constants.Strings.GetString("OutlookBusiness2"),item.Business2TelephoneNumber));
				}
				if (!string.IsNullOrEmpty(item.Home2TelephoneNumber))
				{
					contacts.Add(item.Home2TelephoneNumber);
					caption.Add(Constants.Strings.Format(Constants.Strings.GetString("OutlookHome2"),item.Home2TelephoneNumber));
				}
				if (!string.IsNullOrEmpty(item.CarTelephoneNumber))
				{
					contacts.Add(item.CarTelephoneNumber);
					caption.Add(Constants.Strings.Format(Constants.Strings.GetString("OutlookCar"),item.CarTelephoneNumber));
				}
				if (!string.IsNullOrEmpty(item.OtherTelephoneNumber))
				{
					contacts.Add(item.OtherTelephoneNumber);
					caption.Add(Constants.Strings.Format(Constants.Strings.GetString("OutlookOther"),item.OtherTelephoneNumber));
				}
				// Only the dial call logs this, so one LoadCM pass logs an empty contact once
				// rather than three times.
				if (contacts.Count==0 && prefix.Equals(DIAL_PREFIX))
					Log("No numbers for item " + item.FullNameAndCompany);
				// Check for transfer which has three choices: a general dial, a blind transfer, and a conference transfer
				if (prefix.Equals(TRANSFER_PREFIX))
				{
					// Since transfer is generic, find out if this is the only transfer number
					if (contacts.Count==1)
					{
						// The popup item is not used, so disable it
						AddinExpress.MSO.ADXCommandBarButton control;	// Stub for controls
						// Now get the buttons to set the tag and show them.
						control = bar.Controls.GetControlByControlTag("BlindButton",true) as AddinExpress.MSO.ADXCommandBarButton;
						if (control!=null)
						{
							control.Visible = true;
							// With a single number, the blind button gets BLIND_PREFIX plus the
							// number and the supervised button gets the transfer prefix plus the
							// same number.
							control.Tag = BLIND_PREFIX + contacts[0];
						}
						control = bar.Controls.GetControlByControlTag("SupervisedButton",true) as AddinExpress.MSO.ADXCommandBarButton;
						if (control!=null)
						{
							control.Visible = true;
							control.Tag = prefix + contacts[0];
						}
						// Turn off the pop's
						AddinExpress.MSO.ADXCommandBarControl pop;
						pop = bar.Controls.GetControlByControlTag("BlindPopup",true);
						if (pop!=null)
							pop.Visible = false;
						pop = bar.Controls.GetControlByControlTag("SupervisedPopup",true);
						if (pop!=null)
							pop.Visible = false;
					}
					else
					{
						// The button is disabled, and the popup items are enabled
						AddinExpress.MSO.ADXCommandBarPopup popup = bar.Controls.GetControlByControlTag("SupervisedPopup",true) as AddinExpress.MSO.ADXCommandBarPopup;
						// A count of zero also ends up in this branch, where every slot of both
						// popups is hidden and both buttons are hidden.
						if (popup!=null)
							for (int i=0;i<popup.Controls.Count;i++)
							{
								try 
								{
									// Slots past the number count are hidden, so with 8 slots and
									// 3 numbers, slots 3 to 7 go invisible; numbers past the slot
									// count are not shown but are still counted in the result.
									if (i>=contacts.Count)
										popup.Controls[i].Visible = false; // Disable unused slots
									else  
									{
										popup.Controls[i].Caption = caption[i];  
										popup.Controls[i].Tag = prefix + contacts[i];
										popup.Controls[i].Visible = true;
									}
								}
								catch (Exception ex)
								{
									// A failure on one slot is logged and the loop goes on to the
									// next slot.
									Log("Error clearing submenu: " + ex.Message);
								}
							}
						popup = bar.Controls.GetControlByControlTag("BlindPopup",true) as AddinExpress.MSO.ADXCommandBarPopup;
						if (popup!=null)
							for (int i=0;i<popup.Controls.Count;i++)
							{
								try 
								{
									if (i>=contacts.Count)
										popup.Controls[i].Visible = false; // Disable unused slots
									else  
									{
										popup.Controls[i].Caption = caption[i];  
										// Blind entries carry BLIND_PREFIX instead of the transfer
										// prefix, so the same number yields two different tags.
										popup.Controls[i].Tag = BLIND_PREFIX + contacts[i];
										popup.Controls[i].Visible = true;
									}
								}
								catch (Exception ex)
								{
									Log("Error clearing submenu: " + ex.Message);
								}
							}
						// Turn off the button
						AddinExpress.MSO.ADXCommandBarControl button;
						button = bar.Controls.GetControlByControlTag("BlindButton",true);
						if (button!=null)
							button.Visible = false;
						button = bar.Controls.GetControlByControlTag("SupervisedButton",true);
						if (button!=null)
							button.Visible = false;
					}
				}
				else // For dial or conf, simply unhide the controls and populate
				{
					// Clear the submenu as far as possible.  Hide unused controls
					for (int i=0;i<bar.Controls.Count;i++)
					{
						try 
						{
							// For dial and conference, the popup's own controls are the slots,
							// filled or hidden in the same way.
							if (i>=contacts.Count)
								bar.Controls[i].Visible = false; // Disable unused slots
							else
							{
								bar.Controls[i].Caption = caption[i];  
								// The Tag is prefix plus the raw number, so prefix P: and number
								// 555 0100 give P:555 0100.
								bar.Controls[i].Tag = prefix + contacts[i];
								bar.Controls[i].Visible = true;
							}
						}
						catch (Exception ex)
						{
							Log("Error clearing submenu: " + ex.Message);
						}
					}
				}
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				Log("LoadNumbers COMException: " + ex.Message);
				// This function should always be called in a try statement incase the menu shuts down.  This is a precaution
				for (int i=0;i<bar.Controls.Count;i++)
					bar.Controls[i].Visible = false;
				// Clearing makes the method return 0, so LoadCM disables the popup.
				contacts.Clear();
			}
			return contacts.Count;
		}
		
		// LoadCM prepares the context menu
		internal void LoadCM() 
		{
			try	
			{
				// Without a current contact nothing is reloaded, and the menus keep what they last
				// showed.
				if (curExpItem!=null)
				{
					// If the menu is not built yet, DoCommandBarsUpdate is called and m_menu is
					// checked again.
					if (m_menu==null)
						DoCommandBarsUpdate();
					if (m_menu!=null)
					{
						int count = 0;
						AddinExpress.MSO.ADXCommandBarPopup wt = m_menu.Controls.GetControlByControlTag("Dial",true) as AddinExpress.MSO.ADXCommandBarPopup;
						if (wt!=null)
						{
							// count is reused for each of the three popups, and each popup's
							// Enabled needs both its own permission flag and at least one number.
							count = LoadNumbers(wt,DIAL_PREFIX,curExpItem);
							wt.Enabled = (CanDial && count>0);
						}
						else
							Log("LoadCM:  No Dial button");
						wt = m_menu.Controls.GetControlByControlTag("Transfer",true) as AddinExpress.MSO.ADXCommandBarPopup;
						if (wt!=null)
						{
							count = LoadNumbers(wt,TRANSFER_PREFIX,curExpItem);
							wt.Enabled = (CanTransfer && count>0);
						}
						else
							Log("LoadCM:  No Transfer button");
						wt = m_menu.Controls.GetControlByControlTag("Conference",true) as AddinExpress.MSO.ADXCommandBarPopup;
						if (wt!=null)
						{
							count = LoadNumbers(wt,CONF_PREFIX,curExpItem);
							wt.Enabled = (CanConference && count>0);
						}
						else
							Log("LoadCM:  No Conference button");
					}
				}
			}	catch (System.Exception ex) { Log("LoadCM Error: " + ex.Message); }
		}

		/// <summary>
		/// Only writes its own name to the log.
		/// </summary>
		private void btnExpConf_Click(object sender, System.EventArgs e)
		{
			Log("btnExpConf_Click");
		}
	}
}
