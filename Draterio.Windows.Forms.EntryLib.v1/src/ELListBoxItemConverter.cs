/*
 * Lets an ELListBoxItem show as an expandable, unlabelled row in the property grid and be
 * recreated in generated code from its parameterless constructor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;


namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal class ELListBoxItemConverter : ExpandableObjectConverter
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
				ConstructorInfo ctor = typeof(ELListBoxItem).GetConstructor(System.Type.EmptyTypes);
				return new InstanceDescriptor(ctor, null, false);

			}
			if (destType == typeof(string))
			{
				// An empty string keeps the collapsed row blank whatever the item holds; other
				// targets fall through to the base converter.
				return "";
			}

			return base.ConvertTo(context, culture,
				value, destType);
		}
	}
}
