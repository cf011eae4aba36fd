/*
 * Lets the forms designer write style objects into generated code and show them as expandable,
 * text-free rows in the property grid. StyleObjectConverter does all the work; the empty
 * subclasses below behave identically and only give each style type its own converter type to name
 * in a TypeConverter attribute.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	/// <summary>
	/// Expandable converter of a style object: the designer writes it as a call to the style's
	/// parameterless constructor and then sets its properties; the grid row shows no text.
	/// </summary>
	internal class StyleObjectConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Advertising InstanceDescriptor is what lets the code serializer ask ConvertTo for a
		/// constructor call.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			if (destType == typeof(InstanceDescriptor))
				return true;
			return base.CanConvertTo(context, destType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(InstanceDescriptor) && value != null)
			{
				// The style type needs a public parameterless constructor for this lookup to find
				// one.
				ConstructorInfo info = value.GetType().GetConstructor(Type.EmptyTypes);
				// isComplete false tells the serializer the constructor alone does not rebuild the
				// object, so it also writes out the property assignments.
				return new InstanceDescriptor(info, null, false);
			}
			else if (destType == typeof(string))
			{
				return "";
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}

	internal class CaptionStyleConverter : StyleObjectConverter { }
	internal class CaptionStateStylesConverter : StyleObjectConverter { }
	internal class PaintStyleConverter : StyleObjectConverter { }
}

namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal class HeaderButtonStyleConverter : Common.StyleObjectConverter { }
	internal class ELHeaderButtonConverter : Common.StyleObjectConverter { }
	internal class ELTabCaptionStateStyleConverter : Common.StyleObjectConverter { }
	internal class ELTabCaptionStateStylesConverter : Common.StyleObjectConverter { }
}

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	internal class BackgroundStyleConverter : Common.StyleObjectConverter { }
	internal class ELRichLabelElementStyleTypeConverter : Common.StyleObjectConverter { }
}
