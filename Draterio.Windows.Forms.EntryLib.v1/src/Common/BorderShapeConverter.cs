/*
 * Converts BorderShape values for the designer. It gives a constructor-based InstanceDescriptor
 * for generated code and a comma-joined string of the four corners for display.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.Common {
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Globalization;
	using System.Reflection;

	internal class BorderShapeConverter : ExpandableObjectConverter {

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType) {
			if (destType == typeof(InstanceDescriptor))
				return true;
			return base.CanConvertTo(context, destType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType) {
			if (destType == typeof(InstanceDescriptor)) {
				ConstructorInfo ctor = typeof(BorderShape).GetConstructor(Type.EmptyTypes);
				// The parameterless constructor is described with no arguments and with isComplete
				// false. The designer therefore emits the constructor and then serializes the
				// properties separately.
				return new InstanceDescriptor(ctor, null, false);
			}
			// The string lists the corners in the order TopLeft, TopRight, BottomLeft,
			// BottomRight, so values 2, 2, 0 and 0 give "2,2,0,0".
			if (destType == typeof(String)) {
				return ((BorderShape)value).TopLeft + "," + 
					((BorderShape)value).TopRight + "," +
					((BorderShape)value).BottomLeft + "," +
					((BorderShape)value).BottomRight;
			}
			return base.ConvertTo(context, culture, value, destType);
		}

	}
}
