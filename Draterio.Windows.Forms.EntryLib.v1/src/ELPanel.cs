using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1.Design;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// A panel that paints its own background styles and keeps a list of child EntryLib controls so
	/// they refresh when it resizes.
	/// </summary>
	[Designer(typeof(ELPanelDesigner))]
	[ToolboxBitmap(typeof(ELPanel), "ELPanel.ico")]
	[LicenseProvider(typeof(EntryLibLicenseProvider))]
	public class ELPanel : System.Windows.Forms.Panel, IRefreshable, IXMLSerializable, IStyleManager, ISupportInitialize
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#region Member Variables

		/// <summary>
		/// Scroll and wheel messages are handled in WndProc, because scrolling moves painted
		/// content and the background has to be redrawn.
		/// </summary>
		private const int WM_HSCROLL = 0x0114;
		private const int WM_VSCROLL = 0x0115;
		private const int WM_MOUSEWHEEL = 0x020A;

		private ELStyleManager PStyleManager = null;

		/// <summary>
		/// While true, DoRefresh skips invalidation so batches of property changes during style
		/// loading repaint only once, at EndInit.
		/// </summary>
		protected bool	Initializing;
		/// <summary>
		/// Stores the PaintStyle.
		/// </summary>
		protected PaintStyle PBackgroundStyle = new PaintStyle();  
		/// <summary>
		/// Stores the BackgroundImageStyle.
		/// </summary>
		protected BackgroundImageStyle PBackgroundImageStyle = new BackgroundImageStyle();
		/// <summary>
		/// Stores the Office 2003 Color Scheme if <see cref="PVisualStyle"/> is Office2003.
		/// </summary>
		protected Office2003Schemes POffice2003Scheme = Office2003Schemes.ButtonBar;
		/// <summary>
		/// Stores the Visual Style of the control
		/// </summary>
		protected ControlVisualStyles PVisualStyle = ControlVisualStyles.Office2003;

		#endregion Member Variables

		public ELPanel()
		{
			this.InitializeComponent();

			//Check License
			if (System.Reflection.Assembly.GetCallingAssembly() != typeof(ELPanel).Assembly)
			{
				EntryLibLicenseProvider.CheckLicense(typeof(ELPanel), this);
			}

			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// Together with AllPaintingInWmPaint and UserPaint this gives flicker-free background
			// painting.
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			// A newly created panel starts with a 45 degree gradient angle.
			PBackgroundStyle.GradientAngle = 45F;
            // The styles report back to this panel so their changes trigger DoRefresh.
            PBackgroundStyle.Parent = this;
			PBackgroundImageStyle.Parent = this;

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				// The transparency bitmap is created in a field initialiser, so it is always
				// non-null here unless reassigned.
				if (MyTransparentBitmap != null)
				{
					MyTransparentBitmap.Dispose();
				}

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
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Refreshes the Whole Control.
		/// </summary>
		public virtual void DoRefresh()
		{
			if (!Initializing)
			{
				this.Invalidate(true );
			}
		}

		/// <summary>
		/// Refreshes the Specified rectangle in the control.
		/// This will only invalidate the specified rectangle.
		/// </summary>
		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if (!Initializing)
			{
				this.Invalidate(RefreshRactangle, true );
			}
		}

		[Category("Style Manager")]
		[Description("Indicates the ELStyleManager who manages the style of this control/component.")]
		[DefaultValue(null)]
		public ELStyleManager StyleManager
		{
			get
			{
				return PStyleManager;
			}
			set
			{
				// The old manager is detached before the new one is set, so a panel is never
				// included in two managers.
				if (PStyleManager != null)
					PStyleManager.ExcludeClass(this);
				PStyleManager = value;
				//in fact this exact command will cause the control to get its style
				if (PStyleManager != null)
					PStyleManager.IncludeClass(this);
			}
		}


		public void LoadStyle(string fileName)
		{
			try
			{
				System.Xml.XmlDocument MyXmlDocument = new System.Xml.XmlDocument();
				MyXmlDocument.Load(fileName);
				DeSerializeClass(MyXmlDocument);
			}
			catch {}
		}

		public void LoadStyle(System.Xml.XmlReader xmlReader)
		{
			try
			{
				System.Xml.XmlDocument MyXmlDocument = new System.Xml.XmlDocument();
				MyXmlDocument.Load(xmlReader);
				DeSerializeClass(MyXmlDocument);
			}
			catch {}
		}

		public void LoadStyle(System.IO.TextReader textReader)
		{
			try
			{
				System.Xml.XmlDocument MyXmlDocument = new System.Xml.XmlDocument();
				MyXmlDocument.Load(textReader);
				DeSerializeClass(MyXmlDocument);
			}
			catch {}
		}

		public void LoadStyle(System.IO.Stream stream)
		{
			try
			{
				System.Xml.XmlDocument MyXmlDocument = new System.Xml.XmlDocument();
				MyXmlDocument.Load(stream);
				DeSerializeClass(MyXmlDocument);
			}
			catch {}
		}

		public void SaveStyle(string fileName)
		{
			System.Xml.XmlDocument MyXmlDocument = new System.Xml.XmlDocument();
			XmlSerializer.SerializeObjectToXml(this, MyXmlDocument, true);
			MyXmlDocument.Save(fileName);
		}

		public void SaveStyle(System.Xml.XmlWriter xmlWriter)
		{
			System.Xml.XmlDocument MyXmlDocument = new System.Xml.XmlDocument();
			XmlSerializer.SerializeObjectToXml(this, MyXmlDocument, true);
			MyXmlDocument.Save(xmlWriter);
		}

		public void SaveStyle(System.IO.TextWriter textWriter)
		{
			System.Xml.XmlDocument MyXmlDocument = new System.Xml.XmlDocument();
			XmlSerializer.SerializeObjectToXml(this, MyXmlDocument, true);
			MyXmlDocument.Save(textWriter);
		}

		public void SaveStyle(System.IO.Stream stream)
		{
			System.Xml.XmlDocument MyXmlDocument = new System.Xml.XmlDocument();
			XmlSerializer.SerializeObjectToXml(this, MyXmlDocument, true);
			MyXmlDocument.Save(stream);
		}

		internal void DeSerializeClass(System.Xml.XmlDocument MyXmlDocument)
		{
			// The newer root element is tried first, and the legacy "/Style" root is used only
			// when no matching class node is found.
			System.Xml.XmlNodeList Nodes = MyXmlDocument.SelectNodes("/EntryLibNetControlStyle/Class[@Type='" + this.GetType().FullName + "']");

			if (Nodes.Count == 0)
			{
				Nodes = MyXmlDocument.SelectNodes("/Style/Class[@Type='" + this.GetType().FullName + "']");
			}
			// Only the first Class node whose Type matches this exact runtime type is applied.
			// Subclasses need their own entry.
			if (Nodes.Count > 0)
			{
				// Initializing suppresses repaints during deserialisation, and EndInit does a
				// single refresh at the end.
				BeginInit();
				try
				{
					XmlSerializer.DeSerializeObjectFromXML(this, (System.Xml.XmlElement)Nodes[0]);
				}
				finally
				{
					EndInit();
				}
			}
		}

		#region ISupportInitialize Members

		public void BeginInit()
		{
			this.Initializing = true;
		}

		public void EndInit()
		{
			this.Initializing = false;

			DoRefresh();
		}

		#endregion

		#region PublicArea

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ImageLayout BackgroundImageLayout 
		{ 
			get
			{
				return base.BackgroundImageLayout;
			}
			set
			{
				base.BackgroundImageLayout = value;
				// The standard layout is mapped onto the style's SizeMode. Zoom has no separate
				// mode and falls back to Stretch.
				switch(value)
				{
					case ImageLayout.None:
						this.PBackgroundImageStyle.SizeMode = SizeMode.Normal;
						break;

					case ImageLayout.Center:
						this.PBackgroundImageStyle.SizeMode = SizeMode.Normal;
						this.PBackgroundImageStyle.ImageAlign = ContentAlignment.MiddleCenter;
						break;

					case ImageLayout.Stretch:
					case ImageLayout.Zoom:
						this.PBackgroundImageStyle.SizeMode = SizeMode.Stretch;
						break;

					case ImageLayout.Tile:
						this.PBackgroundImageStyle.SizeMode = SizeMode.Tile;
						break;
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Color BackColor
		{
			get
			{
				// The underlying control always stays transparent; the colour assigned here is
				// routed into the background style's SolidColor.
				return Color.Transparent;
			}
			set
			{
				this.PBackgroundStyle.SolidColor  = value;
                base.BackColor = Color.Transparent;
			}
		}

		/// <summary>
		/// Gets or sets the image to be used as the client area's background image.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new Image BackgroundImage 
		{
            get
            {
                return this.PBackgroundImageStyle.Image;
            }
            set
            {
                this.PBackgroundImageStyle.Image = value;
            }
		}
		/// <summary>
		/// Gets or sets the font of the text displayed by the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}
		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}

		[Category("Appearance")]
		[Description("Indicates the BackgroundStyle of the control.")]
		public PaintStyle BackgroundStyle
		{
			get
			{
				return PBackgroundStyle;
			}
			set
			{
				PBackgroundStyle = value;
				PBackgroundStyle.Parent = this;
				DoRefresh();
			}
		}

        [Category("Appearance")]
        [Description("Indicates the BackgroundImageStyle of the control.")]
        public BackgroundImageStyle BackgroundImageStyle
		{
			get
			{
				return PBackgroundImageStyle;
			}
			set
			{
				PBackgroundImageStyle = value;
				PBackgroundImageStyle.Parent = this;
				DoRefresh();
			}
		}

        [Category("Appearance")]
        [Description("Indicates the Office2003 Color Scheme to be used by the control if VisualStyle is Office2003.")]
        [DefaultValue(Office2003Schemes.ButtonBar)]
        public Office2003Schemes Office2003Scheme
		{
			get
			{
				return POffice2003Scheme;
			}
			set
			{
				POffice2003Scheme = value;
				DoRefresh();
			}
		}

        [Category("Appearance")]
        [Description("Indicates the VisualStyle of the Control.")]
        [DefaultValue(ControlVisualStyles.Office2003)]
        public ControlVisualStyles VisualStyle
		{
			get
			{
				return PVisualStyle;
			}
			set
			{
				PVisualStyle = value;
				DoRefresh();
			}
		}
		#endregion PublicArea

		#region Paint
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// The base background is painted only in Transparent mode, so the parent shows
			// through.
			if (PBackgroundStyle.PaintType == PaintTypes.Transparent)
			{
				base.OnPaintBackground (pevent);
			}

			if (PBackgroundStyle.PaintType != PaintTypes.Transparent)
			{
				if (PVisualStyle == ControlVisualStyles.Office2003)
				{
					PBackgroundStyle.PaintOffice2003(pevent.Graphics, new Rectangle(0,0,ClientSize.Width,ClientSize.Height), POffice2003Scheme, ControlStates.Default);
				}
				else
				{
					PBackgroundStyle.Paint(pevent.Graphics, new Rectangle(0 ,0 , ClientSize.Width, ClientSize.Height));
				}
			}

            // The background image is drawn after the fill in every paint mode, so it always sits
            // on top.
            PBackgroundImageStyle.Paint(pevent.Graphics, new Rectangle(0, 0, ClientSize.Width, ClientSize.Height), base.RightToLeft, pevent.ClipRectangle);
		}

		protected override void OnSystemColorsChanged(EventArgs e)
		{
			// The cached image bitmap is rebuilt when system colours change, because it may depend
			// on them.
			PBackgroundImageStyle.RefreshBitmap();
			base.OnSystemColorsChanged (e);
		}

		#endregion Paint

		#region Logical Functions
		/// <summary>
		/// Override WndProc to Intercept Scroll messages to repaint background image.
		/// </summary>
		/// <param name="msg">Form message</param>
		protected override void WndProc(ref System.Windows.Forms.Message msg)
		{
			// The base handler runs first, so the scroll position has already changed when the
			// invalidation is queued.
			base.WndProc (ref msg);

			switch (msg.Msg)
			{
				case WM_HSCROLL:
				case WM_VSCROLL:
				case WM_MOUSEWHEEL:
					Invalidate(true);
					break;
			}
		}

		/// <summary>
		/// Holds a bitmap copy of what Transparent controls please to have.
		/// </summary>
		private Bitmap MyTransparentBitmap = new Bitmap(1,1);

		/// <summary>
		/// Paints the transparent controls.
		/// </summary>
		/// <param name="MyGraphics">Graphics in which the control should be painted on.</param>
		protected void PaintTransparentBackground(Graphics MyGraphics)
		{
			Graphics MyBitmapGraphics;

			//If the current transparent bitmap does not match the control size replace it (conatins one extra pixel for margin)
			if ( MyTransparentBitmap.Size != new Size(this.Width+1, this.Height+1) )
			{
				MyTransparentBitmap = new Bitmap(this.Width+1, this.Height+1);
			}

			//Create the bitmap graphic
			MyBitmapGraphics = Graphics.FromImage(MyTransparentBitmap);

			//Paint the Parent on the bitmap
			PaintParentBackground(MyBitmapGraphics);

			//Paint the bitmap on the control
			MyGraphics.DrawImageUnscaled(MyTransparentBitmap, 0,0);

			//Dispose
			MyBitmapGraphics.Dispose();
		}

		/// <summary>
		/// Paints the control parent using a graphic
		/// </summary>
		/// <param name="MyGraphics">Target Graphics</param>
		private void PaintParentBackground(Graphics MyGraphics)
		{
		//Check if the parent is initilized
			if(this.Parent != null)
			{
				//Create a rectangle surface for the area this control takes on the parent
				Rectangle Surface = new Rectangle( this.Left ,this.Top ,this.Width , this.Height);

				//Ajust the drawing canves so the control is considered to be (0,0) and its pareming is adjusting from there
				MyGraphics.TranslateTransform(-Surface.X, -Surface.Y);

				//Create the paint event argument which describes the area to be repainted
				using( PaintEventArgs MyPaintEventArgs = new PaintEventArgs(MyGraphics, Surface) )
				{
					//Set the clip again on the temporary Graphic context
					MyPaintEventArgs.Graphics.SetClip( Surface );

					//Instruct the parent to paint his background
					this.InvokePaintBackground(this.Parent, MyPaintEventArgs);
					//Instruct the parent to paint
					this.InvokePaint(this.Parent, MyPaintEventArgs);
				//End Using
				}
			}
		}
		#endregion Logical Functions

		#region ChildELControls
		/// <summary>
		/// Holds a collection of child controls which also implements IRefreshable.
		/// </summary>
		private ArrayList MyChildELControls = new ArrayList();

		/// <summary>
		/// Overriden to be able to maintain a list of child ELControls.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);

			// Children are told to refresh, since their painted appearance may depend on this
			// panel's new size.
			foreach(Control item in MyChildELControls)
			{
				((IRefreshable)item).DoRefresh();
			}
		}

		/// <summary>
		/// Overriden to be able to maintain a list of child ELControls.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded (e);
			// The child must be a strict subclass of ELControlBase, or an ELPanel. Added and
			// removed controls use the same test, so the list stays in sync.
			if (e.Control.GetType().IsSubclassOf(typeof(ELControlBase)) || e.Control is ELPanel)
			{
				MyChildELControls.Add(e.Control);
			}
		}

		/// <summary>
		/// Overriden to be able to maintain a list of child ELControls.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved (e);
			if (e.Control.GetType().IsSubclassOf(typeof(ELControlBase)) || e.Control is ELPanel)
			{
				MyChildELControls.Remove(e.Control);
			}
		}
		#endregion ChildELControls

		#region RadioGroupValue

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			[Bindable(true)]
		[Description("Represents the value of the checked ELRadioButton control inside this container.")]
		[DefaultValue(null)]
		public object RadioGroupValue
		{
			get 
			{
				object Result = null;

				// Only direct children are searched. The first checked radio button wins, and the
				// result is null when none is checked.
				foreach (Control item in this.Controls)
				{
					if (item is ELRadioButton && ((ELRadioButton)item).Checked)
					{
						Result = ((ELRadioButton)item).CheckedValue;
						break;
					}
				}

				return Result;
			}
			set 
			{
				foreach (Control item in this.Controls)
				{
					if (item is ELRadioButton)
					{
						// A matching button is checked and the loop stops there. Earlier
						// non-matching buttons have already been unchecked, but later ones are not
						// visited.
						if (((ELRadioButton)item).CheckedValue != null)
						{
							if (((ELRadioButton)item).CheckedValue.Equals(value))
							{
								((ELRadioButton)item).Checked = true;
								break;
							}
							else
								if (((ELRadioButton)item).Checked)
								{
									((ELRadioButton)item).Checked = false;
								}
						}
						else
							if (((ELRadioButton)item).Checked)
							{
								((ELRadioButton)item).Checked = false;
							}
					}
				}
			}
		}

		#endregion RadioGroupValue
	}
}
