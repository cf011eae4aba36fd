/*
 * Typed list of DisplayRegion objects built on CollectionBase, with XML writing and reading.
 * Serialize wraps each region's own element in one container element, named after this class
 * unless a name is given. Deserialize reads DisplayRegion children back, letting each region parse
 * itself, and appends them in document order.
 */
using System;
using System.Collections;

namespace Vision.Data
{
	#region RegionList class
	[Serializable()]
	public class RegionList : CollectionBase
	{
		public RegionList() : base()
		{
		}

		/// <summary>
		/// Out-of-range indexes return null instead of throwing.
		/// </summary>
		public DisplayRegion this[int index]
		{
			get
			{
				if(index<0 || index >= List.Count)
				{
					return null;
				}
				else
				{
					return (DisplayRegion)List[index];
				}
			}
		}

		public void Add(DisplayRegion dispRegion)
		{
			List.Add(dispRegion);
		}

		/// <summary>
		/// Exceptions from removal, such as for an item not in the list or a bad index, are
		/// swallowed.
		/// </summary>
		public void Remove(DisplayRegion dispRegion)
		{
			try
			{
				List.Remove(dispRegion);
			}
			catch{}
		}

		public void Remove(int index)
		{
			try
			{
				RemoveAt(index);
			}
			catch{}
		}

		public void Insert(int index, DisplayRegion dispRegion)
		{
			List.Insert(index, dispRegion);
		}

		public void CopyTo(Array array, int index)
		{
			List.CopyTo(array, index);
		}

		public int IndexOf(DisplayRegion dispRegion)
		{
			return List.IndexOf(dispRegion);
		}

		public void Serialize(System.Xml.XmlWriter writer)
		{
			Serialize(writer, this.GetType().Name);
		}

		public void Serialize(System.Xml.XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			for(int i=0;i<Count;i++)
			{
				DisplayRegion r = this[i];
				r.Serialize(writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Expects the reader on the container's start tag, and appends to whatever the list
		/// already holds. Stops at the container's end tag or at the first element that is not a
		/// DisplayRegion, leaving the reader on that element.
		/// </summary>
		public void Deserialize(System.Xml.XmlReader reader, VisionData owner)
		{
			bool hasNext = true;
			string parent, name;
			DisplayRegion r;
			parent = reader.Name;
			hasNext=reader.Read();
			while(hasNext)
			{
				if(reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					name = reader.Name;
					if(name.Equals("DisplayRegion"))
					{
						r = new DisplayRegion();
						// The region's Deserialize leaves the reader either past an empty element
						// or on its own end tag; the else branch below then reads past that end
						// tag.
						r.Deserialize(reader,owner);
						Add(r);
					}
					else
					{
						hasNext = false;
					}
				}
				else if(reader.NodeType == System.Xml.XmlNodeType.EndElement && reader.Name.Equals(parent))
				{
					hasNext=false;
				}
				else
				{
					// Steps over text, whitespace and the regions' end tags.
					hasNext=reader.Read();
				}
			}
		}
	} // end of RegionList
	#endregion
}
