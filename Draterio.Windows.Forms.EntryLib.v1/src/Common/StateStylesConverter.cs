/*
 * Type converter for StateStyles that lets the forms designer write the object as code and shows
 * it in the property grid as an expandable entry. Its text cell is kept empty.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	/// <summary>
	///	Custom type converter class for StateStyles class.
	/// </summary>
	internal class StateStylesConverter : ExpandableObjectConverter
	{
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            // Answering true for InstanceDescriptor lets designer code serialization ask ConvertTo
            // how to construct the object.
            if (destType == typeof(InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(InstanceDescriptor))
            {
                // The descriptor points at the parameterless StateStyles constructor with no
                // arguments. Passing false for isComplete tells the serializer that the
                // constructor alone does not rebuild the object, so it also writes the individual
                // properties.
                ConstructorInfo constructor = typeof(StateStyles).GetConstructor(Type.EmptyTypes);
                return new InstanceDescriptor(constructor, null, false);
            }
            else if (destType == typeof(string))
            {
                // An empty string keeps the grid's value cell blank next to the expand glyph.
                return "";
            }
            return base.ConvertTo(context, culture, value, destType);
        }

	}
}
