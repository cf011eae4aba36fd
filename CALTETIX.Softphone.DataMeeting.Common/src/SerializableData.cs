/*
 * Base class for types exchanged as XML, wrapping XmlSerializer with two process-wide caches
 * guarded by locks. Constructing any derived instance registers a serializer for its runtime type,
 * so later Serialize and Desirialize calls for that type reuse it; types never instantiated get a
 * fresh uncached serializer on each call. Calls that pass extra types go through GetSerializer,
 * which caches one serializer per combination of type and extra types.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace CALTETIX.Softphone.DataMeeting.Common
{
	/// <summary>
	/// SerializableData(抽象Class)
	/// </summary>
	public abstract class SerializableData
	{
		private static Dictionary<Type, XmlSerializer> serializerTable = new Dictionary<Type, XmlSerializer>();

		private static Dictionary<string, XmlSerializer> extraSerializerTable = new Dictionary<string, XmlSerializer>();

		private static XmlSerializer GetSerializer(Type type, Type[] extraTypes)
		{
			// The key joins assembly-qualified names with '|', so type A with {B, null} becomes
			// "A|B|" in those names. Order matters, and an empty array gives a key of A alone,
			// which is cached separately from serializerTable.
			StringBuilder key = new StringBuilder(type.AssemblyQualifiedName);
			foreach(Type t in extraTypes) {
				key.Append('|').Append(t == null ? "" : t.AssemblyQualifiedName);
			}
			lock(extraSerializerTable) {
				XmlSerializer serializer;
				// Construction happens inside the lock, so two threads asking for the same new key
				// build only one serializer.
				if(!extraSerializerTable.TryGetValue(key.ToString(), out serializer)) {
					serializer = new XmlSerializer(type, extraTypes);
					extraSerializerTable[key.ToString()] = serializer;
				}
				return serializer;
			}
		}

		public SerializableData()
		{
			XmlSerializer serializer = null;

			// The table is shared by every thread that builds data objects (the meeting clients
			// receive on their own threads), so it is read and filled under its lock.
			lock (serializerTable) {
				// Only the first instance of each runtime type creates the serializer; later
				// instances just find it.
				if(!serializerTable.TryGetValue(this.GetType(), out serializer)) {
					serializerTable[this.GetType()] = new XmlSerializer(this.GetType());
				}
			}
		}

		public string Serialize()
		{
			XmlSerializer serializer = null;

			bool found;
			lock (serializerTable) {
				found = serializerTable.TryGetValue(this.GetType(), out serializer);
			}
			if(!found) {
				serializer = new XmlSerializer(this.GetType());
			}

			StringBuilder ss= new StringBuilder();
			using(StringWriter sw = new StringWriter(ss)) {
				serializer.Serialize(sw,this);
			}
			return ss.ToString();
		}

		public string Serialize(Type[] extraTypes)
		{
			return SerializableData.Serialize(this,extraTypes);
		}

		static public string Serialize(object data)
		{
			// This overload never consults either cache and builds a new serializer on every call.
			XmlSerializer serializer = new XmlSerializer(data.GetType());
			StringBuilder ss= new StringBuilder();
			using(StringWriter sw = new StringWriter(ss)) {
				serializer.Serialize(sw,data);
			}
			return ss.ToString();
		}

		/// <summary>
		/// extraTypes change the serializer, so one is kept per type and extraTypes combination.
		/// Null extraTypes throws ArgumentException.
		/// </summary>
		static public string Serialize(object data, Type[] extraTypes)
		{
			if(extraTypes == null) {
				throw new ArgumentException("ExtraTypes is null");
			}

			XmlSerializer serializer = GetSerializer(data.GetType(), extraTypes);
			StringBuilder ss= new StringBuilder();
			using(StringWriter sw = new StringWriter(ss)) {
				serializer.Serialize(sw,data);
			}
			return ss.ToString();
		}

		static public object Desirialize(string xml,Type type)
		{
			XmlSerializer serializer = null;

			bool found;
			lock (serializerTable) {
				found = serializerTable.TryGetValue(type, out serializer);
			}
			if(!found) {
				serializer = new XmlSerializer(type);
			}

			using(StringReader sr = new StringReader(xml)) {
				// Returns an object of the given type for the caller to cast; malformed XML
				// surfaces as the serializer's InvalidOperationException.
				return serializer.Deserialize(sr);
			}			
		}

		static public object Desirialize(string xml,Type type, Type[] extraTypes)
		{
			if(extraTypes == null) {
				throw new ArgumentException("ExtraTypes is null");
			}

			XmlSerializer serializer = GetSerializer(type, extraTypes);
			using(StringReader sr = new StringReader(xml)) {
				return serializer.Deserialize(sr);
			}						
		}
	}
}
