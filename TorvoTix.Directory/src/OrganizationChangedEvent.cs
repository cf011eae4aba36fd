namespace TorvoTix.Directory
{
	// Used to signal changes an organization.
	public delegate void OrganizationChangedEvent( Organization org);
}
