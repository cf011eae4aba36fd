/*
 * Lets the Windows Forms designer write a TextStyle property as code, and shows it in the property
 * grid as an expandable object with no summary text.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	internal class TextStyleConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destType)
		{
			if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destType);
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				ConstructorInfo OurConstructor = typeof(TextStyle).GetConstructor(Type.EmptyTypes);

				// With isComplete false, the serializer emits a call to the parameterless
				// TextStyle constructor and still writes the object's properties separately.
				return new System.ComponentModel.Design.Serialization.InstanceDescriptor(OurConstructor, null, false);
			}
			if (destType == typeof(string))
			{
				return "";
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}
}
