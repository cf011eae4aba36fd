/*
 * Holds the dialing-rules settings: a read-only list of plan lengths 2 to 8, a free-text emergency
 * number and a list of exempt numbers. Callers load it through SetInitialValues and read back
 * DialPlanLength, EmergencyNumber and ExceptionNumbers. The New and Delete buttons edit the exempt
 * list in between. Plan length and list position differ by two, so the constructor, the setter and
 * the getter must keep the same list contents.
 */
using System;
using System.Windows.Forms;

namespace ServiceConfig
{
    /// <summary>
    /// Dialing rules page: the length of the internal dial plan, the emergency number and the
    /// numbers exempt from the internal dial plan. New numbers are asked for with frmNewSpecial.
    /// </summary>
    public class DialPrefs : UserControl
    {
        private GroupBox gbInternal;
        private Label label1;
        private DomainUpDown cbPlan;
        private GroupBox gbEmergency;
        private Label lblEmergency;
        private TextBox txtEmergency;
        private Label lblExcep;
        private ListBox lbNumbers;
        private Button btnNew;
        private Button btnDel;

        public DialPrefs()
        {
            InitializeComponent();
            // Adds the entries "2" to "8", seven in all, so index i stands for i + 2 digits.
            for (int digits = 2; digits <= 8; digits++)
            {
                cbPlan.Items.Add(digits.ToString());
            }
            // Selects two digits, so the getter has a selection before any values are loaded.
            cbPlan.SelectedIndex = 0;
        }

        /// <summary>
        /// Entry 0 of the list is a two-digit plan.
        /// </summary>
        public int DialPlanLength
        {
            get
            {
                // With no selection this falls back to index 0, changing the control's selection,
                // so the result is never below 2.
                if (cbPlan.SelectedIndex < 0)
                    cbPlan.SelectedIndex = 0;
                return cbPlan.SelectedIndex + 2;
            }
        }

        public string EmergencyNumber
        {
            get { return txtEmergency.Text; }
        }

        /// <summary>
        /// A new array on every read.
        /// </summary>
        public string[] ExceptionNumbers
        {
            get
            {
                string[] specials = new string[lbNumbers.Items.Count];
                for (int x = 0; x < lbNumbers.Items.Count; x++)
                {
                    specials[x] = lbNumbers.Items[x].ToString();
                }
                return specials;
            }
        }

        /// <summary>
        /// Values of 1 or less keep the current plan length; longer plans than the list holds
        /// select its last entry.
        /// </summary>
        public void SetInitialValues(int digits, string emergency, string[] exceptions)
        {
            if (digits > 1)
            {
                // Digits 5 selects index 3 ("5"); digits 12 gives Min(10, 6) = 6, which is "8".
                cbPlan.SelectedIndex = Math.Min(digits - 2, cbPlan.Items.Count - 1);
            }
            txtEmergency.Text = emergency;
            // Clearing first makes a repeated load replace the list instead of appending; a null
            // array leaves it empty.
            lbNumbers.Items.Clear();
            if (exceptions != null)
            {
                lbNumbers.Items.AddRange(exceptions);
            }
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            using (frmNewSpecial dlg = new frmNewSpecial())
            {
                // A cancelled dialog or an empty number adds nothing; duplicates are not checked,
                // so one number can appear twice.
                if (dlg.ShowDialog(this) == DialogResult.OK && dlg.Number.Length > 0)
                {
                    lbNumbers.Items.Add(dlg.Number);
                }
            }
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            // With nothing selected, SelectedIndex is -1 and Delete does nothing.
            if (lbNumbers.SelectedIndex >= 0)
            {
                lbNumbers.Items.RemoveAt(lbNumbers.SelectedIndex);
            }
        }

        private void InitializeComponent()
        {
            this.gbInternal = new GroupBox();
            this.label1 = new Label();
            this.cbPlan = new DomainUpDown();
            this.gbEmergency = new GroupBox();
            this.lblEmergency = new Label();
            this.txtEmergency = new TextBox();
            this.lblExcep = new Label();
            this.lbNumbers = new ListBox();
            this.btnNew = new Button();
            this.btnDel = new Button();
            this.gbInternal.SuspendLayout();
            this.gbEmergency.SuspendLayout();
            this.SuspendLayout();
            this.gbInternal.Controls.Add(this.label1);
            this.gbInternal.Controls.Add(this.cbPlan);
            this.gbInternal.Location = new System.Drawing.Point(8, 8);
            this.gbInternal.Size = new System.Drawing.Size(380, 52);
            this.gbInternal.Text = "Internal dial plan";
            this.label1.Location = new System.Drawing.Point(10, 22);
            this.label1.Size = new System.Drawing.Size(150, 20);
            this.label1.Text = "Digits in extensions:";
            this.cbPlan.Location = new System.Drawing.Point(170, 20);
            this.cbPlan.Size = new System.Drawing.Size(60, 20);
            this.cbPlan.ReadOnly = true;
            this.cbPlan.Name = "cbPlan";
            this.gbEmergency.Controls.Add(this.lblEmergency);
            this.gbEmergency.Controls.Add(this.txtEmergency);
            this.gbEmergency.Location = new System.Drawing.Point(8, 66);
            this.gbEmergency.Size = new System.Drawing.Size(380, 52);
            this.gbEmergency.Text = "Emergency";
            this.lblEmergency.Location = new System.Drawing.Point(10, 22);
            this.lblEmergency.Size = new System.Drawing.Size(150, 20);
            this.lblEmergency.Text = "Emergency number:";
            this.txtEmergency.Location = new System.Drawing.Point(170, 20);
            this.txtEmergency.Size = new System.Drawing.Size(100, 20);
            this.txtEmergency.Name = "txtEmergency";
            this.lblExcep.Location = new System.Drawing.Point(8, 128);
            this.lblExcep.Size = new System.Drawing.Size(300, 20);
            this.lblExcep.Text = "Numbers exempt from the dial plan:";
            this.lbNumbers.Location = new System.Drawing.Point(8, 150);
            this.lbNumbers.Size = new System.Drawing.Size(260, 120);
            this.lbNumbers.Name = "lbNumbers";
            this.btnNew.Location = new System.Drawing.Point(280, 150);
            this.btnNew.Size = new System.Drawing.Size(80, 25);
            this.btnNew.Text = "New...";
            this.btnNew.Name = "btnNew";
            this.btnNew.Click += new EventHandler(this.btnNew_Click);
            this.btnDel.Location = new System.Drawing.Point(280, 182);
            this.btnDel.Size = new System.Drawing.Size(80, 25);
            this.btnDel.Text = "Delete";
            this.btnDel.Name = "btnDel";
            this.btnDel.Click += new EventHandler(this.btnDel_Click);
            this.Controls.AddRange(new Control[] { this.gbInternal, this.gbEmergency, this.lblExcep, this.lbNumbers, this.btnNew, this.btnDel });
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Name = "DialPrefs";
            this.Size = new System.Drawing.Size(400, 290);
            this.gbInternal.ResumeLayout(false);
            this.gbEmergency.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
