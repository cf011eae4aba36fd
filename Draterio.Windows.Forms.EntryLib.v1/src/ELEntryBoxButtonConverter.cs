/*
 * Designer type converter for the entry box button. It lets the button expand in the property
 * grid, shows it as empty text, and serializes any value as a call to ELEntryBoxButton's
 * parameterless constructor.
 */
using System;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1 {
	internal class ELEntryBoxButtonConverter : ExpandableObjectConverter
	{
		// Methods
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType) {
			if (destType == typeof(InstanceDescriptor)) {
				return true;
			}
			return base.CanConvertTo(context, destType);
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType) {
			// Serialization support
			if (destType == typeof(InstanceDescriptor)) {
				ConstructorInfo constructor = typeof(ELEntryBoxButton).GetConstructor(Type.EmptyTypes);
				// Passing false marks the descriptor as incomplete, so the code serializer also
				// writes the button's properties after constructing it.
				return new InstanceDescriptor(constructor, null, false);
			}
			if (destType == typeof(string)) {
				return string.Empty;
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}
}
