/*
 * Contract for redrawing a whole object or only one given rectangle.
 */
using System.Drawing;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	public interface IRefreshable
	{
		void DoRefresh();
		void DoRefresh(Rectangle RefreshRactangle);
	}
}
