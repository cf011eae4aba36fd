/*
 * Provides a preferences page that edits the internal dial-plan length, an emergency number and a
 * list of numbers exempt from the internal dial plan. Initialize loads starting values from the
 * owner's active manager through SetInitialValues, which fills the controls and records the same
 * values in m_len, m_emergency and m_exceptions as the committed state. UpdatePreferences copies
 * the current control values into those fields, and CancelChanges pushes the fields back into the
 * controls. Owner must be set before Initialize, or the controls keep their designer defaults.
 */
using System;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using CtiClientCommon;
using ElriNia;
using XmlPro;

namespace TorvoTix.CtiClient
{
    /// <summary>
    /// General dial preferences such as dialing rules and emergency number
    /// </summary>
    public class DialPrefs : System.Windows.Forms.UserControl, CtiClientCommon.IPreferences
    {
        #region ---------------------- private properties -------------------------
		private string prefName = "Dialing Rules";
        /// <summary>
        /// Default of 2 matches the first dial-plan entry, since index 0 stands for two digits.
        /// </summary>
        private int m_len = 2;
        private string m_emergency;
        private string[] m_exceptions;	// List of numbers exempt from internal dial plan restrictions

        private CtiClientCommon.ICtiClient m_owner;
        #endregion -------------------- private properties -------------------------

        #region ----------------- public form properties -------------------------

        public DialPrefs()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

			// Starting on the first entry makes DialPlanLength read 2 until SetInitialValues picks
			// another entry.
			cbPlan.SelectedIndex = 0;
        }


        public virtual ICtiClient Owner 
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
        

        /// <summary>
        /// Number of digits in the internal dialplan
        /// </summary>
        public virtual int DialPlanLength 
        {
            get 
            {
                // An index of -1 means no entry is chosen; the getter resets it to 0 so the result
                // is never below 2.
                if (this.cbPlan.SelectedIndex < 0)
                    this.cbPlan.SelectedIndex = 0;
				// Position maps to digit count by adding 2, so index 3 gives 5; with seven entries
				// the range is 2 to 8.
				return this.cbPlan.SelectedIndex + 2;				
			}
        }

        /// <summary>
        /// Emergency Number
        /// </summary>
        public virtual string EmergencyNumber 
        {
            get 
            {
                return txtEmergency.Text;
            }
        }

        /// <summary>
        /// Used to send original values to the form
        /// </summary>
        /// <param name="digits"></param>
        /// <param name="emergency"></param>
        /// <param name="exceptions"></param>
        public virtual void SetInitialValues(int digits, string emergency, string[] exceptions)
        {
			// A digit count of 1 or less leaves both the selection and m_len untouched. A larger
			// count is clamped to the last entry: 12 gives index 10, clamped to 6, while m_len
			// still records 12.
			if (digits > 1)
			{
				int index = digits - 2;
				if (index > (this.cbPlan.Items.Count - 1))
					index = this.cbPlan.Items.Count - 1;
				this.cbPlan.SelectedIndex = index;
				this.m_len = digits;
			}
            txtEmergency.Text = emergency;
            m_emergency = emergency;
			// Clearing first keeps repeated calls, such as from CancelChanges, from stacking
			// duplicate entries; exceptions must not be null because the loop reads its Length.
			lbNumbers.Items.Clear();
            m_exceptions = exceptions;
			for(int i=0; i<exceptions.Length; i++)
			{
				this.lbNumbers.Items.Add(exceptions[i]);
			}
			// Each input sits 3 pixels right of its label, then both move to the larger of the two
			// positions so they line up; labels ending at 80 and 95 put both inputs at 98.
			cbPlan.Left = label1.Right + 3;
			txtEmergency.Left = lblEmergency.Right + 3;
			if (cbPlan.Left > txtEmergency.Left)
			{
				txtEmergency.Left = cbPlan.Left;
			}
			else
			{
				cbPlan.Left = txtEmergency.Left;
			}
		}


        /// <summary>
        /// The list of exception numbers "as is"
        /// </summary>
        public virtual string[] ExceptionNumbers
        {
            get
            {
				// Create a string array to hold the special numbers, and copy 'em
				// into it.
				string[] specials = new string[lbNumbers.Items.Count];
				// A fresh array is built on each read, so the snapshot taken by UpdatePreferences
				// is not changed by later list edits.
				for (int x=0; x < lbNumbers.Items.Count; x++)
				{
					specials[x] = lbNumbers.Items[x].ToString();
				}
				return specials;
            }
        }
        #endregion ----------------- public form properties -------------------------

		#region ---------------- IPreferences interface ---------------------
		public String PreferenceName
		{
			get { return prefName; }
		}
		public bool Hidden
		{
			get { return this.Visible; }
			set { this.Visible = value; }
		}

		#region public virtual void Initialize()
		public virtual void Initialize()
		{
			if (m_owner != null)
			{

				// ActiveManager must be an ElriNiaManager, or the cast throws. Without an owner, the
				// form keeps its defaults.
				SetInitialValues(((ElriNiaManager)m_owner.ActiveManager).DialPlanLength,
					((ElriNiaManager)m_owner.ActiveManager).EmergencyNumber,
					((ElriNiaManager)m_owner.ActiveManager).DialingRules);

				// In this mode the exception list and emergency box are hidden, leaving only the
				// dial-plan group, though their values are still loaded.
				if (m_owner.IsJapan)
				{
					this.pnlMiddle.Visible = false;
					this.gbEmergency.Visible = false;
				}
			}
		}

		#endregion

		#region public Boolean UpdatePreferences
		public bool UpdatePreferences()
		{
            // Reading DialPlanLength can itself change the selection if none was chosen; the
            // method returns true in every case.
            m_len = DialPlanLength;
            m_emergency = EmergencyNumber;
            m_exceptions = ExceptionNumbers;
            return true;
		}
		
		#endregion

		#region public void CancelChanges()
		public void CancelChanges()
		{
            // Needs SetInitialValues or UpdatePreferences to have run first, since m_exceptions
            // starts null and SetInitialValues reads its Length.
            SetInitialValues(m_len, m_emergency, m_exceptions);
		}
		
		#endregion
		#endregion
		#region event handlers
		#region ----------------- control event handlers -------------------------

        private void btnNew_Click(object sender, System.EventArgs e)
        {
            ServiceConfig.frmNewSpecial dlg = new ServiceConfig.frmNewSpecial();
            DialogResult res = dlg.ShowDialog(this);
            if (res == DialogResult.OK)
            {
                string sStr = dlg.Number;
                // Empty input is dropped; duplicates are not checked, so one number can appear
                // twice.
                if (sStr.Length > 0)
                {
                    lbNumbers.Items.Add(sStr);
                }
            }
        }

        private void btnDel_Click(object sender, System.EventArgs e)
        {
            // With nothing selected SelectedIndex is -1 and the click does nothing.
            if (lbNumbers.SelectedIndex >= 0)
            {
                lbNumbers.Items.RemoveAt(lbNumbers.SelectedIndex);
            }
        }

		#endregion ----------------- control event handlers -------------------------
		#endregion

        #region ------------------------- Windows codegen -------------------------

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not from a finalizer.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
		private System.Windows.Forms.Panel pnlMiddle;
		private System.Windows.Forms.Panel pnlLeft;
		private System.Windows.Forms.ListBox lbNumbers;
		private System.Windows.Forms.Label lblExcep;
		private System.Windows.Forms.Panel pnlRight;
		private System.Windows.Forms.Button btnDel;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.GroupBox gbEmergency;
		private System.Windows.Forms.TextBox txtEmergency;
        private System.Windows.Forms.Label lblEmergency;
		private System.Windows.Forms.GroupBox gbInternal;
		/// <summary>
		/// The position of the chosen entry, not its text, sets the dial-plan length.
		/// </summary>
		private System.Windows.Forms.DomainUpDown cbPlan;
		private System.Windows.Forms.Label label1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialPrefs));
			this.pnlMiddle = new System.Windows.Forms.Panel();
			this.pnlLeft = new System.Windows.Forms.Panel();
			this.lbNumbers = new System.Windows.Forms.ListBox();
			this.lblExcep = new System.Windows.Forms.Label();
			this.pnlRight = new System.Windows.Forms.Panel();
			this.btnDel = new System.Windows.Forms.Button();
			this.btnNew = new System.Windows.Forms.Button();
			this.gbEmergency = new System.Windows.Forms.GroupBox();
			this.txtEmergency = new System.Windows.Forms.TextBox();
			this.lblEmergency = new System.Windows.Forms.Label();
			this.gbInternal = new System.Windows.Forms.GroupBox();
			this.cbPlan = new System.Windows.Forms.DomainUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.pnlMiddle.SuspendLayout();
			this.pnlLeft.SuspendLayout();
			this.pnlRight.SuspendLayout();
			this.gbEmergency.SuspendLayout();
			this.gbInternal.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlMiddle
			// 
			this.pnlMiddle.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.pnlLeft,
																					this.pnlRight});
			resources.ApplyResources(this.pnlMiddle, "pnlMiddle");
			this.pnlMiddle.Name = "pnlMiddle";
			// 
			// pnlLeft
			// 
			this.pnlLeft.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.lbNumbers,
																				  this.lblExcep});
			resources.ApplyResources(this.pnlLeft, "pnlLeft");
			this.pnlLeft.Name = "pnlLeft";
			// 
			// lbNumbers
			// 
			resources.ApplyResources(this.lbNumbers, "lbNumbers");
			this.lbNumbers.Name = "lbNumbers";
			// 
			// lblExcep
			// 
			resources.ApplyResources(this.lblExcep, "lblExcep");
			this.lblExcep.Name = "lblExcep";
			// 
			// pnlRight
			// 
			this.pnlRight.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.btnDel,
																				   this.btnNew});
			resources.ApplyResources(this.pnlRight, "pnlRight");
			this.pnlRight.Name = "pnlRight";
			// 
			// btnDel
			// 
			resources.ApplyResources(this.btnDel, "btnDel");
			this.btnDel.Name = "btnDel";
			this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
			// 
			// btnNew
			// 
			resources.ApplyResources(this.btnNew, "btnNew");
			this.btnNew.Name = "btnNew";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// gbEmergency
			// 
			this.gbEmergency.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.txtEmergency,
																					  this.lblEmergency});
			resources.ApplyResources(this.gbEmergency, "gbEmergency");
			this.gbEmergency.Name = "gbEmergency";
			this.gbEmergency.TabStop = false;
			// 
			// txtEmergency
			// 
			resources.ApplyResources(this.txtEmergency, "txtEmergency");
			this.txtEmergency.Name = "txtEmergency";
			// 
			// lblEmergency
			// 
			resources.ApplyResources(this.lblEmergency, "lblEmergency");
			this.lblEmergency.Name = "lblEmergency";
			// 
			// gbInternal
			// 
			this.gbInternal.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.cbPlan,
																					 this.label1});
			resources.ApplyResources(this.gbInternal, "gbInternal");
			this.gbInternal.Name = "gbInternal";
			this.gbInternal.TabStop = false;
			// 
			// cbPlan
			// 
			this.cbPlan.Items.AddRange(new object[] {
														resources.GetString("cbPlan.Items"),
														resources.GetString("cbPlan.Items1"),
														resources.GetString("cbPlan.Items2"),
														resources.GetString("cbPlan.Items3"),
														resources.GetString("cbPlan.Items4"),
														resources.GetString("cbPlan.Items5"),
														resources.GetString("cbPlan.Items6")});
			resources.ApplyResources(this.cbPlan, "cbPlan");
			this.cbPlan.Name = "cbPlan";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// DialPrefs
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlMiddle,
																		  this.gbEmergency,
																		  this.gbInternal});
			this.Name = "DialPrefs";
			this.pnlMiddle.ResumeLayout(false);
			this.pnlLeft.ResumeLayout(false);
			this.pnlRight.ResumeLayout(false);
			this.gbEmergency.ResumeLayout(false);
			this.gbEmergency.PerformLayout();
			this.gbInternal.ResumeLayout(false);
			this.gbInternal.PerformLayout();
			this.ResumeLayout(false);

        }
        #endregion
		#endregion ------------------------- Windows codegen -------------------------
    }
}
