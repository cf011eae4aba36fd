using System;

namespace TorvoTix.Directory
{
	// Delegate for entry merge event. Called when a an entries are merged.
	public delegate void EntriesMergedEvent( ContactList changedEntries);
}
