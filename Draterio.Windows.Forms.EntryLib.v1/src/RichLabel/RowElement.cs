namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel {
	using System.ComponentModel;
	using System.Xml;
	using System.Windows.Forms;

	internal class RowElement : BaseElement {
		
		public RowElement() { }

		
		/// <summary>
		/// Always returns at least 1, so callers can divide by the result without a zero check.
		/// </summary>
		public int GetColumnCount() {
			int RetVal = 0;

			foreach(BaseElement BE in Container.Components)
				if(BE is ColElement)
					RetVal++;

			if(RetVal == 0)
				RetVal++;

			return RetVal;
		}

		public TableElement GetParentTable() {
			WindowlessControl Current = null;
			//go to this.parent
			Current = this.Parent;
			//iterate on the parent path until we find a TableElement or
			//return null
			while(Current!=null) {
				if(Current is TableElement) {
					return (TableElement)Current;
				}else {
					Current = Current.Parent;
				}
			}
			//we didn't find it
			return null;
		}

		public override void Initialize (XmlNode node) {
			// Children have to exist before the columns can be counted, so base initialization
			// runs first.
			base.Initialize (node);

			int ColCount = GetColumnCount();

			// If we have more than one column, then
			// columns in remain sizing mode equally
			// split the width
			if(ColCount > 1) {
				foreach(BaseElement BE in Container.Components) {
					if(BE is ColElement) {
						if(BE.SizingMode == SizingMode.Remain)
							BE.WidthAttribute = (float)100 / ColCount;
					}
				}
			}
			

		}
	}
}
