/*
 * Holds three telephony settings and writes them as three sibling k elements with ordinals 0 to 2.
 * Defaults are no consult transfer, emergency number 911 and an exception count of zero. The flag
 * is written as 1 or 0 and the count as its decimal string.
 */
using System;
using System.Xml;
using System.IO;

namespace ElriNia
{
	[Serializable]
	public class UcTelSettings																				
	{
		#region Attributes
        private bool    useConsultForTransfer;
        private string  emergencyNumber;
        private int     exceptionCount;
		#endregion

		#region Properties
		public bool UseConsultForTransfer
		{
			get{return this.useConsultForTransfer;}
			set{this.useConsultForTransfer = value;}
		}
		public string EmergencyNumber
		{
			get{return this.emergencyNumber;}
			set{this.emergencyNumber = value;}
		}
		public int ExceptionCount
		{
			get{return this.exceptionCount;}
			set{this.exceptionCount = value;}
		}
		#endregion

		#region Constructors & Destructor
		public UcTelSettings()
		{
			UseConsultForTransfer	= false;				
			EmergencyNumber			= "911";
			ExceptionCount			= 0;
		}
		#endregion

		#region Debug
		public override string ToString()
		{
			return string.Format("UseConsultForTransfer: {0}\t EmergencyNumber: {1}\t ExceptionCount: {2}", UseConsultForTransfer, EmergencyNumber, ExceptionCount);
		}
		#endregion

		#region XmlSetting
		/// <summary>
		/// As with the other settings fragments, the output has no enclosing element. With defaults
		/// the three element texts are 0, 911 and 0, in ordinal order.
		/// </summary>
		public string ToXml()
		{
			string retval = string.Empty;

			StringWriter strWriter = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(strWriter);
			
				writer.WriteStartElement("k");
					writer.WriteAttributeString("k", "0");
					if(UseConsultForTransfer)
						writer.WriteString("1");
					else
						writer.WriteString("0");
				writer.WriteEndElement();
				writer.WriteStartElement("k");
					writer.WriteAttributeString("k", "1");
					writer.WriteString(EmergencyNumber);
				writer.WriteEndElement();
				writer.WriteStartElement("k");
					writer.WriteAttributeString("k", "2");
					writer.WriteString(ExceptionCount.ToString());
				writer.WriteEndElement();
			
			// Flushing first makes sure all buffered element text has reached strWriter before it
			// is read.
			writer.Flush();
			retval = strWriter.ToString();
			return retval;
		}
		#endregion
	}
}
