/*
 * Builds a settings panel in which one checkbox enables or greys out all other inputs. Two text
 * boxes hold a minimum wait as minutes and seconds, two more hold a clear-after time as hours and
 * minutes, and a second checkbox holds a flag. Public properties convert between these controls
 * and TimeSpan or bool values. Key and text handlers keep entries to digits and cap the minute and
 * second boxes at 59. The Load handler lines the boxes up in columns once resources have sized the
 * labels.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ServiceConfig
{
	public class AlertsPrefs : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkEnableAbandonedAlerts;
		private System.Windows.Forms.Label lblMinimumWaitTime;
		private System.Windows.Forms.TextBox txtMinimumWaitMinutes;
		private System.Windows.Forms.Label lblMinimumWaitMinutes;
		private System.Windows.Forms.Label lblMinimumWaitSeconds;
		private System.Windows.Forms.TextBox txtMinimumWaitSeconds;
		private System.Windows.Forms.Label lblClearCallsMinutes;
		private System.Windows.Forms.TextBox txtClearCallsMinutes;
		private System.Windows.Forms.Label lblClearCallsHours;
		private System.Windows.Forms.TextBox txtClearCallsHours;
		private System.Windows.Forms.Label lblClearCallsAfter;
		private System.Windows.Forms.CheckBox chkClearIfReturns;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertsPrefs));
            this.label1 = new System.Windows.Forms.Label();
            this.chkEnableAbandonedAlerts = new System.Windows.Forms.CheckBox();
            this.lblMinimumWaitTime = new System.Windows.Forms.Label();
            this.txtMinimumWaitMinutes = new System.Windows.Forms.TextBox();
            this.lblMinimumWaitMinutes = new System.Windows.Forms.Label();
            this.lblMinimumWaitSeconds = new System.Windows.Forms.Label();
            this.txtMinimumWaitSeconds = new System.Windows.Forms.TextBox();
            this.lblClearCallsMinutes = new System.Windows.Forms.Label();
            this.txtClearCallsMinutes = new System.Windows.Forms.TextBox();
            this.lblClearCallsHours = new System.Windows.Forms.Label();
            this.txtClearCallsHours = new System.Windows.Forms.TextBox();
            this.lblClearCallsAfter = new System.Windows.Forms.Label();
            this.chkClearIfReturns = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Name = "label1";
            // 
            // chkEnableAbandonedAlerts
            // 
            resources.ApplyResources(this.chkEnableAbandonedAlerts, "chkEnableAbandonedAlerts");
            this.chkEnableAbandonedAlerts.Name = "chkEnableAbandonedAlerts";
            this.chkEnableAbandonedAlerts.UseVisualStyleBackColor = true;
            this.chkEnableAbandonedAlerts.CheckedChanged += new System.EventHandler(this.chkEnableAbandonedAlerts_CheckedChanged);
            // 
            // lblMinimumWaitTime
            // 
            resources.ApplyResources(this.lblMinimumWaitTime, "lblMinimumWaitTime");
            this.lblMinimumWaitTime.Name = "lblMinimumWaitTime";
            // 
            // txtMinimumWaitMinutes
            // 
            resources.ApplyResources(this.txtMinimumWaitMinutes, "txtMinimumWaitMinutes");
            this.txtMinimumWaitMinutes.Name = "txtMinimumWaitMinutes";
            this.txtMinimumWaitMinutes.TextChanged += new System.EventHandler(this.txt_TextChanged);
            this.txtMinimumWaitMinutes.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_KeyPress);
            // 
            // lblMinimumWaitMinutes
            // 
            resources.ApplyResources(this.lblMinimumWaitMinutes, "lblMinimumWaitMinutes");
            this.lblMinimumWaitMinutes.Name = "lblMinimumWaitMinutes";
            // 
            // lblMinimumWaitSeconds
            // 
            resources.ApplyResources(this.lblMinimumWaitSeconds, "lblMinimumWaitSeconds");
            this.lblMinimumWaitSeconds.Name = "lblMinimumWaitSeconds";
            // 
            // txtMinimumWaitSeconds
            // 
            resources.ApplyResources(this.txtMinimumWaitSeconds, "txtMinimumWaitSeconds");
            this.txtMinimumWaitSeconds.Name = "txtMinimumWaitSeconds";
            this.txtMinimumWaitSeconds.TextChanged += new System.EventHandler(this.txt_TextChanged);
            this.txtMinimumWaitSeconds.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_KeyPress);
            // 
            // lblClearCallsMinutes
            // 
            resources.ApplyResources(this.lblClearCallsMinutes, "lblClearCallsMinutes");
            this.lblClearCallsMinutes.Name = "lblClearCallsMinutes";
            // 
            // txtClearCallsMinutes
            // 
            resources.ApplyResources(this.txtClearCallsMinutes, "txtClearCallsMinutes");
            this.txtClearCallsMinutes.Name = "txtClearCallsMinutes";
            this.txtClearCallsMinutes.TextChanged += new System.EventHandler(this.txt_TextChanged);
            this.txtClearCallsMinutes.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_KeyPress);
            // 
            // lblClearCallsHours
            // 
            resources.ApplyResources(this.lblClearCallsHours, "lblClearCallsHours");
            this.lblClearCallsHours.Name = "lblClearCallsHours";
            // 
            // txtClearCallsHours
            // 
            resources.ApplyResources(this.txtClearCallsHours, "txtClearCallsHours");
            this.txtClearCallsHours.Name = "txtClearCallsHours";
            this.txtClearCallsHours.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_KeyPress);
            // 
            // lblClearCallsAfter
            // 
            resources.ApplyResources(this.lblClearCallsAfter, "lblClearCallsAfter");
            this.lblClearCallsAfter.Name = "lblClearCallsAfter";
            // 
            // chkClearIfReturns
            // 
            resources.ApplyResources(this.chkClearIfReturns, "chkClearIfReturns");
            this.chkClearIfReturns.Name = "chkClearIfReturns";
            this.chkClearIfReturns.UseVisualStyleBackColor = true;
            // 
            // AlertsPrefs
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkClearIfReturns);
            this.Controls.Add(this.lblClearCallsMinutes);
            this.Controls.Add(this.txtClearCallsMinutes);
            this.Controls.Add(this.lblClearCallsHours);
            this.Controls.Add(this.txtClearCallsHours);
            this.Controls.Add(this.lblClearCallsAfter);
            this.Controls.Add(this.lblMinimumWaitSeconds);
            this.Controls.Add(this.txtMinimumWaitSeconds);
            this.Controls.Add(this.lblMinimumWaitMinutes);
            this.Controls.Add(this.txtMinimumWaitMinutes);
            this.Controls.Add(this.lblMinimumWaitTime);
            this.Controls.Add(this.chkEnableAbandonedAlerts);
            this.Controls.Add(this.label1);
            this.Name = "AlertsPrefs";
            this.Load += new System.EventHandler(this.AlertsPrefs_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#region Public Properties
		/// <summary>
		/// The getter turns an empty or unparsable box into 0, because TryParse leaves its out
		/// value at 0 on failure; for example, "2" and "30" give 150 minutes. The setter truncates
		/// TotalHours, so 1 day 2 h 15 min writes "26" and "15". The hours box has no 59 cap, so
		/// the 26 stays.
		/// </summary>
		public TimeSpan AutoClearTime
		{
			get
			{
				int nHours = 0;
				int nMinutes = 0;
				try
				{
					int.TryParse(txtClearCallsHours.Text, out nHours);
					int.TryParse(txtClearCallsMinutes.Text, out nMinutes);
				}
				catch(Exception){}
				return TimeSpan.FromMinutes((nHours * 60) + nMinutes);
			}
			set
			{
				txtClearCallsHours.Text = ((int)value.TotalHours).ToString();
				txtClearCallsMinutes.Text = value.Minutes.ToString();
			}
		}

		public bool ClearOnDuplicateID
		{
			get{return chkClearIfReturns.Checked;}
			set{chkClearIfReturns.Checked = value;}
		}

		public bool EnableAlerts
		{
			get{return chkEnableAbandonedAlerts.Checked;}
			// The handler is called directly because assigning an unchanged Checked value raises
			// no CheckedChanged event. Without this call, setting false on a freshly loaded panel
			// would leave the dependent controls enabled.
			set
			{
				chkEnableAbandonedAlerts.Checked = value;
				chkEnableAbandonedAlerts_CheckedChanged(chkEnableAbandonedAlerts, new EventArgs());
			}
		}

		/// <summary>
		/// The result is minutes times 60 plus seconds, with unparsable boxes read as 0; for
		/// example, "1" and "30" give 90 seconds. The setter writes only the Minutes and Seconds
		/// components of the value.
		/// </summary>
		public TimeSpan MinWaitTime
		{
			get
			{
				int nMins = 0;
				int nSecs = 0;
				try
				{
					int.TryParse(txtMinimumWaitMinutes.Text, out nMins);
					int.TryParse(txtMinimumWaitSeconds.Text, out nSecs);
				}
				catch(Exception){}
				return TimeSpan.FromSeconds((nMins * 60) + nSecs);
			}
			set
			{
				txtMinimumWaitMinutes.Text = value.Minutes.ToString();
				txtMinimumWaitSeconds.Text = value.Seconds.ToString();
			}
		}
		#endregion

		public AlertsPrefs()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The first column of boxes starts 10 px past the right edge of whichever row caption is
		/// wider. Each unit label sits 5 px after its box, and the second column starts 10 px past
		/// the wider unit label. Comparing widths picks the correct right edge only when both
		/// captions share a left edge.
		/// </summary>
		private void AlertsPrefs_Load(object sender, System.EventArgs e)
		{
			try
			{
				int nTxtLeft;
				if(lblMinimumWaitTime.Width > lblClearCallsAfter.Width)
					nTxtLeft = lblMinimumWaitTime.Right + 10;
				else nTxtLeft = lblClearCallsAfter.Right + 10;
				txtMinimumWaitMinutes.Left = nTxtLeft;
				txtClearCallsHours.Left = nTxtLeft;

				lblMinimumWaitMinutes.Left = txtMinimumWaitMinutes.Right + 5;
				lblClearCallsHours.Left = txtClearCallsHours.Right + 5;

				if(lblMinimumWaitMinutes.Width > lblClearCallsHours.Width)
					nTxtLeft = lblMinimumWaitMinutes.Right + 10;
				else nTxtLeft = lblClearCallsHours.Right + 10;
				txtMinimumWaitSeconds.Left = nTxtLeft;
				txtClearCallsMinutes.Left = nTxtLeft;

				lblMinimumWaitSeconds.Left = txtMinimumWaitSeconds.Right + 5;
				lblClearCallsMinutes.Left = txtClearCallsMinutes.Right + 5;
			}
			catch(Exception ex){TorvoTix.UdpEvent.LogUtil.Log("AlertsPrefs_Load: " + ex.Message);}
		}

		/// <summary>
		/// Setting Handled discards the key, so typed text stays numeric. Control characters such
		/// as Backspace still pass, so the user can edit.
		/// </summary>
		private void txt_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			try
			{
				if(!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
					e.Handled = true;
			}
			catch(Exception ex){TorvoTix.UdpEvent.LogUtil.Log("AlertsPrefs.txt_KeyPress: " + ex.Message);}
		}

		/// <summary>
		/// This handler is attached to the two minutes boxes and the seconds box but not to the
		/// hours box. Typing "75" is replaced by "59", and that assignment raises TextChanged
		/// again, which ends there because 59 is not above 59.
		/// </summary>
		private void txt_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				short nTime = 0;
				short.TryParse(((TextBox)sender).Text, out nTime);
				if(nTime > 59)
				{
					int nNewTime = 59;
					((TextBox)sender).Text = nNewTime.ToString();
				}
			}
			catch(Exception ex){TorvoTix.UdpEvent.LogUtil.Log("AlertsPrefs.txt_TextChanged: " + ex.Message);}
		}

		/// <summary>
		/// Every dependent label, box and checkbox follows the enable checkbox, so the values can't
		/// be edited while it is cleared.
		/// </summary>
		private void chkEnableAbandonedAlerts_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				lblMinimumWaitTime.Enabled = chkEnableAbandonedAlerts.Checked;
				txtMinimumWaitMinutes.Enabled = chkEnableAbandonedAlerts.Checked;
				lblMinimumWaitMinutes.Enabled = chkEnableAbandonedAlerts.Checked;
				txtMinimumWaitSeconds.Enabled = chkEnableAbandonedAlerts.Checked;
				lblMinimumWaitSeconds.Enabled = chkEnableAbandonedAlerts.Checked;
				lblClearCallsAfter.Enabled = chkEnableAbandonedAlerts.Checked;
				txtClearCallsHours.Enabled = chkEnableAbandonedAlerts.Checked;
				lblClearCallsHours.Enabled = chkEnableAbandonedAlerts.Checked;
				txtClearCallsMinutes.Enabled = chkEnableAbandonedAlerts.Checked;
				lblClearCallsMinutes.Enabled = chkEnableAbandonedAlerts.Checked;
				chkClearIfReturns.Enabled = chkEnableAbandonedAlerts.Checked;
			}
			catch(Exception ex){TorvoTix.UdpEvent.LogUtil.Log("AlertsPrefs.chkEnableAbandonedAlerts_CheckedChanged: " + ex.Message);}
		}
	}
}
