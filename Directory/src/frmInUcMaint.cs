namespace Directory
{
	using TorvoTix.Directory;
	using CtiClientCommon;

	/// <summary>
	/// Edits a company directory entry in the InUc client (DirPanel, when the panel is InUc): the
	/// directory maintenance dialog in its InUc layout, without the busy-lamp option.
	/// </summary>
	public class frmInUcMaint : frmDirMaint
	{
		public frmInUcMaint(ContactDirectory dir, ContactList contacts, ContactItem entry, bool allowSave)
			: base(dir, contacts, entry, allowSave, false, true)
		{
		}
	}
}
