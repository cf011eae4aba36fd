/*
 * Lets the Windows Forms designer show a ForegroundImageStyle as an expandable property and write
 * it into generated code. For code generation it returns an InstanceDescriptor for the public
 * parameterless constructor, and for display it returns an empty string.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	/// <summary>
	/// Summary description for ForegroundImageStyleConverter.
	/// </summary>
	internal class ForegroundImageStyleConverter : ExpandableObjectConverter
	{
		#region Methods

			public override bool CanConvertTo(ITypeDescriptorContext context,Type destType)
			{
				if (destType == typeof(InstanceDescriptor))
				{
					return true;
				}
				return base.CanConvertTo(context,destType);
			}
			
			public override object ConvertTo(ITypeDescriptorContext context,CultureInfo culture,object value,Type destType) 
			{
				if (destType == typeof(InstanceDescriptor)) 
				{
					ConstructorInfo ctor = typeof(ForegroundImageStyle).GetConstructor(Type.EmptyTypes);
					// Because isComplete is false, the serializer emits the constructor call and
					// then serializes the sub-properties on their own. The value being converted
					// is not read.
					return new InstanceDescriptor(ctor, null, false);
				}                				
                if (destType == typeof(string)) 
				{
					// Our expandable object converter freaks if you return null from ToString() so here's a little workaround...
					return "";
				}
				return base.ConvertTo(context, culture, value, destType);
			}

			#endregion
		
	}
}
