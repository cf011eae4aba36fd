/*
 * Lets the designer write an ELComboBoxButton property into generated code as a call to its
 * parameterless constructor. It also shows an empty string in the property grid's collapsed row.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Reflection;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    /// <summary>
    /// Converter class for correct serialization of ELComboBoxButton class to InitializeComponents() part in the designer.
    /// </summary>
    internal class ELComboBoxButtonConverter : ExpandableObjectConverter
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
                ConstructorInfo constructor = typeof(ELComboBoxButton).GetConstructor(Type.EmptyTypes);
                // Passing false for isComplete tells the serializer to emit the constructor call
                // and then serialize the object's other properties separately.
                return new InstanceDescriptor(constructor, null, false);
            }

            if (destType == typeof(string))
            {
                // The collapsed row stays blank, while its sub-properties can still be expanded.
                return "";
            }

            return base.ConvertTo(context, culture, value, destType);
        }

    }
    
}
