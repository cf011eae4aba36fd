namespace CygnusAddIn
{
	/// <summary>
	/// This is the interface for all ContactMapper classes
	/// </summary>
	internal interface ContactMapper
	{
		/// <summary>
		/// Name used to identify this lookup source.
		/// </summary>
		string Name {get;}

		/// <summary>
		/// Reports whether the source's database can be used after Initialize.
		/// </summary>
		bool Available {get;}

		/// <summary>
		/// Entry list shared with the mapper; ShowContact may fill in entries but must not change
		/// the contact map otherwise.
		/// </summary>
		CallEntryList CallEntries {get; set;}

		/// <summary>
		/// Initialize the mapper. This is called after contacts have been initialized. This should only
		/// be concerned about the availability of the database.
		/// </summary>
		bool Initialize();

		/// <summary>
		/// This is called when the Cygnus mapping program is shut down
		/// </summary>
		void Shutdown();

		/// <summary>
		/// This is called to do the actual mapping. The classes should seek out the rest
		/// of the information and enter the data into the call entry passed in. No other
		/// updates to the contact map should occur from here.
		/// </summary>
		bool ShowContact(string number, CallTableEntry entry);
		
		/// <summary>
		/// This method is called by the call bar to do a mapping synchronously. This means
		/// all contact mapping classes, including the native one, will be called to do
		/// a search.
		/// </summary>
		bool FindContact(string number, CallTableEntry entry);

		/// <summary>
		/// Receives each call state change from the phone service for the call described.
		/// </summary>
		void CallStateChanged(ElriNia.CallDescriptor call);
	}
}
