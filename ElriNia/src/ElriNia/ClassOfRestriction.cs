using System;
using System.IO;
using System.Xml;

namespace ElriNia
{
	/// <summary>
	/// One class of restriction (toll restriction) row of the PBX table 2105, as read by
	/// XmlProWrapper.GetTollRestrictions and written by PutTollRestriction. Each property is one k
	/// column of the row; flags travel as "1" and "0".
	/// </summary>
	[Serializable]
	public class ClassOfRestriction
	{
		public ClassOfRestriction(int idx) {
			this.Index = idx;
		}

		/// <summary>
		/// The row as an i element with its k columns, in the form PutData sends.
		/// </summary>
		public string ToXml() {
			StringWriter txtw = new StringWriter();
			XmlTextWriter xmlw = new XmlTextWriter(txtw);
			xmlw.WriteStartElement("i");
			xmlw.WriteAttributeString("i", this.Index.ToString());
			WriteColumn(xmlw, 0, this.IntlRestrict);
			WriteColumn(xmlw, 1, this.IntlPermit);
			WriteColumn(xmlw, 3, this.MaxDigitTable);
			WriteColumn(xmlw, 4, this.CommonPermit);
			WriteColumn(xmlw, 5, this.CommonRestrict);
			WriteColumn(xmlw, 6, this.PermitCodeTable);
			WriteColumn(xmlw, 7, this.RestrictionTable);
			WriteColumn(xmlw, 8, this.SpeedDialRestrict);
			WriteColumn(xmlw, 9, this.SpeedGrpRestrict);
			WriteColumn(xmlw, 10, this.IcmRestrict);
			WriteColumn(xmlw, 11, this.PbxRestrict);
			WriteColumn(xmlw, 12, this.TieRestrict);
			xmlw.WriteEndElement();
			return txtw.ToString();
		}

		private static void WriteColumn(XmlTextWriter xmlw, int col, bool value) {
			WriteColumn(xmlw, col, value ? 1 : 0);
		}

		private static void WriteColumn(XmlTextWriter xmlw, int col, int value) {
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", col.ToString());
			xmlw.WriteString(value.ToString());
			xmlw.WriteEndElement();
		}

		#region Properties

		/// <summary>
		/// row number (class of restriction)
		/// </summary>
		public int Index { get; set; }
		public bool IntlRestrict { get; set; }
		public bool IntlPermit { get; set; }
		public int MaxDigitTable { get; set; }
		public bool CommonPermit { get; set; }
		public bool CommonRestrict { get; set; }
		public int PermitCodeTable { get; set; }
		public int RestrictionTable { get; set; }
		public bool SpeedDialRestrict { get; set; }
		public bool SpeedGrpRestrict { get; set; }
		public bool IcmRestrict { get; set; }
		public bool PbxRestrict { get; set; }
		public bool TieRestrict { get; set; }

		#endregion
	}
}
