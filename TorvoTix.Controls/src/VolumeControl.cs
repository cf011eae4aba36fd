/*
 * Draws a black volume strip with a caption, a minus and a plus label, a white bar, and nine small
 * panels that act as level dots. Clicking minus, plus or a dot never changes the level itself. It
 * only raises VolumeDownClick or VolumeUpClick, and the dots are recoloured only when the Volume
 * property is set. OnResize spreads the dots across the control's width, and Text reads and writes
 * the caption label.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Timers;

#endregion

namespace TorvoTix.Controls
{
	/// <summary>
	/// Volume control that mimicks the Creative Sound Blaster volume control
	/// </summary>
	public class VolumeControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Starts at 0, but nothing recolours the dots until Volume is set, so they keep the red
		/// colour the designer gave them.
		/// </summary>
		private int m_volume = 0;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label volDown;
		private System.Windows.Forms.Label volUp;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel pnlWhite;
		private System.Windows.Forms.Panel vol1;
		private System.Windows.Forms.Panel vol2;
		private System.Windows.Forms.Panel vol3;
		private System.Windows.Forms.Panel vol6;
		private System.Windows.Forms.Panel vol5;
		private System.Windows.Forms.Panel vol4;
		private System.Windows.Forms.Panel vol9;
		private System.Windows.Forms.Panel vol8;
		private System.Windows.Forms.Panel vol7;

		public VolumeControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// All nine dots share one handler, which tells them apart by their Tag rather than by
			// which control was clicked.
			vol1.Click += new EventHandler(vol_Click);
			vol2.Click += new EventHandler(vol_Click);
			vol3.Click += new EventHandler(vol_Click);
			vol4.Click += new EventHandler(vol_Click);
			vol5.Click += new EventHandler(vol_Click);
			vol6.Click += new EventHandler(vol_Click);
			vol7.Click += new EventHandler(vol_Click);
			vol8.Click += new EventHandler(vol_Click);
			vol9.Click += new EventHandler(vol_Click);
			// OnResize changes only Left, so the dots stay 6 by 6 at any control width.
			vol1.Size = new Size(6,6);
			vol2.Size = new Size(6,6);
			vol3.Size = new Size(6,6);
			vol4.Size = new Size(6,6);
			vol5.Size = new Size(6,6);
			vol6.Size = new Size(6,6);
			vol7.Size = new Size(6,6);
			vol8.Size = new Size(6,6);
			vol9.Size = new Size(6,6);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Dots span the middle 60% of the width, starting at one fifth. At the designed width
			// of 192 the start is 38 and the step is Convert.ToInt32(12.8) = 13, so dots sit at
			// 38, 51, ..., 142. The plus sign moves to 172 and the white bar becomes 191 - 58 - 5
			// = 128 wide.
			int cli = this.Width/5;
			// The step is rounded once and then added eight times. At a width of 300 the start is
			// 60 and the step is exactly 20, so the last dot lands at 220.
			int spc = System.Convert.ToInt32(this.Width*0.6f/9.0f);
			vol1.Left = cli;
			cli += spc;
			vol2.Left = cli;
			cli += spc;
			vol3.Left = cli;
			cli += spc;
			vol4.Left = cli;
			cli += spc;
			vol5.Left = cli;
			cli += spc;
			vol6.Left = cli;
			cli += spc;
			vol7.Left = cli;
			cli += spc;
			vol8.Left = cli;
			cli += spc;
			vol9.Left = cli;
			// Keeps the plus label 1 pixel inside the right edge whatever its autosized width.
			volUp.Left = this.Width-volUp.Width-1;
			// Must follow the volUp move, since the bar width is measured to its new right edge.
			pnlWhite.Width = volUp.Right-pnlWhite.Left-5;
		}

		/// <summary>
		/// Each dot's Tag holds its level as text, "1" to "9". A click raises one down or up event
		/// toward that level, never several, whatever the distance. Clicking the current level
		/// raises nothing, and a Tag that does not parse is ignored.
		/// </summary>
		private void vol_Click(object sender, EventArgs e)
		{
			int i = 0;
			// The cast throws if the sender is not a Control, but only the dots are wired to this
			// handler.
			Control ctl = (Control)sender;
			if (ctl.Tag!=null)
			{
				if (int.TryParse(System.Convert.ToString(ctl.Tag),out i))
				{
					if (i<m_volume)
					{
						volDown_Click(sender,e);
					}
					else if (i>m_volume)
					{
						volUp_Click(sender,e);
					}
				}
			}
		}
		/// <summary>
		/// Redirects Text to the caption label, so setting Text on the control changes the word
		/// shown in the top left.
		/// </summary>
		public override string Text
		{
			get
			{
				return label3.Text;
			}
			set
			{
				label3.Text = value;
			}
		}
		/// <summary>
		/// Setting this only redraws the dots; it raises no event.
		/// </summary>
		public int Volume
		{
			get
			{
				return m_volume;
			}
			set
			{
				m_volume = value;
				updateVolumeDisplay();
			}
		}
		/// <summary>
		/// Dot n is red when n &lt;= volume. The value is not clamped: 9 or more lights every dot,
		/// and 0 or less lights none.
		/// </summary>
		private void updateVolumeDisplay()
		{
			int i = 0;
			// Each entry is the colour for one dot: entry k belongs to vol(k+1).
			ArrayList colors = new ArrayList(11);
			for (i=1;i<=10;i++)
			{
				if (i<=m_volume)
					colors.Add(Color.DarkRed);
				else
					colors.Add(Color.DarkGray);
			}
			vol1.BackColor = (Color)colors[0];
			vol2.BackColor = (Color)colors[1];
			vol3.BackColor = (Color)colors[2];
			vol4.BackColor = (Color)colors[3];
			vol5.BackColor = (Color)colors[4];
			vol6.BackColor = (Color)colors[5];
			vol7.BackColor = (Color)colors[6];
			vol8.BackColor = (Color)colors[7];
			vol9.BackColor = (Color)colors[8];
		}

		public event EventHandler VolumeUpClick;

		public event EventHandler VolumeDownClick;

		/// <summary>
		/// The sender is always this control, even when the click came from a dot.
		/// </summary>
		private void volUp_Click(object sender, EventArgs e)
		{
			// The null check keeps a click with no subscribers from throwing.
			if (VolumeUpClick != null) this.VolumeUpClick(this,e);
		}

		private void volDown_Click(object sender, EventArgs e)
		{
			if (VolumeDownClick != null) this.VolumeDownClick(this,e);
		}

		/// <summary> 
		/// Clean up any resources being used.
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
			// The base call also disposes the labels and panels held in Controls.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.volDown = new System.Windows.Forms.Label();
            this.volUp = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlWhite = new System.Windows.Forms.Panel();
            this.vol1 = new System.Windows.Forms.Panel();
            this.vol2 = new System.Windows.Forms.Panel();
            this.vol3 = new System.Windows.Forms.Panel();
            this.vol6 = new System.Windows.Forms.Panel();
            this.vol5 = new System.Windows.Forms.Panel();
            this.vol4 = new System.Windows.Forms.Panel();
            this.vol9 = new System.Windows.Forms.Panel();
            this.vol8 = new System.Windows.Forms.Panel();
            this.vol7 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // volDown
            // 
            this.volDown.AutoSize = true;
            this.volDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.volDown.ForeColor = System.Drawing.Color.White;
            this.volDown.Location = new System.Drawing.Point(3, 14);
            this.volDown.Name = "volDown";
            this.volDown.Size = new System.Drawing.Size(15, 20);
            this.volDown.TabIndex = 0;
            this.volDown.Text = "-";
            this.volDown.Click += new System.EventHandler(this.volDown_Click);
            // 
            // volUp
            // 
            this.volUp.AutoSize = true;
            this.volUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.volUp.ForeColor = System.Drawing.Color.White;
            this.volUp.Location = new System.Drawing.Point(171, 14);
            this.volUp.Name = "volUp";
            this.volUp.Size = new System.Drawing.Size(19, 20);
            this.volUp.TabIndex = 1;
            this.volUp.Text = "+";
            this.volUp.Click += new System.EventHandler(this.volUp_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(5, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Volume";
            // 
            // pnlWhite
            // 
            this.pnlWhite.BackColor = System.Drawing.Color.White;
            this.pnlWhite.Location = new System.Drawing.Point(58, 12);
            this.pnlWhite.Name = "pnlWhite";
            this.pnlWhite.Size = new System.Drawing.Size(128, 2);
            this.pnlWhite.TabIndex = 3;
            // 
            // vol1
            // 
            this.vol1.BackColor = System.Drawing.Color.DarkRed;
            this.vol1.Location = new System.Drawing.Point(39, 22);
            this.vol1.Name = "vol1";
            this.vol1.Size = new System.Drawing.Size(6, 6);
            this.vol1.TabIndex = 5;
            this.vol1.Tag = "1";
            // 
            // vol2
            // 
            this.vol2.BackColor = System.Drawing.Color.DarkRed;
            this.vol2.Location = new System.Drawing.Point(52, 22);
            this.vol2.Name = "vol2";
            this.vol2.Size = new System.Drawing.Size(6, 6);
            this.vol2.TabIndex = 6;
            this.vol2.Tag = "2";
            // 
            // vol3
            // 
            this.vol3.BackColor = System.Drawing.Color.DarkRed;
            this.vol3.Location = new System.Drawing.Point(65, 22);
            this.vol3.Name = "vol3";
            this.vol3.Size = new System.Drawing.Size(6, 6);
            this.vol3.TabIndex = 7;
            this.vol3.Tag = "3";
            // 
            // vol6
            // 
            this.vol6.BackColor = System.Drawing.Color.DarkRed;
            this.vol6.Location = new System.Drawing.Point(104, 22);
            this.vol6.Name = "vol6";
            this.vol6.Size = new System.Drawing.Size(6, 6);
            this.vol6.TabIndex = 10;
            this.vol6.Tag = "6";
            // 
            // vol5
            // 
            this.vol5.BackColor = System.Drawing.Color.DarkRed;
            this.vol5.Location = new System.Drawing.Point(91, 22);
            this.vol5.Name = "vol5";
            this.vol5.Size = new System.Drawing.Size(6, 6);
            this.vol5.TabIndex = 9;
            this.vol5.Tag = "5";
            // 
            // vol4
            // 
            this.vol4.BackColor = System.Drawing.Color.DarkRed;
            this.vol4.Location = new System.Drawing.Point(78, 22);
            this.vol4.Name = "vol4";
            this.vol4.Size = new System.Drawing.Size(6, 6);
            this.vol4.TabIndex = 8;
            this.vol4.Tag = "4";
            // 
            // vol9
            // 
            this.vol9.BackColor = System.Drawing.Color.DarkRed;
            this.vol9.Location = new System.Drawing.Point(144, 22);
            this.vol9.Name = "vol9";
            this.vol9.Size = new System.Drawing.Size(6, 6);
            this.vol9.TabIndex = 13;
            this.vol9.Tag = "9";
            // 
            // vol8
            // 
            this.vol8.BackColor = System.Drawing.Color.DarkRed;
            this.vol8.Location = new System.Drawing.Point(131, 22);
            this.vol8.Name = "vol8";
            this.vol8.Size = new System.Drawing.Size(6, 6);
            this.vol8.TabIndex = 12;
            this.vol8.Tag = "8";
            // 
            // vol7
            // 
            this.vol7.BackColor = System.Drawing.Color.DarkRed;
            this.vol7.Location = new System.Drawing.Point(118, 22);
            this.vol7.Name = "vol7";
            this.vol7.Size = new System.Drawing.Size(6, 6);
            this.vol7.TabIndex = 11;
            this.vol7.Tag = "7";
            // 
            // VolumeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.vol9);
            this.Controls.Add(this.vol8);
            this.Controls.Add(this.vol7);
            this.Controls.Add(this.vol6);
            this.Controls.Add(this.vol5);
            this.Controls.Add(this.vol4);
            this.Controls.Add(this.vol3);
            this.Controls.Add(this.vol2);
            this.Controls.Add(this.vol1);
            this.Controls.Add(this.pnlWhite);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.volUp);
            this.Controls.Add(this.volDown);
            this.Name = "VolumeControl";
            this.Size = new System.Drawing.Size(192, 36);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		
	}
}
