/*
 * A WinForms panel that lets the user pick one of up to twenty customer text messages and, when
 * the message has '#' placeholders, enter a number, a date or a time with it. On Load,
 * LoadMessageOptions asks the owner for each message text and falls back to a Japanese or US
 * resource string. ParseMessage turns each text's placeholders into a MessageOptions entry, and
 * the selection handler uses that entry to enable the matching input. msgOptions and msgNumbers
 * are indexed by combo position, so they stay aligned with the list even when some messages are
 * absent. OK formats the entry into m_data through SetData and calls the owner's
 * ProcessDestination, Clear makes the same call with ClearMessage set, and Cancel calls
 * DisableDestination. The owner then reads MessageNumber, GetData, ClearMessage and ReturnTime,
 * and must be assigned before the Load event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Summary description for CustMsgPanel.
	/// </summary>
	public class CustMsgPanel : System.Windows.Forms.UserControl
	{
		#region Properties

		/// <summary>
		/// The owner...
		/// </summary>
		private CtiClientCommon.ICtiClient m_owner = null;

		/// <summary>
		/// The clear...
		/// </summary>
		private bool m_clear = false;

		/// <summary>
		/// The msgOptions...
		/// </summary>
		private MessageOptions[] msgOptions = null;

		/// <summary>
		/// The one-based message number of each combo item...
		/// </summary>
		private int[] msgNumbers = null;

		/// <summary>
		/// The returned Data...
		/// </summary>
		internal string m_data = null;

		/// <summary>
		/// private for the field
		/// </summary>
		private System.Windows.Forms.DateTimePicker dtpTime;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.DateTimePicker dtpDate;
		private System.Windows.Forms.Label lblDate;
		/// <summary>
		/// Its items are replaced on Load. A selected index is the compacted position shared with
		/// msgOptions and msgNumbers, not the message number itself.
		/// </summary>
		private System.Windows.Forms.ComboBox cbMessages;
		private System.Windows.Forms.Label lblMsg;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.PictureBox picIcon;
		private System.Windows.Forms.TextBox tbNumber;
		private System.Windows.Forms.Label lblNumber;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The IconImage...
		/// </summary>
		public virtual System.Drawing.Image IconImage
		{
			get
			{
				// After Load this is the copy made by CustMsgPanel_Load with its corner colour
				// made transparent, if the panel had a background image at all.
				return this.picIcon.BackgroundImage;
			}
		}

		/// <summary>
		/// The Owner...
		/// </summary>
		public CtiClientCommon.ICtiClient Owner
		{
			get
			{
				return m_owner;
			}
			// Must be set before the Load event, since LoadMessageOptions and CustMsgPanel_Load
			// read m_owner without a null check; the button handlers do check it and do nothing
			// when it is null.
			set
			{
				m_owner = value;
			}
		}

		/// <summary>
		/// The Message Number...
		/// </summary>
		public int MessageNumber
		{
			get
			{
				// One-based message number of the selected item; no selection (-1) gives 0.
				if(msgNumbers != null && cbMessages.SelectedIndex > -1)
				{
					// msgNumbers maps the compacted combo position back to the one-based message
					// number: with message 2 missing, position 1 holds message 3 and this returns
					// 3.
					return msgNumbers[cbMessages.SelectedIndex];
				}
				// Reached before LoadMessageOptions has built msgNumbers, where the number is
				// simply the combo position plus one.
				return cbMessages.SelectedIndex+1;
			}
		}

		/// <summary>
		/// The ClearMessage...
		/// </summary>
		public bool ClearMessage
		{
			get
			{
				// True only after Clear was pressed; OK resets it to false, and Cancel leaves it
				// as it was.
				return m_clear;
			}
		}

		/// <summary>
		/// The GetData...
		/// </summary>
		public string GetData
		{
			get
			{
				// Holds the text built by the last SetData call, which only OK triggers; it stays
				// null until then, and Clear does not change it.
				return m_data;
			}
		}

		/// <summary>
		/// The ReturnTime...
		/// </summary>
		public System.DateTime ReturnTime
		{
			get
			{
				System.DateTime dt;
				
				DateTime dtTemp = dtpDate.Value;
				// Takes year, month and day from dtpDate and hour, minute and second from dtpTime,
				// dropping milliseconds: the picked day with 14:30:15 on the time picker yields
				// that day at 14:30:15, with Kind left Unspecified.
				dt = new DateTime(dtTemp.Year,dtpDate.Value.Month,dtpDate.Value.Day,dtpTime.Value.Hour,dtpTime.Value.Minute,dtpTime.Value.Second);
				return dt;
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// The CustMsgPanel constructor...
		/// </summary>
		public CustMsgPanel()
		{
			// Call to initialize component.
            InitializeComponent();
		}

		/// <summary>
		/// The Dispose method...
		/// </summary>
		/// <param name="disposing">
		/// </param>
		protected override void Dispose( bool disposing )
		{
			// clean up any resources being used.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Methods
		
		/// <summary>
		/// The LoadMessageOptions method...
		/// </summary>
		private void LoadMessageOptions()
		{
			string msg = null;

			// Discards the items the designer loaded from resources so the combo holds only the
			// texts collected below.
			cbMessages.Items.Clear();

			bool bJapan = false;
			// bJapan picks the _JP or _US fallback resource key for any message the owner does not
			// supply.
			if(m_owner.IsJapan)
			{
				bJapan = true;
			}

			// Both arrays are sized for the twenty message slots; once loading ends, only the
			// first cbMessages.Items.Count entries line up with combo items.
			msgOptions = new MessageOptions[20];
			msgNumbers = new int[20];

			int iCount = 1;

			// Each block below repeats the same steps for message numbers 1 to 20: create options
			// in raw slot iCount-1, fetch the owner's text, fall back to the resource string, and
			// add the item only if some text was found.
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg1_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg1_US");
				}
			}
			// If the fallback text is also null, the message is left out of the list.
			if(msg != null)
			{
				// Items.Count is the next combo position and never exceeds iCount-1, so the
				// options object is copied down into the compacted slot; later blocks may
				// overwrite raw slots at or past Items.Count, but never a slot already tied to a
				// combo item.
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				// Parsing the raw-slot object also fills the compacted slot, since both hold the
				// same MessageOptions reference.
				ParseMessage(msg,msgOptions[iCount-1]);
			}

			iCount = 2;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg2_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg2_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}

			iCount = 3;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg3_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg3_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}

			iCount = 4;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg4_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg4_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}

			iCount = 5;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg5_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg5_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}

			iCount = 6;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg6_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg6_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}

			iCount = 7;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg7_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg7_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}

			iCount = 8;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg8_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg8_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}

			iCount = 9;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg9_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg9_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}

			iCount = 10;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg10_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg10_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}

			iCount = 11;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg11_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg11_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}

			iCount = 12;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg12_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg12_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}
			
			iCount = 13;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg13_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg13_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}

			iCount = 14;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg14_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg14_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}

			iCount = 15;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg15_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg15_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}
			
			iCount = 16;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg16_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg16_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}

			iCount = 17;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg17_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg17_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}
			
			iCount = 18;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg18_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg18_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}

			iCount = 19;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg19_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg19_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}
			
			iCount = 20;
			msgOptions[iCount-1] = new MessageOptions();
			msg = m_owner.GetSelectableTextMessage(iCount);
			if(msg == null)
			{
				if(bJapan)
				{
					msg = Constants.Strings.GetString("Custmsg20_JP");
				}
				else
				{
					msg = Constants.Strings.GetString("Custmsg20_US");
				}
			}
			if(msg != null)
			{
				msgNumbers[cbMessages.Items.Count] = iCount;
				msgOptions[cbMessages.Items.Count] = msgOptions[iCount-1];
				cbMessages.Items.Add(msg);			
				ParseMessage(msg,msgOptions[iCount-1]);
			}

			// Selecting the first item raises SelectedIndexChanged, which enables the inputs for
			// it; with no messages the selection stays at -1.
			if(cbMessages.Items.Count > 0)
			{
				cbMessages.SelectedIndex = 0;
			}

		}

		/// <summary>
		/// The ParseMessage method...
		/// </summary>
		/// <param name="msg">
		/// </param>
		/// <param name="options">
		/// </param>
		private void ParseMessage(string msg, MessageOptions options)
		{
			// Every flag and the digit count are reset first, so the object carries only what this
			// text implies.
			options.DataAllowed = false;
			options.EnableNumber = false;
			options.DigitsAllowed = 0;

			options.DataisDate = false;
			options.EnableDate = false;

			options.DataisTime = false;
			options.EnableTime = false;

			// A time placeholder wins over the others: "Back at ##:##" yields a four-digit time
			// entry, even if the text also contains ##/##.
			if(msg.IndexOf("##:##") >= 0)
			{
				options.DataAllowed = true;
				options.DataisTime = true;
				options.DigitsAllowed = 4;
				options.EnableTime = true;
				UdpEvent.LogUtil.Log("CustMsgPanel.ParseMessage:  {0} has Time",msg);
			}
			else if(msg.IndexOf("##/##") >= 0)
			{
				// A text with ##/## but no ##:## becomes a date entry, also limited to four digits
				// for month and day.
				options.DataAllowed = true;
				options.DataisDate = true;
				options.EnableDate = true;
				options.DigitsAllowed = 4;
				UdpEvent.LogUtil.Log("CustMsgPanel.ParseMessage:  {0} has Date",msg);
			}
			else
			{

				// Otherwise every '#' anywhere in the text adds one allowed digit: "Room ###"
				// allows 3, "#1 ##" also allows 3. A text with no '#' is fixed, leaving
				// DataAllowed false and DigitsAllowed 0.
				for(int iCount=0;iCount<msg.Length;iCount++)
				{
					if(msg[iCount] == '#')
					{
						options.DataAllowed = true;
						options.EnableNumber = true;
						options.DigitsAllowed = options.DigitsAllowed + 1;
					}
				}

				if(options.DataAllowed)
				{
					UdpEvent.LogUtil.Log("CustMsgPanel.ParseMessage:  {0} has Number",msg);
				}
				else
				{
					UdpEvent.LogUtil.Log("CustMsgPanel.ParseMessage:  {0} is fixed",msg);
				}
			}
		}

		/// <summary>
		/// The SetData method...
		/// </summary>
		internal void SetData()
		{
			// Starts empty, so a fixed message or no selection stores an empty string rather than
			// null.
			string data = string.Empty;

			if(this.cbMessages.SelectedIndex > -1)
			{
				// SelectedIndex is the compacted position, which matches msgOptions because
				// LoadMessageOptions copied each item's options down to it.
				int idx = cbMessages.SelectedIndex;
				if(this.msgOptions[idx].DataAllowed)
				{
					if(this.msgOptions[idx].DataisDate)
					{
						// Date data is month then day, each padded to two digits: month 3, day 5
						// gives "0305".
						DateTime dt = dtpDate.Value;
						if(dt.Month.ToString().Length < 2)
						{
							data = data + "0" + dt.Month.ToString();
						}
						else
						{
							data = data + dt.Month.ToString();
						}
						if(dt.Day.ToString().Length < 2)
						{
							data = data + "0" + dt.Day.ToString();
						}
						else
						{
							data = data + dt.Day.ToString();
						}
					}
					else if(msgOptions[idx].DataisTime)
					{
						// Time data is the 24-hour hour then minute, each two digits: 9:07 PM
						// gives "2107"; seconds are dropped here even though ReturnTime keeps
						// them.
						DateTime dt = dtpTime.Value;
						if(dt.Hour.ToString().Length < 2)
						{
							data = data + "0" + dt.Hour.ToString();
						}
						else
						{
							data = data + dt.Hour.ToString();
						}
						if(dt.Minute.ToString().Length < 2)
						{
							data = data + "0" + dt.Minute.ToString();
						}
						else
						{
							data = data + dt.Minute.ToString();
						}
					}
					else
					{
						// Number data is the raw text. KeyPress limits typing to digits, '#', '*'
						// and backspace, and MaxLength caps the length at the placeholder count.
						data = this.tbNumber.Text;
					}
				}
			}
			m_data = data;
		}

		#endregion

		#region Other Event Handler

		/// <summary>
		/// Description of the method btnOK_Click
		/// </summary>
		/// <param name="sender">
		/// </param>
		/// <param name="e">
		/// </param>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// ClearMessage is reset so the owner sees a send rather than a clear, even after an
			// earlier Clear.
			m_clear = false;

			if(m_owner != null)
			{
				// SetData runs before ProcessDestination so GetData already holds the new text
				// during that call; with no owner, nothing is built.
				SetData();

				m_owner.ProcessDestination("00");
			}
		}

		/// <summary>
		/// Description of the method btnClear_Click
		/// </summary>
		/// <param name="sender">
		/// </param>
		/// <param name="e">
		/// </param>
		private void btnClear_Click(object sender, System.EventArgs e)
		{
			// Clear reaches the owner through the same ProcessDestination("00") call as OK and is
			// told apart only by ClearMessage; m_data keeps whatever the last OK stored.
			m_clear = true;

			if(m_owner != null)
			{
				m_owner.ProcessDestination("00");
			}
		}

		/// <summary>
		/// Description of the method btnCancel_Click
		/// </summary>
		/// <param name="sender">
		/// </param>
		/// <param name="e">
		/// </param>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if(m_owner != null)
			{
				// Cancel leaves m_clear and m_data untouched.
				m_owner.DisableDestination();
			}
		}

		/// <summary>
		/// Description of the method cbMessages_SelectedIndexChanged
		/// </summary>
		/// <param name="sender">
		/// </param>
		/// <param name="e">
		/// </param>
		private void cbMessages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(cbMessages.SelectedIndex > -1)
			{
				// Each input and its label follow the flags ParseMessage set. ParseMessage sets
				// only one kind per message, so at most one of the date, time and number pairs is
				// enabled.
				dtpDate.Enabled = msgOptions[cbMessages.SelectedIndex].EnableDate;
				lblDate.Enabled = msgOptions[cbMessages.SelectedIndex].EnableDate;

				dtpTime.Enabled = msgOptions[cbMessages.SelectedIndex].EnableTime;
				lblTime.Enabled = msgOptions[cbMessages.SelectedIndex].EnableTime;

				tbNumber.Enabled = msgOptions[cbMessages.SelectedIndex].EnableNumber;
				lblNumber.Enabled = msgOptions[cbMessages.SelectedIndex].EnableNumber;

				if(tbNumber.Enabled)
				{
					// Existing text longer than the new limit is cut to it, and MaxLength then
					// stops typing past it: "12345" under a three-digit message becomes "123".
					int iDigits = msgOptions[cbMessages.SelectedIndex].DigitsAllowed;
					if(tbNumber.Text.Length > iDigits)
					{
						tbNumber.Text = tbNumber.Text.Substring(0,iDigits);
					}
					tbNumber.MaxLength = iDigits;
					UdpEvent.LogUtil.Log("CustMsgPanel.SelectedIndexChanged:  {0} has Number",cbMessages.SelectedItem);
				}
				else if(dtpDate.Enabled)
				{
					UdpEvent.LogUtil.Log("CustMsgPanel.SelectedIndexChanged:  {0} has Date",cbMessages.SelectedItem);
				}
				else if(dtpTime.Enabled)
				{
					UdpEvent.LogUtil.Log("CustMsgPanel.SelectedIndexChanged:  {0} has Time",cbMessages.SelectedItem);
				}
				else
				{
					UdpEvent.LogUtil.Log("CustMsgPanel.SelectedIndexChanged:  {0} is fixed",cbMessages.SelectedItem);
				}

			}
			else
			{
				// With no selection, every input and its label is disabled.
				dtpDate.Enabled = false;
				lblDate.Enabled = false;

				dtpTime.Enabled = false;
				lblTime.Enabled = false;

				tbNumber.Enabled = false;
				lblNumber.Enabled = false;
			}
		}

		#endregion
	
		#region KeyBoard Events

		/// <summary>
		/// Description of the method tbNumber_KeyDown
		/// </summary>
		/// <param name="sender">
		/// </param>
		/// <param name="e">
		/// </param>
		private void tbNumber_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyDown only sees keys while tbNumber has focus. Enter and Escape are marked handled
			// so the text box does not process them further.
			switch(e.KeyValue)
			{
				case (int)Keys.Enter:
					//Enter
					if(this.btnCancel.Focused)
					{
						// The click handlers ignore sender and e, so null arguments are enough.
						btnCancel_Click(null,null);
					}
					else
					{
						btnOK_Click(null,null);
					}
					e.Handled = true;
					break;

				case (int)Keys.Escape:
					//Escape
					btnCancel_Click(null,null);
					e.Handled = true;
					break;

				default:
					//Others...
					break;
			}
		}

		/// <summary>
		/// Description of the method tbNumber_KeyPress
		/// </summary>
		/// <param name="sender">
		/// </param>
		/// <param name="e">
		/// </param>
		private void tbNumber_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Digits, '#', '*' and backspace (character 8) pass through, and any other typed
			// character is swallowed. Char.IsDigit also accepts non-ASCII decimal digits, such as
			// full-width ones.
			if( !Char.IsDigit(e.KeyChar) && 
				e.KeyChar !='#' && 
				e.KeyChar !='*' &&
				e.KeyChar !=8)
			{
				e.Handled = true;
			}			
		}

		#endregion

		/// <summary>
		/// Description of the method CustMsgPanel_Load
		/// </summary>
		/// <param name="sender">
		/// </param>
		/// <param name="e">
		/// </param>
		private void CustMsgPanel_Load(object sender, System.EventArgs e)
		{
			// The block below repeats the selection handler's enabling and trimming for the first
			// item, without its logging.
			LoadMessageOptions();

			if(cbMessages.SelectedIndex > -1)
			{
				dtpDate.Enabled = msgOptions[cbMessages.SelectedIndex].EnableDate;
				lblDate.Enabled = msgOptions[cbMessages.SelectedIndex].EnableDate;

				dtpTime.Enabled = msgOptions[cbMessages.SelectedIndex].EnableTime;
				lblTime.Enabled = msgOptions[cbMessages.SelectedIndex].EnableTime;

				tbNumber.Enabled = msgOptions[cbMessages.SelectedIndex].EnableNumber;
				lblNumber.Enabled = msgOptions[cbMessages.SelectedIndex].EnableNumber;
				if(tbNumber.Enabled)
				{
					int iDigits = msgOptions[cbMessages.SelectedIndex].DigitsAllowed;
					if(tbNumber.Text.Length > iDigits)
					{
						tbNumber.Text = tbNumber.Text.Substring(0,iDigits);
					}
					tbNumber.MaxLength = iDigits;
				}
			}

			try
			{
				// Widens the drop-down so the longest text fits with 10 pixels spare: a
				// 250.4-pixel string against a width of 200 sets it to 260. Any exception while
				// measuring is swallowed, leaving the width as far as it had grown.
				Graphics g = this.cbMessages.CreateGraphics();
				for(int iCount=0;iCount<cbMessages.Items.Count;iCount++)
				{
					string s = cbMessages.Items[iCount].ToString();
					SizeF szw = g.MeasureString(s,this.cbMessages.Font);
					if(szw.Width > (cbMessages.DropDownWidth - 10))
					{
						cbMessages.DropDownWidth = Convert.ToInt32(szw.Width) + 10;
						UdpEvent.LogUtil.Log("CustMsgPanel Grow Dropdown width to {0}", cbMessages.DropDownWidth);
					}
				}
			}
			catch 
			{
			}

			// Only a panel that already has a background image gets the type-B image swap and the
			// transparency pass.
			if(this.picIcon.BackgroundImage != null)
			{
				if(m_owner.IsTypeB)
				{
					this.picIcon.BackgroundImage = Properties.Resources.B_CustMsg48;
				}		

				Bitmap bmap = new Bitmap(this.picIcon.BackgroundImage);
				// Copies the image into a new Bitmap and makes every pixel matching the top-left
				// pixel's colour transparent, so that corner colour acts as the background key.
				bmap.MakeTransparent(bmap.GetPixel(0,0));
				this.picIcon.BackgroundImage = bmap;
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustMsgPanel));
			this.dtpTime = new System.Windows.Forms.DateTimePicker();
			this.lblTime = new System.Windows.Forms.Label();
			this.dtpDate = new System.Windows.Forms.DateTimePicker();
			this.lblDate = new System.Windows.Forms.Label();
			this.cbMessages = new System.Windows.Forms.ComboBox();
			this.lblMsg = new System.Windows.Forms.Label();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.lblNumber = new System.Windows.Forms.Label();
			this.tbNumber = new System.Windows.Forms.TextBox();
			this.pnlBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// dtpTime
			// 
			resources.ApplyResources(this.dtpTime, "dtpTime");
			this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpTime.Name = "dtpTime";
			this.dtpTime.ShowUpDown = true;
			// 
			// lblTime
			// 
			resources.ApplyResources(this.lblTime, "lblTime");
			this.lblTime.Name = "lblTime";
			// 
			// dtpDate
			// 
			resources.ApplyResources(this.dtpDate, "dtpDate");
			this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpDate.Name = "dtpDate";
			this.dtpDate.ShowUpDown = true;
			// 
			// lblDate
			// 
			resources.ApplyResources(this.lblDate, "lblDate");
			this.lblDate.Name = "lblDate";
			// 
			// cbMessages
			// 
			this.cbMessages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMessages.Items.AddRange(new object[] {
            resources.GetString("cbMessages.Items"),
            resources.GetString("cbMessages.Items1"),
            resources.GetString("cbMessages.Items2"),
            resources.GetString("cbMessages.Items3"),
            resources.GetString("cbMessages.Items4"),
            resources.GetString("cbMessages.Items5"),
            resources.GetString("cbMessages.Items6"),
            resources.GetString("cbMessages.Items7"),
            resources.GetString("cbMessages.Items8"),
            resources.GetString("cbMessages.Items9"),
            resources.GetString("cbMessages.Items10"),
            resources.GetString("cbMessages.Items11"),
            resources.GetString("cbMessages.Items12"),
            resources.GetString("cbMessages.Items13"),
            resources.GetString("cbMessages.Items14"),
            resources.GetString("cbMessages.Items15"),
            resources.GetString("cbMessages.Items16"),
            resources.GetString("cbMessages.Items17"),
            resources.GetString("cbMessages.Items18"),
            resources.GetString("cbMessages.Items19")});
			resources.ApplyResources(this.cbMessages, "cbMessages");
			this.cbMessages.Name = "cbMessages";
			this.cbMessages.SelectedIndexChanged += new System.EventHandler(this.cbMessages_SelectedIndexChanged);
			// 
			// lblMsg
			// 
			resources.ApplyResources(this.lblMsg, "lblMsg");
			this.lblMsg.Name = "lblMsg";
			// 
			// pnlBottom
			// 
			this.pnlBottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlBottom.Controls.Add(this.btnCancel);
			this.pnlBottom.Controls.Add(this.btnClear);
			this.pnlBottom.Controls.Add(this.btnOK);
			resources.ApplyResources(this.pnlBottom, "pnlBottom");
			this.pnlBottom.Name = "pnlBottom";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.MinimumSize = new System.Drawing.Size(64, 27);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnClear
			// 
			resources.ApplyResources(this.btnClear, "btnClear");
			this.btnClear.MinimumSize = new System.Drawing.Size(64, 27);
			this.btnClear.Name = "btnClear";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.MinimumSize = new System.Drawing.Size(64, 27);
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// picIcon
			// 
			resources.ApplyResources(this.picIcon, "picIcon");
			this.picIcon.Name = "picIcon";
			this.picIcon.TabStop = false;
			// 
			// lblNumber
			// 
			resources.ApplyResources(this.lblNumber, "lblNumber");
			this.lblNumber.Name = "lblNumber";
			// 
			// tbNumber
			// 
			resources.ApplyResources(this.tbNumber, "tbNumber");
			this.tbNumber.Name = "tbNumber";
			this.tbNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbNumber_KeyDown);
			this.tbNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbNumber_KeyPress);
			// 
			// CustMsgPanel
			// 
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.Controls.Add(this.tbNumber);
			this.Controls.Add(this.lblNumber);
			this.Controls.Add(this.picIcon);
			this.Controls.Add(this.pnlBottom);
			this.Controls.Add(this.dtpTime);
			this.Controls.Add(this.lblTime);
			this.Controls.Add(this.dtpDate);
			this.Controls.Add(this.lblDate);
			this.Controls.Add(this.cbMessages);
			this.Controls.Add(this.lblMsg);
			this.Name = "CustMsgPanel";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.CustMsgPanel_Load);
			this.pnlBottom.ResumeLayout(false);
			this.pnlBottom.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

	/// <summary>
	/// Summary description for MessageOptions.
	/// </summary>
	public class MessageOptions
	{
		#region Properties Private

		/// <summary>
		/// private istance field 
		/// </summary>
		private bool	m_enableNumber = false;
		/// <summary>
		/// Set by ParseMessage from a message's text and read by SetData and the enabling code.
		/// Date and time entries allow 4 digits, number entries allow one per '#', and fixed
		/// messages have 0 digits with every flag false.
		/// </summary>
		private bool	m_enableDate   = false;
		private bool	m_enableTime   = false;
		private int		m_digits	   = 0;
		private bool	m_dataAllowed  = false;
		private bool	m_dataTime     = false;
		private bool	m_dataDate     = false;

		#endregion

		#region Properties Get/Set

		/// <summary>
		/// The EnableNumber...
		/// </summary>
		public bool EnableNumber
		{
			get
			{
				return m_enableNumber;
			}
			set
			{
				m_enableNumber = value;
			}
		}

		/// <summary>
		/// The EnableDate...
		/// </summary>
		public bool EnableDate
		{
			get
			{
				return m_enableDate;
			}
			set
			{
				m_enableDate = value;
			}
		}

		/// <summary>
		/// The EnableTime...
		/// </summary>
		public bool EnableTime
		{
			get
			{
				return m_enableTime;
			}
			set
			{
				m_enableTime = value;
			}
		}

		/// <summary>
		/// The DigitsAllowed...
		/// </summary>
		public int DigitsAllowed
		{
			// Becomes tbNumber.MaxLength when a number message is selected.
			get
			{
				return m_digits;
			}
			set
			{
				m_digits = value;
			}
		}

		/// <summary>
		/// The DataAllowed...
		/// </summary>
		public bool DataAllowed
		{
			// True whenever ParseMessage enabled any input kind; when it is false, SetData leaves
			// the data empty.
			get
			{
				return m_dataAllowed;
			}
			set
			{
				m_dataAllowed = value;
			}
		}

		/// <summary>
		/// The DataisTime...
		/// </summary>
		public bool DataisTime
		{
			// SetData checks this only after DataisDate, and ParseMessage never sets both.
			get
			{
				return m_dataTime;
			}
			set
			{
				m_dataTime = value;
			}
		}

		/// <summary>
		/// The DataisDate...
		/// </summary>
		public bool DataisDate
		{
			get
			{
				return m_dataDate;
			}
			set
			{
				m_dataDate = value;
			}
		}
		#endregion
	}
}
