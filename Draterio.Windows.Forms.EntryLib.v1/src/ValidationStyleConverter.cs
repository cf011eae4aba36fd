/*
 * Gives ValidationStyle properties an expandable, blank-labelled grid row and lets the designer
 * write them as code that calls the parameterless constructor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    class ValidationStyleConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof(InstanceDescriptor))
            {
                return true;
            }

            return base.CanConvertTo(context, destType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destType)
        {
            if (destType == typeof(InstanceDescriptor))
            {
                ConstructorInfo ctor = typeof(ValidationStyle).GetConstructor(System.Type.EmptyTypes);
                // No constructor arguments are supplied and isComplete is false, so generated code
                // creates a default ValidationStyle and then assigns each serialized property on
                // it.
                return new InstanceDescriptor(ctor, null, false);

            }
            if (destType == typeof(string))
            {
                // Empty text keeps the collapsed row blank.
                return "";
            }
            return base.ConvertTo(context, culture,
                value, destType);
        }
    }
}
