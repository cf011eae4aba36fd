/*
 * Handles keyboard accelerators, builds the toolbar layout, and sets up and tears down the form's
 * event wiring. ProcessCmdKey and LayoutButtons both read the same m_client.FunctionKeys table.
 * Each entry pairs a key, an enabled flag and an Action object, usually a ToolStripButton. Key
 * presses are routed to that button's click handler, and only enabled entries are placed on
 * tbButtons. Initialize hooks the directory listeners and tree drop-down, loads the directory and
 * redial list, and then enables buttons. Shutdown unhooks and stops what it can, logging any
 * exception.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Xml;
using Microsoft.Win32;
using ShellLib;
using static TorvoTix.Controls.PopupNotify;
using CtiClientCommon;
using TorvoTix;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;
using UtilityLibrary;
using UtilityLibrary.Combos;

namespace Assistant
{
	public partial class frmAssist : System.Windows.Forms.Form
	{
		/// <summary>
		/// Runs ahead of normal key dispatch. Accelerators are only tried when a client exists and
		/// DestinationActive is false; otherwise every key goes to the base class.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool bHandled = false;

			if(m_client != null && !m_client.DestinationActive)
			{
				CtiClientCommon.AcceleratorKey[] keys = m_client.FunctionKeys;
				for(int x=0; x<keys.Length; x++)
				{
					// keyData carries modifier bits, so a key with Ctrl held and the same key
					// alone are matched as different entries.
					if(keys[x].Key == keyData && keys[x].Enabled)
					{
						bHandled = true;

						if(keys[x].Action is System.Windows.Forms.ToolStripButton)
						{
							ToolStripButton button = (ToolStripButton)keys[x].Action;
							// Each handler gets its own button as sender and a fresh empty
							// EventArgs, the same signature a toolbar click uses.
							EventArgs click = new EventArgs();

							// This break leaves the for loop, not a switch, and bHandled is
							// already true, so a key bound to a disabled button is swallowed
							// rather than passed on.
							if(!button.Enabled)
								break;

							// A Function value with no case here still counts as handled, so the
							// key does nothing visible.
							switch(keys[x].Function)
							{
								case CtiClientCommon.Accelerators.Answer:
									tbAnswer_Click(tbAnswer, click);
									break;
								case CtiClientCommon.Accelerators.AutoCallback:
									tbAutoCB_Click(tbAutoCB, click);
									break;
								case CtiClientCommon.Accelerators.AutoRedial:
									tbAutoRedial_Click(tbAutoRedial, click);
									break;
								case CtiClientCommon.Accelerators.BackgroundMusic:
									tbMusic_Click(tbMusic, click);
									break;
								case CtiClientCommon.Accelerators.Barge:
									tbBarge_Click(tbBarge, click);
									break;
								case CtiClientCommon.Accelerators.CallbackRequest:
									tbCBRequest_Click(tbCBRequest, click);
									break;
								case CtiClientCommon.Accelerators.Chat:
									tbChat_Click(tbChat, click);
									break;
								case CtiClientCommon.Accelerators.Conference:
									tbConf_Click(tbConf, click);
									break;
								case CtiClientCommon.Accelerators.CustomMessage:
									tbCustMsg_Click(tbCustMsg, click);
									break;
								case CtiClientCommon.Accelerators.DND:
									tbDND_Click(tbDND, click);
									break;
								case CtiClientCommon.Accelerators.Drop:
									tbDrop_Click(tbDrop, click);
									break;
								case CtiClientCommon.Accelerators.Forward:
									tbFwd_Click(tbFwd, click);
									break;
								case CtiClientCommon.Accelerators.FTP:
									tbFtp_Click(tbFtp, click);
									break;
								case CtiClientCommon.Accelerators.GroupPickup:
									tbGrpPickup_Click(tbGrpPickup, click);
									break;
								case CtiClientCommon.Accelerators.GroupPickupOther:
									tbOtherGrp_Click(tbOtherGrp, click);
									break;
								case CtiClientCommon.Accelerators.Headset:
									tbHead_Click(tbHead, click);
									break;
								case CtiClientCommon.Accelerators.Hold:
									tbHold_Click(tbHold, click);
									break;
								case CtiClientCommon.Accelerators.LastNumberRedial:
									tbLNR_Click(tbLNR, click);
									break;
								case CtiClientCommon.Accelerators.Night:
									btnNight_Click(btnNight, click);
									break;
								case CtiClientCommon.Accelerators.Note:
									tbNote_Click(tbNote, click);
									break;
								case CtiClientCommon.Accelerators.Page:
									tbPage_Click(tbPage, click);
									break;
								case CtiClientCommon.Accelerators.Park:
									tbPark_Click(tbPark, click);
									break;
								case CtiClientCommon.Accelerators.Pickup:
									tbPickup_Click(tbPickup, click);
									break;
								case CtiClientCommon.Accelerators.Record:
									tbRecord_Click(tbRecord, click);
									break;
								case CtiClientCommon.Accelerators.Redirect:
									btnRedirect_Click(btnRedirect, click);
									break;
								case CtiClientCommon.Accelerators.Sharing:
									tbShare_Click(tbShare, click);
									break;
								case CtiClientCommon.Accelerators.Transfer:
									tbTransfer_Click(tbTransfer, click);
									break;
								case CtiClientCommon.Accelerators.Unpark:
									tbUnpark_Click(tbUnpark, click);
									break;
								case CtiClientCommon.Accelerators.Video:
									tbVideo_Click(tbVideo, click);
									break;
								case CtiClientCommon.Accelerators.VoiceMail:
									btnVoiceMail_Click(btnVoiceMail, click);
									break;
								case CtiClientCommon.Accelerators.VoiceOver:
									tbVOSplit_Click(tbVOSplit, click);
									break;
								case CtiClientCommon.Accelerators.Whiteboard:
									tbWhiteboard_Click(tbWhiteboard, click);
									break;
								case CtiClientCommon.Accelerators.SwitchLogin:
									btnSwitch_Click(btnSwitch, click);
									break;
								case CtiClientCommon.Accelerators.PhoneImage:
									tbPhoneImage_Click(tbPhoneImage, click);
									break;
								case CtiClientCommon.Accelerators.CustomWindow:
									tbCustomWindow_Click(tbCustomWindow, click);
									break;
								case CtiClientCommon.Accelerators.IM:
									tbIM_Click(tbIM, click);
									break;
								case CtiClientCommon.Accelerators.XLMeeting:
									tbXLMeeting_Click(tbXLMeeting, click);
									break;
								case CtiClientCommon.Accelerators.DataConference:
									// This case tests tbDataConf's own Enabled state, separately
									// from the Action button checked above.
									if(tbDataConf.Enabled)
										tbDataConf_Click(tbDataConf, click);
									break;
							}
						}
						else if(keys[x].Action == btnMainHold)
							btnMainHold_Click(btnMainHold, null);
						else if(keys[x].Action == btnDial)
							btnDial_Click(btnDial, null);
						// Only the first matching enabled entry acts; any later entry with the
						// same key is never reached.
						break;
					}
				}
			}

			if(!bHandled) // If Key is not handled by Assistant, pass it on
				bHandled = base.ProcessCmdKey (ref msg, keyData); 

			// Returning true tells WinForms the key was processed, so it is not dispatched
			// further.
			return bHandled;
		}

		#region LayoutButtons
		/// <summary>
		/// Rebuilds tbButtons from scratch on each call; Items is cleared first, so repeated calls
		/// do not duplicate buttons.
		/// </summary>
		private void LayoutButtons()
		{
			SetupRtcImage();
			// Pins picRtc to the bottom edge with one pixel to spare; for example, form Height 40
			// and picRtc Height 16 give Top 23.
			picRtc.Top = Height - (picRtc.Height+1);
			picRtc.Invalidate();

			// Manage Presence Buttons; at a left or right edge ChangeLayout has placed them already
			if (m_client.PresenceAllowed && m_edge != AppBarEdges.Left && m_edge != AppBarEdges.Right)
			{
				pnlPresence.Top = 2;
				pnlPresence.Height = this.Height - 4;

				int iconSize = m_client.PresenceClient.IconSize;
				// An IconSize of 0 sizes the button to its image plus 5 pixels and centres the
				// panel vertically. For example, Height 40 with a 16-pixel image gives a 21-pixel
				// button and Top (40-21)/2 = 9.
				if (iconSize == 0)
				{
					btnPresence.Height = btnPresence.Image.Height + 5;
					pnlPresence.Height = btnPresence.Height;
					pnlPresence.Top = (this.Height - pnlPresence.Height)/2;
				}
				else
					btnPresence.Height = pnlPresence.Height;

				// The width covers the image, the drop-down arrow area and 5 pixels of padding.
				btnPresence.Width = btnPresence.Image.Width + btnPresence.DropDownButtonWidth + 5;

				if (m_client.AcdConnection != null && m_client.AcdConnection.IsEnabled)
				{
					btnAcd.Visible = true;
					btnAcd.Width = btnPresence.Width;
					btnAcd.Height = btnPresence.Height;
					// The ACD button copies the presence button's size, and the panel holds both
					// with a 5-pixel gap between them.
					pnlPresence.Width = btnPresence.Width + btnAcd.Width + 5;
				}
				else
					pnlPresence.Width = btnPresence.Width;

				// Otherwise pnlButtons keeps its current Left.
				pnlButtons.Left = pnlPresence.Right + 14;
			}

			int fElementHeight = 32;
			int fElementWidth = 32;
			bool bElementAutoSize = false;
			Graphics g = this.CreateGraphics();
			ToolStripItemDisplayStyle dispStyle = ToolStripItemDisplayStyle.Image;
			tbButtons.Items.Clear();
			// Leaves a 32-pixel strip at the right edge. This depends on pnlButtons.Left, which
			// the presence block above may have just moved.
			pnlButtons.Width = Width - pnlButtons.Left - 32;

			CtiClientCommon.AcceleratorKey[] keys = m_client.FunctionKeys;

			Color foreColor = Color.Black;

			if(m_client.IsTypeB)
				foreColor = Color.Black;
			
			tbButtons.ForeColor = foreColor;
			LogUtil.Log("frmAssist.LayoutButtons:  ImageSize = {0}", CtiClientCommon.ToolPrefs.ImageSizes[m_client.ImageSize]);

			// ImageSize 0 gives 16-pixel images in 24x24 image-only items on a 32-pixel strip. Any
			// other value gives 32-pixel images in 64x51 items with text on a 59-pixel strip.
			if(m_client.ImageSize == 0) // Small Image Size
			{
				tbButtons.Height = 32;
				fElementHeight = 24;
				fElementWidth = 24;
				bElementAutoSize = false;
				tbButtons.ImageScalingSize = new System.Drawing.Size(16, 16);
				dispStyle = ToolStripItemDisplayStyle.Image;
			}
			else
			{
				tbButtons.Height = 59;
				tbButtons.ImageScalingSize = new System.Drawing.Size(32, 32);
				fElementHeight = 51;
				fElementWidth = 64;
				bElementAutoSize = false;
				dispStyle = ToolStripItemDisplayStyle.ImageAndText;
			}

			Font elementFont = new Font(FontFamily.GenericSansSerif, 8.25f);
			for(int x=0; x<keys.Length; x++)
			{
				if(keys[x].Action != null && keys[x].Action is ToolStripButton)
				{
					ToolStripButton button = (ToolStripButton)keys[x].Action;

					if(m_client.CurrentPbx >= ElriNia.PbxType.Generic)
						button.BackColor = AverageColor(m_client.CurSettings.GradientStart, m_client.CurSettings.GradientEnd);

					// Visibility follows Enabled, but only enabled entries are added to the
					// toolbar below.
					button.Visible = keys[x].Enabled;
					// An entry with no key bound shows just its description. Otherwise the tooltip
					// reads as the key string, a dash, then the description.
					if(keys[x].Key == System.Windows.Forms.Keys.None)
						button.ToolTipText = keys[x].Description;
					else
						button.ToolTipText = keys[x].ToKeyString() + " - " + keys[x].Description;
					button.Height = fElementHeight;
					button.AutoSize = bElementAutoSize;
					button.Width = fElementWidth;
					button.DisplayStyle = dispStyle;
					button.Font = elementFont;
					button.ForeColor = foreColor;
					button.BackColor = tbButtons.BackColor;

					// Only in the image-and-text layout: a caption measuring 68 pixels or wider
					// (fElementWidth 64 + 4) switches that button to AutoSize so its text is not
					// clipped.
					if(!bElementAutoSize && dispStyle == ToolStripItemDisplayStyle.ImageAndText)
					{
						SizeF size = g.MeasureString(button.Text, button.Font);
						if(size.Width >= fElementWidth+4)
							button.AutoSize = true;
					}

					// Three buttons have extra conditions: the headset button needs HasHeadset,
					// the custom window button needs AllowCustomWindow, and the phone image button
					// is left out in SL or CTI mode. All others are added in FunctionKeys order.
					if(keys[x].Enabled)
					{
						if(button == tbHead)
						{
							if(m_client.HasHeadset)
								tbButtons.Items.Add(button);
						}
						else if(button == tbCustomWindow)
						{
							if(m_client.AllowCustomWindow)
								tbButtons.Items.Add(button);
						}
						else if(button == tbPhoneImage)
						{
							if(m_client.IsSL || m_client.CtiMode)
								m_client.Log("LayoutButtons: Hide Phone Image in SL mode");
							else
								tbButtons.Items.Add(button);
						}
						else
							tbButtons.Items.Add(button);
					}
				}
			}

			// tbMore takes the same sizing and colours and is always added last, after every
			// function button.
			tbMore.Height = fElementHeight;
			tbMore.AutoSize = bElementAutoSize;
			tbMore.Width = fElementWidth;
			tbMore.DisplayStyle = dispStyle;
			tbMore.ForeColor = foreColor;
			tbMore.BackColor = tbButtons.BackColor;
			tbButtons.Items.Add(tbMore);
			SetHeadsetText();

			mnuDataConf.Visible = m_client.AllowDataConference;

			pnlButtons.Refresh();

			// Now set up the More button and sort its menu items
			ToolStripItem[] items = new ToolStripItem[tbMore.DropDownItems.Count];
			tbMore.DropDownItems.CopyTo(items, 0);
			Array.Sort(items, new MoreMenuItemComparer(tbButtons));
			tbMore.DropDownItems.Clear();
			tbMore.DropDownItems.AddRange(items);

			// Reruns the size-change handler so the form's layout accounts for the rebuilt
			// toolbar.
			frmAssist_SizeChanged(this, null);
		}
		#endregion

		#region Initialize
		/// <summary>
		/// Always returns true. m_client must be ready before this call, since it is used
		/// throughout without a null check.
		/// </summary>
		public virtual bool Initialize(object state)
		{
			if(m_client.CurrentPbx >= ElriNia.PbxType.Generic)
			{
				// For Generic or later PBX types, the average of the two gradient colours becomes
				// the form, toolbar and dial button background and is kept in _backColor.
				BackColor = AverageColor(m_client.CurSettings.GradientStart, m_client.CurSettings.GradientEnd);
				tbButtons.BackColor = AverageColor(m_client.CurSettings.GradientStart, m_client.CurSettings.GradientEnd);
				_backColor = AverageColor(m_client.CurSettings.GradientStart, m_client.CurSettings.GradientEnd);
				btnDial.BackColor = _backColor;
				mnuLinks.Visible = false;
				mnuCompact.Visible = false;
			}

			// Each listener has its own EntryAdded handler, while all three share one Removed
			// handler and one Changed handler.
			m_client.CompanyListener.EntryAdded += new EntryChangedEvent(CompanyListener_EntryAdded);
			m_client.CompanyListener.EntryRemoved += new EntryChangedEvent(Listener_EntryRemoved);
			m_client.CompanyListener.EntryChanged += new EntryChangedEvent(Listener_EntryChanged);
			m_client.ContactsListener.EntryAdded += new EntryChangedEvent(ContactsListener_EntryAdded);
			m_client.ContactsListener.EntryRemoved += new EntryChangedEvent(Listener_EntryRemoved);
			m_client.ContactsListener.EntryChanged += new EntryChangedEvent(Listener_EntryChanged);
			m_client.PrivateListener.EntryAdded += new EntryChangedEvent(PrivateListener_EntryAdded);
			m_client.PrivateListener.EntryRemoved += new EntryChangedEvent(Listener_EntryRemoved);
			m_client.PrivateListener.EntryChanged += new EntryChangedEvent(Listener_EntryChanged);

			cbtDir.TreeDropDown.MouseDown += new MouseEventHandler(Directory_MouseDown);
			cbtDir.TreeDropDown.AfterSelect += new TreeViewEventHandler(TreeDropDown_AfterSelect);
			cbtDir.TreeDropDown.BeforeSelect += new TreeViewCancelEventHandler(TreeDropDown_BeforeSelect);
			cbtDir.TreeDropDown.KeyPress += new KeyPressEventHandler(TreeDropDown_KeyPress);
			cbtDir.TreeDropDown.DoubleClick += new EventHandler(TreeDropDown_DoubleClick);
			cbtDir.TreeDropDown.Click += new EventHandler(TreeDropDown_Click);
			cbtDir.TreeDropDown.LostFocus += new EventHandler(TreeDropDown_LostFocus);
			// The drop-down tree matches the combo's colour and shares its context menu, so
			// right-clicking either opens cmDirPop.
			cbtDir.TreeDropDown.BackColor = cbtDir.BackColor;
			cbtDir.ContextMenuStrip = cmDirPop;
			cbtDir.TreeDropDown.ContextMenuStrip = cmDirPop;

			cmDirPop.Opened += new EventHandler(cmDirPop_Popup);

			m_client.Log("Opening Directory");
			LoadDirList();

			// Redial numbers are added in stored order, and the first one is preselected when the
			// list is not empty.
			StringCollection list = m_client.MRUDialed;
			for(int x=0; x<list.Count; x++)
				cbNumber.Items.Add(list[x]);
			if(cbNumber.Items.Count > 0)
				cbNumber.SelectedIndex = 0;

			m_client.Log("Opening Call Log");
			RecreateBalloon();

			bool isJapan = m_client.IsJapan;

			// The flag is set just before EnableButtons, so that call runs with initialization
			// already marked complete.
			m_initComplete = true;
			EnableButtons(m_client.CurrentMask);
			return true;
		}
		#endregion

		#region Shutdown
		/// <summary>
		/// Everything sits in one try block, so an exception at any step is logged and all the
		/// steps after it are skipped.
		/// </summary>
		public void Shutdown()
		{
			try
			{
				// Close Voice Mail Window
				if(m_client.VmHandler != null)
				{
					// Closes the voice mail form and then detaches the message handlers and the
					// presence-ready handler from the client.
					m_client.VmHandler.CloseForm();
					m_client.VmHandler.VmMessageBegin -= new ElriNia.VmStringEvent(VmHandler_VmMessageBegin);
					m_client.VmHandler.VmMessageEnd -= new ElriNia.VmVoidEvent(VmHandler_VmMessageEnd);
					m_client.PresenceReadyEvent -= new VoidEventHandler(PresenceReadyEvent);
				}

				// Close Activity Hook
				if(actHook != null)
				{
					// The reference is cleared after stopping, so a second Shutdown call passes
					// over the hook.
					actHook.Stop(true, true, false);
					actHook = null;
				}

				// Disable Clipboard viewing
				if(m_cbViewer != null)
				{
					// The clipboard timer stops before the viewer is disabled and released.
					tmrClipboard.Stop();
					m_cbViewer.Enabled = false;
					m_cbViewer = null;
				}

				UnregisterHighlightedDialHotKey();
				System.Console.WriteLine("frmAssist.Shutdown: UnregisterHighlightedDialHotKey");

				// A toolbar docked at any edge is returned to Float before the form goes away.
				if(toolbar.Edge != AppBarEdges.Float)
					toolbar.Edge = AppBarEdges.Float;

				if(QMsg != null)
				{
					// Each message handler is detached only if it was stored in its field.
					if(MsgReceiveHandler != null)
						QMsg.MessageListener.MsgReceived -= MsgReceiveHandler;

					if(MsgReplyHandler != null)
						QMsg.MessageListener.ReplyReceived -= MsgReplyHandler;
				}

				if(Dialpad != null)
					Dialpad.Close();
			}
			catch(Exception e)
			{
				m_client.Log("frmAssist.Shutdown Error: " + e.Message);
			}
		}
		#endregion
		

		#region SaveMRU
		internal void SaveMRU(XmlTextWriter factory, string tag, StringCollection list)
		{
		}
		#endregion

		public void UpdateDisplay(string text)
		{
		}
	}
}
