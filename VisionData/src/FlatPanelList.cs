/*
 * Keeps an ordered collection of FlatPanelDisplay objects on CollectionBase, with lookup by
 * UniqueID and XML round-tripping. Serialize wraps each display's own Serialize in one enclosing
 * element. Deserialize reads that element's FlatPanelDisplay children back, creating a new display
 * for each and passing the owner on so ticker and message references resolve against its pool.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;

namespace Vision.Data
{
	/// <summary>
	/// Represents a collection of FlatPanelDisplay objects.
	/// </summary>
	[Serializable()]
	public class FlatPanelList:CollectionBase
	{
		/// <summary>
		/// Performs basic initialization of the FlatPanelList
		/// </summary>
		public FlatPanelList()
		{
		}

		/// <summary>
		/// Gets the FlatPanelDisplay object at the supplied index.
		/// </summary>
		public FlatPanelDisplay this[int index]
		{
			get
			{
				// Out-of-range indexes return null instead of throwing; Find and Serialize only
				// pass indexes below Count.
				if(index < 0 || index >= List.Count)
					return null;
				return (FlatPanelDisplay)List[index];
			}
		}

		/// <summary>
		/// Adds a FlatPanelDisplay object to the end of the FlatPanelList.
		/// </summary>
		/// <param name="flatPanel">A FlatPanelDisplay to be added to the end of the FlatPanelList.</param>
		public void Add(FlatPanelDisplay flatPanel)
		{
			List.Add(flatPanel);
		}

		/// <summary>
		/// Removes a FlatPanelDisplay object from the FlatPanelList
		/// </summary>
		/// <param name="flatPanel">The FlatPanelDisplay object to be removed.</param>
		public void Remove(FlatPanelDisplay flatPanel)
		{
			// Any exception from the removal is swallowed, so removing a display that is absent or
			// invalid has no visible effect.
			try
			{
				List.Remove(flatPanel);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Removes the FlatPanelDisplay at the supplied index.
		/// </summary>
		/// <param name="index">The index of the FlatPanelDisplay to be removed.</param>
		public void Remove(int index)
		{
			// An out-of-range index makes RemoveAt throw, and the catch turns that into a no-op.
			try
			{
				RemoveAt(index);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Inserts a FlatPanelDisplay object at an arbitrary location in the FlatPanelList.
		/// </summary>
		/// <param name="index">The index at which the FlatPanelDisplay is to be inserted.</param> 
		/// <param name="flatPanel">The FlatPanelDisplay to be inserted.</param>
		public void Insert(int index, FlatPanelDisplay flatPanel)
		{
			List.Insert(index, flatPanel);
		}

		/// <summary>
		/// Copies the FlatPanelList or a portion of it to the supplied Array.
		/// </summary>
		/// <param name="array">The array to copy the FlatPanelDisplay items to.</param> 
		/// <param name="index">The starting index in the array to copy the FlatPanelDisplay items to.</param> 
		public void CopyTo(Array array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Gets the index of the specified FlatPanelDisplay in the FlatPanelList.
		/// </summary>
		/// <param name="flatPanel">The FlatPanelDisplay with the index to retrieve.</param>
		public int IndexOf(FlatPanelDisplay flatPanel)
		{
			return List.IndexOf(flatPanel);
		}

		/// <summary>
		/// Finds a specific FlatPanelDisplay in the list.
		/// </summary>
		/// <param name="id">The unique ID of the object we wish to retrieve.</param>
		public FlatPanelDisplay Find (string id)
		{
			FlatPanelDisplay panel=null, value=null;
			// Linear scan: the first display whose UniqueID equals id wins, and null is returned
			// when none does.
			for(int i=0; i<List.Count; i++)
			{
				panel = this[i];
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
		/// all children of the FlatPanelList to the supplied XmlWriter.  Each child
		/// is itself serialized and included.
		/// </summary>
		/// <param name="writer">The XmlWriter to use</param>
		public void Serialize(XmlWriter writer)
		{
			// The enclosing element takes the runtime type's name, for example "FlatPanelList" for
			// this class.
			Serialize(writer, this.GetType().Name);
		}

		/// <summary>
		/// Assumes the current node has children and serializes 
		/// all children of the FlatPanelList to the supplied XmlWriter.  Each child
		/// is itself serialized and included.
		/// </summary>
		/// <param name="writer">The XmlWriter to use</param>
		/// <param name="elementName">The name to use to enclose this list within</param>
		public void Serialize(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			FlatPanelDisplay panel;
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
			string name;
			FlatPanelDisplay display;

			// The reader must sit on the list element. For an empty element the loop never runs
			// and the list is unchanged.
			string endElement = reader.Name;

			// This assumes we will be placed on an initial XmlElement
			getNext = !reader.IsEmptyElement && reader.Read();

			// The children we currently make up
			while(getNext)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					// Any child other than FlatPanelDisplay ends the read and leaves the reader on
					// that element.
					name = reader.Name;
					if (name.Equals("FlatPanelDisplay"))
					{
						// Every FlatPanelDisplay element appends a new object. Existing entries
						// are not matched by UniqueID, so reading into a filled list adds to it.
						display = new FlatPanelDisplay();
						display.Deserialize(reader, owner);
						Add(display);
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
					// Text, whitespace and the end tags of finished displays are stepped over
					// here. A display's Deserialize ends on its own end tag, or on the next node
					// when its element was empty, and that node is then handled without an extra
					// read.
					getNext = reader.Read();
				}
			}
		}
	}
}
