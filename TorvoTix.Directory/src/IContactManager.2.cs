namespace TorvoTix.Directory
{
	// Base interface for a contact manager.
	public interface IContactManager 
	{
		bool AddSpeedDialEntry( ContactItem item);
		ContactList GetSpeedDialList();
		bool UpdateSpeedDialEntry( ContactItem item);
		bool RemoveSpeedDialEntry( ContactItem item);
	}

	// Internal interface for event fire for the directory.
	internal interface DirEventHandler 
	{
		/// <summary>
		/// The state argument carries the changed item or list for the matching event.
		/// </summary>
		void FireEntryAdded( object state);
		void FireEntryChanged( object state);
		void FireEntryRemoved( object state);
		void FireMerged( object state);

		void FireOrgAdded( object state);
		void FireOrgChanged( object state);
		void FireOrgRemoved( object state);
	}
}
