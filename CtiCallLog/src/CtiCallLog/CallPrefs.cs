/*
 * A Windows Forms preference page that lets the user pick which of nine call log columns are
 * shown. The checkboxes sit in a fixed-order array that is matched index by index with a
 * saved-state array. initialize loads both from a caller's flag array. UpdatePreferences copies
 * the checkbox states into the saved state and passes them to the owning CallLogList.
 * CancelChanges restores the checkboxes from the saved state.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CtiCallLog
{
	public class CallPrefs : UserControl, CtiClientCommon.IPreferences
	{
        private GroupBox gbVisible;
		private CheckBox chkType;
		private CheckBox chkDate;
		private CheckBox chkTime;
		private CheckBox chkNumber;
		private CheckBox chkName;
		private CheckBox chkDur;
		private CheckBox chkLine;

		private System.ComponentModel.Container components = null;

        //Preferences
        private string prefName;

        internal CallLogList m_owner;

        private CheckBox[] chkBoxes;
        private CheckBox chkUser;
        private CheckBox chkNotes;

        private bool[] savedState;


		public CallPrefs()
		{
			InitializeComponent();

			prefName = "Call Log";

            // Both arrays must stay the same length, since every loop below indexes them together.
            savedState = new bool[9];
            chkBoxes = new CheckBox[9];

            // The index order here is the order of flags sent to UpdateVisibility, so reordering
            // these lines changes which column each box controls.
            chkBoxes[0] = chkType;
            chkBoxes[1] = chkDate;
            chkBoxes[2] = chkTime;
            chkBoxes[3] = chkUser;
            chkBoxes[4] = chkNumber;
            chkBoxes[5] = chkName;
            chkBoxes[6] = chkDur;
            chkBoxes[7] = chkLine;
            chkBoxes[8] = chkNotes;
            
            //initialize
            for(int a = 0; a < 9; a++)
            {
                savedState[a] = true;
                chkBoxes[a].Checked = true;
            }
		}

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

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallPrefs));
            this.gbVisible = new System.Windows.Forms.GroupBox();
            this.chkNotes = new System.Windows.Forms.CheckBox();
            this.chkUser = new System.Windows.Forms.CheckBox();
            this.chkLine = new System.Windows.Forms.CheckBox();
            this.chkDur = new System.Windows.Forms.CheckBox();
            this.chkName = new System.Windows.Forms.CheckBox();
            this.chkNumber = new System.Windows.Forms.CheckBox();
            this.chkTime = new System.Windows.Forms.CheckBox();
            this.chkDate = new System.Windows.Forms.CheckBox();
            this.chkType = new System.Windows.Forms.CheckBox();
            this.gbVisible.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbVisible
            // 
            this.gbVisible.Controls.Add(this.chkNotes);
            this.gbVisible.Controls.Add(this.chkUser);
            this.gbVisible.Controls.Add(this.chkLine);
            this.gbVisible.Controls.Add(this.chkDur);
            this.gbVisible.Controls.Add(this.chkName);
            this.gbVisible.Controls.Add(this.chkNumber);
            this.gbVisible.Controls.Add(this.chkTime);
            this.gbVisible.Controls.Add(this.chkDate);
            this.gbVisible.Controls.Add(this.chkType);
            resources.ApplyResources(this.gbVisible, "gbVisible");
            this.gbVisible.Name = "gbVisible";
            this.gbVisible.TabStop = false;
            this.gbVisible.Enter += new System.EventHandler(this.gbVisible_Enter);
            // 
            // chkNotes
            // 
            resources.ApplyResources(this.chkNotes, "chkNotes");
            this.chkNotes.Name = "chkNotes";
            // 
            // chkUser
            // 
            resources.ApplyResources(this.chkUser, "chkUser");
            this.chkUser.Name = "chkUser";
            // 
            // chkLine
            // 
            resources.ApplyResources(this.chkLine, "chkLine");
            this.chkLine.Name = "chkLine";
            // 
            // chkDur
            // 
            resources.ApplyResources(this.chkDur, "chkDur");
            this.chkDur.Name = "chkDur";
            // 
            // chkName
            // 
            resources.ApplyResources(this.chkName, "chkName");
            this.chkName.Name = "chkName";
            // 
            // chkNumber
            // 
            resources.ApplyResources(this.chkNumber, "chkNumber");
            this.chkNumber.Name = "chkNumber";
            // 
            // chkTime
            // 
            resources.ApplyResources(this.chkTime, "chkTime");
            this.chkTime.Name = "chkTime";
            // 
            // chkDate
            // 
            resources.ApplyResources(this.chkDate, "chkDate");
            this.chkDate.Name = "chkDate";
            // 
            // chkType
            // 
            resources.ApplyResources(this.chkType, "chkType");
            this.chkType.Name = "chkType";
            // 
            // CallPrefs
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.gbVisible);
            this.Name = "CallPrefs";
            resources.ApplyResources(this, "$this");
            this.gbVisible.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        //
		//Get/Set the call log list this preference page updates
		//
		public CallLogList Owner
		{
			get{return m_owner;}
			set{m_owner = value;}
		}

        //
        //IPreferences interface
        //

        //
        //Called on creation and when user cancels
        //
        public virtual void initialize(bool[] visible)
        {
            //initially set the state to match the list items
            for(int a = 0; a < visible.Length && a < savedState.Length;
                    a++)
            {
                //saved for when user hits "cancel"
                savedState[a] = visible[a];
                // The loop stops at the shorter array, so a five-element input updates boxes 0 to
                // 4 and leaves 5 to 8 and their saved values unchanged.
                chkBoxes[a].Checked = visible[a];
            }
        }

        //
        //Name of tab item
        //
        public string PreferenceName
        {
            get { return prefName; }
        }

        //
        //Hidden from or shown in list
        //
        public bool Hidden
        {
            get{return Visible;}
            set{Visible = value;}
        }

        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Applying also becomes the new point that CancelChanges reverts to.
        /// </summary>
        public bool UpdatePreferences()
        {
            bool[] visible = new bool[9];

            for(int a = 0; a < 9; a++)
            {
                visible[a] = chkBoxes[a].Checked;
                savedState[a] = visible[a];
            }

            //update to owner
            if(m_owner != null)
                m_owner.UpdateVisibility(visible);

            return true;
        }

        public void CancelChanges()
        {
            for(int a = 0; a < savedState.Length; a++)
                chkBoxes[a].Checked = savedState[a];
        }

		private void gbVisible_Enter(object sender, System.EventArgs e)
		{
		
		}
	}
}
