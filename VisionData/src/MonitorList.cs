/*
 * Keeps an ordered collection of MonitorDisplay objects on CollectionBase, with lookup by UniqueID
 * and XML round-tripping. Serialize wraps each display's Serialize in one element. Deserialize
 * merges a saved list into this one: displays whose UniqueID is already present are updated and
 * the rest appended, so reading into a filled list does not duplicate displays.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;

namespace Vision.Data
{
	/// <summary>
	/// Represents a collection of MonitorDisplay objects.
	/// </summary>
	[Serializable()]
	public class MonitorList:CollectionBase
	{
		/// <summary>
		/// Performs basic initialization of the MonitorList
		/// </summary>
		public MonitorList()
		{
		}

		/// <summary>
		/// Gets the MonitorDisplay object at the supplied index.
		/// </summary>
		public MonitorDisplay this[int index]
		{
			get
			{
				// No bounds check here, so an out-of-range index throws from the underlying list,
				// unlike FlatPanelList, which returns null.
				return (MonitorDisplay)List[index];
			}
		}

		/// <summary>
		/// Adds a MonitorDisplay object to the end of the MonitorList.
		/// </summary>
		/// <param name="agent">A MonitorDisplay to be added to the end of the MonitorList.</param>
		public void Add(MonitorDisplay agent)
		{
			List.Add(agent);
		}

		/// <summary>
		/// Removes the MonitorDisplay at the supplied index.
		/// </summary>
		/// <param name="index">The index of the MonitorDisplay to be removed.</param>
		public void Remove(int index)
		{
			// Check to see if the index is valid
			if (index >= Count || index < 0)
				throw new IndexOutOfRangeException ("The supplied index is out of range");
			
			List.RemoveAt(index);
		}

		/// <summary>
		/// Inserts a MonitorDisplay object at an arbitrary location in the MonitorList.
		/// </summary>
		/// <param name="index">The index at which the MonitorDisplay is to be inserted.</param> 
		/// <param name="agent">The MonitorDisplay to be inserted.</param>
		public void Insert(int index, MonitorDisplay agent)
		{
			List.Insert(index, agent);
		}

		/// <summary>
		/// Copies the MonitorList or a portion of it to the supplied Array.
		/// </summary>
		/// <param name="array">The array to copy the MonitorDisplay items to.</param> 
		/// <param name="index">The starting index in the array to copy the MonitorDisplay items to.</param> 
		public void CopyTo(Array array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Gets the index of the specified MonitorDisplay in the MonitorList.
		/// </summary>
		/// <param name="panel">The MonitorDisplay with the index to retrieve.</param>
		public int IndexOf(MonitorDisplay panel)
		{
			return List.IndexOf(panel);
		}

		/// <summary>
		/// Finds a specific MonitorDisplay in the list.
		/// </summary>
		/// <param name="id">The unique ID of the object we wish to retrieve.</param>
		public MonitorDisplay Find (string id)
		{
			MonitorDisplay panel=null, value=null;
			for(int i=0; i<List.Count; i++)
			{
				panel = this[i];
				// IDs are compared as string values; a null id matches no display.
				if(panel.UniqueID.Equals(id))
				{
					value = panel;
					break;
				}
			}
			return value;
		}

		/// <summary>
		/// Assumes the current node has children and serializes 
		/// all children of the MonitorList to the supplied XmlWriter.  Each child
		/// is itself serialized and included.
		/// </summary>
		/// <param name="writer">The XmlWriter to use</param>
		public void Serialize(XmlWriter writer)
		{
			// The enclosing element takes the runtime type's name, for example "MonitorList" for
			// this class.
			Serialize(writer, this.GetType().Name);
		}
		/// <summary>
		/// Assumes the current node has children and serializes 
		/// all children of the MonitorList to the supplied XmlWriter.  Each child
		/// is itself serialized and included.
		/// </summary>
		/// <param name="writer">The XmlWriter to use</param>
		/// <param name="elementName">The name to use to enclose this list within</param>
		public void Serialize(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			MonitorDisplay panel;
			for(int i=0; i<Count; i++)
			{
				panel = this[i];
				panel.Serialize(writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Restores all children and state from the passed XmlReader.  If
		/// any children are found, they are created and the subsequent state
		/// for each of those children is restored as well.
		/// </summary>
		/// <param name="reader">The XmlReader to use</param>
		public void Deserialize(XmlReader reader, VisionData owner)
		{
			bool getNext = true;
			string name, uniqueID;
			MonitorDisplay display;

			// The reader must sit on the list element; an empty element leaves the list unchanged.
			string endElement = reader.Name;

			// This assumes we will be placed on an initial XmlElement
			getNext = !reader.IsEmptyElement && reader.Read();

			// The children we currently make up
			while(getNext)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					name = reader.Name;
					if (name.Equals("MonitorDisplay"))
					{
						// Note that if an object with the same UniqueID
						// already exists, we do not instantiate a duplicate
						// object.  This eliminates the possibility of
						// duplicate objects in the list being deserialized.

						uniqueID = reader.GetAttribute("UniqueID");
						// For example, if the list holds A and B and the input has B and C, B is
						// updated in place and C is created and appended. A is left untouched,
						// giving A, B, C.
						display = Find(uniqueID);
						if (display == null)
						{
							// We can't find the object in the list, so
							// we need to create a new on.
							display = new MonitorDisplay();
							// The UniqueID is set before the display is added, so a later element
							// with the same ID in this read finds it. Deserialize then sets it
							// again from the same attribute.
							display.UniqueID = uniqueID;
							Add(display);
						}
						display.Deserialize(reader, owner);
					}
					else
						getNext = false;
				}
				else if (reader.NodeType == XmlNodeType.EndElement &&
					reader.Name.Equals(endElement))
				{
					getNext = false;
				}
				else
				{
					// Whitespace and each display's end tag are stepped over here; an empty
					// display element is already passed by its own Deserialize.
					getNext = reader.Read();
				}
			}
		}
	}
}
