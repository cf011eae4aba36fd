/*
 * Two smoothing choices for drawing, with Default the zero value and AntiAlias the other.
 */
using System.Drawing.Design;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	public enum SmoothingModes
	{
		Default,
		AntiAlias
	}
}
