/*
 * Lets the designer show an EditBoxStateStyle property as an expandable node. Generated code
 * recreates the object through its parameterless constructor, and its text form is blank.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
    internal class EditBoxStateStyleConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Saying yes to InstanceDescriptor is what lets the designer's code serializer write this
        /// object out.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof(InstanceDescriptor))
                return true;
            return base.CanConvertTo(context, destType);
        }
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(InstanceDescriptor))
            {
                ConstructorInfo ci;
                ci = typeof(EditBoxStateStyle).GetConstructor(Type.EmptyTypes);
                // isComplete is false, so the serializer knows the constructor alone does not
                // restore the object and goes on to write each property.
                return new InstanceDescriptor(ci, null, false);
            }
            else if (destType == typeof(string))
            {
                // An empty string leaves the grid's value column blank beside the expandable node.
                return "";
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
