namespace TorvoTix.Directory
{
	// Used to signal changes an entry.
	public delegate void EntryChangedEvent( ContactItem entry); 
}
