namespace Draterio.Windows.Forms.EntryLib.v1
{
	using System;

	/// <summary>
	/// Event Arguments when ELTabPage Changes of Tab Control.
	/// </summary>
	public class ELTabPageChangingEventArgs: EventArgs
	{
		#region ELTabPageChangingEventArgs Attributes
		/// <summary>
		/// A protected field of type ELTabPage indicating the previous Tab Page that was selected.
		/// </summary>
		protected ELTabPage PPreviousTabPage;
		/// <summary>
		/// A protected field of type ELTabPage indicating the new Tab Page that is selected.
		/// </summary>
		protected ELTabPage PTabPage;
		/// <summary>
		/// A protected field of type ELTabPage indicating whether to cancel the operation or not.
		/// </summary>
		protected bool PCancel;
		#endregion ELTabPageChangingEventArgs Attributes
		#region ELTabPageChangingEventArgs Constructor
		/// <summary>
		/// Constructor for this class
		/// </summary>
		/// <param name="previousTabPage">The old selected tab page</param>
		/// <param name="newTabPage">The new selected Tabpage</param>
		/// <param name="cancel">Whether to cancel the change to the new tab page</param>
		public ELTabPageChangingEventArgs(ELTabPage previousTabPage, ELTabPage newTabPage, bool cancel)
		{
			// The two pages are fixed at construction. Cancel is the only member a handler can
			// change, so if one instance goes to several handlers, a later handler sees and can
			// override an earlier one's choice.
			this.PPreviousTabPage = previousTabPage;
			this.PTabPage = newTabPage;
			this.PCancel = cancel;
		}
		#endregion ELTabPageChangingEventArgs Constructor
		/// <summary>
		/// Returns the Prevuis Tab Page
		/// </summary>
		public ELTabPage PreviousTabPage
		{
			get{ return PPreviousTabPage; }
		}
		/// <summary>
		/// Returns the new Tab page selected
		/// </summary>
		public ELTabPage TabPage
		{
			get{ return PTabPage; }
		}
		/// <summary>
		/// Gets or sets the value Whether to cancel change to new tab page
		/// </summary>
		public bool Cancel
		{
			// The constructor's cancel argument only sets the starting value here.
			set{ PCancel = value; }
			get{ return PCancel; }
		}
	}
}
