/*
 * Base node of a tree of lightweight elements that draw inside a host control instead of owning a
 * window. Each node keeps its children in a Container and holds a Parent link. Unset colors, font
 * and host control fall back up the Parent chain. Positions are built by summing the Bounds of all
 * ancestors and adding the host's scroll offset. Hit testing prefers the last-added child, and
 * invalidation repaints a padded rectangle on the host.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;


namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	/// <summary>
	/// Summary description for WindowlessControl.
	/// </summary>
	[ToolboxItem(false)]
	internal class WindowlessControl : Component
	{

		#region Fields

		/// <summary>
		/// Holds the child elements. RemoveAllElements replaces it, and it is disposed together
		/// with this node.
		/// </summary>
		private Container PComponents;
		protected internal Color PBackColor = Color.Empty;
		protected Color PForeColor = Color.Empty;
		protected bool IsDisposed = false;
		protected Control PHostControl;
		private WindowlessControl PParent;
		private Rectangle PBounds;
		private string PText = String.Empty;
		private bool PVisible = true;
		protected Font PFont= null;

		#endregion

		#region Constructors
		public WindowlessControl() : base()
		{
			PComponents = new Container();
		}
		#endregion

		#region Properties
		public Control HostControl
		{
			get
			{
				// The loop ends on the root ancestor, so the result is the root's host control. A
				// node's own host is used only when the node has no parent.
				Control hostControl = this.PHostControl;
				
				for (WindowlessControl ce = this.Parent; ce != null; ce = ce.Parent)
				{
					hostControl = ce.PHostControl;
				}
				return hostControl;
			}
			set{this.PHostControl = value;}
		}
		public WindowlessControl Parent
		{
			get{return this.PParent;}
			set{this.PParent = value;}
		}
		public Container Container
		{
			get{return this.PComponents;}
		}
		public virtual string Text
		{
			get{return this.PText;}
			set{this.PText = value;}
		}
		public virtual Font Font
		{
			get
			{
				if (this.PFont == null)
				{
					if (this.Parent != null)
					{
						// An unset font is inherited from the parent as a clone, so each read
						// returns a new Font. With no parent, the result is null.
						return (Font)this.Parent.Font.Clone();
					}
				}
				return this.PFont;
			}
			set {this.PFont = value;}
		}
		public virtual Color BackColor
		{
			get
			{
				// Color.Empty means unset. In that case the parent's color is used, and the root
				// falls back to the system control color.
				if(this.PBackColor == Color.Empty)
				{
					if (this.PParent != null)
						return this.PParent.BackColor;
					else
						return SystemColors.Control;
				}
				else
					return this.PBackColor;
			}
			set{this.PBackColor = value;}
		}
		public virtual Color ForeColor
		{
			get
			{
				if(this.PForeColor == Color.Empty)
				{
					if (this.PParent != null)
						return this.PParent.ForeColor;
					else			
						return SystemColors.ControlText;
				}
				else
					return this.PForeColor;
			}
			set {this.PForeColor = value;}
		}
		public virtual Rectangle Bounds
		{
			get{return this.PBounds;}
			set{this.PBounds = value;}
		}
		public Point PositionInHost
		{
			get
			{
				if(this.IsDisposed) 
					throw new ObjectDisposedException("PositionInHost");

				// Starts from this node's offset, adds the Bounds origin of each ancestor, then
				// adds the host's AutoScrollPosition, which is negative when scrolled. Example:
				// Bounds at (5,3) inside a parent at (10,20), with the view scrolled down 40,
				// gives (15,-17).
				Point p = new Point(PBounds.Left,PBounds.Top);

				WindowlessControl wlc;
				for (wlc = this.Parent; wlc != null; wlc = wlc.Parent)
				{
					p.X = p.X + wlc.Bounds.Left;
					p.Y = p.Y + wlc.Bounds.Top;
				}
				
				// The host must be an InnerRichLabel or null; any other control makes this cast
				// throw.
				InnerRichLabel irm = (InnerRichLabel)this.HostControl;
				if(irm != null)
				{
					Point scrollPos = irm.AutoScrollPosition;
					p.Offset(scrollPos.X,irm.AutoScrollPosition.Y);
				}

				return p;
			}
		}
		public Rectangle ClientRectangle
		{
			get
			{
				if(this.IsDisposed) throw new ObjectDisposedException("ClientRectangle");
				Point p = PositionInHost;
				// Bounds supplies only the size here; the origin is the host-relative position.
				return Rectangle.FromLTRB(p.X,p.Y,p.X+Bounds.Width,p.Y+Bounds.Height);
			}
		}
		public bool Visible
		{
			get{return this.PVisible;}
			set{this.PVisible = value; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Raises the Paint event.
		/// </summary>
		/// <param name="e"></param>
		public virtual void OnPaint(PaintEventArgs e)
		{
			// Every child must be a BaseElement here, or the loop cast throws.
			foreach (BaseElement child in this.PComponents.Components)
			{
				child.OnPaint(e);
			}
		}

		/// <summary>
		/// Calculates the layout of all the elements in a document.
		/// </summary>
		/// <param name="g"></param>
		protected internal virtual void CalculateLayout(Graphics g)
		{
			// Runs a full layout pass, with measureOnly set to false.
			CalculateLayout(g, false);
		}

		/// <summary>
		/// Calculates the layout of all the elements in a document.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="measureOnly"></param>
		protected internal virtual void CalculateLayout(Graphics g, bool measureOnly)
		{
			foreach (BaseElement child in this.PComponents.Components)
			{
				child.CalculateLayout(g, measureOnly);
			}
		}
		
		/// <summary>
		/// Raises the SizeChanged event.
		/// </summary>
		public virtual void OnSizeChanged()
		{
			
			foreach (WindowlessControl child in this.PComponents.Components)
			{
				child.OnSizeChanged();
			}
		}

		/// <summary>
		/// Mouse Enter.
		/// </summary>
		protected internal virtual void OnMouseEnter()
		{
		}

		/// <summary>
		/// Mouse Leave.
		/// </summary>
		protected internal virtual void OnMouseLeave()
		{
		}

		/// <summary>
		/// Mouse Click.
		/// </summary>
		/// <param name="sender"></param>
		protected internal virtual void OnMouseClick(BaseElement sender)
		{
		}

		public void RemoveAllElements()
		{
			// Disposing the Container disposes every element added to it; a fresh, empty one then
			// takes its place.
			if(this.PComponents != null)
				this.PComponents.Dispose();
			this.PComponents = new Container();
		}
		
		#endregion  

		#region ControlFromPoint

		/// <summary>
		/// Returns WindowlessControls from a point
		/// </summary>
		/// <param name="pt"></param>
		/// <returns></returns>
		public virtual WindowlessControl ControlFromPoint(Point pt)
		{
			WindowlessControl retControl = null;
			// Children are tested from last to first, so a later-added child wins where children
			// overlap. The deepest hit is returned before this node's own rectangle is checked.
			for (int i = this.Container.Components.Count-1; i >-1; i--)
			{
				WindowlessControl item = (WindowlessControl)this.Container.Components[i];
				retControl = item.ControlFromPoint(pt);
				if(retControl != null)
					return retControl;
			}
			if (this.ClientRectangle.Contains(pt))
				return this;
			else
				return retControl;
		}
		#endregion

		#region Invalidate
		
		public virtual void Invalidate()
		{
			InnerRichLabel host = (InnerRichLabel)this.HostControl;
			if(host != null)
			{
				Rectangle rect = this.ClientRectangle;
				// The repaint area is widened on every side by one scroll bar thickness plus one
				// pixel. With 17-pixel scroll bars, a 50 by 20 rectangle at (10,10) becomes 86 by
				// 56 at (-8,-8).
				rect.Inflate(SystemInformation.VerticalScrollBarWidth+1,
							SystemInformation.HorizontalScrollBarHeight+1);
				host.Invalidate(rect);
			}
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing) 
		{
			if( disposing )
			{
				// From this point on, PositionInHost and ClientRectangle throw
				// ObjectDisposedException.
				this.IsDisposed = true;
				if( this.PComponents != null )
					this.PComponents.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

	}
	
}
