/*
 * Lets the designer show a DateTimeValidationStyle as an expandable property. For code
 * serialization it describes the value as a call to the type's parameterless constructor. As text
 * it shows an empty string.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Globalization;
using System.Reflection;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Summary description for DateTimeValidationStyleConverter.
	/// </summary>
	internal class DateTimeValidationStyleConverter : ExpandableObjectConverter
	{		
		public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destType)
		{
			if(destType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destType);
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destType)
		{
			if(destType == typeof(InstanceDescriptor))
			{
				ConstructorInfo ci = typeof(DateTimeValidationStyle).GetConstructor(Type.EmptyTypes);
				// The false flag marks the description as incomplete, so the serializer still
				// writes the object's properties one by one after constructing it.
				return new InstanceDescriptor(ci, null, false);
			}
			if(destType == typeof(string))
			{
				return "";
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}
}	
