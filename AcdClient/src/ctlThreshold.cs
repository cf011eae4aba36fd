/*
 * A Windows Forms user control for editing one threshold setting: an enable check box, a default
 * row and two level rows, each with a value and a colour. The three number boxes hold the values.
 * Their ValueChanged handlers keep level 1 and the default equal, and keep level 2 on the proper
 * side of level 1 for the direction chosen through SetDirection. In duration mode, pickers showing
 * minutes and seconds take the boxes' place and mirror them both ways: SetDuration writes a picker
 * from a box, and each picker handler writes its box back. The colour combos are owner-drawn from
 * one static list of named colours, and the selected index maps directly into that list.
 * IsDuration and SetNoDefault have to be set before Load, because Load fixes the layout once.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Constants;

namespace AcdClient
{
    /// <summary>
    /// All child controls sit inside gbThreshold. Callers read and write the setting through
    /// Level1, Level2, the three colour properties, IsEnabled and Text.
    /// </summary>
    public class ctlThreshold : UserControl
    {
        private IContainer components;
        private GroupBox gbThreshold;
        private Label lblMoreNormal;
        private Label lblNormal;
        private ComboBox cbColor2;
        private Label lblColor2;
        private Label lblEntity2;
        private NumericUpDown numLevel2;
        private Label lblMore2;
        private Label lblLevel2;
        private ComboBox cbColor1;
        private Label lblColor1;
        private Label lblEntity1;
        private NumericUpDown numLevel1;
        private Label lblMore1;
        private Label lblLevel1;
        private ComboBox cbColorDefault;
        private Label lblColorDefault;
        private Label lblEntityNormal;
        /// <summary>
        /// numDefault, numLevel1 and numLevel2 hold the real values, each capped at 3600 in
        /// InitializeComponent. The three pickers below only show and edit those values as minutes
        /// and seconds when IsDuration is set.
        /// </summary>
        private NumericUpDown numDefault;
        private CheckBox chkEnable;
        private DateTimePicker dtpLevel2;
        private DateTimePicker dtpLevel1;
        private DateTimePicker dtpDefault;

        /// <summary>
        /// Releases the container only during explicit disposal, then lets the base class free the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout. Positions, texts and picker formats come from the resource
        /// file through ApplyResources. The number maxima and owner drawing of the combos are set
        /// in code. Layout and numeric initialisation are suspended around the work and resumed at
        /// the end.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ctlThreshold));
            this.gbThreshold = new System.Windows.Forms.GroupBox();
            this.dtpLevel2 = new System.Windows.Forms.DateTimePicker();
            this.dtpLevel1 = new System.Windows.Forms.DateTimePicker();
            this.dtpDefault = new System.Windows.Forms.DateTimePicker();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.cbColor2 = new System.Windows.Forms.ComboBox();
            this.lblColor2 = new System.Windows.Forms.Label();
            this.lblEntity2 = new System.Windows.Forms.Label();
            this.numLevel2 = new System.Windows.Forms.NumericUpDown();
            this.lblMore2 = new System.Windows.Forms.Label();
            this.lblLevel2 = new System.Windows.Forms.Label();
            this.cbColor1 = new System.Windows.Forms.ComboBox();
            this.lblColor1 = new System.Windows.Forms.Label();
            this.lblEntity1 = new System.Windows.Forms.Label();
            this.numLevel1 = new System.Windows.Forms.NumericUpDown();
            this.lblMore1 = new System.Windows.Forms.Label();
            this.lblLevel1 = new System.Windows.Forms.Label();
            this.cbColorDefault = new System.Windows.Forms.ComboBox();
            this.lblColorDefault = new System.Windows.Forms.Label();
            this.lblEntityNormal = new System.Windows.Forms.Label();
            this.numDefault = new System.Windows.Forms.NumericUpDown();
            this.lblMoreNormal = new System.Windows.Forms.Label();
            this.lblNormal = new System.Windows.Forms.Label();
            this.gbThreshold.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numLevel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLevel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDefault)).BeginInit();
            this.SuspendLayout();
            // 
            // gbThreshold
            // 
            this.gbThreshold.BackColor = System.Drawing.SystemColors.Control;
            this.gbThreshold.Controls.Add(this.dtpLevel2);
            this.gbThreshold.Controls.Add(this.dtpLevel1);
            this.gbThreshold.Controls.Add(this.dtpDefault);
            this.gbThreshold.Controls.Add(this.chkEnable);
            this.gbThreshold.Controls.Add(this.cbColor2);
            this.gbThreshold.Controls.Add(this.lblColor2);
            this.gbThreshold.Controls.Add(this.lblEntity2);
            this.gbThreshold.Controls.Add(this.numLevel2);
            this.gbThreshold.Controls.Add(this.lblMore2);
            this.gbThreshold.Controls.Add(this.lblLevel2);
            this.gbThreshold.Controls.Add(this.cbColor1);
            this.gbThreshold.Controls.Add(this.lblColor1);
            this.gbThreshold.Controls.Add(this.lblEntity1);
            this.gbThreshold.Controls.Add(this.numLevel1);
            this.gbThreshold.Controls.Add(this.lblMore1);
            this.gbThreshold.Controls.Add(this.lblLevel1);
            this.gbThreshold.Controls.Add(this.cbColorDefault);
            this.gbThreshold.Controls.Add(this.lblColorDefault);
            this.gbThreshold.Controls.Add(this.lblEntityNormal);
            this.gbThreshold.Controls.Add(this.numDefault);
            this.gbThreshold.Controls.Add(this.lblMoreNormal);
            this.gbThreshold.Controls.Add(this.lblNormal);
            resources.ApplyResources(this.gbThreshold, "gbThreshold");
            this.gbThreshold.Name = "gbThreshold";
            this.gbThreshold.TabStop = false;
            // 
            // dtpLevel2
            // 
            resources.ApplyResources(this.dtpLevel2, "dtpLevel2");
            this.dtpLevel2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpLevel2.Name = "dtpLevel2";
            this.dtpLevel2.ShowUpDown = true;
            // 
            // dtpLevel1
            // 
            resources.ApplyResources(this.dtpLevel1, "dtpLevel1");
            this.dtpLevel1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpLevel1.Name = "dtpLevel1";
            this.dtpLevel1.ShowUpDown = true;
            // 
            // dtpDefault
            // 
            resources.ApplyResources(this.dtpDefault, "dtpDefault");
            this.dtpDefault.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDefault.Name = "dtpDefault";
            this.dtpDefault.ShowUpDown = true;
            // 
            // chkEnable
            // 
            resources.ApplyResources(this.chkEnable, "chkEnable");
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.UseVisualStyleBackColor = true;
            // 
            // cbColor2
            // 
            this.cbColor2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbColor2.FormattingEnabled = true;
            resources.ApplyResources(this.cbColor2, "cbColor2");
            this.cbColor2.Name = "cbColor2";
            // 
            // lblColor2
            // 
            resources.ApplyResources(this.lblColor2, "lblColor2");
            this.lblColor2.Name = "lblColor2";
            // 
            // lblEntity2
            // 
            resources.ApplyResources(this.lblEntity2, "lblEntity2");
            this.lblEntity2.Name = "lblEntity2";
            // 
            // numLevel2
            // 
            resources.ApplyResources(this.numLevel2, "numLevel2");
            this.numLevel2.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.numLevel2.Name = "numLevel2";
            // 
            // lblMore2
            // 
            resources.ApplyResources(this.lblMore2, "lblMore2");
            this.lblMore2.Name = "lblMore2";
            // 
            // lblLevel2
            // 
            resources.ApplyResources(this.lblLevel2, "lblLevel2");
            this.lblLevel2.Name = "lblLevel2";
            // 
            // cbColor1
            // 
            this.cbColor1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbColor1.FormattingEnabled = true;
            resources.ApplyResources(this.cbColor1, "cbColor1");
            this.cbColor1.Name = "cbColor1";
            // 
            // lblColor1
            // 
            resources.ApplyResources(this.lblColor1, "lblColor1");
            this.lblColor1.Name = "lblColor1";
            // 
            // lblEntity1
            // 
            resources.ApplyResources(this.lblEntity1, "lblEntity1");
            this.lblEntity1.Name = "lblEntity1";
            // 
            // numLevel1
            // 
            resources.ApplyResources(this.numLevel1, "numLevel1");
            this.numLevel1.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.numLevel1.Name = "numLevel1";
            // 
            // lblMore1
            // 
            resources.ApplyResources(this.lblMore1, "lblMore1");
            this.lblMore1.Name = "lblMore1";
            // 
            // lblLevel1
            // 
            resources.ApplyResources(this.lblLevel1, "lblLevel1");
            this.lblLevel1.Name = "lblLevel1";
            // 
            // cbColorDefault
            // 
            this.cbColorDefault.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbColorDefault.FormattingEnabled = true;
            this.cbColorDefault.Items.AddRange(new object[] {
            resources.GetString("cbColorDefault.Items"),
            resources.GetString("cbColorDefault.Items1"),
            resources.GetString("cbColorDefault.Items2"),
            resources.GetString("cbColorDefault.Items3")});
            resources.ApplyResources(this.cbColorDefault, "cbColorDefault");
            this.cbColorDefault.Name = "cbColorDefault";
            // 
            // lblColorDefault
            // 
            resources.ApplyResources(this.lblColorDefault, "lblColorDefault");
            this.lblColorDefault.Name = "lblColorDefault";
            // 
            // lblEntityNormal
            // 
            resources.ApplyResources(this.lblEntityNormal, "lblEntityNormal");
            this.lblEntityNormal.Name = "lblEntityNormal";
            // 
            // numDefault
            // 
            resources.ApplyResources(this.numDefault, "numDefault");
            this.numDefault.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.numDefault.Name = "numDefault";
            // 
            // lblMoreNormal
            // 
            resources.ApplyResources(this.lblMoreNormal, "lblMoreNormal");
            this.lblMoreNormal.Name = "lblMoreNormal";
            // 
            // lblNormal
            // 
            resources.ApplyResources(this.lblNormal, "lblNormal");
            this.lblNormal.Name = "lblNormal";
            // 
            // ctlThreshold
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbThreshold);
            this.Name = "ctlThreshold";
            this.gbThreshold.ResumeLayout(false);
            this.gbThreshold.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numLevel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLevel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDefault)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Chooses pickers over plain number boxes. Load reads it for layout, and each number
        /// handler reads it to copy the new value into its picker.
        /// </summary>
        private bool m_duration;
        /// <summary>
        /// Direction of the alert, changed through SetDirection.
        /// </summary>
        private bool m_gt = true; // true if greater than
        /// <summary>
        /// Starts true, so the default row is hidden and the control shortened unless
        /// SetNoDefault(false) runs before Load.
        /// </summary>
        private bool m_nodefault = true;
        /// <summary>
        /// Set while a handler writes to the other boxes, so the ValueChanged events those writes
        /// raise skip their own ordering step and do not bounce back. The picker handlers also skip
        /// writing back while it is set.
        /// </summary>
        private bool m_changing;
        /// <summary>
        /// Wraps one colour name for the combos. The same instances are added to all three combos.
        /// </summary>
        internal class ColorItem
        {
            internal string Color;
            public ColorItem(string color)
            {
                Color = color;
            }
            /// <summary>
            /// Returns no text, so the owner-drawn combo shows only the colour swatch.
            /// </summary>
            public override string ToString()
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Shared by all instances and filled by the first one built. Each combo holds these items
        /// in the same order, so a combo's SelectedIndex indexes straight into this list.
        /// </summary>
        private static List<ColorItem> colors = new List<ColorItem>();

        /// <summary>
        /// Wires every handler in code after the designer build, then fills each combo with the
        /// whole list, so all three show the 19 colours at indexes 0 to 18.
        /// </summary>
        public ctlThreshold()
        {
            InitializeComponent();
            Load += ctlThreshold_Load;
            numDefault.ValueChanged += numDefault_ValueChanged;
            numLevel1.ValueChanged += numLevel1_ValueChanged;
            numLevel2.ValueChanged += numLevel2_ValueChanged;
            // The designer adds placeholder items to the default combo. Clearing them keeps combo
            // indexes in step with colors.
            cbColorDefault.Items.Clear();
            cbColor1.Items.Clear();
            cbColor2.Items.Clear();
            // Only the first instance fills the static list. Later instances reuse it, so names
            // and order stay fixed for the life of the process.
            if (colors.Count == 0)
            {
                colors.Add(new ColorItem("Aqua"));
                colors.Add(new ColorItem("Blue"));
                colors.Add(new ColorItem("Brown"));
                colors.Add(new ColorItem("Fuchsia"));
                colors.Add(new ColorItem("Gray"));
                colors.Add(new ColorItem("Green"));
                colors.Add(new ColorItem("Lime"));
                colors.Add(new ColorItem("Maroon"));
                colors.Add(new ColorItem("Navy"));
                colors.Add(new ColorItem("Olive"));
                colors.Add(new ColorItem("Purple"));
                colors.Add(new ColorItem("Red"));
                colors.Add(new ColorItem("Silver"));
                colors.Add(new ColorItem("Teal"));
                colors.Add(new ColorItem("White"));
                colors.Add(new ColorItem("Yellow"));
                colors.Add(new ColorItem("LightGray"));
                colors.Add(new ColorItem("LightCyan"));
                colors.Add(new ColorItem("Orange"));
            }
            cbColorDefault.Items.AddRange(colors.ToArray());
            cbColor1.Items.AddRange(colors.ToArray());
            cbColor2.Items.AddRange(colors.ToArray());
            // One draw handler and one selection handler serve all three combos. They rely only on
            // the item index and the sender.
            cbColorDefault.DrawItem += cbColorDefault_DrawItem;
            cbColor1.DrawItem += cbColorDefault_DrawItem;
            cbColor2.DrawItem += cbColorDefault_DrawItem;
            cbColorDefault.SelectedIndexChanged += cbColorDefault_SelectedIndexChanged;
            cbColor1.SelectedIndexChanged += cbColorDefault_SelectedIndexChanged;
            cbColor2.SelectedIndexChanged += cbColorDefault_SelectedIndexChanged;
            // Picker handlers write back into the number boxes, which closes the loop with
            // SetDuration in the number handlers.
            dtpDefault.ValueChanged += dtpDefault_ValueChanged;
            dtpLevel1.ValueChanged += dtpLevel1_ValueChanged;
            dtpLevel2.ValueChanged += dtpLevel2_ValueChanged;
        }

        /// <summary>
        /// Layout is decided here and only once, so IsDuration and SetNoDefault must be set before
        /// the control is first loaded.
        /// </summary>
        void ctlThreshold_Load(object sender, System.EventArgs e)
        {            
            // Each picker is shown at the spot of its number box.
            if (m_duration)
            {
                dtpDefault.Visible = true;
                dtpLevel1.Visible = true;
                dtpLevel2.Visible = true;
                numDefault.Visible = false;
                numLevel1.Visible = false;
                numLevel2.Visible = false;
                // The pickers take the place of the number boxes. Those boxes stay hidden but
                // still hold the values read by Level1 and Level2.
                dtpDefault.Location = numDefault.Location;
                dtpLevel1.Location = numLevel1.Location;
                dtpLevel2.Location = numLevel2.Location;
            }
            // Runs after the duration swap, so in duration mode the default picker is hidden here
            // too.
            if (m_nodefault)
            {
                // Every row below the hidden default row moves up by one row spacing, and the
                // control shrinks by the same amount.
                int diff = lblLevel1.Top - lblNormal.Top;
                lblNormal.Visible = false;
                lblMoreNormal.Visible = false;
                lblEntityNormal.Visible = false;
                numDefault.Visible = false;
                lblColorDefault.Visible = false;
                dtpDefault.Visible = false;
                cbColorDefault.Visible = false;
                // Same as subtracting diff, since diff was measured from lblNormal.Top. For
                // example, with lblNormal.Top at 20 and lblLevel1.Top at 47, diff is 27, and every
                // level row and Height drop by 27.
                lblLevel1.Top = lblNormal.Top;
                lblMore1.Top -= diff;
                lblColor1.Top -= diff;
                lblEntity1.Top -= diff;
                numLevel1.Top -= diff;
                dtpLevel1.Top -= diff;
                cbColor1.Top -= diff;
                lblLevel2.Top -= diff;
                lblMore2.Top -= diff;
                lblEntity2.Top -= diff;
                lblColor2.Top -= diff;
                numLevel2.Top -= diff;
                dtpLevel2.Top -= diff;
                cbColor2.Top -= diff;
                Height -= diff;
            }
        }

        /// <summary>
        /// Subtracts the height difference between the level-1 and normal labels, not the row
        /// spacing that Load removes. When both labels are equally tall, it returns Height as it
        /// is, which Load may already have shortened.
        /// </summary>
        public int PreferredHeight
        {
            get
            {
                int height = Height;
                if (m_nodefault)
                {
                    height -= lblLevel1.Height - lblNormal.Height;
                }
                return height;
            }
        }

        /// <summary>
        /// Writes the same unit text beside all three value rows.
        /// </summary>
        public void SetEntity(string entity)
        {
            lblEntityNormal.Text = entity;
            lblEntity1.Text = entity;
            lblEntity2.Text = entity;
        }

        /// <summary>
        /// Passing true hides the default row, and false keeps it.
        /// </summary>
        public void SetNoDefault(bool def)
        {
            m_nodefault = def;
        }

        /// <summary>
        /// The control's text is the caption of the enable check box.
        /// </summary>
        public override string Text
        {
            get { return chkEnable.Text; }
            set { chkEnable.Text = value; }
        }

        /// <summary>
        /// Changing it after Load switches only the picker mirroring in the number handlers, not
        /// which controls are shown.
        /// </summary>
        public bool IsDuration
        {
            get {return m_duration;}
            set {m_duration = value;}
        }

        public bool IsEnabled
        {
            get { return chkEnable.Checked; }
            set { chkEnable.Checked = value; }
        }

        /// <summary>
        /// The getter converts the decimal box value to int. The setter runs numLevel1's
        /// ValueChanged handler, so level 2 may move to keep its order. A value outside the box
        /// range makes NumericUpDown throw ArgumentOutOfRangeException.
        /// </summary>
        public int Level1
        {
            get { return System.Convert.ToInt32(numLevel1.Value); }
            // Also sets the default box, since it shows the same boundary as level 1.
            set { numLevel1.Value = value; numDefault.Value = value; }
        }

        /// <summary>
        /// Setting it runs numLevel2_ValueChanged, which can pull level 1 and the default along.
        /// </summary>
        public int Level2
        {
            get { return System.Convert.ToInt32(numLevel2.Value); }
            set { numLevel2.Value = value; }
        }

        public string ColorDefault
        {
            get
            {
                // Empty string when no colour has been chosen.
                if (cbColorDefault.SelectedIndex < 0) return string.Empty;
                return colors[cbColorDefault.SelectedIndex].Color;
            }
            // Matches names exactly, case included. An unknown name or null leaves the current
            // selection unchanged.
            set
            {
                for (int i = 0; i < colors.Count; i++)
                {
                    if (colors[i].Color.Equals(value))
                    {
                        cbColorDefault.SelectedIndex = i;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Same lookup as ColorDefault, against cbColor1.
        /// </summary>
        public string Color1
        {
            get
            {
                if (cbColor1.SelectedIndex < 0) return string.Empty;
                return colors[cbColor1.SelectedIndex].Color;
            }
            set
            {
                for (int i = 0; i < colors.Count; i++)
                {
                    if (colors[i].Color.Equals(value))
                    {
                        cbColor1.SelectedIndex = i;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Same lookup as ColorDefault, against cbColor2.
        /// </summary>
        public string Color2
        {
            get
            {
                if (cbColor2.SelectedIndex < 0) return string.Empty;
                return colors[cbColor2.SelectedIndex].Color;
            }
            set
            {
                for (int i = 0; i < colors.Count; i++)
                {
                    if (colors[i].Color.Equals(value))
                    {
                        cbColor2.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Shared by all three colour combos. The sender is the combo that gets tinted with its
        /// chosen colour.
        /// </summary>
        void cbColorDefault_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            var cb = sender as ComboBox;
            if (cb.SelectedIndex >= 0)
            {
                // Color.FromName turns the stored name into a known colour, for example "Teal" at
                // index 13. A cleared selection (index -1) leaves the previous tint.
                Color c = Color.FromName(colors[cb.SelectedIndex].Color);
                cb.BackColor = c; 
            }
        }

        /// <summary>
        /// Shows a seconds count as minutes and seconds in the picker, keeping its date and hour.
        /// For example 150 gives 2 minutes 30 seconds, and 3600 would give 60 minutes, so the
        /// minute is capped at 59. Values of 60 or less are shown the same way, so 45 gives 0
        /// minutes 45 seconds.
        /// </summary>
        internal void SetDuration(NumericUpDown nud, DateTimePicker dtp)
        {
            // decimal.Floor drops the remainder, so 150 / 60 = 2.5 gives 2.
            int min = System.Convert.ToInt32(decimal.Floor(nud.Value / 60));
            if (min > 59) min = 59;
            int sec = System.Convert.ToInt32(nud.Value) % 60;
            var dt = dtp.Value;
            // Writing only on a real change avoids raising the picker's ValueChanged again for
            // the same value.
            if (dt.Minute != min || dt.Second != sec)
                dtp.Value = new System.DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, min, sec);
        }

        /// <summary>
        /// When level 2 changes, moves level 1 and the default so neither sits on the wrong side of
        /// it for the current direction, then mirrors the value into the picker. The ordering step
        /// is skipped when m_changing is already set.
        /// </summary>
        void numLevel2_ValueChanged(object sender, System.EventArgs e)
        {
            if (!m_changing)
            {
                m_changing = true;
                if (m_gt)
                {
                    // Lowering level 2 under level 1 pulls level 1 down to the same value, and the
                    // default along with it.
                    if (numLevel1.Value > numLevel2.Value)
                    {
                        numLevel1.Value = numLevel2.Value;
                        if (numDefault.Value > numLevel1.Value)
                            numDefault.Value = numLevel1.Value;
                    }
                }
                else
                {
                    // Below a limit, level 1 may not be under level 2. Level 2 at 20 with level 1
                    // at 10 lifts level 1 to 20. The default is then raised to at least level 1,
                    // even when level 1 did not move.
                    if (numLevel1.Value < numLevel2.Value)
                    {
                        numLevel1.Value = numLevel2.Value;
                    }
                    if (numDefault.Value < numLevel1.Value)
                        numDefault.Value = numLevel1.Value;

                }
            }

            // The picker is refreshed whether or not the ordering step ran, so a value written by
            // another handler still reaches its picker.
            if (m_duration)
            {
                SetDuration(numLevel2, dtpLevel2);
            }
            m_changing = false;
        }

        /// <summary>
        /// Runs for user edits and for writes from the Level1 setter, numDefault_ValueChanged,
        /// numLevel2_ValueChanged and the level-1 picker.
        /// </summary>
        void numLevel1_ValueChanged(object sender, System.EventArgs e)
        {
            if (!m_changing)
            {
                m_changing = true;
                // The default row and level 1 share one boundary, so these two boxes always carry
                // the same value.
                numDefault.Value = numLevel1.Value;
                if (m_gt)
                {
                    // Equal levels are left alone. Only a level 1 strictly above level 2 pushes
                    // level 2.
                    if (numLevel1.Value > numLevel2.Value)
                    {
                        // Keeps level 2 above level 1, up to its maximum, for alerts above a limit.
                        // For example, raising level 1 to 30 while level 2 is 20 moves level 2 to 31.
                        numLevel2.Value = System.Math.Min(numLevel1.Value + 1, numLevel2.Maximum);
                    }
                }
                else
                {
                    if (numLevel1.Value < numLevel2.Value)
                    {
                        // Below a limit, level 2 goes one under level 1 but not below zero. Level
                        // 1 at 10 and level 2 at 20 gives 9, and level 1 at 0 gives 0.
                        if (numLevel1.Value > 0)
                            numLevel2.Value = numLevel1.Value - 1;
                        else
                            numLevel2.Value = 0;
                    }
                }
            }
            if (m_duration)
            {
                SetDuration(numLevel1, dtpLevel1);
            }            
            m_changing = false;
        }

        /// <summary>
        /// Mirrors numLevel1_ValueChanged with the two boxes' roles swapped. The default is copied
        /// into level 1, and level 2 is pushed by the same rules. For example, below a limit, a
        /// default of 5 with level 2 at 8 sets level 2 to 4.
        /// </summary>
        void numDefault_ValueChanged(object sender, System.EventArgs e)
        {
            if (!m_changing)
            {
                m_changing = true;
                numLevel1.Value = numDefault.Value;
                if (m_gt)
                {
                    if (numLevel1.Value > numLevel2.Value)
                    {
                        numLevel2.Value = System.Math.Min(numLevel1.Value + 1, numLevel2.Maximum);
                    }
                }
                else
                {
                    if (numLevel1.Value < numLevel2.Value)
                    {
                        if (numLevel1.Value > 0)
                            numLevel2.Value = numLevel1.Value - 1;
                        else
                            numLevel2.Value = 0;
                    }
                }
            }
            if (m_duration)
            {
                SetDuration(numDefault, dtpDefault);
            }
            m_changing = false;
        }

        /// <summary>
        /// Acts on user edits. SetDuration writes pickers only while m_changing is set, so its
        /// writes skip this step. The write to numLevel2 runs its handler, which applies the
        /// ordering and refreshes the picker.
        /// </summary>
        void dtpLevel2_ValueChanged(object sender, System.EventArgs e)
        {
            if (!m_changing)
            {
                // Minutes and seconds become a plain seconds count, so 2:30 gives 150. The hour is
                // ignored, so the largest result is 3599, inside the box's maximum of 3600.
                numLevel2.Value = (dtpLevel2.Value.Minute * 60) + dtpLevel2.Value.Second;
            }
        }

        /// <summary>
        /// Same conversion as dtpLevel2_ValueChanged. The write triggers numLevel1_ValueChanged and
        /// its ordering.
        /// </summary>
        void dtpLevel1_ValueChanged(object sender, System.EventArgs e)
        {
            if (!m_changing)
            {
                numLevel1.Value = (dtpLevel1.Value.Minute * 60) + dtpLevel1.Value.Second;
            }
        }

        /// <summary>
        /// Feeds numDefault, whose handler copies the value into level 1.
        /// </summary>
        void dtpDefault_ValueChanged(object sender, System.EventArgs e)
        {
            if (!m_changing)
            {
                numDefault.Value = (dtpDefault.Value.Minute * 60) + dtpDefault.Value.Second;
            }
        }

        /// <summary>
        /// Fills the item's whole bounds with its colour and draws no text.
        /// </summary>
        void cbColorDefault_DrawItem(object sender, DrawItemEventArgs e)
        {
            // e.Index is the item being drawn and indexes into colors, because every combo was
            // filled from that list in order.
            string colorname = colors[e.Index].Color;
            Color color = Color.FromName(colorname);
            SolidBrush b = new SolidBrush(color);
            e.Graphics.FillRectangle(b, e.Bounds);
        }

        /// <summary>
        /// With greater set, the default row is labelled less-than and the level rows more-than.
        /// Otherwise the labels swap.
        /// </summary>
        public void SetDirection(bool greater)
        {
            // Only the flag and the labels change here. Current values are not reordered until the
            // next edit of a number box or picker.
            m_gt = greater;
            if (greater)
            {
                lblMoreNormal.Text = Strings.GetString("Less_Than");
                lblMore1.Text = Strings.GetString("More_Than");
                lblMore2.Text = Strings.GetString("More_Than");
            }
            else
            {
                lblMoreNormal.Text = Strings.GetString("More_Than");
                lblMore1.Text = Strings.GetString("Less_Than");
                lblMore2.Text = Strings.GetString("Less_Than");
            }
        }
    }
}
