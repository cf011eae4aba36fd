/*
 * Lets the designer expand an EditBoxStyle and turn it into code: generated code calls its
 * parameterless constructor, and the grid text beside it stays empty.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;


namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	internal class EditBoxStyleConverter : ExpandableObjectConverter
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
				ConstructorInfo ctor = typeof(EditBoxStyle).GetConstructor(System.Type.EmptyTypes);
				// The value is never read; passing false for isComplete tells the code generator
				// to also write each sub-property after the constructor call.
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
