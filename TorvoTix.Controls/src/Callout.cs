/*
 * Draws a rounded speech-bubble panel around one hosted child control that shows a message: a
 * LinkLabel when the message holds an http or https address, otherwise a read-only multiline
 * TextBox or an ELEntryBox, depending on the constructor's flag. The constructor measures the text
 * with a Graphics object from a throwaway control, sizes the child, and sizes the panel to leave a
 * margin plus room for the tail. OnPaint then positions the child, builds the bubble outline,
 * clips the panel to it, and only afterwards shows the hidden child. Preferred_Width re-runs the
 * same measurement with a new wrap width, reusing the Graphics and line height the constructor
 * stored.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Constants;


namespace TorvoTix.Controls
{
	/// <summary>
	/// Standard Callout
	/// </summary>
	public class Callout:  System.Windows.Forms.Panel
	{
		/// <summary>
		/// Which direction the Callout is poiting.
		/// </summary>
		public enum TAILS {
			/// <summary>
			/// Tail points to the left.
			/// </summary>
			Left,
			/// <summary>
			/// No tail.
			/// </summary>
			None,
			/// <summary>
			/// Tail points to the right.
			/// </summary>
			Right
		};
		
		private const string pattern = @"http(s)?://([\w-]+\.)+[\w-]+(/[\w-./?%&=]*)?";
		/// <summary>
		/// Matches http or https, then one or more dot-separated host labels, then an optional
		/// path; any match sends the constructor down the LinkLabel path.
		/// </summary>
		private static Regex UrlCheck = new Regex(@"http(s)?://([\w-]+\.)+[\w-]+(/[\w-./?%&=]*)?");
		private const float	 _borderWidth = 3.0f;
		private const int radius = 16;
		/// <summary>
		/// Hosted box for the entry-box mode; the parameterless constructor also creates one, so
		/// Text and OnPaint always have a child to use there.
		/// </summary>
		private Draterio.Windows.Forms.EntryLib.v1.ELEntryBox	eb = null;
		/// <summary>
		/// One context menu with a single copy item, rebuilt by each factory call and assigned both
		/// to the child and to the panel itself.
		/// </summary>
		private ContextMenu cm = null;
		private Draterio.Windows.Forms.EntryLib.v1.ELEntryBox ebTest = null;
		/// <summary>
		/// Kept from construction so Preferred_Width can re-measure later without creating another
		/// Graphics.
		/// </summary>
		private Graphics _graphics = null;
		private MenuItem mnuCopy = null;
		/// <summary>
		/// Height of one measured line ("I"), or 1.5 lines in entry-box mode; any measured text no
		/// taller than this is treated as a single line.
		/// </summary>
		private int MinimumMessageHeight = 0;
		private const int MinimumMessageWidth = 40;
		/// <summary>
		/// Parameterless construction keeps this Right default even though it hosts a plain entry
		/// box.
		/// </summary>
		private TAILS _tail = TAILS.Right;
		private Size _preferredSize;
		private int _preferredWidth;
		private TextBox txt = null;
		private LinkLabel link = null;
		private TextBox txtTest = null;
		private SizeF testSize;
		private bool _useTextBox = false;

		/// <summary>
		/// Default Contructor
		/// </summary>
		public Callout() : base()
		{
			// This call is required by the designer.
			InitializeComponent();

            // User painting with double buffering lets OnPaint draw the bubble outline without
            // flicker.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
			
			BorderStyle = BorderStyle.None;
			eb = new Draterio.Windows.Forms.EntryLib.v1.ELEntryBox();
			// Uses the 8.25 default size because this constructor takes no font size.
			eb.Font = new Font(eb.Font.FontFamily, DEFAULT_FONT_SIZE);
			Font = (Font) eb.Font.Clone();
			Controls.Add(eb);
			_preferredSize = eb.Size;
			Invalidate();

		}
		/// <summary>
		/// Default Contructor
		/// </summary>
		public Callout(Callout.TAILS tail, string msg, int MaxMessageWidth) : this(tail, msg, MaxMessageWidth, false, DEFAULT_FONT_SIZE)
		{
		}

		private const float DEFAULT_FONT_SIZE = 8.25f;


		/// <summary>
		/// Default Contructor
		/// </summary>
		public Callout(Callout.TAILS tail, string msg, int MaxMessageWidth, bool useTextBox, float FontSize) : base()
		{
			// This call is required by the designer.
			InitializeComponent();

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
			
			_tail = tail;
			_preferredWidth = MaxMessageWidth;
			_useTextBox = useTextBox;
			float fontSize;

			// Sizes outside 8 to 14 fall back to the default; for example 20 becomes 8.25, while
			// 12 is kept.
			if (FontSize >= 8 && FontSize <= 14)
				fontSize = FontSize;
			else
				fontSize = DEFAULT_FONT_SIZE;
				


			// Only the first match is tested here; the loop below walks the remaining ones with
			// NextMatch.
			Match match = UrlCheck.Match(msg);
			if (match.Success) {// we will need to process links
				txtTest = new TextBox();
				txtTest.Font = new Font(txtTest.Font.FontFamily, fontSize);
				_graphics = txtTest.CreateGraphics();
				// The height of a single capital letter gives the one-line height used as the
				// minimum and as the extra padding below.
				testSize = _graphics.MeasureString("I", txtTest.Font);
				MinimumMessageHeight = (int) testSize.Height;
				BorderStyle = BorderStyle.None;
				link = GetNewLinkLabel(tail);
				link.Font = (Font) txtTest.Font.Clone();
				Font = (Font) link.Font.Clone();
				link.Text = msg;
				// Clears the link LinkLabel creates for its whole text, so only the matched URLs
				// become clickable.
				link.Links.Clear();
			    while (match.Success) 
			    {
					try {
						// Each link covers exactly the matched characters and carries the matched
						// URL as its data, which link_LinkClicked requires to be non-null before
						// raising LinkClicked.
						System.Windows.Forms.LinkLabel.Link newlink = new System.Windows.Forms.LinkLabel.Link(match.Index, match.Length);
						newlink.LinkData = match.Value;
						link.Links.Add(newlink);
					} catch {
					}
					match = match.NextMatch();
			    }
				
				link.LinkClicked += link_LinkClicked;
				// Measures with the preferred width as the wrap limit, so long text grows in
				// height rather than width.
				testSize = _graphics.MeasureString(link.Text, link.Font, _preferredWidth);
				// Text narrower than 40 pixels gets a 40-pixel label with centred text, so a very
				// short message still gives a usable bubble.
				if ((int) testSize.Width < MinimumMessageWidth) 
				{
					link.Width = MinimumMessageWidth;
					link.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				} else {
					link.Width = (int)testSize.Width;
				}
				if ((int) testSize.Height <= MinimumMessageHeight) {
					link.Height = MinimumMessageHeight;
				}  else {
					// Multi-line text gets half a line of slack; for example a measured height of
					// 30 with a 13-pixel line gives 30 + 6 = 36.
					link.Height = (int)testSize.Height + MinimumMessageHeight/2;
				}
				// Stays hidden until OnPaint has moved it to its final position.
				link.Visible = false;
				Controls.Add(link);
				// Adds 8 pixels of margin on each side plus 10 below for the tail; a 120 by 36
				// label gives a 136 by 62 panel.
				Size = new Size(link.Width+16, link.Height+16+10);
			} else  {
				if (useTextBox)
				{
					txtTest = new TextBox();
					txtTest.Font = new Font(txtTest.Font.FontFamily, fontSize);
					_graphics = txtTest.CreateGraphics();
					testSize = _graphics.MeasureString("I", txtTest.Font);
					MinimumMessageHeight = (int) testSize.Height;
					BorderStyle = BorderStyle.None;
					txt = GetNewTextBox(tail);
					txt.Font = (Font) txtTest.Font.Clone();
					Font = (Font) txt.Font.Clone();
					txt.Text = msg;
					testSize = _graphics.MeasureString(txt.Text, txt.Font, _preferredWidth);
					if ((int) testSize.Width < MinimumMessageWidth) 
					{
						txt.Width = MinimumMessageWidth;
						txt.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
					} else {
						txt.Width = (int)testSize.Width;
					}
					if ((int) testSize.Height <= MinimumMessageHeight) {
						txt.Height = MinimumMessageHeight;
					}  else {
						txt.Height = (int)testSize.Height + MinimumMessageHeight/2;
					}
					txt.Visible = false;
					Controls.Add(txt);
					Size = new Size(txt.Width+16, txt.Height+16+10);

				} else {
					// Entry-box mode uses a wider minimum of 50, a 10-pixel width pad, and 5-pixel
					// margins, so its panel adds 10 in width and 20 in height.
					ebTest = new Draterio.Windows.Forms.EntryLib.v1.ELEntryBox();
					ebTest.Font = new Font(ebTest.Font.FontFamily, fontSize);
					_graphics = ebTest.CreateGraphics();
					testSize = _graphics.MeasureString("I", ebTest.Font);
					MinimumMessageHeight = (int) (testSize.Height * 1.5);
					BorderStyle = BorderStyle.None;
					eb = GetNewBox(tail);
					eb.Font = new Font(eb.Font.FontFamily, fontSize);
					Font = (Font) eb.Font.Clone();
					eb.Text = msg;
					testSize = _graphics.MeasureString(eb.Text, eb.Font, _preferredWidth);
					if ((int) testSize.Width < MinimumMessageWidth) 
					{
						eb.Width = 50;
					} else {
						eb.Width = (int)testSize.Width + 10;
					}
					if (testSize.Height <= MinimumMessageHeight) {
						eb.Height = MinimumMessageHeight;
					}  else {
						eb.Height = (int)testSize.Height + MinimumMessageHeight/2;
					}
					Controls.Add(eb);
					Size = new Size(eb.Width+10, eb.Height+20);
				}
			}
		}
    /// <summary>
    /// Create a new LinkLabel, fills it.  This comtrol should not be placed anywhere special.  It will be placed
    /// internally only.
    /// </summary>
    /// <param name="tail"></param>
    /// <returns></returns>
	private LinkLabel GetNewLinkLabel(Callout.TAILS tail)
	{
		LinkLabel lk = new LinkLabel();
		// If setup throws, the error is written to the console and the partly configured label is
		// still returned.
		try {
			// It cannot have any margins
			lk.Margin = new Padding(0);
			lk.AutoSize		= false;
			lk.BorderStyle = BorderStyle.None;
			// Left and None share the grey scheme and Right uses blue; OnPaint picks its pen
			// colour from the same split, so the outline matches the fill.
			if (tail == Callout.TAILS.None || tail == Callout.TAILS.Left)
			{
				lk.BackColor= Color.Gainsboro;
			} else {
				lk.BackColor= Color.LightSkyBlue;
			}
			lk.TextAlign = ContentAlignment.MiddleLeft;
			cm = new ContextMenu();
			// The caption is looked up through Strings.GetString by key.
			mnuCopy = new MenuItem(Strings.GetString("EditCopy"));
			cm.Popup += cm_Popup;			
			mnuCopy.Click += mnuCopy_Click;
			cm.MenuItems.Add(mnuCopy);
			lk.ContextMenu = cm;
			// Assigned to the panel too, so right-clicking the margin around the child opens the
			// same menu.
			ContextMenu = cm;
		} 
		catch (Exception ex)
		{					
			Console.WriteLine("Callout: " + ex.Message);
		}
		return lk;
	}
    /// <summary>
    /// Create a new TextBox, fills it.  This comtrol should not be placed anywhere special.  It will be placed
    /// internally only.
    /// </summary>
    /// <param name="tail"></param>
    /// <returns></returns>
	private TextBox GetNewTextBox(Callout.TAILS tail)
	{
		TextBox tb = new TextBox();
		try {
			// It cannot have any margins
			tb.Margin = new Padding(0);
			tb.AutoSize		= false;
			tb.BorderStyle = BorderStyle.None;
			if (tail == Callout.TAILS.None || tail == Callout.TAILS.Left)
			{
				tb.BackColor= Color.Gainsboro;
			} else {
				tb.BackColor= Color.LightSkyBlue;
			}
				
			tb.TextAlign = HorizontalAlignment.Left;
			tb.Multiline = true;
			tb.ReadOnly = true;
			tb.WordWrap = true;
			cm = new ContextMenu();
			mnuCopy = new MenuItem(Strings.GetString("EditCopy"));
			cm.Popup += cm_Popup;			
			mnuCopy.Click += mnuCopy_Click;
			cm.MenuItems.Add(mnuCopy);
			tb.ContextMenu = cm;
			ContextMenu = cm;
		} 
		catch (Exception ex)
		{					
			Console.WriteLine("Callout: " + ex.Message);
		}
		return tb;
	}
	/// <summary>
	/// Copies the TextBox selection; any exception is swallowed, so the item then does nothing.
	/// </summary>
	private void mnuCopy_Click(object sender, EventArgs e)
	{
		try {
			txt.Copy();
		}			
		catch (Exception) {
		}
	}
	/// <summary>
	/// Enables copy only while the TextBox has a selection; if the check throws, the item keeps its
	/// previous state.
	/// </summary>
	private void cm_Popup(object sender, EventArgs e)
	{
		try {
			mnuCopy.Enabled = txt.SelectionLength > 0;
		}			
		catch (Exception) {
		}
	}
		/// <summary>
		/// Create a new ELEntryBox, fills it.  This comtrol should not be placed anywhere special.  It will be placed
		/// internally only.
		/// </summary>
		/// <param name="tail"></param>
		/// <returns></returns>
		private Draterio.Windows.Forms.EntryLib.v1.ELEntryBox GetNewBox(Callout.TAILS tail)
		{
			Draterio.Windows.Forms.EntryLib.v1.ELEntryBox eb = new Draterio.Windows.Forms.EntryLib.v1.ELEntryBox();
			try {
				// It cannot have any margins
				eb.Margin = new Padding(0);
				eb.AutoSize		= false;
				// Hides the entry box's caption and draws a one-sided border in the tail's colour,
				// so only the message text shows inside the bubble.
				eb.CaptionStyle.Visible			= false;
				eb.EditBoxStyle.BorderStyle.BorderType = Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.OneSide;
				if (tail == Callout.TAILS.None || tail == Callout.TAILS.Left)
				{
					eb.EditBoxStyle.BackColor	= Color.Gainsboro;
					eb.EditBoxStyle.BorderStyle.BorderColor = Color.DimGray;
				} else {
					eb.EditBoxStyle.BackColor	= Color.LightSkyBlue;
					eb.EditBoxStyle.BorderStyle.BorderColor = Color.CornflowerBlue;
				}
				
				eb.EditBoxStyle.TextAlign	= HorizontalAlignment.Left;
				eb. ValidationStyle.Multiline	= true;
				eb.ValidationStyle.ReadOnly	= true;
				eb.ValidationStyle.WordWrap	= true;
				eb.VisualStyle				= Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.VS2005Plus;
			} 
			catch (Exception ex)
			{					
				Console.WriteLine("Callout: " + ex.Message);
			}
			return eb;
		}
		/// <summary>
		/// Which direction the callout is pointing
		/// </summary>
		public TAILS Tail
		{
			get {return _tail;}
		}
		/// <summary>
		/// Get or set the preferred size of the control.  You may need to set this bigger for text to fit.
		/// </summary>
		public Size Preferred_Size
		{
			get {return _preferredSize;}
			set {
				_preferredSize = value;
				// Text box and link modes add 16 in each direction. The entry box mode adds 10, matching the
				// padding used in OnPaint.
				if(link != null || _useTextBox) {
					(link != null ? (Control) link : txt).Size = _preferredSize;
					Width = value.Width + 16;
					Height = value.Height + 16;
				}
				else {
					eb.Size = _preferredSize;
					Width = value.Width + 10;
					Height = value.Height + 10;
				}
			}
		}
		/// <summary>
		/// Get or set the preferred width of the control, the height will be calculated from that.
		/// </summary>
		public int Preferred_Width
		{
			get {return _preferredWidth;}
			set {
				_preferredWidth = value;
				if(link != null || _useTextBox)
				{
					Control target = link != null ? (Control) link : txt;
					// Repeats the constructor's sizing rules with the new wrap width; it relies on
					// _graphics and MinimumMessageHeight set during construction.
					testSize = _graphics.MeasureString(target.Text, target.Font, _preferredWidth);
					if ((int) testSize.Width < MinimumMessageWidth) 
					{
						target.Width = MinimumMessageWidth;
					} else {
						target.Width = (int)testSize.Width;
					}
					if (testSize.Height <= MinimumMessageHeight) {
						target.Height = MinimumMessageHeight;
					}  else {
						target.Height = (int)testSize.Height + MinimumMessageHeight/2;
					}
					// Docking would override the explicit Size set next, so it is cleared first.
					Dock = DockStyle.None;
					Size = new Size(target.Width+16, target.Height+16+10);
				}
				else
				{
					testSize = _graphics.MeasureString(eb.Text, eb.Font, _preferredWidth);
					if ((int) testSize.Width < MinimumMessageWidth) 
					{
						eb. Width = 50;
					} else {
						eb.Width = (int)testSize.Width + 10;
					}
					if (testSize.Height <= MinimumMessageHeight) {
						eb.Height = MinimumMessageHeight;
					}  else {
						eb.Height = (int)testSize.Height + MinimumMessageHeight/2;
					}
					Dock = DockStyle.None;
					Size = new Size(eb.Width+10, eb.Height+20);						
				}
			}
		}
		/// <summary>
		/// Message Box Text
		/// </summary>
		public override string Text
		{
			// Reads and writes go to the hosted child, in the order link, text box, entry box;
			// changing the text does not re-measure the child or rebuild link ranges.
			get {
				if (link != null)
					return link.Text;
				else if (_useTextBox)
					return txt.Text;
				else
					return eb.Text;
			}
			set {
				if (link != null)
					link.Text = value;
				else if (_useTextBox)
					txt.Text = value;
				else
					eb.Text = value;
			}
		}
		/// <summary>
		/// User Paint
		/// </summary>
		/// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe) 
        {
            base.OnPaint(pe);
            
            Graphics g = pe.Graphics;
            GraphicsPath gp = new GraphicsPath();
            int x = 0;
            int y = 0;			
            int w = 0;// width;
            int h = 0;// height;
            Pen p = null;
                    
			// The child is repositioned on every paint and the panel takes its background colour,
			// so the area inside the outline looks continuous with the child.
			if (link != null)
			{
				w = link.Width + 16;
				h = link.Height + 16;
				link.Location = new Point(8,8);
				BackColor = link.BackColor;
			}
			else if (_useTextBox)
			{
				w = txt.Width + 16;
				h = txt.Height + 16;
				txt.Location = new Point(8,8);
				BackColor = txt.BackColor;
			} else {
				// The entry box gets a 5-pixel margin instead of 8, matching the padding its
				// constructor branch adds.
				w = eb.Width + 10;
				h = eb.Height + 10;
				eb.Location = new Point(5,5);
				BackColor = eb.EditBoxStyle.BackColor;
			}
            
            // The outline runs clockwise from the top edge, using 16-pixel corner arcs; h excludes
            // the 10 pixels below, which only the tail reaches.
            gp.AddLine(x + radius, y, x+ w - radius*2, y);
            gp.AddArc(x+w - radius*2, y, radius*2, radius*2, 270, 90);
            gp.AddLine(x+w, y+radius, x+w, y + h - radius*2);
            gp.AddArc(x+w - radius*2, y + h - radius*2, radius*2, radius*2, 0, 90);
            
			if (_tail == TAILS.Left)
			{
				p = new Pen(Color.DimGray, _borderWidth);
				// Bottom edge runs right to left, then dips to a point 10 pixels below the
				// bottom-left corner and returns; with h = 52 the tip lands at y = 62, the panel's
				// full height.
				gp.AddLine(x+w - radius, y+h, x+radius*2, y+h);	
				gp.AddLine(x+radius*2, y+h, x, y+h+10);
				gp.AddLine(x, y+h+10, x+radius, y+h);
			}
			else if (_tail == TAILS.Right)
			{
				p = new Pen(Color.CornflowerBlue, _borderWidth);
				// Tail tip sits 10 pixels below the bottom-right corner; the edge then continues
				// left along the bottom.
				gp.AddLine(x+w - radius, y+h, x+w, y+h+10);	
				gp.AddLine(x+w, y+h+10, x+w-radius*2, y+h);
				gp.AddLine(x+w-radius*2, y+h, x+radius, y+h);
			}
			else //Default is without a tail
			{
				p = new Pen(Color.DimGray, _borderWidth);
				gp.AddLine(x+w - radius, y+h, x+radius, y+h);						
			}
            gp.AddArc(x, y + h - radius*2, radius*2, radius*2, 90, 90);
            gp.AddLine(x, y + h - radius*2, x, y+radius);
            gp.AddArc(x, y, radius*2, radius*2, 180, 90);
            gp.CloseFigure();
            
            // Clipping the panel to the path makes everything outside the bubble and tail
            // see-through; the region is rebuilt on every paint from the current child size.
            this.Region = new Region(gp);
 
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The 3-pixel pen straddles the region edge, so part of the stroke falls outside the
            // clip and the visible border is thinner.
            g.DrawPath(p, gp);
            p.Dispose();
            
            gp.Dispose();
			// The child is shown only after the first paint has placed it; in entry-box mode the
			// box was never hidden.
			if (link != null)
				link.Visible = true;
			else if (txt != null)
				txt.Visible = _useTextBox;
        }
        
        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; child controls in Controls are
            // disposed by the base Control.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }		
            base.Dispose( disposing );
        }
        /// <summary>
        /// A link has been clicked.
        /// </summary>
        public event LinkLabelLinkClickedEventHandler LinkClicked;
        private void link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Re-raises the click with the Callout as sender, only when someone has subscribed and
            // the link carries data.
            if (LinkClicked != null && e.Link.LinkData != null)
                LinkClicked(this, e);
        }

        /// <summary>
        /// Description for InitializeComponent.
        /// </summary>
        private void InitializeComponent()
        {						
            this.components = new System.ComponentModel.Container();
        }
        #endregion
        
	}
}
