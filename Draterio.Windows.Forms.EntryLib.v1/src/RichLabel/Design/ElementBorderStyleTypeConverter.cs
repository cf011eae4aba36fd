/*
 * Shows an ElementBorderStyle as a blank, expandable row in the property grid; it adds string
 * conversion only, not instance descriptors, and supplies the child properties itself.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel.Design
{
	class ElementBorderStyleTypeConverter : ExpandableObjectConverter
	{	
		public ElementBorderStyleTypeConverter()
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
				return "";
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
        	return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
		{
			// Properties come from the ElementBorderStyle type rather than from value, so the grid
			// lists the same members for every instance, filtered by the attributes the grid
			// passes in.
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(ElementBorderStyle), attributes);
			return props;			
		}
	}
}
