/*
 * Fills Outlook contact menus and ribbon menus with a contact's phone numbers, and turns a clicked
 * command-bar button's tag back into a call action. Each loader reads up to eight non-empty
 * telephone fields of a ContactItem in a fixed order, pairs each with a localized caption, and
 * writes them into pre-built buttons by position, hiding the buttons left over. Command-bar
 * buttons carry "prefix + number" directly in their Tag. Ribbon buttons instead carry an integer
 * index into the shared m_tagList, which LoadMainRibbon clears and rebuilds on each call. DoClick
 * reads a tag, takes the number after its first colon, and calls m_client by prefix, gated by
 * CanDial, CanTransfer and CanConference.
 */
using System;
using System.Linq;
using System.Text;
using AddinExpress.MSO;
using Outlook = Microsoft.Office.Interop.Outlook;
using TorvoTix.ObjectBrowser;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Runtime.Remoting;
using TorvoTix.UdpEvent;
using TorvoTix.Directory;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using PresenceClient;
using System.Xml.Serialization;
using Office = Microsoft.Office.Interop.Office;
using Constants;
using PresenceCommon;

namespace CygnusAddIn
{
	public partial class AddinModule : ADXAddinModule
	{
		public struct POINT
		{
			public int X;
			public int Y;
		}

		/// <summary>
		/// Routes a command-bar button click to m_client using the button's Tag; any other sender
		/// type is logged and ignored.
		/// </summary>
		private void DoClick(object sender)
		{
			if(!(sender is ADXCommandBarControl))
			{
				Log("DoClick:  Sender is not AddinExpress Control: " + sender.GetType().Name);
				return;
			}

			// The caption is read only so the log can name a button that has no tag.
			String sCaption = String.Empty;
			ADXCommandBarControl item = sender as ADXCommandBarControl;
			if (item is ADXCommandBarButton)
			{
				sCaption = item.AsButton.Caption;
			}

			String tag = item.Tag;
			if (tag != null)
			{
				Log("DoClick Tag = " + tag);
				// The number is the trimmed text after the first colon; for example a tag "ab: 555
				// 0100" gives "555 0100". A tag with no colon, or with a colon at position 0, is
				// used whole after trimming.
				String num = tag.Trim();
				int index = num.IndexOf(":");
				if (index > 0)
				{
					num = num.Substring(index + 1).Trim();
				}

				// The prefix tests use the untrimmed tag and run in this order: transfer,
				// conference, blind. Any other tag, including an unknown prefix, falls through to
				// Dial. When the matching capability flag is false, the click does nothing and is
				// not logged.
				if (tag.StartsWith(TRANSFER_PREFIX))
				{
					if (CanTransfer)
					{
						Log("AddIn Button click transfer " + num);
						m_client.InitiateTransfer(num, false);
					}
				}
				else
				{
					if (tag.StartsWith(CONF_PREFIX))
					{
						if (CanConference)
						{
							Log("AddIn Button click conference " + num);
							m_client.InitiateConference(num);
						}
					}
					else if (tag.StartsWith(BLIND_PREFIX))
					{
						if (CanTransfer)
						{
							Log("AddIn Button click blind transfer to " + num);
							m_client.BlindTransfer(num);
						}
					}
					else
					{
						if (CanDial)
						{
							Log("AddIn Button click dial " + num);
							m_client.Dial(num);
						}
					}
				}
			}
			else
			{
				Log("DoClick:  No tag for button " + sCaption);
			}
		}

		/// <summary>
		/// Fills the conference, dial, supervised and blind context-menu submenus with the
		/// contact's numbers and returns how many numbers were found, or 0 after a COM error.
		/// </summary>
		internal int LoadCM(Outlook.ContactItem item)
		{
			int rtn = 0;
			
			try
			{
				ADXCommandBarControl btn;
				// captions and numbers are parallel lists: each field adds one entry to both, so
				// index i in one matches index i in the other. The order is Primary, Business,
				// Home, Mobile, Business2, Home2, Car, Other. A number that appears in two fields
				// is listed twice.
				StringCollection captions = new StringCollection();
				StringCollection numbers = new StringCollection();

				if (!String.IsNullOrEmpty(item.PrimaryTelephoneNumber))
				{
					captions.Add(Strings.Format(Strings.GetString("Primary_Number"),
						item.PrimaryTelephoneNumber));
					numbers.Add(item.PrimaryTelephoneNumber);
				}
				if (!String.IsNullOrEmpty(item.BusinessTelephoneNumber))
				{
					captions.Add(Strings.Format(Strings.GetString("OutlookBusiness"),
						item.BusinessTelephoneNumber));
					numbers.Add(item.BusinessTelephoneNumber);
				}
				if (!String.IsNullOrEmpty(item.HomeTelephoneNumber))
				{
					numbers.Add(item.HomeTelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookHome"),
						item.HomeTelephoneNumber));
				}
				if (!String.IsNullOrEmpty(item.MobileTelephoneNumber))
				{
					numbers.Add(item.MobileTelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookMobile"),
						item.MobileTelephoneNumber));
				}
				if (!String.IsNullOrEmpty(item.Business2TelephoneNumber))
				{
					numbers.Add(item.Business2TelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookBusiness2"),
						item.Business2TelephoneNumber));
				}
				if (!String.IsNullOrEmpty(item.Home2TelephoneNumber))
				{
					numbers.Add(item.Home2TelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookHome2"),
						item.Home2TelephoneNumber));
				}
				if (!String.IsNullOrEmpty(item.CarTelephoneNumber))
				{
					numbers.Add(item.CarTelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookCar"),
						item.CarTelephoneNumber));
				}
				if (!String.IsNullOrEmpty(item.OtherTelephoneNumber))
				{
					numbers.Add(item.OtherTelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookOther"),
						item.OtherTelephoneNumber));
				}

				// Only the dial, transfer and conference parents are enabled or disabled here.
				// When numbers exist, each one follows its capability flag rather than being
				// turned on unconditionally.
				if (numbers.Count == 0)
				{
					Log("No numbers for item " + item.FullNameAndCompany);
					adxCMDial.Enabled = false;
					adxCMTransfer.Enabled = false;
					adxCMConf.Enabled = false;
				}
				else
				{
					adxCMDial.Enabled = CanDial;
					adxCMTransfer.Enabled = CanTransfer;
					adxCMConf.Enabled = CanConference;
				}


				// Buttons are reused by position. With 3 numbers and 5 buttons, buttons 0–2 get a
				// tag and caption and buttons 3–4 are hidden. If there are more numbers than
				// buttons, the extra numbers get no button.
				for (int i = 0; i < adxCMConf.Controls.Count; i++)
				{
					btn = adxCMConf.Controls[i];

					if (i < numbers.Count)
					{
						btn.Tag = CONF_PREFIX + numbers[i];
						btn.Caption = captions[i];
						btn.Visible = true;
					}
					else
					{
						adxCMConf.Controls[i].Visible = false;
					}
				}

				for (int i = 0; i < adxCMDial.Controls.Count; i++)
				{
					btn = adxCMDial.Controls[i];

					if (i < numbers.Count)
					{
						btn.Tag = DIAL_PREFIX + numbers[i];
						btn.Caption = captions[i];
						btn.Visible = true;
						Log("LoadCM:  Add number " + captions[i]);
					}
					else
					{
						adxCMDial.Controls[i].Visible = false;
					}
				}

				for (int i = 0; i < adxCMSuper.Controls.Count; i++)
				{
					btn = adxCMSuper.Controls[i];

					if (i < numbers.Count)
					{
						btn.Tag = TRANSFER_PREFIX + numbers[i];
						btn.Caption = captions[i];
						btn.Visible = true;
					}
					else
					{
						adxCMSuper.Controls[i].Visible = false;
					}
				}

				for (int i = 0; i < adxCMBlind.Controls.Count; i++)
				{
					btn = adxCMBlind.Controls[i];

					if (i < numbers.Count)
					{
						btn.Tag = BLIND_PREFIX + numbers[i];
						btn.Caption = captions[i];
						btn.Visible = true;
					}
					else
					{
						adxCMBlind.Controls[i].Visible = false;
					}
				}

				// The count is of numbers found, so it can be larger than the number of buttons
				// filled.
				rtn = numbers.Count;
			}
			catch (COMException cex)
			{
				// Only COMException is caught here. Controls already updated before the failure
				// keep their new state, and other exception types propagate to the caller.
				Log("LoadNumbers COMException: " + cex.Message);
				rtn = 0;
			}
			return rtn;
		}

		/// <summary>
		/// Same number gathering as LoadCM, but for the main ribbon menus. Here each button's Tag
		/// holds an int index into m_tagList instead of the action string. The dial and transfer
		/// menus are enabled whenever numbers exist, without checking the capability flags, and
		/// adxRMConf's enabled state is left unchanged.
		/// </summary>
		internal int LoadMainRibbon(Outlook.ContactItem item)
		{
			int rtn = 0;
			
			// Cleared first so the indices assigned below start at 0. If a COM error occurs
			// partway through, the list is left partly rebuilt.
			m_tagList.Clear();

			try
			{
				ADXRibbonButton btn;
				StringCollection captions = new StringCollection();
				StringCollection numbers = new StringCollection();

				if (!String.IsNullOrEmpty(item.PrimaryTelephoneNumber))
				{
					captions.Add(Strings.Format(Strings.GetString("Primary_Number"),
						item.PrimaryTelephoneNumber));
					numbers.Add(item.PrimaryTelephoneNumber);
				}
				if (!String.IsNullOrEmpty(item.BusinessTelephoneNumber))
				{
					captions.Add(Strings.Format(Strings.GetString("OutlookBusiness"),
						item.BusinessTelephoneNumber));
					numbers.Add(item.BusinessTelephoneNumber);
				}
				if (!String.IsNullOrEmpty(item.HomeTelephoneNumber))
				{
					numbers.Add(item.HomeTelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookHome"),
						item.HomeTelephoneNumber));
				}
				if (!String.IsNullOrEmpty(item.MobileTelephoneNumber))
				{
					numbers.Add(item.MobileTelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookMobile"),
						item.MobileTelephoneNumber));
				}
				if (!String.IsNullOrEmpty(item.Business2TelephoneNumber))
				{
					numbers.Add(item.Business2TelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookBusiness2"),
						item.Business2TelephoneNumber));
				}
				if (!String.IsNullOrEmpty(item.Home2TelephoneNumber))
				{
					numbers.Add(item.Home2TelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookHome2"),
						item.Home2TelephoneNumber));
				}
				if (!String.IsNullOrEmpty(item.CarTelephoneNumber))
				{
					numbers.Add(item.CarTelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookCar"),
						item.CarTelephoneNumber));
				}
				if (!String.IsNullOrEmpty(item.OtherTelephoneNumber))
				{
					numbers.Add(item.OtherTelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookOther"),
						item.OtherTelephoneNumber));
				}

				if (numbers.Count == 0)
				{
					Log("No numbers for item " + item.FullNameAndCompany);

					adxRMDial.Enabled = false;
					adxRMTransfer.Enabled = false;
				}
				else
				{
					adxRMDial.Enabled = true;
					adxRMTransfer.Enabled = true;
				}

				for (int i = 0; i < adxRMDial.Controls.Count; i++)
				{
					btn = adxRMDial.Controls[i].AsRibbonButton;

					if (i < numbers.Count)
					{
						// The index is taken before Add, so m_tagList[Tag] is this button's
						// "prefix + number". The loop order fixes the index ranges. For example,
						// with 2 numbers: dial gets 0–1, supervised 2–3, blind 4–5, conference
						// 6–7.
						btn.Tag = m_tagList.Count;
						m_tagList.Add(DIAL_PREFIX + numbers[i]);
						btn.Caption = captions[i];
						btn.Visible = true;
						Log("LoadCM:  Add number " + captions[i]);
					}
					else
					{
						btn.Visible = false;
					}
				}

				for (int i = 0; i < adxRMSuper.Controls.Count; i++)
				{
					btn = adxRMSuper.Controls[i].AsRibbonButton;

					if (i < numbers.Count)
					{
						btn.Tag = m_tagList.Count;
						m_tagList.Add(TRANSFER_PREFIX + numbers[i]);
						btn.Caption = captions[i];
						btn.Visible = true;
					}
					else
					{
						btn.Visible = false;
					}
				}

				for (int i = 0; i < adxRMBlind.Controls.Count; i++)
				{
					btn = adxRMBlind.Controls[i].AsRibbonButton;

					if (i < numbers.Count)
					{
						btn.Tag = m_tagList.Count;
						m_tagList.Add(BLIND_PREFIX + numbers[i]);
						btn.Caption = captions[i];
						btn.Visible = true;
					}
					else
					{
						btn.Visible = false;
					}
				}

				for (int i = 0; i < adxRMConf.Controls.Count; i++)
				{
					btn = adxRMConf.Controls[i].AsRibbonButton;

					if (i < numbers.Count)
					{
						btn.Tag = m_tagList.Count;
						m_tagList.Add(CONF_PREFIX + numbers[i]);
						btn.Caption = captions[i];
						btn.Visible = true;
					}
					else
					{
						btn.Visible = false;
					}
				}

				rtn = numbers.Count;
			}
			catch (COMException cex)
			{
				Log("LoadMainRibbonCOMException: " + cex.Message);
				rtn = 0;
			}
			return rtn;
		}

		/// <summary>
		/// Fills one command-bar popup with "prefix + number" tags and returns the number count.
		/// Transfer gets its own layout of direct buttons or submenus, and every other prefix fills
		/// the popup's own children by position.
		/// </summary>
		internal int LoadNumbers(ADXCommandBarPopup bar, String prefix, Outlook.ContactItem item)
		{
			int rtn = 0;

			// Normalizes the prefix: empty or null becomes DIAL_PREFIX, and any other value gets a
			// trailing ':' if it lacks one, so "abc" becomes "abc:". The later comparisons with
			// DIAL_PREFIX and TRANSFER_PREFIX use this normalized value.
			if (String.IsNullOrEmpty(prefix))
			{
				prefix = DIAL_PREFIX;
			}
			else if (!prefix.EndsWith(":"))
			{
				prefix += ":";
			}

			try
			{
				ADXCommandBarButton btn;
				StringCollection captions = new StringCollection();
				StringCollection numbers = new StringCollection();

				if (!String.IsNullOrEmpty(item.PrimaryTelephoneNumber))
				{
					captions.Add(Strings.Format(Strings.GetString("Primary_Number"),
						item.PrimaryTelephoneNumber));
					numbers.Add(item.PrimaryTelephoneNumber);
				}

				if (!String.IsNullOrEmpty(item.BusinessTelephoneNumber))
				{
					captions.Add(Strings.Format(Strings.GetString("OutlookBusiness"),
						item.BusinessTelephoneNumber));
					numbers.Add(item.BusinessTelephoneNumber);
				}
				if (!String.IsNullOrEmpty(item.HomeTelephoneNumber))
				{
					numbers.Add(item.HomeTelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookHome"),
						item.HomeTelephoneNumber));
				}
				if (!String.IsNullOrEmpty(item.MobileTelephoneNumber))
				{
					numbers.Add(item.MobileTelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookMobile"),
						item.MobileTelephoneNumber));
				}
				if (!String.IsNullOrEmpty(item.Business2TelephoneNumber))
				{
					numbers.Add(item.Business2TelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookBusiness2"),
						item.Business2TelephoneNumber));
				}
				if (!String.IsNullOrEmpty(item.Home2TelephoneNumber))
				{
					numbers.Add(item.Home2TelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookHome2"),
						item.Home2TelephoneNumber));
				}
				if (!String.IsNullOrEmpty(item.CarTelephoneNumber))
				{
					numbers.Add(item.CarTelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookCar"),
						item.CarTelephoneNumber));
				}
				if (!String.IsNullOrEmpty(item.OtherTelephoneNumber))
				{
					numbers.Add(item.OtherTelephoneNumber);
					captions.Add(Strings.Format(Strings.GetString("OutlookOther"),
						item.OtherTelephoneNumber));
				}

				if ((numbers.Count == 0) && (prefix.Equals(DIAL_PREFIX)))
				{
					Log("No numbers for item " + item.FullNameAndCompany);
				}
				// For transfer, exactly one number shows the BlindButton and SupervisedButton with
				// direct tags and hides both submenus. Zero or several numbers take the else
				// branch, which fills SupervisedPopup and BlindPopup and hides the two buttons.
				// With zero numbers, every submenu entry ends up hidden.
				if (prefix.Equals(TRANSFER_PREFIX))
				{
					if (numbers.Count == 1)
					{
						//With a single number, plain buttons are shown instead of submenus
						btn = bar.Controls.GetControlByControlTag("BlindButton", true) as ADXCommandBarButton;
						if (btn != null)
						{
							btn.Visible = true;
							btn.Tag = BLIND_PREFIX + numbers[0];
						}
						btn = bar.Controls.GetControlByControlTag("SupervisedButton", true) as ADXCommandBarButton;
						if (btn != null)
						{
							btn.Visible = true;
							btn.Tag = TRANSFER_PREFIX + numbers[0];
						}

						ADXCommandBarControl cb;

						cb = bar.Controls.GetControlByControlTag("BlindPopup", true);
						if (cb != null)
						{
							cb.Visible = false;
						}
						cb = bar.Controls.GetControlByControlTag("SupervisedPopup", true);
						if (cb != null)
						{
							cb.Visible = false;
						}
					}
					else
					{
						// Split the numbers to Supervised and Blind submenus.
						ADXCommandBarPopup mnu = bar.Controls.GetControlByControlTag("SupervisedPopup", true) as ADXCommandBarPopup;
						if (mnu != null)
						{
							for (int i = 0; i < mnu.Controls.Count; i++)
							{
								// Each entry has its own try, so a failure on one control is
								// logged and the remaining entries are still updated.
								try
								{
									if (i >= numbers.Count)
									{
										mnu.Controls[i].Visible = false;
									}
									else
									{
										mnu.Controls[i].Caption = captions[i];
										// In this branch prefix equals TRANSFER_PREFIX, so these
										// entries start a supervised transfer; the blind submenu
										// below uses BLIND_PREFIX.
										mnu.Controls[i].Tag = prefix + numbers[i];
										mnu.Controls[i].Visible = true;
									}
								}
								catch (Exception e)
								{
									Log("Error clearing submenu: " + e.Message);
								}
							}
						}

						mnu = bar.Controls.GetControlByControlTag("BlindPopup", true) as ADXCommandBarPopup;
						if (mnu != null)
						{
							for (int i = 0; i < mnu.Controls.Count; i++)
							{
								try
								{
									if (i >= numbers.Count)
									{
										mnu.Controls[i].Visible = false;
									}
									else
									{
										mnu.Controls[i].Caption = captions[i];
										mnu.Controls[i].Tag = BLIND_PREFIX + numbers[i];
										mnu.Controls[i].Visible = true;
									}
								}
								catch (Exception e)
								{
									Log("Error clearing submenu: " + e.Message);
								}
							}
						}
						ADXCommandBarControl bb;
						bb = bar.Controls.GetControlByControlTag("BlindButton", true);
						if (bb != null)
						{
							bb.Visible = false;
						}
						bb = bar.Controls.GetControlByControlTag("SupervisedButton", true);
						if (bb != null)
						{
							bb.Visible = false;
						}
					}
				}
				else
				{
					// The number-to-control mapping is by position over the popup's direct
					// children, with any extra children hidden.
					for (int i = 0; i < bar.Controls.Count; i++)
					{
						try
						{
							if (i >= numbers.Count)
							{
								bar.Controls[i].Visible = false;
							}
							else
							{
								bar.Controls[i].Caption = captions[i];
								bar.Controls[i].Tag = prefix + numbers[i];
								bar.Controls[i].Visible = true;
							}
						}
						catch (Exception e)
						{
							Log("Error clearing submenu: " + e.Message);
						}
					}
				}
				rtn = numbers.Count;
			}
			catch (COMException cex)
			{
				// After a COM error, every direct child of the popup is hidden and 0 is returned.
				// Children inside nested submenus are not touched.
				Log("LoadNumbers COMException: " + cex.Message);
				for (int i = 0; i < bar.Controls.Count; i++)
				{
					bar.Controls[i].Visible = false;
				}
				rtn = 0;
			}
			return rtn;
		}

		/// <summary>
		/// Refreshes the Dial, Transfer and Conference popups of m_menu for curExpItem. Each popup
		/// is enabled only when its capability flag is set and at least one number was loaded. Any
		/// exception is logged and swallowed.
		/// </summary>
		internal void LoadCM()
		{
			try
			{
				if (curExpItem != null)
				{
					// DoCommandBarsUpdate is expected to build m_menu. It is tested again
					// afterwards because it can still be null, in which case nothing is loaded.
					if (m_menu == null)
					{
						DoCommandBarsUpdate();
					}
					if (m_menu != null)
					{
						int rtn = 0;
						ADXCommandBarPopup pop = m_menu.Controls.GetControlByControlTag("Dial", true) as ADXCommandBarPopup;
						if (pop != null)
						{
							rtn = LoadNumbers(pop, DIAL_PREFIX, curExpItem);
							pop.Enabled = CanDial && (rtn > 0);
						}
						else
						{
							Log("LoadCM:  No Dial button");
						}
						pop = m_menu.Controls.GetControlByControlTag("Transfer", true) as ADXCommandBarPopup;
						if (pop != null)
						{
							rtn = LoadNumbers(pop, TRANSFER_PREFIX, curExpItem);
							pop.Enabled = CanTransfer && (rtn > 0);
						}
						else
						{
							Log("LoadCM:  No Transfer button");
						}
						pop = m_menu.Controls.GetControlByControlTag("Conference", true) as ADXCommandBarPopup;
						if (pop != null)
						{
							rtn = LoadNumbers(pop, CONF_PREFIX, curExpItem);
							// Same rule as Dial and Transfer: enabled only with the capability
							// flag and at least one number.
							if (CanConference && (rtn > 0))
							{
								pop.Enabled = true;
							}
							else
							{
								pop.Enabled = false;
							}
						}
						else
						{
							Log("LoadCM:  No Conference button");
						}
					}
				}
			}
			catch (Exception e)
			{
				Log("LoadCM Error: " + e.Message);
			}
		}

		/// <summary>
		/// Only writes a log entry; it starts no conference.
		/// </summary>
		private void btnExpConf_Click(object sender, EventArgs e)
		{
			Log("btnExpConf_Click");
		}

		/// <summary>
		/// Holds an Outlook appointment together with a PresenceScheduleItem as a single object.
		/// </summary>
		internal class ApptWaitArgs
		{
			internal Outlook.AppointmentItem Appointment;
			internal PresenceScheduleItem Schedule;

			internal ApptWaitArgs(Outlook.AppointmentItem appt, PresenceScheduleItem sched)
			{
				Appointment = appt;
				Schedule = sched;
			}
		}

		/// <summary>
		/// Call kinds with explicit values 0, 1 and 2.
		/// </summary>
		internal enum CallAction
		{
			Dial = 0,
			Transfer = 1,
			Conference = 2,
		}
	}
}
