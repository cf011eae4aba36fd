/*
 * Lets the designer serialize a StringValidationStyle as a parameterless constructor call, and
 * shows it as blank text in an expandable property grid entry.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.ComponentModel.Design.Serialization;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Class StringValidationStyleConverter
	/// </summary>
	internal class StringValidationStyleConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			if (destType == typeof(InstanceDescriptor))
			{
				return true;
			}

			return base.CanConvertTo(context, destType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(InstanceDescriptor))
			{
				ConstructorInfo ci = typeof(StringValidationStyle).GetConstructor(Type.EmptyTypes);
				// Passing false for isComplete tells the serializer that the new instance still
				// needs its properties written out after the constructor call.
				return new InstanceDescriptor(ci, null, false);
			}
			if (destType == typeof(string))
			{
				// Every value shows as empty text.
				return "";
			}

			return base.ConvertTo(context, culture, value, destType);
		}
	}
}
