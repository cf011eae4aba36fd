/*
 * Provides a form whose native window is created with fixed styles and a zero size, so it can
 * exist without a visible footprint or taskbar entry.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CALTETIX.Softphone.DataMeeting.Common
{
	public class InvisibleForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		public InvisibleForm()
		{
			InitializeComponent();
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// Both style words are assigned outright, which discards whatever the base class
				// set.
				cp.ExStyle = 0x00000080;
				cp.Style = unchecked((int)0x90090000);
				cp.Width = 0;
				cp.Height = 0;
				return cp;
			}
		}

		#region Windows フォーム デザイナで生成されたコード 
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InvisibleForm));
			this.SuspendLayout();
			// 
			// InvisibleForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "InvisibleForm";
			this.ShowInTaskbar = false;
			this.Text = "InvisibleForm";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
