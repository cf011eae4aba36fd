/*
 * Holds per-extension settings, with an eight-entry class-of-service array and a nine-entry
 * toll-restriction array, and renders them as a display string or as two small XML fragments.
 * To2006 and To2104 each emit one <i> element keyed by Index, with one <j> child per array entry
 * whose j attribute is the entry position. To2006 walks CoS and To2104 walks TollRestriction.
 * Element counts follow whatever arrays the properties hold at call time, so reassigning an array
 * changes the output size.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace ElriNia {

	#region UcExtDetails
	
	// details about extensions
	[Serializable]
	public class UcExtDetails {
		private const int NIGHT_MODES = 8;
		
		public UcExtDetails():this(0, string.Empty, string.Empty) {  }
		public UcExtDetails(int idx, string num):this(idx, num, string.Empty) {  }
		public UcExtDetails(int idx, string num, string name) {
			Index  = idx;
			Number = num;
			this.Name   = name;
			this.IsAnalog = false;
			this.IsVirtual = false;
			this.IsMobile  = false;
			this.SpeedDial = 0;
			this.NightGroup = 1;
			this.CallingParty = string.Empty;
			this.CoS = new int[NIGHT_MODES];
			// TollRestriction has one more slot than CoS, and the loop fills only the first eight,
			// so the last slot is set after it.
			this.TollRestriction = new int[NIGHT_MODES + 1];
			for (int i = 0; i < NIGHT_MODES; i++) {
				// Defaults: every CoS entry is 1 and every toll entry is 2.
				this.CoS[i] = 1;
				this.TollRestriction[i] = 2;
			}
			this.TollRestriction[NIGHT_MODES] = 2;
		}
		
		public int ClassOfService {
			// Reports only the first night mode's class of service; the other seven entries are
			// not consulted.
			get {	return this.CoS[0];	}
		}
		
		public override string ToString() {
			String str = String.Format("{0} Number={1} Name={2}", Index, Number, Name);
			// IsVirtual, NightGroup and CallingParty are not shown, and SpeedDial appears only for
			// mobile extensions.
			if (IsAnalog)
				str += " Is Analog";
			if (IsMobile)
				str += String.Format(" SpeedBin={0}", this.SpeedDial);
			StringBuilder fmt = new StringBuilder();
			// CoS[0] and TollRestriction[0] are read before their loops, so an empty array throws
			// here; with defaults this appends "; CoS: [1, 1, 1, 1, 1, 1, 1, 1]" and then "];
			// TollRestriction: [...]" with nine 2s.
			fmt.AppendFormat("; CoS: [{0}", this.CoS[0]);
			for (int i = 1; i < this.CoS.Length; i++)
				fmt.AppendFormat(", {0}", this.CoS[i]);
			str += fmt.ToString();
			fmt = new StringBuilder();
			fmt.AppendFormat("]; TollRestriction: [{0}", this.TollRestriction[0]);
			for (int i = 1; i < this.TollRestriction.Length; i++)
				fmt.AppendFormat(", {0}", this.TollRestriction[i]);
			fmt.Append("]");
			str += fmt.ToString();
			return str;
		}
		
		public string To2006() {
			String str = String.Empty;
			StringWriter txtw = new StringWriter();
			XmlTextWriter xmlw = new XmlTextWriter(txtw);
			xmlw.WriteStartElement("i");
			xmlw.WriteAttributeString("i", this.Index.ToString());
			// With default values this yields one <i> element holding eight <j> elements numbered
			// 0 to 7, each with the text 1.
			for (int col = 0; col < this.CoS.Length; col++) {
				xmlw.WriteStartElement("j");
				xmlw.WriteAttributeString("j", col.ToString());
				xmlw.WriteString(this.CoS[col].ToString());
				xmlw.WriteEndElement();
			}
			xmlw.WriteEndElement();
			str = txtw.ToString();
			return str;
		}
		
		public string To2104() {
			String str = String.Empty;
			StringWriter txtw = new StringWriter();
			XmlTextWriter xmlw = new XmlTextWriter(txtw);
			xmlw.WriteStartElement("i");
			xmlw.WriteAttributeString("i", this.Index.ToString());
			// Same layout as To2006, but with default values it yields nine <j> elements numbered
			// 0 to 8, each with the text 2.
			for (int col = 0; col < this.TollRestriction.Length; col++) {
				xmlw.WriteStartElement("j");
				xmlw.WriteAttributeString("j", col.ToString());
				xmlw.WriteString(this.TollRestriction[col].ToString());
				xmlw.WriteEndElement();
			}
			xmlw.WriteEndElement();
			str = txtw.ToString();
			return str;
		}
		
		#region Properties
		
		/// <summary>
		/// row number
		/// </summary>
		public int Index { get; set; }
		
		/// <summary>
		/// extension number
		/// </summary>
		public string Number { get; set; }
		
		/// <summary>
		/// extension name
		/// </summary>
		public string Name { get; set; }
		
		/// <summary>
		/// mobile extension
		/// </summary>
		public bool IsMobile { get; set; }
		
		/// <summary>
		/// speed dial bin for a mobile extension
		/// </summary>
		public int SpeedDial { get; set; }
		
		/// <summary>
		/// night group
		/// </summary>
		public int NightGroup { get; set; }
		
		/// <summary>
		/// analog extension
		/// </summary>
		public bool IsAnalog { get; set; }
		
		/// <summary>
		/// virtual extension
		/// </summary>
		public bool IsVirtual { get; set; }
		
		/// <summary>
		/// calling party number
		/// </summary>
		public string CallingParty { get; set; }
		
		/// <summary>
		/// class of service per night mode
		/// </summary>
		public int[] CoS { get; set; }
		
		/// <summary>
		/// toll restriction settings
		/// </summary>
		public int[] TollRestriction { get; set; }
		
		#endregion
		
	}
	
	#endregion
	
}
