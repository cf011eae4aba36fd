/*
 * Lets the designer serialize a header style as a call to its parameterless constructor, while the
 * property grid shows it as an expandable object with an empty text summary.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;

namespace Draterio.Windows.Forms.EntryLib.v1 
{
	/// <summary>
	/// Serializes Header Style through its parameterless constructor.
	/// </summary>
	internal class HeaderStyleConverter : ExpandableObjectConverter 
	{
		#region Methods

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
				// The descriptor carries no arguments and ignores the value being converted;
				// marking it incomplete (false) tells the serializer to write the object's
				// property values after constructing it.
				ConstructorInfo ci = typeof(HeaderStyle).GetConstructor(Type.EmptyTypes);
				return new InstanceDescriptor(ci, null, false);
			}
			else if (destType == typeof(string)) 
			{
				// An empty string leaves the grid row blank next to its expand button.
				return "";
			}

			return base.ConvertTo(context, culture, value, destType);
		}
		#endregion
	}
}
