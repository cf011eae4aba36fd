using System;
using System.Xml.Serialization;

namespace CALTETIX.Softphone.DataMeeting.Common
{
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
	[XmlRootAttribute(Namespace="", IsNullable=false)]
	public class RtcTable : SerializableData {
		
		private object[] itemsField;
		
        /// <remarks/>
        [XmlElement("Participant", typeof(RtcTableParticipant), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("CommunicationInfo", typeof(RtcTableCommunicationInfo), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("CommunicationSLAP", typeof(RtcTableCommunicationSLAP), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
    
    /// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
	public class RtcTableParticipant {
		
		private string userIDField;
		
		private string userNameField;
		
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UserID {
            get {
                return this.userIDField;
            }
            set {
                this.userIDField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
    }
    
    /// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
	public class RtcTableCommunicationInfo {
		
		private string communicationIDField;
		
		private string communicationNameField;
		
		private string startDateTimeField;
		
		private string endDateTimeField;
		
		private string userListDeliveryWayField;
		
		private string communicationStatusField;
		
		private string errorStatusField;
		
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CommunicationID {
            get {
                return this.communicationIDField;
            }
            set {
                this.communicationIDField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CommunicationName {
            get {
                return this.communicationNameField;
            }
            set {
                this.communicationNameField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string StartDateTime {
            get {
                return this.startDateTimeField;
            }
            set {
                this.startDateTimeField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EndDateTime {
            get {
                return this.endDateTimeField;
            }
            set {
                this.endDateTimeField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UserListDeliveryWay {
            get {
                return this.userListDeliveryWayField;
            }
            set {
                this.userListDeliveryWayField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CommunicationStatus {
            get {
                return this.communicationStatusField;
            }
            set {
                this.communicationStatusField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ErrorStatus {
            get {
                return this.errorStatusField;
            }
            set {
                this.errorStatusField = value;
            }
        }
    }
		
    /// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
	public class RtcTableCommunicationSLAP {
		
		private string innerSLAPIDField;
		
		private string sLAPIDField;
		
		private string bootFlagField;
		
		private string channelIDField;
		
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string InnerSLAPID {
            get {
                return this.innerSLAPIDField;
            }
            set {
                this.innerSLAPIDField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SLAPID {
            get {
                return this.sLAPIDField;
            }
            set {
                this.sLAPIDField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BootFlag {
            get {
                return this.bootFlagField;
            }
            set {
                this.bootFlagField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ChannelID {
            get {
                return this.channelIDField;
            }
            set {
                this.channelIDField = value;
            }
        }
    }
}
