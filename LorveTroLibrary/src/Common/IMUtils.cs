/*
 * JSON helpers built on DataContractJsonSerializer using UTF-8 text. If serialization throws,
 * encode falls back to ToString, or to null for a null input. decode returns default(T), which is
 * null for reference types, on any failure, including malformed or null content.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

namespace LorveTroLibrary.Common
{
    class IMUtils
    {
        public static string encode<T>(T t)
        {
            try
            {
                DataContractJsonSerializer toStringSerializer = new DataContractJsonSerializer(typeof(T));
                MemoryStream jsonMS = new MemoryStream();
                toStringSerializer.WriteObject(jsonMS, t);
                String jsonStr = Encoding.UTF8.GetString(jsonMS.ToArray());
                jsonMS.Close();
                return jsonStr;
            }
            catch
            {
                return (null == t ? null : t.ToString());
            }
        }

        public static T decode<T>(string content)
        {
            try
            {
                DataContractJsonSerializer userPreferences = new DataContractJsonSerializer(typeof(T));
                // GetBytes throws on null content, and that exception also ends in the catch
                // below.
                MemoryStream jsonMS = new MemoryStream(Encoding.UTF8.GetBytes(content));
                return (T)userPreferences.ReadObject(jsonMS);
            }
            catch
            {
                return default(T);
            }
        }
    }
}
