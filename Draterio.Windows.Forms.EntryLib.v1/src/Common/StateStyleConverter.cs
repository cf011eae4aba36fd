/*
 * Lets the Windows Forms designer write a StateStyle as a call to its parameterless constructor,
 * and shows it as an expandable property with blank summary text.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Reflection;

	internal class StateStyleConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			if(destType == typeof(InstanceDescriptor))
			{
				return true;
			}

			return base.CanConvertTo(context, destType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
		{
			// The descriptor is marked incomplete, so the designer also writes the object's
			// property values after the constructor call.
			if(destType == typeof(InstanceDescriptor))
			{
				ConstructorInfo info = typeof(StateStyle).GetConstructor(new Type[]{});
				return new InstanceDescriptor(info, null, false);
			}
			else if(destType == typeof(string))
			{
				// An empty string leaves the collapsed property row blank instead of using the
				// base converter's text.
				return "";
			}

			return base.ConvertTo (context, culture, value, destType);
		}
	}
}
