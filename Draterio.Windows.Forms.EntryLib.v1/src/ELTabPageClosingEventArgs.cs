/*
 * Event data for a tab page that is about to close. The page is fixed at construction, while
 * Cancel starts from the given value and stays writable so handlers can change it.
 */
using System;


namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Summary description for ELTabPageClosingEventArgs.
	/// </summary>
	public class ELTabPageClosingEventArgs : EventArgs
	{
		#region Fields
		protected ELTabPage PClosingTabPage;
		protected bool PCancel;
		#endregion

		#region Constructors
		public ELTabPageClosingEventArgs (ELTabPage closingTabPage, bool cancel)
		{	
			PClosingTabPage = closingTabPage;
			PCancel = cancel;
		}
		#endregion

		#region Properties
		public ELTabPage ClosingTabPage
		{
			get { return PClosingTabPage; }
		}	
		public bool Cancel
		{
			get { return PCancel; }
			set { PCancel = value; }
		}
		#endregion
	}
}
