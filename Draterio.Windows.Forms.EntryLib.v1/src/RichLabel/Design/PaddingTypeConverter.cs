/*
 * Lets a property grid show a padding value as an expandable node. Converting to string gives an
 * empty string, so the collapsed row shows no summary text. The child rows come from the
 * ElementPadding type's properties, filtered by the attributes the grid passes, whatever the value
 * instance is.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel.Design
{
	internal class PaddingTypeConverter : ExpandableObjectConverter
	{
		public PaddingTypeConverter()
		{
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// Returned for any value, null included, so no per-value text is ever built.
				return "";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection properties = System.ComponentModel.TypeDescriptor.GetProperties(typeof(ElementPadding), attributes);
			return properties;
		}
	}
}
