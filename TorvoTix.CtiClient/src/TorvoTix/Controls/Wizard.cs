/*
 * Builds a page-by-page dialog from a list of WizardPage panels above a bottom-docked strip of
 * Back, Next, Finish and Cancel buttons. Pages in Pages become child controls the first time Show
 * runs, each docked to fill, and only the page at m_index stays visible. Every move passes through
 * SwitchTo, which raises BeforeSwitchPages so a handler can cancel or redirect it, and then Show,
 * which refreshes the buttons and raises AfterSwitchPages. Pages call UpdateButtons back when
 * their Style changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTix.Controls
{
	/// <summary>
	/// One page of a Wizard. Welcome pages show the wizard's WelcomeImage at their left; on a
	/// Finish page the wizard offers Finish in place of Next.
	/// </summary>
	public class WizardPage : Panel
	{
		private WizardPageStyle m_style = WizardPageStyle.Standard;
		private string m_description = string.Empty;

		public WizardPageStyle Style
		{
			get { return m_style; }
			// A page that already sits inside a wizard refreshes the wizard's buttons at once, so
			// making the current page a Finish page enables Finish and disables Next without a
			// page switch. A page not yet added only stores the style.
			set
			{
				m_style = value;
				Wizard wiz = Parent as Wizard;
				if (wiz != null)
					wiz.UpdateButtons();
			}
		}

		public string Description
		{
			get { return m_description; }
			set { m_description = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Wizard wiz = Parent as Wizard;
			// The image is drawn after the base paint, at the page's top-left corner and at its
			// own size. WelcomeImage is read from the parent on every paint, so a new image shows
			// on the next repaint.
			if (m_style == WizardPageStyle.Welcome && wiz != null && wiz.WelcomeImage != null)
				e.Graphics.DrawImage(wiz.WelcomeImage, 0, 0);
		}
	}

	/// <summary>
	/// Page-by-page dialog control: Back, Next, Finish and Cancel buttons under the current page.
	/// A page switch raises BeforeSwitchPages (the handler may cancel it or choose another page)
	/// and then AfterSwitchPages.
	/// </summary>
	public class Wizard : UserControl
	{
		public class BeforeSwitchPagesEventArgs : EventArgs
		{
			private int m_old, m_new;
			public bool Cancel;
			public BeforeSwitchPagesEventArgs(int oldIndex, int newIndex) { m_old = oldIndex; m_new = newIndex; }
			public int OldIndex { get { return m_old; } }
			/// <summary>
			/// Writable so a BeforeSwitchPages handler can redirect a move. SwitchTo then shows the
			/// new index, or drops the move when it falls outside the page list.
			/// </summary>
			public int NewIndex { get { return m_new; } set { m_new = value; } }
		}

		public class AfterSwitchPagesEventArgs : EventArgs
		{
			private int m_old, m_new;
			public AfterSwitchPagesEventArgs(int oldIndex, int newIndex) { m_old = oldIndex; m_new = newIndex; }
			public int OldIndex { get { return m_old; } }
			public int NewIndex { get { return m_new; } }
		}

		public delegate void BeforeSwitchPagesEventHandler(object sender, BeforeSwitchPagesEventArgs e);
		public delegate void AfterSwitchPagesEventHandler(object sender, AfterSwitchPagesEventArgs e);

		public event BeforeSwitchPagesEventHandler BeforeSwitchPages;
		public event AfterSwitchPagesEventHandler AfterSwitchPages;
		public event EventHandler Finish;
		public event CancelEventHandler Cancel;

		private readonly List<WizardPage> m_pages = new List<WizardPage>();
		private readonly Panel m_buttons = new Panel();
		private readonly Button btnBack = new Button(), btnNext = new Button(), btnFinish = new Button(), btnCancel = new Button();
		/// <summary>
		/// -1 means no page is shown yet. OnLoad or the first Next moves it to 0.
		/// </summary>
		private int m_index = -1;
		private bool m_backEnabled = true, m_nextEnabled = true;

		public Wizard()
		{
			m_buttons.Dock = DockStyle.Bottom;
			m_buttons.Height = 40;
			Button[] all = { btnBack, btnNext, btnFinish, btnCancel };
			string[] texts = { "< Back", "Next >", "Finish", "Cancel" };
			for (int i = 0; i < all.Length; i++)
			{
				all[i].Text = texts[i];
				all[i].Size = new Size(75, 25);
				all[i].Anchor = AnchorStyles.Top | AnchorStyles.Right;
				m_buttons.Controls.Add(all[i]);
			}
			m_buttons.Resize += delegate { LayoutButtons(); };
			// Back from the first page, or before any page is shown, gives an index below 0, which
			// SwitchTo ignores before raising any event.
			btnBack.Click += delegate { SwitchTo(m_index - 1); };
			btnNext.Click += delegate { Next(); };
			btnFinish.Click += delegate
			{
				// Finish leaves the page as Next does: the page's check may keep the wizard on it.
				BeforeSwitchPagesEventArgs before = new BeforeSwitchPagesEventArgs(m_index, m_index + 1);
				if (BeforeSwitchPages != null)
					BeforeSwitchPages(this, before);
				// A NewIndex change made by the handler is ignored here, and the current page
				// stays shown while Finish runs.
				if (!before.Cancel && Finish != null)
					Finish(this, EventArgs.Empty);
			};
			btnCancel.Click += delegate
			{
				if (Cancel != null)
					Cancel(this, new CancelEventArgs());
			};
			Controls.Add(m_buttons);
		}

		public List<WizardPage> Pages { get { return m_pages; } }

		public Image WelcomeImage { get; set; }

		public Font HeaderFont { get; set; }

		public bool BackEnabled
		{
			get { return m_backEnabled; }
			set { m_backEnabled = value; UpdateButtons(); }
		}

		public bool NextEnabled
		{
			get { return m_nextEnabled; }
			set { m_nextEnabled = value; UpdateButtons(); }
		}

		public int SelectedIndex { get { return m_index; } }

		/// <summary>Moves to the following page, through BeforeSwitchPages.</summary>
		public void Next()
		{
			// With no page shown yet, page 0 is shown first, raising AfterSwitchPages from -1. The
			// move then starts from it, so this first Next lands on page 1.
			if (m_index < 0 && m_pages.Count > 0)
				Show(0, -1);
			SwitchTo(m_index + 1);
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control is WizardPage)
			{
				e.Control.Dock = DockStyle.Fill;
				e.Control.Visible = false;
				// Bringing pages to the front makes them dock after the bottom button strip, so
				// Fill takes only the space above the buttons.
				e.Control.BringToFront();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (m_index < 0 && m_pages.Count > 0)
				Show(0, -1);
		}

		private void SwitchTo(int newIndex)
		{
			if (newIndex < 0 || newIndex >= m_pages.Count)
				return;
			BeforeSwitchPagesEventArgs before = new BeforeSwitchPagesEventArgs(m_index, newIndex);
			if (BeforeSwitchPages != null)
				BeforeSwitchPages(this, before);
			// A redirected index is checked again against the page list, but BeforeSwitchPages is
			// not raised a second time for it.
			if (before.Cancel || before.NewIndex < 0 || before.NewIndex >= m_pages.Count)
				return;
			Show(before.NewIndex, m_index);
		}

		private void Show(int index, int oldIndex)
		{
			for (int i = 0; i < m_pages.Count; i++)
			{
				if (m_pages[i].Parent != this)
					Controls.Add(m_pages[i]);
				m_pages[i].Visible = (i == index);
			}
			// The index is stored before the buttons are refreshed and the event is raised, so
			// handlers reading SelectedIndex see the new page.
			m_index = index;
			UpdateButtons();
			if (AfterSwitchPages != null)
				AfterSwitchPages(this, new AfterSwitchPagesEventArgs(oldIndex, index));
		}

		internal void UpdateButtons()
		{
			bool finishPage = m_index >= 0 && m_index < m_pages.Count && m_pages[m_index].Style == WizardPageStyle.Finish;
			btnBack.Enabled = m_backEnabled && m_index > 0;
			btnNext.Enabled = m_nextEnabled && m_index < m_pages.Count - 1 && !finishPage;
			// Finish ignores the BackEnabled and NextEnabled flags. It is on for a Finish-style
			// page or for the last page.
			btnFinish.Enabled = finishPage || m_index == m_pages.Count - 1;
		}

		private void LayoutButtons()
		{
			// Places the buttons right to left with an 8-pixel margin and 6-pixel gaps. With a
			// strip 400 wide and 75-wide buttons, Cancel lands at x 311, Finish at 230, Next at
			// 149 and Back at 68.
			int x = m_buttons.Width - 8;
			foreach (Button b in new Button[] { btnCancel, btnFinish, btnNext, btnBack })
			{
				x -= b.Width + 6;
				b.Location = new Point(x, 8);
			}
		}
	}
}
