/*
 * Declares speed-dial operations: fetching the list, and adding, updating or removing a
 * ContactItem, each returning bool.
 */
namespace TorvoTix.Directory
{
	public interface IContactManager
	{
		bool AddSpeedDialEntry (ContactItem item);
		ContactList GetSpeedDialList();
		bool	UpdateSpeedDialEntry (ContactItem item);
		bool RemoveSpeedDialEntry (ContactItem item);
	}
}
