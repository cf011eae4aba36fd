/*
 * Lets the designer show an ELTabButtonStateStyles as an expandable property. For code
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
	/// Summary description for ELTabButtonStateStylesConverter.
	/// </summary>
	internal class ELTabButtonStateStylesConverter : ExpandableObjectConverter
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
				ConstructorInfo ci = typeof(ELTabButtonStateStyles).GetConstructor(Type.EmptyTypes);
				// Because this description is incomplete (false), the serializer follows the
				// constructor call with assignments for the object's individual properties.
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
