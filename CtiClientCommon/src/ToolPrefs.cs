/*
 * Edits a button set as a preferences page. Initialize copies each button that has an Action into
 * hotKeys and into a checked list in the same order, showing locked buttons as indeterminate.
 * Reordering with Up and Down, checking items and entering hot keys in the read-only text box
 * change hotKeys, keep it in step with the list, and set m_changed. UpdatePreferences writes the
 * edited copies back into the array Initialize was given, moves action-less buttons to its end and
 * stores the chosen image size of 0, 1 or 2. CancelChanges reloads the page from that array and
 * size.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Constants;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using TorvoTix.QuickMessage;

namespace CtiClientCommon
{
	/// <summary>
	/// Summary description for ToolPrefs.
	/// </summary>
	public class ToolPrefs : System.Windows.Forms.UserControl, IPreferences
	{
        /// <summary>
        /// Log names for image sizes 0, 1 and 2, indexed by m_imgSize in UpdatePreferences.
        /// </summary>
        public static string[] ImageSizes = new string[]{"Small", "Medium", "Large"};

	    private ICtiClient m_owner;
	    /// <summary>
	    /// Working copies of the buttons that have an Action, in the same order as the clbButtons
	    /// items, so a list index is also a hotKeys index.
	    /// </summary>
	    private AcceleratorKey[] hotKeys;
        /// <summary>
        /// The array Initialize received, held by reference; UpdatePreferences overwrites its slots
        /// and CancelChanges reloads from it.
        /// </summary>
        private AcceleratorKey[] m_original;
        private string prefName = "Tool Buttons";
        /// <summary>
        /// 0 is small, 1 medium and 2 large, matching the radio buttons.
        /// </summary>
        private int m_imgSize;
        private bool m_ctiMode = true;
        private int m_headsetIndex = -1;

        /// <summary>
        /// Set by check, reorder and hot-key edits, and by an image size change in
        /// UpdatePreferences; Initialize resets it.
        /// </summary>
        internal bool m_changed;

        private System.Windows.Forms.Label lblButtons;
        private System.Windows.Forms.CheckedListBox clbButtons;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Label lblHotKey;
        private System.Windows.Forms.TextBox txtHotKey;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox gbSize;
        private System.Windows.Forms.RadioButton rbLarge;
        private System.Windows.Forms.RadioButton rbMedium;
        private System.Windows.Forms.RadioButton rbSmall;
        private System.ComponentModel.Container components = null;

		public ToolPrefs()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Initialize must run before CancelChanges, or before an UpdatePreferences with
            // pending changes, because both read m_original, which stays null until then.
            txtHotKey.KeyUp += new KeyEventHandler(txtHotKey_KeyUp);
            txtHotKey.KeyPress += new KeyPressEventHandler(txtHotKey_KeyPress);
            clbButtons.ItemCheck += new ItemCheckEventHandler(clbButtons_ItemCheck);
            m_original = null;
		}

        /// <summary>
        /// Locked buttons are forced back to indeterminate whenever their check state changes, and
        /// an index with no hotKeys slot is ignored. Changes are counted only once hotKeys exists,
        /// so nothing is flagged before the first Initialize.
        /// </summary>
        private void clbButtons_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (hotKeys != null)
            {
                try
                {
                    // Will throw if index is out of range
                    AcceleratorKey hkey = hotKeys[e.Index];
                    if (hkey.Locked)
                    {
                        e.NewValue = CheckState.Indeterminate;
                    }
                }
                catch
                {
                }
                m_changed = true;
            }
        }

        public int ImageSize
        {
            get { return m_imgSize; }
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
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolPrefs));
			this.lblButtons = new System.Windows.Forms.Label();
			this.clbButtons = new System.Windows.Forms.CheckedListBox();
			this.btnUp = new System.Windows.Forms.Button();
			this.btnDown = new System.Windows.Forms.Button();
			this.lblHotKey = new System.Windows.Forms.Label();
			this.txtHotKey = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.gbSize = new System.Windows.Forms.GroupBox();
			this.rbLarge = new System.Windows.Forms.RadioButton();
			this.rbMedium = new System.Windows.Forms.RadioButton();
			this.rbSmall = new System.Windows.Forms.RadioButton();
			this.gbSize.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblButtons
			// 
			resources.ApplyResources(this.lblButtons, "lblButtons");
			this.lblButtons.Name = "lblButtons";
			// 
			// clbButtons
			// 
			resources.ApplyResources(this.clbButtons, "clbButtons");
			this.clbButtons.Name = "clbButtons";
			this.clbButtons.SelectedIndexChanged += new System.EventHandler(this.clbButtons_SelectedIndexChanged);
			// 
			// btnUp
			// 
			resources.ApplyResources(this.btnUp, "btnUp");
			this.btnUp.Name = "btnUp";
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// btnDown
			// 
			resources.ApplyResources(this.btnDown, "btnDown");
			this.btnDown.Name = "btnDown";
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// lblHotKey
			// 
			resources.ApplyResources(this.lblHotKey, "lblHotKey");
			this.lblHotKey.Name = "lblHotKey";
			// 
			// txtHotKey
			// 
			resources.ApplyResources(this.txtHotKey, "txtHotKey");
			this.txtHotKey.Name = "txtHotKey";
			this.txtHotKey.ReadOnly = true;
			this.txtHotKey.TextChanged += new System.EventHandler(this.txtHotKey_TextChanged);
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
			// gbSize
			// 
			this.gbSize.Controls.Add(this.rbLarge);
			this.gbSize.Controls.Add(this.rbMedium);
			this.gbSize.Controls.Add(this.rbSmall);
			resources.ApplyResources(this.gbSize, "gbSize");
			this.gbSize.Name = "gbSize";
			this.gbSize.TabStop = false;
			// 
			// rbLarge
			// 
			resources.ApplyResources(this.rbLarge, "rbLarge");
			this.rbLarge.Name = "rbLarge";
			this.rbLarge.TabStop = true;
			this.rbLarge.UseVisualStyleBackColor = true;
			// 
			// rbMedium
			// 
			resources.ApplyResources(this.rbMedium, "rbMedium");
			this.rbMedium.Name = "rbMedium";
			this.rbMedium.TabStop = true;
			this.rbMedium.UseVisualStyleBackColor = true;
			// 
			// rbSmall
			// 
			resources.ApplyResources(this.rbSmall, "rbSmall");
			this.rbSmall.Name = "rbSmall";
			this.rbSmall.TabStop = true;
			this.rbSmall.UseVisualStyleBackColor = true;
			// 
			// ToolPrefs
			// 
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.Controls.Add(this.gbSize);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtHotKey);
			this.Controls.Add(this.lblHotKey);
			this.Controls.Add(this.btnDown);
			this.Controls.Add(this.btnUp);
			this.Controls.Add(this.clbButtons);
			this.Controls.Add(this.lblButtons);
			this.Name = "ToolPrefs";
			resources.ApplyResources(this, "$this");
			this.gbSize.ResumeLayout(false);
			this.gbSize.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Swaps the selected button with the one above it, both in hotKeys and in the list, and
		/// moves both items' check states with them. The selection then follows the moved item,
		/// which refreshes the Up and Down buttons and the hot-key text.
		/// </summary>
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if (clbButtons.SelectedIndex > 0)
			{
				int newIndex = clbButtons.SelectedIndex;
				AcceleratorKey currentKey = hotKeys[clbButtons.SelectedIndex - 1];
				hotKeys[clbButtons.SelectedIndex - 1] = hotKeys[clbButtons.SelectedIndex];
				hotKeys[clbButtons.SelectedIndex] = currentKey;
				object temp = clbButtons.Items[newIndex - 1];
                bool tempBool = clbButtons.GetItemChecked(newIndex - 1);
				clbButtons.Items[newIndex - 1] = clbButtons.Items[newIndex];
                this.clbButtons.SetItemChecked(newIndex - 1, this.clbButtons.GetItemChecked(newIndex));
				clbButtons.Items[newIndex] = temp;
                this.clbButtons.SetItemChecked(newIndex, tempBool);
				clbButtons.SelectedIndex = clbButtons.SelectedIndex - 1;
				m_changed = true;
			}
		}

		/// <summary>
		/// Mirror of btnUp_Click for the item below; the last item can't move down.
		/// </summary>
		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if (clbButtons.SelectedIndex >= 0 && clbButtons.SelectedIndex < clbButtons.Items.Count - 1)
			{
				int newIndex = clbButtons.SelectedIndex;
				AcceleratorKey currentKey = hotKeys[clbButtons.SelectedIndex + 1];
				hotKeys[clbButtons.SelectedIndex + 1] = hotKeys[clbButtons.SelectedIndex];
				hotKeys[clbButtons.SelectedIndex] = currentKey;
				object temp = clbButtons.Items[newIndex + 1];
                bool tempBool = clbButtons.GetItemChecked(newIndex + 1);
				clbButtons.Items[newIndex + 1] = clbButtons.Items[newIndex];
                this.clbButtons.SetItemChecked(newIndex + 1, this.clbButtons.GetItemChecked(newIndex));
				clbButtons.Items[newIndex] = temp;
                this.clbButtons.SetItemChecked(newIndex, tempBool);
				clbButtons.SelectedIndex = clbButtons.SelectedIndex + 1;
				m_changed = true;
			}
		}

        public ICtiClient Owner
        {
            get { return m_owner; }
            set { m_owner = value; }
        }

        public bool HasChanged
        {
            get { return m_changed; }
            set { m_changed = value; }
        }

        /// <summary>
        /// Copies each button that has an Action into hotKeys and the list, so the caller's objects
        /// stay untouched until UpdatePreferences. Buttons without an Action are neither shown nor
        /// copied.
        /// </summary>
        public void Initialize(AcceleratorKey[] buttons, int imgSize, bool ctiMode)
        {
            this.clbButtons.Items.Clear();
            m_original = buttons;
            m_ctiMode = ctiMode;
            this.m_headsetIndex = -1;

            string desc;
            AcceleratorKey k;
            System.Collections.ArrayList keys = new System.Collections.ArrayList();
            for (int i = 0; i < buttons.Length; i++)
            {
                if (buttons[i].Action != null)
                {
                    k = new AcceleratorKey(buttons[i].Key, buttons[i].Description, buttons[i].Function);
                    k.Action = buttons[i].Action;
                    k.Enabled = buttons[i].Enabled;
                    k.Locked = buttons[i].Locked;
                    keys.Add(k);
                    desc = k.Description;
                    this.clbButtons.Items.Add(desc, k.Enabled);
                    if (k.Locked)
                    {
                        // Locked buttons show as indeterminate instead of showing their enabled
                        // state.
                        this.clbButtons.SetItemCheckState(this.clbButtons.Items.Count - 1, CheckState.Indeterminate);
                    }
                }
            }
            this.hotKeys = new AcceleratorKey[keys.Count];
            for (int i = 0; i < keys.Count; i++)
            {
                this.hotKeys[i] = (AcceleratorKey)keys[i];
            }

            // 0 selects Small, 1 Medium, and any other value Large.
            m_imgSize = imgSize;
            if (imgSize == 0)
            {
                this.rbSmall.Checked = true;
            }
            else if (imgSize == 1)
            {
                this.rbMedium.Checked = true;
            }
            else
            {
                this.rbLarge.Checked = true;
            }
            // Reset last, which discards the change flag raised by ItemCheck events while the list
            // was refilled.
            m_changed = false;
        }

        public string PreferenceName
        {
            get { return this.prefName; }
        }

        public bool Hidden
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        public virtual void Initialize()
        {
            if (m_owner != null)
            {
                // Does nothing until Owner is set; otherwise loads the owner's function keys,
                // image size and CtiMode.
                Initialize(m_owner.FunctionKeys, m_owner.ImageSize, m_owner.CtiMode);
            }
        }

        public bool UpdatePreferences()
        {
            if (m_changed)
            {
                // Writes the edited copies into m_original from index 0, then refills its tail
                // with the action-less keys in their old order. For example, original [A, X, B],
                // where X lacks an Action, with hotKeys [B, A] becomes [B, A, X].
                int masterIdx = 0;
                ArrayList skipped = new System.Collections.ArrayList();
                for (int j = 0; j < this.m_original.Length; j++)
                {
                    if (this.m_original[j].Action == null)
                    {
                        skipped.Add(m_original[j]);
                    }
                }
                for (int i = 0; i < this.hotKeys.Length; i++)
                {
                    if (i < clbButtons.Items.Count)
                    {
                        // GetItemChecked also returns true for indeterminate items, so a locked
                        // button is written back as enabled.
                        hotKeys[i].Enabled = clbButtons.GetItemChecked(i);
                    }
                    if (this.hotKeys.Length < this.m_original.Length && i == this.m_headsetIndex)
                    {
                        masterIdx = 1;
                    }
                    // CopyKey gives the caller fresh objects, so later edits on this page don't
                    // reach them until the next update.
                    this.m_original[i + masterIdx] = CopyKey(hotKeys[i]);
                }
                int skip = this.m_original.Length - skipped.Count;
                for (int i = 0; i < skipped.Count; i++)
                {
                   this.m_original[i + skip] = (AcceleratorKey)skipped[i];
                }
            }


            // The size is compared against the last stored value regardless of m_changed, so a
            // size change alone still marks the page as changed.
            int iSize = m_imgSize;
            if (this.rbSmall.Checked)
            {
                if (m_imgSize != 0)
                {
                    m_changed = true;
                }
                m_imgSize = 0;
            }
            else if (this.rbMedium.Checked)
            {
                if (m_imgSize != 1)
                {
                    m_changed = true;
                }
                m_imgSize = 1;
            }
            else
            {
                if (m_imgSize != 2)
                {
                    m_changed = true;
                }
                m_imgSize = 2;
            }
            if (iSize != m_imgSize)
            {
                LogUtil.Log("ToolPrefs ImageSize Change from {0} to {1}",ImageSizes[iSize],ImageSizes[m_imgSize]);
            }
            else
            {
                LogUtil.Log("ToolPrefs:  No change in image size {0}", ImageSizes[m_imgSize]);
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the page from m_original and m_imgSize, which UpdatePreferences has already
        /// updated, so it returns to the last applied state rather than the one first loaded.
        /// </summary>
        public void CancelChanges()
        {
            Initialize(m_original, m_imgSize, m_ctiMode);
        }

        /// <summary>
        /// Copies the fields this page edits into a new key, so edits on one copy don't show in the
        /// other.
        /// </summary>
        private static AcceleratorKey CopyKey(AcceleratorKey src)
        {
            AcceleratorKey k = new AcceleratorKey(src.Key, src.Description, src.Function);
            k.Action = src.Action;
            k.Enabled = src.Enabled;
            k.Locked = src.Locked;
            return k;
        }

        /// <summary>
        /// A press of Alt, Ctrl or Shift alone is ignored; any other key is combined with the held
        /// modifiers, so Ctrl+D stores Keys.D | Keys.Control.
        /// </summary>
        void txtHotKey_KeyUp(object sender, KeyEventArgs e)
        {
            // Check for bad keys
            if (e.KeyCode == Keys.Menu || e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.ShiftKey)
            {
                e.Handled = true;
                return;
            }
            if (clbButtons.SelectedIndex >= 0)
            {
                // Check for duplicate accelerators
                if (!KeyMatch(e, clbButtons.SelectedIndex))
                {
                    hotKeys[clbButtons.SelectedIndex].Key = e.KeyCode | e.Modifiers;
                    // Makes the text box display the keys
                    txtHotKey.Text = hotKeys[clbButtons.SelectedIndex].ToKeyString();
                }
                else
                {
                    MessageBox.Show(this.ParentForm, Strings.GetString("DuplicateAccelerator"), Strings.GetString("InvalidHotKey"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                m_changed = true;
            }
        }

        /// <summary>
        /// Returns true when any button other than the one at idx already holds the same key and
        /// modifier combination.
        /// </summary>
        internal bool KeyMatch(KeyEventArgs e, int idx)
        {
            for (int i = 0; i < hotKeys.Length; i++)
            {
                if (i != idx)
                {
                    if (hotKeys[i].Key == (e.KeyCode | e.Modifiers))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

		/// <summary>
		/// Reapplies the locked state and shows the selected button's hot key. Up is disabled at
		/// the top and Down at the bottom, and with nothing selected both are disabled.
		/// </summary>
		private void clbButtons_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (clbButtons.SelectedIndex >= 0)
			{
                if (this.hotKeys[clbButtons.SelectedIndex].Locked)
                {
                    clbButtons.SetItemCheckState(clbButtons.SelectedIndex, CheckState.Indeterminate);
                }
				// Enable up / down button if item selected isn't topmost/bottommost
				// otherwise disable as not required
				if (clbButtons.SelectedIndex == 0)
				{
					btnUp.Enabled = false;
					btnDown.Enabled = true;
				}
				else if (clbButtons.SelectedIndex == clbButtons.Items.Count - 1)
				{
					btnUp.Enabled = true;
					btnDown.Enabled = false;
				}
				else
				{
					btnUp.Enabled = true;
					btnDown.Enabled = true;
				}

				AcceleratorKey hotKey = hotKeys[clbButtons.SelectedIndex];
				if (hotKey != null)
				{
					txtHotKey.Text = hotKey.ToKeyString();
				}
			}
			else
			{
				btnUp.Enabled = false;
				btnDown.Enabled = false;
			}
		}

        /// <summary>
        /// Suppresses typed characters, so the text box shows only the text set from the hot key.
        /// </summary>
        void txtHotKey_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtHotKey_TextChanged(object sender, EventArgs e)
        {
        }
    }
}
