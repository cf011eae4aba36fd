/*
 * Holds one user directory row: login, password, up to three name and phone sets, mobiles, emails,
 * organisation and address fields, plus an extension. Every string starts empty. ToXml writes each
 * field as a numbered <k> element under a single <j j="0">, inside an <i> element keyed by Index.
 * Phone and mobile fields pass through GetDigits first, so only digits and the characters in
 * validChars reach the XML, while names, emails and other text go out unchanged apart from XML
 * escaping. ToString gives a one-line summary, and ToDetails extends it with the remaining fields
 * on indented lines.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace ElriNia
{
	#region UcUserInfo
	
	[Serializable]
	public class UcUserInfo
	{
		/// <summary>
		/// Characters GetDigits keeps; matching is case-sensitive, so uppercase P and R pass but
		/// lowercase p and r are dropped.
		/// </summary>
		private const string validChars = "PR@,#*0123456789";
		
		public UcUserInfo(): this(0) {  }
		public UcUserInfo(int idx) {
			// Every string property starts empty rather than null, so ToXml and ToDetails produce
			// empty text for fields never set.
			Index = idx;
			UserID = string.Empty;
			Password = string.Empty;
			LastName = string.Empty;
			FirstName = string.Empty;
			Telephone1 = string.Empty;
			LastName2 = string.Empty;
			FirstName2 = string.Empty;
			Telephone2 = string.Empty;
			LastName3 = string.Empty;
			FirstName3 = string.Empty;
			Telephone3 = string.Empty;
			Mobile1 = string.Empty;
			Mobile2  = string.Empty;
			Email1   = string.Empty;
			Email2   = string.Empty;
			Company  = string.Empty;
			Department = string.Empty;
			City     = string.Empty;
			State    = string.Empty;
			ZipCode  = string.Empty;
			Country  = string.Empty;
			Note     = string.Empty;
			Extension = string.Empty;
		}
		
		/// <summary>
		/// Filters a number down to allowed characters, keeping their order; e.g. "(555) 123-4567
		/// x9" becomes "55512345679". Null or empty input returns an empty string.
		/// </summary>
		internal string GetDigits(string number) {
			StringBuilder sb = new StringBuilder();
			if (!string.IsNullOrEmpty(number)) {
				for (int i = 0; i < number.Length; i++) {
					// Char.IsDigit also accepts Unicode decimal digits from other scripts, so
					// those pass even though validChars lists only ASCII 0-9.
					if (Char.IsDigit(number[i]))
						sb.Append(number[i]);
					else if (validChars.IndexOf(number[i]) >= 0)
						sb.Append(number[i]);
				}
			}
			return sb.ToString();
		}
		#region Object Overridden Methods
		/// <summary>
		/// Simple display string of the available data
		/// </summary>
		/// <returns></returns>
		public override string ToString() {
			// Shows Index, UserID, Extension and first and last name; the other fields appear only
			// in ToDetails.
			return String.Format("[Row {0}] User: {1} Ext:{2} Name:{3} {4}", this.Index, this.UserID, this.Extension, this.FirstName, this.LastName);
		}		
		/// <summary>
		/// Starts with the ToString line, then adds one tab-indented line per field group,
		/// including the password as stored.
		/// </summary>
		public string ToDetails() {
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(ToString());
			sb.Append("\tPassword: ");
			sb.AppendLine(Password);
			sb.AppendLine(string.Format("\tTel1: {0}", Telephone1));
			sb.AppendLine(string.Format("\tTel2: {0} Name2: {1} {2}", Telephone2, FirstName2, LastName2));
			sb.AppendLine(string.Format("\tTel3: {0} Name3: {1} {2}", Telephone3, FirstName3, LastName3));
			sb.AppendLine(string.Format("\tMobile1: {0} Mobile2: {1}", Mobile1, Mobile2));
			sb.AppendLine(string.Format("\tEmail1: {0} Email2: {1}", Email1, Email2));
			sb.AppendLine(string.Format("\tCompany: {0} Dept: {1}", Company, Department));
			sb.AppendLine(string.Format("\tAddress: {0}, {1}, {2} {3}", City, State, ZipCode, Country));
			sb.AppendLine("\tNote: " + Note);
			return sb.ToString();
		}
		#endregion

		public string ToXml() {
			String str = String.Empty;
			StringWriter txtw = new StringWriter();
			// XmlTextWriter escapes text written by WriteString, so characters such as < or & in a
			// field become entities.
			XmlTextWriter xmlw = new XmlTextWriter(txtw);
			xmlw.WriteStartElement("i");
			xmlw.WriteAttributeString("i", this.Index.ToString());
			// All fields share one <j> element with attribute 0, and each <k> attribute matches
			// the $json index in that property's summary.
			xmlw.WriteStartElement("j");
			xmlw.WriteAttributeString("j", "0");
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "0");
			xmlw.WriteString(this.UserID);
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "1");
			xmlw.WriteString(this.Password);
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "2");
			xmlw.WriteString(this.LastName);
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "3");
			xmlw.WriteString(this.FirstName);
			xmlw.WriteEndElement();
			// Key numbers skip 4 and 5 and later jump from 23 to 40 for Extension, matching the
			// indices documented on the properties.
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "6");
			// Phone fields are reduced by GetDigits; e.g. a Telephone1 of "+1 (555) 010" is
			// written as "1555010".
			xmlw.WriteString(GetDigits(this.Telephone1));
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "7");
			xmlw.WriteString(this.LastName2);
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "8");
			xmlw.WriteString(this.FirstName2);
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "9");
			xmlw.WriteString(GetDigits(this.Telephone2));
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "10");
			xmlw.WriteString(this.LastName3);
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "11");
			xmlw.WriteString(this.FirstName3);
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "12");
			xmlw.WriteString(GetDigits(this.Telephone3));
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "13");
			xmlw.WriteString(GetDigits(this.Mobile1));
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "14");
			xmlw.WriteString(GetDigits(this.Mobile2));
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "15");
			xmlw.WriteString(this.Email1);
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "16");
			xmlw.WriteString(this.Email2);
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "17");
			xmlw.WriteString(this.Company);
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "18");
			xmlw.WriteString(this.Department);
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "19");
			xmlw.WriteString(this.City);
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "20");
			xmlw.WriteString(this.State);
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "21");
			xmlw.WriteString(this.ZipCode);
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "22");
			xmlw.WriteString(this.Country);
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "23");
			// Note is written as is, including any line breaks it holds.
			xmlw.WriteString(this.Note);
			xmlw.WriteEndElement();
			xmlw.WriteStartElement("k");
			xmlw.WriteAttributeString("k", "40");
			xmlw.WriteString(this.Extension);
			xmlw.WriteEndElement();
			// Closes <j> and then <i>; these two end calls must match the two elements opened
			// before the <k> sequence.
			xmlw.WriteEndElement();
			xmlw.WriteEndElement();
			// Flush pushes buffered output into the StringWriter before its text is read.
			xmlw.Flush();
			str = txtw.ToString();
			return str;
		}
		
		#region Properties
		/// <summary>
		/// row number
		/// </summary>
		public int Index { get; set; }
		
		/// <summary>
		/// $json[0]: Login Account
		/// </summary>
		public string UserID { get; set; }
		
		/// <summary>
		/// $json[1]: Password of Login Account("" - No Password)
		/// </summary>
		public string Password { get; set; }
		
		/// <summary>
		/// $json[2]: User Last Name
		/// </summary>
		public string LastName { get; set; }
		
		/// <summary>
		/// $json[3]: User First Name
		/// </summary>
		public string FirstName { get; set; }
		
		/// <summary>
		/// $json[6]: User Telephone Number 1
		/// </summary>
		public string Telephone1 { get; set; }
		
		/// <summary>
		/// $json[7]: User Last Name 2
		/// </summary>
		public string LastName2 { get; set; }

		/// <summary>
		/// $json[8]: User First Name 2
		/// </summary>
		public string FirstName2 { get; set; }

		/// <summary>
		/// $json[9]: User Telephone Number 2
		/// </summary>
		public string Telephone2 { get; set; }

		/// <summary>
		/// $json[10]: User Last Name 3
		/// </summary>
		public string LastName3 { get; set; }

		/// <summary>
		/// $json[11]: User First Name 3
		/// </summary>
		public string FirstName3 { get; set; }

		/// <summary>
		/// $json[12]: User Telephone Number 3
		/// </summary>
		public string Telephone3 { get; set; }
		
		/// <summary>
		/// $json[13]: Mobile Telephone 1
		/// </summary>
		public string Mobile1 { get; set; }
		
		/// <summary>
		/// $json[14]: Mobile Telephone 2
		/// </summary>
		public string Mobile2 { get; set; }
		
		/// <summary>
		/// $json[15]: User Email 1
		/// </summary>
		public string Email1 { get; set; }
		
		/// <summary>
		/// $json[16]: User Email 2
		/// </summary>
		public string Email2 { get; set; }
		
		/// <summary>
		/// $json[17]: Company
		/// </summary>
		public string Company { get; set; }
		
		/// <summary>
		/// $json[18]: Department
		/// </summary>
		public string Department { get; set; }
		
		/// <summary>
		/// $json[19]: User City
		/// </summary>
		public string City { get; set; }
		
		/// <summary>
		/// $json[20]: State/Province
		/// </summary>
		public string State { get; set; }
		
		/// <summary>
		/// $json[21]: ZipCode
		/// </summary>
		public string ZipCode { get; set; }
		
		/// <summary>
		/// $json[22]: User Country
		/// </summary>
		public string Country { get; set; }
		
		/// <summary>
		/// $json[23]: Note
		/// </summary>
		public string Note { get; set; }
		
		/// <summary>
		/// $json[40]: User Extension Number
		/// </summary>
		public string Extension { get; set; }
		
		#endregion
	}
	
	#endregion
}
