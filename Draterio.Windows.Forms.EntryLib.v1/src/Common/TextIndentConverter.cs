/*
 * Does the same for TextIndent: a parameterless-constructor descriptor for code generation, an
 * empty string for display, and expansion inherited from ExpandableObjectConverter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	internal class TextIndentConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			if (destType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
			object value, Type destType)
		{
			if (destType == typeof(InstanceDescriptor))
			{
				ConstructorInfo ctor = typeof(TextIndent).GetConstructor(System.Type.EmptyTypes);
				// With isComplete false and no arguments, the indent values are restored by
				// separate property assignments in generated code, not by the constructor.
				return new InstanceDescriptor(ctor, null, false);

			}
			if (destType == typeof(string))
			{
				return "";
			}

			return base.ConvertTo(context, culture,
				value, destType);
		}
	}
}
