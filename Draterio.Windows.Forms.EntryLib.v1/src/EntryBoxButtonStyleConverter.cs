/*
 * Lets the designer serialize an EntryBoxButtonStyle property as a call to its parameterless
 * constructor, and leaves the property grid's collapsed row empty.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    /// <summary>
    /// Converter class for correct serialization of EntryBoxButtonStyle class to InitializeComponents() part in the designer.
    /// </summary>
    internal class EntryBoxButtonStyleConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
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
                ConstructorInfo constructor = typeof(EntryBoxButtonStyle).GetConstructor(Type.EmptyTypes);
                // With isComplete false, the constructor call is written first and the other
                // properties are serialized after it.
                return new InstanceDescriptor(constructor, null, false);
            }

            if (destType == typeof(string))
            {
                // An empty string keeps the collapsed row blank, while the sub-properties still
                // expand.
                return "";
            }

            return base.ConvertTo(context, culture, value, destType);
        }

    }
}
