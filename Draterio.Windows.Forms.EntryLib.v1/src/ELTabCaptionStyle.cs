/*
 * Holds the caption appearance settings of a tab control and passes change notifications on to its
 * owner. Both child styles get this object as their Parent, and DoRefresh here forwards to this
 * object's own Parent when one is set. Alignment and size do not refresh; they ask the owning
 * ELTab to update its tab selection. The file also holds a designer converter that describes
 * ELTabButtonStyle values by their parameterless constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1.Common;


namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Tab Style for a Tabbed Pane.
	/// </summary>
	[System.Serializable]
	[TypeConverterAttribute(typeof(ELTabCaptionStyleConverter))]
	public class ELTabCaptionStyle : IRefreshable,System.IDisposable
	{
		#region Fields

         protected TabAlignment PCaptionAlignment;
		 protected ELTabCaptionStateStyles PStateStyles = new ELTabCaptionStateStyles();
		 protected PaintStyle PBackgroundStyle = new PaintStyle();
		 protected Size	PCaptionSize = Size.Empty;
		 protected TabCaptionBorderStyles PBorderStyle = TabCaptionBorderStyles.Office2003;
		 /// <summary>
		 /// This is the owner that receives refresh requests. While it is null, refreshes are
		 /// dropped. CaptionAlignment and CaptionSize cast it to ELTab, so it must be an ELTab
		 /// whenever those properties are set.
		 /// </summary>
		 internal IRefreshable Parent;

		#endregion

		#region ctor
        public ELTabCaptionStyle()
		{
			// Makes this object the Parent of both default child styles. The setters repeat this
			// step for any replacement value.
			this.PStateStyles.Parent = this;
			this.PBackgroundStyle.Parent = this;
		}
		#endregion

		#region IRefreshable Members

		public void DoRefresh()
		{
			if (this.Parent != null) {this.Parent.DoRefresh();}
		}

		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if (this.Parent != null) {this.Parent.DoRefresh(RefreshRactangle);}
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			this.PBackgroundStyle.Dispose();
			this.PStateStyles.Dispose();
		}

		#endregion


		#region Properties

		[System.ComponentModel.Description("Indicates the BackgroundStyle of Captions.")]	   
		[System.ComponentModel.Category("Appearance")]	
		public PaintStyle BackgroundStyle
		{
			get 
			{
				return this.PBackgroundStyle;
			}
			set
			{
				// The new style must not be null, because it is re-parented to this object before
				// the owner is refreshed.
				this.PBackgroundStyle = value;
				this.PBackgroundStyle.Parent = this;
				this.DoRefresh();
			}
		}

		[System.ComponentModel.Description("Indicates the StateStyles for the Captions.")]	   
		public ELTabCaptionStateStyles StateStyles
		{
			get { return this.PStateStyles;	}
			set
			{
				this.PStateStyles = value;
				this.PStateStyles.Parent = this;
				this.DoRefresh();
			}
		}

		[System.ComponentModel.Description("Indicates the Aligment of the Captions.")]	   
		[System.ComponentModel.DefaultValue(TabAlignment.Top)]
		public TabAlignment CaptionAlignment
		{
			get	{return this.PCaptionAlignment;	}
			set
			{
				this.PCaptionAlignment = value;
				// Unlike the paint settings, this asks the owning ELTab to update its tab
				// selection instead of calling DoRefresh. Nothing happens while Parent is null.
				if (this.Parent != null) {((ELTab) this.Parent).UpdateTabSelection(false);}
			}
		}

		[System.ComponentModel.DefaultValue(TabCaptionBorderStyles.Office2003)]		
		[System.ComponentModel.Description("Indicates the BorderStyle of the Captions.")]	   
		public TabCaptionBorderStyles BorderStyle	
		{
			get {return this.PBorderStyle;}
			set
			{
				this.PBorderStyle = value;
				this.DoRefresh();
			}
		}

		[System.ComponentModel.Description("Indicates the size of the Caption, an empty size means captions should be autosized.")]	   
		public Size CaptionSize
		{
			get {return this.PCaptionSize;}
			set
			{
				this.PCaptionSize = value;
				if (this.Parent != null) {((ELTab) this.Parent).UpdateTabSelection(false);}
			}
		}
		#endregion
		#region Methods
		public bool ShouldSerializeCaptionSize()
		{
            // This is a designer hook: CaptionSize is written to generated code only when it
            // differs from Size.Empty.
            return !this.PCaptionSize.Equals(Size.Empty);
		}

		public void ResetCaptionSize()
		{
            // Goes through the setter so that the owning tab is updated as well.
            this.CaptionSize = Size.Empty;
		}
		#endregion
	}

	/// <summary>
	/// Designer converter for ELTabButtonStyle. For code generation it returns the public
	/// parameterless constructor as an InstanceDescriptor, and its display string is empty.
	/// </summary>
	internal class ELTabButtonStyleConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context,Type destType)
		{
			if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context,destType);
		}
		
		public override object ConvertTo(ITypeDescriptorContext context,System.Globalization.CultureInfo culture,object value,Type destType) 
		{
			if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) 
			{
				System.Reflection.ConstructorInfo ctor = typeof(ELTabButtonStyle).GetConstructor(Type.EmptyTypes);
				// Because isComplete is false, the serializer also writes the sub-properties after
				// the constructor call.
				return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ctor, null, false);
			}                				
            if (destType == typeof(string)) 
			{
				// Our expandable object converter freaks if you return null from ToString() so here's a little workaround...
				return "";
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}
}
