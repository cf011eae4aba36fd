/*
 * Contract for loading and saving a style as XML, each direction offered over a file name,
 * XmlReader or XmlWriter, text reader or writer, or stream.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	using System.IO;
	using System.Xml;

	public interface IXMLSerializable
	{
		void LoadStyle(string fileName);
		void LoadStyle(XmlReader xmlReader);
		void LoadStyle(TextReader textReader);
		void LoadStyle(Stream stream);

		void SaveStyle(string fileName);
		void SaveStyle(XmlWriter xmlWriter);
		void SaveStyle(TextWriter textWriter);
		void SaveStyle(Stream stream);
	}
}
