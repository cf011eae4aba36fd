/*
 * Designer class that only inherits ELControlBaseDesigner's behaviour and adds nothing of its own.
 */
using System.Drawing.Design;

using Draterio.Windows.Forms.EntryLib.v1;

namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
	public class ELDividerDesigner : ELControlBaseDesigner
	{
		public ELDividerDesigner() : base()
		{
		}
	}
}
