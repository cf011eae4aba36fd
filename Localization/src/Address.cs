using System;
namespace Localization {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Address {
        
        private System.Collections.Generic.List<AddressItem> addressItemField;
        
        [System.Xml.Serialization.XmlElementAttribute("AddressItem")]
        public System.Collections.Generic.List<AddressItem> AddressItem {
            get {
                return this.addressItemField;
            }
            set {
                this.addressItemField = value;
            }
        }
    }
}
