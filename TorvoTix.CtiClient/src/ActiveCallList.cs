/*
 * Preferences page for two auto-remove settings, each a flag plus a time that the numeric controls
 * limit to 1–60. The "message" settings live in the NotReceived controls and the "response"
 * settings in the Received controls. The fields hold the last committed values: the property
 * setters write both the field and its control, UpdatePreferences copies the controls into the
 * fields, and CancelChanges copies the fields back into the controls. Initialize loads the owner's
 * values, so Owner has to be assigned before it is called.
 */
using System;
using System.Windows.Forms;
using CtiClientCommon;

namespace TorvoTix.CtiClient
{
	public class ActiveCallList : System.Windows.Forms.UserControl, IPreferences
	{
		internal const string NAME = "Active Call List";
		/// <summary>
		/// Committed values that CancelChanges restores; both times start at 1, the minimum both
		/// numeric controls accept.
		/// </summary>
		private int m_msgRemoveTime = 1;
		private int m_respRemoveTime = 1;
		private bool m_msgAutoRemove = false;
		private bool m_respAutoRemove = false;
		
		private System.Windows.Forms.CheckBox cbReceived;
		private System.Windows.Forms.NumericUpDown nudReceived;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown nudNotReceived;
		private System.Windows.Forms.CheckBox cbNotReceived;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private CtiClientCommon.ICtiClient m_owner;

		public ActiveCallList()
		{
			InitializeComponent();
		}
		
		
		/// <summary>
		/// Clean up any resources being used
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActiveCallList));
            this.cbReceived = new System.Windows.Forms.CheckBox();
            this.nudReceived = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.nudNotReceived = new System.Windows.Forms.NumericUpDown();
            this.cbNotReceived = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudReceived)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNotReceived)).BeginInit();
            this.SuspendLayout();
            // 
            // cbReceived
            // 
            resources.ApplyResources(this.cbReceived, "cbReceived");
            this.cbReceived.Name = "cbReceived";
            this.cbReceived.CheckedChanged += new System.EventHandler(this.cbReceived_CheckedChanged);
            // 
            // nudReceived
            // 
            resources.ApplyResources(this.nudReceived, "nudReceived");
            this.nudReceived.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nudReceived.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudReceived.Name = "nudReceived";
            this.nudReceived.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // nudNotReceived
            // 
            resources.ApplyResources(this.nudNotReceived, "nudNotReceived");
            this.nudNotReceived.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nudNotReceived.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNotReceived.Name = "nudNotReceived";
            this.nudNotReceived.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbNotReceived
            // 
            resources.ApplyResources(this.cbNotReceived, "cbNotReceived");
            this.cbNotReceived.Name = "cbNotReceived";
            // 
            // ActiveCallList
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.nudNotReceived);
            this.Controls.Add(this.cbNotReceived);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nudReceived);
            this.Controls.Add(this.cbReceived);
            this.Name = "ActiveCallList";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.nudReceived)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNotReceived)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region IPreferences Members

		public string PreferenceName
		{
			get
			{
                return NAME;
			}
		}

		/// <summary>
		/// Always reports false; the setter ignores the value it is given.
		/// </summary>
		public bool Hidden
		{
			get
			{
				return(false);
			}
			set
			{

			}
		}
		
		/// <summary>
		/// If Owner has not been set, nothing is loaded and the defaults stay in place.
		/// </summary>
		public virtual void Initialize()
		{
			if(m_owner != null)
			{
				MessageAutoRemove = m_owner.QMsgMessageAutoRemove;
				MessageRemoveTime = m_owner.QMsgMessageRemoveTime;
				ResponseAutoRemove = m_owner.QMsgResponseAutoRemove;
				ResponseRemoveTime = m_owner.QMsgResponseRemoveTime;
			}
		}

		/// <summary>
		/// No validation is needed because the controls already keep the times within 1–60, so this
		/// always returns true.
		/// </summary>
		public bool UpdatePreferences()
		{
			m_msgRemoveTime = System.Convert.ToInt32(nudNotReceived.Value);
			m_respRemoveTime = System.Convert.ToInt32(nudReceived.Value);
			m_msgAutoRemove = cbNotReceived.Checked;
			m_respAutoRemove = cbReceived.Checked;
			return(true);
		}

		/// <summary>
		/// Throws away unsaved edits by showing the committed field values again.
		/// </summary>
		public void CancelChanges()
		{
			nudNotReceived.Value = m_msgRemoveTime;
			nudReceived.Value = m_respRemoveTime;
			cbNotReceived.Checked = m_msgAutoRemove;
			cbReceived.Checked = m_respAutoRemove;
		}

		#endregion
		#region Properties
		public CtiClientCommon.ICtiClient Owner
		{
			get
			{
				return m_owner;
			}
			set
			{
				m_owner = value;
			}
		}

		public bool MessageAutoRemove
		{
			get{return m_msgAutoRemove;}
			set
			{
				m_msgAutoRemove = value;
				cbNotReceived.Checked = value;
			}
		}

		public bool ResponseAutoRemove
		{
			get{return m_respAutoRemove;}
			set
			{
				m_respAutoRemove = value;
				cbReceived.Checked = value;
			}
		}

		/// <summary>
		/// The field is written before the control, so a value outside 1–60 is stored and then
		/// makes NumericUpDown throw ArgumentOutOfRangeException.
		/// </summary>
		public int MessageRemoveTime
		{
			get{return m_msgRemoveTime;}
			set
			{
				m_msgRemoveTime = value;
				nudNotReceived.Value = value;
			}
		}

		public int ResponseRemoveTime
		{
			get{return m_respRemoveTime;}
			set
			{
				m_respRemoveTime = value;
				nudReceived.Value = value;
			}
		}
		#endregion

        #region Misc Event Handlers
        private void cbReceived_CheckedChanged(object sender, EventArgs e)
        {
        }
        #endregion

    }
}
