using System.Drawing;
using System.Windows.Forms;
using CtiClientCommon;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Layout shared by the plain preference pages (General, Recording, Telephony, Notification,
	/// ACD): one column of labelled controls. Initialize loads them from the client's settings;
	/// the client reads the pages' properties after the dialog's OK.
	/// </summary>
	public abstract class PrefsPage : UserControl, IPreferences
	{
		private readonly FlowLayoutPanel m_flow = new FlowLayoutPanel();
		private readonly string m_name;
		protected ICtiClient m_owner;

		protected PrefsPage(string name)
		{
			m_name = name;
			Name = name;
			BackColor = Color.WhiteSmoke;
			Size = new Size(360, 320);
			m_flow.Dock = DockStyle.Fill;
			m_flow.FlowDirection = FlowDirection.TopDown;
			m_flow.WrapContents = false;
			m_flow.AutoScroll = true;
			Controls.Add(m_flow);
		}

		public ICtiClient Owner
		{
			get { return m_owner; }
			set { m_owner = value; }
		}

		public string PreferenceName { get { return m_name; } }

		public bool Hidden { get; set; }

		public abstract void Initialize();

		public virtual bool UpdatePreferences()
		{
			return true;
		}

		public virtual void CancelChanges()
		{
			Initialize();
		}

		protected CheckBox AddCheck(string text)
		{
			CheckBox chk = new CheckBox();
			chk.Text = text;
			chk.AutoSize = true;
			m_flow.Controls.Add(chk);
			return chk;
		}

		protected T AddField<T>(string label, T ctl) where T : Control
		{
			Label lbl = new Label();
			lbl.Text = label;
			lbl.AutoSize = true;
			lbl.Margin = new Padding(3, 8, 3, 0);
			ctl.Width = 200;
			m_flow.Controls.Add(lbl);
			m_flow.Controls.Add(ctl);
			return ctl;
		}

		protected string GetString(string key)
		{
			string text = global::Constants.Strings.GetString(key);
			return string.IsNullOrEmpty(text) ? key : text;
		}
	}
}
