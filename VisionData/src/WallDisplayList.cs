/*
 * A typed CollectionBase of WallDisplay panels. Serialize wraps each panel's own element in a
 * container named after the list's runtime type. Deserialize appends one new panel for each
 * WallDisplay child to the current contents without clearing them, and stops at the container's
 * end tag or at any other element.
 */
using System;
using System.Xml;
using System.Collections;
using System.Xml.Serialization;

namespace Vision.Data
{
	/// <summary>
	/// Contains a collection of wall display specification objects.
	/// </summary>
	/// 
	[Serializable()]
	public class WallDisplayList : System.Collections.CollectionBase
	{
		#region Construction

		public WallDisplayList ()
		{
		}

		#endregion

		#region Collection Methods

		public void Add (WallDisplay agent)
		{
			List.Add(agent); 
		}

		public void Remove (int index)
		{
			// index > Count-1 is the same test as index >= Count.
			if (index>Count-1 || index<0)
				throw new System.IndexOutOfRangeException("The supplied index is out of range");
			List.RemoveAt( index);                       
		}

		//Return reference to WallDisplay at the index
		public WallDisplay this[int index]
		{
			// Unlike the other lists, this indexer returns null for an out-of-range index instead
			// of throwing.
			get 
			{
				if (index<0 || index>=List.Count)
					return null;
				return (WallDisplay) List[index]; 
			}
		}

		public void Insert (int index, WallDisplay panel)
		{
			List.Insert(index, panel);
		}

		public void CopyTo(System.Array array, int index)
		{
			List.CopyTo(array,index);
		}

		public int IndexOf ( WallDisplay panel )
		{
			return List.IndexOf ( panel );
		}

		public WallDisplay Find ( string id )
		{
			WallDisplay retVal = null;
			WallDisplay panel = null;
			for ( int i=0; i < List.Count; i++ ) {
				panel = (WallDisplay)this[i];
				// Returns the first panel with a matching id, or null when there is none or the
				// list is empty.
				if (panel.UniqueID.Equals(id)) {
					retVal = panel;
					break;
				}
			}

			return retVal;
		}

		#endregion

		#region Serialization Methods

		// Stream the list of wall display specifications

		public void Serialize (XmlWriter writer){

			Serialize(writer, this.GetType().Name);
		}

		public void Serialize (XmlWriter writer, string elementName){

			writer.WriteStartElement(elementName);

			// Each panel writes its own element with its messages nested inside.
			foreach(WallDisplay panel in this) {
                panel.Serialize(writer);
            } // foreach wall display

            writer.WriteEndElement();

		}

		// Deserialize the list of wall display specifications

		public void Deserialize ( XmlReader reader, VisionData owner )
		{
			bool more = true;
			string eltName;
			WallDisplay panel;
			string name = reader.Name;
			// A self-closing container has no children, so the list is left unchanged.
			if (reader.IsEmptyElement)
				return;
	
			while (more && reader.Read() ) {
				if (reader.NodeType == XmlNodeType.Element) {
					eltName = reader.Name;
					// Only WallDisplay elements are read; any other element name ends the loop,
					// with the reader on that element.
					if (eltName.Equals("WallDisplay")) {
						panel = new WallDisplay();
						panel.Deserialize(reader, owner);
						Add(panel);
					}
					else
						more = false;
				} else if (reader.NodeType == XmlNodeType.EndElement &&
					reader.Name.Equals(name)) {
					more = false;
				}
			}

		}

		#endregion

	}
}
