using System;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.ComponentModel.Design.Serialization;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
    /// <summary> 
    /// Type converter for types that want to be expandable, but be construcatable.
    /// 
    /// NOTE: CONSTRUCTABLE EXPANDABLE PROPERTIES MUST ALWAYS HAVE A PARENTLESS CONSTRUCTOR!
    /// Because you can open the expanded nodes that already have default values.  You
    /// can then edit them, and because you can't add a parent, you can't apply the 
    /// changes.
    /// </summary>
    internal class GroupBoxCaptionStyleConverter : ExpandableObjectConverter
    {
        #region Methods
        #region public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        /// <summary>
        /// Can we convert?
        /// </summary>
        /// <param name="destType"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            // Declaring InstanceDescriptor conversion lets the code serializer emit a constructor
            // call for the style object.
            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
                return true;

            return base.CanConvertTo(context, destType);
        }
        #endregion
        #region public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        /// <summary>
        /// Convert to destType
        /// </summary>
        /// <param name="destType"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // just return instance descriptors to construct from constructor
            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                // The descriptor points at the public parameterless constructor and passes no
                // arguments. If GroupBoxCaptionStyle has no such constructor, ci is null. The
                // false flag means the constructor alone does not fully describe the instance, so
                // the serializer also writes out its properties.
                ConstructorInfo ci = typeof(GroupBoxCaptionStyle).GetConstructor(Type.EmptyTypes);
                return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, null, false);
            }
            else if (destType == typeof(string))
            {
                // An empty string is returned so the collapsed property grid row shows no text
                // beside the expandable node.
                return "";
            }
            return base.ConvertTo(context, culture, value, destType);
        }
        #endregion
        #endregion
    }
    /// <summary>
    /// The same constructor-based serialization applied to ControlStyle; ControlStyle needs a
    /// public parameterless constructor.
    /// </summary>
    internal class ControlStyleConverter : ExpandableObjectConverter
    {
        #region Methods
        #region public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        /// <summary>
        /// Can we convert?
        /// </summary>
        /// <param name="destType"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
                return true;

            return base.CanConvertTo(context, destType);
        }
        #endregion
        #region public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        /// <summary>
        /// Convert to destType
        /// </summary>
        /// <param name="destType"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // just return instance descriptors to construct from constructor
            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                ConstructorInfo ci = typeof(ControlStyle).GetConstructor(Type.EmptyTypes);
                return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, null, false);
            }
            else if (destType == typeof(string))
            {
                return "";
            }
            return base.ConvertTo(context, culture, value, destType);
        }
        #endregion
        #endregion
    }
}
