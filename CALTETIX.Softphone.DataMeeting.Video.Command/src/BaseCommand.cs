/*
 * Converts command objects to bytes and back with BinaryFormatter. Each derived command passes
 * itself as T, so DeSerialize returns that type. Reading goes through a nested binder that limits
 * which types may be created.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    [Serializable()]
    public abstract class BaseCommand<T> 
    {
        public byte[] Serialize()
        {
            BinaryFormatter f = new BinaryFormatter();
            using (MemoryStream m = new MemoryStream())
            {
                f.Serialize(m, this);
                return m.GetBuffer();
            }
        }
        public static T DeSerialize(byte[] deta )
        {
            BinaryFormatter f = new BinaryFormatter();
            // Without this binder, any type named in the stream would be resolved. With it, a type
            // outside the allowed set ends the read with a SerializationException.
            f.Binder = new CommandTypeBinder();
            using (MemoryStream m = new MemoryStream(deta))
            {
                return (T)f.Deserialize(m);
            }
        }

        private sealed class CommandTypeBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                string name = new AssemblyName(assemblyName).Name;
                string ownName = typeof(BaseCommand<T>).Assembly.GetName().Name;
                // Admits types from this class's own assembly, or from mscorlib when the name
                // starts with System.Collections.Generic. Both names are compared
                // case-sensitively.
                bool allowed = string.Equals(name, ownName, StringComparison.Ordinal) ||
                    (string.Equals(name, "mscorlib", StringComparison.Ordinal) &&
                     typeName.StartsWith("System.Collections.Generic.", StringComparison.Ordinal));
                if (!allowed)
                    throw new SerializationException("Type not allowed: " + typeName);
                return Type.GetType(typeName + ", " + assemblyName, true);
            }
        }
    }
}
