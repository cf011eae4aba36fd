using System;
namespace Localization {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class AddressCode {
        
        private AddressCodeCodeDomain codeDomainField;
        
        private string textField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AddressCodeCodeDomain codeDomain {
            get {
                return this.codeDomainField;
            }
            set {
                this.codeDomainField = value;
            }
        }
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }
}
