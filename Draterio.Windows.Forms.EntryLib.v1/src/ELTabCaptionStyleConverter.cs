/*
 * Lets the designer show an ELTabCaptionStyle property as an expandable node. Generated code
 * rebuilds it through its parameterless constructor, and its text form is empty.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    internal class ELTabCaptionStyleConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            // InstanceDescriptor support is what allows the code serializer to write this object.
            if (destType == typeof(InstanceDescriptor))
                return true;
            return base.CanConvertTo(context, destType);
        }
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(InstanceDescriptor))
            {
                ConstructorInfo ci;
                ci = typeof(ELTabCaptionStyle).GetConstructor(Type.EmptyTypes);
                // With isComplete false, the serializer goes on to write each property after the
                // constructor call.
                return new InstanceDescriptor(ci, null, false);
            }
            else if (destType == typeof(string))
            {
                // Empty text keeps the grid's value cell blank next to the expandable node.
                return "";
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
