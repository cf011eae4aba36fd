using System;

using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Windows.Forms;
namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	/// <summary>
	/// Summary description for ImageIndexConverter.
	/// </summary>
	internal class ImageIndexConverter:TypeConverter
	{
		#region Methods

			/// <summary>
			/// Claiming InstanceDescriptor support lets the designer pick this converter for code
			/// serialization, but ConvertTo below never produces one.
			/// </summary>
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
				// must compare explicitly to -1, not just "-1" because when the page is displayed
				// the current value is gotten as this type.
				if (destType == typeof(string) && ((int) value)==-1)
				{
					return "(none)";
				}
				return base.ConvertTo(context,culture,value,destType);
			}
		#endregion
	}
}
