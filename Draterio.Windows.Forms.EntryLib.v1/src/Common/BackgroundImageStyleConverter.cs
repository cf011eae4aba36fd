/*
 * Lets the designer write a BackgroundImageStyle as a call to its parameterless constructor and
 * show it as an empty string. Every other conversion goes to the expandable base converter, so its
 * sub-properties can still be expanded in the property grid.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	internal class BackgroundImageStyleConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType) {
			if (destType == typeof(InstanceDescriptor)) {
				return true;
			}
			return base.CanConvertTo(context, destType);
		} // End Function CanConvertTo

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType) {
			if (destType == typeof(InstanceDescriptor)) {
				System.Reflection.ConstructorInfo ci = typeof(BackgroundImageStyle).GetConstructor(Type.EmptyTypes);
				// Null arguments with isComplete false produce an empty constructor call, and the
				// serializer must then write the object's own properties after it.
				return new InstanceDescriptor(ci, null, false);
			}
			if (destType == typeof(string)) {
				// Every value shows as empty text, so the grid displays no summary next to the
				// expandable node.
				return "";
			}
			return base.ConvertTo(context, culture, value, destType);
		} // End Function ConvertTo
	} // End Class BackgroundImageStyleConverter
} // End Namespace
