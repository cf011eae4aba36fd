/*
 * Carries the closed tab page to handlers of a close event; the page is set once at construction
 * and exposed read-only.
 */
using System;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	#region ELTabPageClosedEventArgs

	public class ELTabPageClosedEventArgs : EventArgs
	{
		#region Attributes

		protected ELTabPage PClosedTabPage;

		#endregion
		
		#region Constructor

		public ELTabPageClosedEventArgs(ELTabPage closedTabPage)
		{
			PClosedTabPage=closedTabPage;
		}

		#endregion
		
		#region Properties

		public ELTabPage ClosedTabPage
		{
			get
			{
				return PClosedTabPage;
			}
		}

		#endregion
	}

	#endregion

}
