/*
 * Lets the designer serialize a NumericValidationStyle property. For code generation it supplies
 * an InstanceDescriptor naming the parameterless constructor, and in the property grid the
 * collapsed value shows as empty text while its sub-properties stay expandable.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Xml.Serialization;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal class NumericValidationStyleConverter:ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
				return true;
			return base.CanConvertTo(context, destType);
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				ConstructorInfo ctor = typeof(NumericValidationStyle).GetConstructor(new Type[]{});
				// Passing false for isComplete marks the constructor call as not describing the
				// whole object, so the properties are still serialized separately.
				return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ctor, null, false);
			}
			
			if(destType == typeof(string))
			{
				return "";
			}

			return base.ConvertTo(context, culture, value, destType);
		}

	}
}
