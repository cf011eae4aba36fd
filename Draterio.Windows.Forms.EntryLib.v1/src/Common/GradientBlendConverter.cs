/*
 * Makes GradientBlend expandable in the property grid and serializable as designer code through
 * its parameterless constructor, labelling the collapsed row with a fixed caption.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;
using Draterio.Windows.Forms.EntryLib.v1.Design;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	internal class GradientBlendConverter : ExpandableObjectConverter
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
				ConstructorInfo ctor = typeof(GradientBlend).GetConstructor(System.Type.EmptyTypes);
				// No values are passed in, so marking the descriptor incomplete makes the
				// serializer follow the constructor with an assignment for each serialized
				// property.
				return new InstanceDescriptor(ctor, null, false);

			}
			if (destType == typeof(string))
			{
				return "GradientBlend";
			}

			return base.ConvertTo(context, culture,
				value, destType);
		}
	}
}
