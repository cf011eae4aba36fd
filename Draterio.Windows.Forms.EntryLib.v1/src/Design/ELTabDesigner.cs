/*
 * Design-time behavior for ELTab. Initialize subscribes to selection and component-change events.
 * OnSelectionChanged sets tabControlSelected, and GetHitTest reads it to decide whether clicks
 * inside the tab header strip go to the control. When a component inside one of the tab's pages is
 * selected, that page is brought into view. The Add and Remove verbs create or destroy ELTabPage
 * components inside designer transactions and raise change notifications on the TabPages property.
 * OnPaintAdornments suppresses the grid while the base adornments are painted.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Windows.Forms.Design.Behavior;
	using System.Collections;
	using System.ComponentModel.Design;
	using System.ComponentModel;
	using Draterio.Windows.Forms.EntryLib.v1;

	/// <summary>
	/// Designer class for the ELTab control.
	/// </summary>
	public class ELTabDesigner : ELParentControlBaseDesigner
    {
		#region Fields
        /// <summary>
        /// Built on the first read of Verbs and reused after that.
        /// </summary>
        private DesignerVerbCollection verbs;
        /// <summary>
        /// True when the ELTab itself is selected and no selected component lies inside one of its
        /// own pages. Only GetHitTest reads it.
        /// </summary>
        private bool tabControlSelected;
        /// <summary>
        /// Kept apart from the collection so that Verbs and CheckVerbStatus can update its Enabled
        /// state.
        /// </summary>
        private DesignerVerb removeVerb;
        /// <summary>
        /// True only while OnPaintAdornments runs its base call.
        /// </summary>
        private bool disableDrawGrid;        
		#endregion Fields

        #region Constructors

        public ELTabDesigner()
			: base()
		{
		}

        #endregion Constructors

		#region Methods
        /// <summary>
        /// Returns the strip of the client area along the caption edge, TabsHeaderHeight thick. For
        /// a 200x150 client and a height of 24, Top gives (0,0,200,24) and Bottom gives Y=126 with
        /// Height 24. An unmatched alignment returns the whole client rectangle.
        /// </summary>
        private Rectangle GetTabsArea(ELTab control)
        {
            int tabsHeaderHeight = control.TabsHeaderHeight;

            Rectangle clientRectangle = control.ClientRectangle;
            switch (control.TabCaptionStyle.CaptionAlignment) 
            {
                case TabAlignment.Top:
                    clientRectangle.Height = tabsHeaderHeight;
                    break;
                case TabAlignment.Bottom:
                    clientRectangle.Y = clientRectangle.Bottom - tabsHeaderHeight;
                    clientRectangle.Height = tabsHeaderHeight;
                    break;
                case TabAlignment.Left:
                case TabAlignment.Right:
                    // The strip stays on the left edge for Left with RightToLeft.No, or Right with
                    // RightToLeft.Yes. Any other case, including RightToLeft.Inherit, puts it on
                    // the right: for a width of 200, X becomes 176.
                    if ((((RightToLeft.No == control.RightToLeft) && (control.TabCaptionStyle.CaptionAlignment == TabAlignment.Left)) || ((control.RightToLeft == RightToLeft.Yes) && (control.TabCaptionStyle.CaptionAlignment == TabAlignment.Right))))
                    {
                        clientRectangle.Width = tabsHeaderHeight;
                    }
                    else
                    {
                        clientRectangle.X = clientRectangle.Right - tabsHeaderHeight; 
                        clientRectangle.Width = tabsHeaderHeight;
                    }
                    break;
            }
            return clientRectangle;
        }
        protected override bool GetHitTest(Point point)
        {
            ELTab tabControl = (ELTab)Control;
            if (this.tabControlSelected)
            {
                // GetHitTest receives screen coordinates, so the point is converted to client
                // coordinates before it is tested against the strip.
                point = tabControl.PointToClient(point);
                return this.GetTabsArea(tabControl).Contains(point);
            }
            // While the tab control is not selected, no clicks are passed to the control.
            return false;

        }

        #region CanParent(Control control)
        /// <summary>
        /// Determines if this designer can parent the specified control.
        /// </summary>
        /// <param name="control">The control the designer wants to parent.</param>
        /// <returns>
        /// True the control can be parented, otherwise, false.
        /// </returns>
        public override bool CanParent(Control control) 
        {
            // Only pages can be parented directly; other controls must be dropped into a page.
            return (control is ELTabPage);
        }
        #endregion CanParent(Control control)

        #region Initialize(IComponent component)

        /// <summary>
        /// This method is called when the designer is initialized.
        /// </summary>
        /// <param name="component">The component being designed.</param>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // If either service is missing, the related handler is never attached. Selection
            // tracking or the verb refresh then never runs.
            ISelectionService selSvc = (ISelectionService)GetService(typeof(ISelectionService));
            if (selSvc != null)
            {
                selSvc.SelectionChanged += new EventHandler(OnSelectionChanged);
            }
            IComponentChangeService changeSvc = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            if (changeSvc != null)
            {
                changeSvc.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
            }
        }
        #endregion Initialize(IComponent component)

        #region Verbs
        /// <summary>
        /// This property returns the designer verbs.
        /// </summary>
        public override DesignerVerbCollection Verbs
        {
            get
            {
                // The collection is built only once. Each later read recomputes Remove from the
                // child control count, while CheckVerbStatus uses the selected page index instead.
                if (verbs == null)
                {
                    verbs = base.Verbs;
                    removeVerb = new DesignerVerb("Remove TabPage", new EventHandler(OnRemove));
                    verbs.Add(new DesignerVerb("Add TabPage", new EventHandler(OnAdd)));
                    verbs.Add(removeVerb);
                }
                // Refresh status of remove verb each time the verb collection is updated
                removeVerb.Enabled = (Control.Controls.Count > 0);
                return verbs;
            }
        }
        #endregion Verbs

        protected override bool DrawGrid
        {
            get
            {
                // The grid is suppressed only during OnPaintAdornments.
                if (disableDrawGrid)
                {
                    return false;
                }
                else
                {
                    return base.DrawGrid;
                }
            }
        }

        #region Overridden Members
        protected override void WndProc(ref Message m)
        {
            // On a right button press, MyFrmQAMenu is moved to the cursor's screen position, shown
            // and focused. The message then still goes to the base handler.
            if (m.Msg == 516) //WM_RBUTTONDOWN
            {
                MyFrmQAMenu.Location = Cursor.Position;
                MyFrmQAMenu.Show();
                MyFrmQAMenu.Select();
            }
            base.WndProc(ref m);
        }
        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            try
            {
                // The finally block clears the flag even if base painting throws, so later reads
                // of DrawGrid fall back to the base value.
                this.disableDrawGrid = true;
                base.OnPaintAdornments(pe);
            }
            finally
            {
                this.disableDrawGrid = false;
            }
        }
        #endregion Overridden Members

        #region Component Event Handlers

        #region OnAdd(object sender, EventArgs e)
        /// <summary>
        /// This method adds a tab page to the control.
        /// </summary>
        /// <param name="sender">The origin of this call.</param>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        public void OnAdd(object sender, EventArgs e)
        {
            ELTab tabControl = (ELTab)Component;
            MemberDescriptor member = TypeDescriptor.GetProperties(Component)["TabPages"];
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
            if (host == null)
                return;
            // The creation and the add run inside one transaction. They are bracketed by the
            // changing and changed notifications on TabPages, so the designer records them as a
            // single change.
            DesignerTransaction trans = host.CreateTransaction("Add ELTabPage");
            RaiseComponentChanging(member);
            ELTabPage page = (ELTabPage)host.CreateComponent(typeof(ELTabPage));
            string text = null;
            // CreateComponent sites the page and gives it a name. Reading Name and copying it to
            // Text makes a new page show its designer name as its caption.
            PropertyDescriptor pd = TypeDescriptor.GetProperties(page)["Name"];
            if (pd != null && pd.PropertyType == typeof(string))
            {
                text = (string)pd.GetValue(page);
            }
            if (text != null)
            {
                page.Text = text;
            }
            tabControl.TabPages.Add(page);
            RaiseComponentChanged(member, null, null);
            trans.Commit();
        }
        #endregion OnAdd(object sender, EventArgs e)

        #region OnRemove(object sender, EventArgs e)
        /// <summary>
        /// This method removes a tabpage from the control.
        /// </summary>
        /// <param name="sender">The origin of this call.</param>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        public void OnRemove(object sender, EventArgs e)
        {
            ELTab tabControl = (ELTab)Component;
            MemberDescriptor member = TypeDescriptor.GetProperties(Component)["TabPages"];
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
            if (host == null)
                return;
            DesignerTransaction trans = host.CreateTransaction("Remove ELTabPage");
            RaiseComponentChanging(member);
            // Only the currently selected page is removed. DestroyComponent takes it out of the
            // host.
            ELTabPage page = tabControl.SelectedTabPage;
            host.DestroyComponent(page);
            RaiseComponentChanged(member, null, null);
            trans.Commit();
        }
        #endregion OnRemove(object sender, EventArgs e)

        #region OnSelectionChanged(object sender, EventArgs e)
        /// <summary>
        /// This method is called when the selection has changed.
        /// </summary>
        /// <param name="sender">The origin of this call.</param>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            ISelectionService selSvc = (ISelectionService)GetService(typeof(ISelectionService));
            // The flag is reset before each scan. A selected component inside one of this tab's
            // pages clears it again, switches to that page and ends the scan.
            this.tabControlSelected = false;
            if (selSvc != null)
            {
                ICollection selComps = selSvc.GetSelectedComponents();
                ELTab tabControl = (ELTab)Component;
                foreach (object comp in selComps)
                {
                    if (comp == tabControl)
                    {
                        this.tabControlSelected = true;
                    }
                    ELTabPage tabPageOfComponent = GetTabPageOfComponent(comp);
                    // The Parent check ignores pages of an ELTab nested in this one. For such a
                    // component, the nearest page belongs to the inner tab, not this one.
                    if (tabPageOfComponent != null && tabPageOfComponent.Parent==tabControl)
                    {
                        this.tabControlSelected = false;
                        tabControl.SelectedTabPage = tabPageOfComponent;
                        return;
                    }
                }
            }
        }
        #endregion OnSelectionChanged(object sender, EventArgs e)

        /// <summary>
        /// Walks up the Parent chain to the nearest ELTabPage. A page returns itself, and a
        /// non-control or an unparented control gives null.
        /// </summary>
        internal static ELTabPage GetTabPageOfComponent(object comp)
        {
            if (!(comp is Control))
            {
                return null;
            }
            Control ctrl = (Control)comp;
            while (((ctrl != null) && !(ctrl is ELTabPage)))
            {
                ctrl = ctrl.Parent;
            }
            return (ELTabPage)ctrl;
        }

        #region OnComponentChanged(object sender, ComponentChangedEventArgs e)
        /// <summary>
        /// This method is called when a component is changed.
        /// </summary>
        /// <param name="sender">The origin of this call.</param>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            // Refresh designer verb status on addition or removal of a tab page
            CheckVerbStatus();
        }
        #endregion OnComponentChanged(object sender, ComponentChangedEventArgs e)

        #region CheckVerbStatus()
        /// <summary>
        /// Refreshes the currently selected status of remove page command
        /// </summary>
        private void CheckVerbStatus()
        {
            // Does nothing until Verbs has been read. After that, Remove is enabled only while a
            // page index of 0 or more is selected.
            if (removeVerb != null)
            {
                removeVerb.Enabled = (Control!=null)? ((ELTab)Component).SelectedTabPageIndex >= 0:false;
            }
        }
        #endregion CheckVerbStatus()

        #endregion Component Event Handlers

        #endregion Methods
    }
}
