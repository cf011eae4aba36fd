/*
 * XmlSerializer classes for the contact document. ContactXML is the root and holds ContactXMLItem
 * elements directly. Each ContactXMLItem has an Extension wrapper of ExtensionItem elements, whose
 * attributes and inner text map to the properties. The lists start empty, so a document without
 * those elements reads back as empty lists rather than null.
 */
using System;
namespace Localization {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// ContactXML data as held in Strings.xml: one or more ContactXMLItem elements, each with an
    /// Extension element whose ExtensionItem children carry the resource name and text (the same
    /// element and attribute names that the DataSet readers of 008, 074 and 080 see).
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class ContactXML {
        
        /// <summary>
        /// Created up front; the serializer adds the elements it reads to this existing list, and
        /// serializing an empty list writes no elements.
        /// </summary>
        private System.Collections.Generic.List<ContactXMLItem> contactItemsField = new System.Collections.Generic.List<ContactXMLItem>();
        
        /// <summary>
        /// XmlElement on a list means there is no wrapper: each item appears as its own
        /// ContactXMLItem element directly under the root.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ContactXMLItem")]
        public System.Collections.Generic.List<ContactXMLItem> ContactItems {
            get {
                return this.contactItemsField;
            }
            set {
                this.contactItemsField = value;
            }
        }
    }
    
    /// <summary>
    /// AnonymousType only affects schema generation: the type appears inline under its element
    /// instead of as a named type.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ContactXMLItem {
        
        /// <summary>
        /// An empty list still writes an empty Extension element; only a null list writes none.
        /// </summary>
        private System.Collections.Generic.List<ExtensionItem> extensionsField = new System.Collections.Generic.List<ExtensionItem>();
        
        /// <summary>
        /// XmlArray with XmlArrayItem means one Extension wrapper element whose ExtensionItem
        /// children fill this list.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute("Extension")]
        [System.Xml.Serialization.XmlArrayItemAttribute("ExtensionItem")]
        public System.Collections.Generic.List<ExtensionItem> Extensions {
            get {
                return this.extensionsField;
            }
            set {
                this.extensionsField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ExtensionItem {
        
        /// <summary>
        /// An enum attribute with no Specified partner, so serialization always writes
        /// extensionType. Reading any value other than Extended throws.
        /// </summary>
        private ExtensionItemExtensionType extensionTypeField;
        
        private string nameField;
        
        private string fontField;
        
        /// <summary>
        /// Kept as a string, so the serializer never checks that it holds a number.
        /// </summary>
        private string fontsizeField;
        
        private string contentsField;
        
        private string textField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ExtensionItemExtensionType extensionType {
            get {
                return this.extensionTypeField;
            }
            set {
                this.extensionTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string font {
            get {
                return this.fontField;
            }
            set {
                this.fontField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fontsize {
            get {
                return this.fontsizeField;
            }
            set {
                this.fontsizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Contents {
            get {
                return this.contentsField;
            }
            set {
                this.contentsField = value;
            }
        }
        
        /// <summary>
        /// The element's inner text, which sits alongside the attributes of the same element.
        /// </summary>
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
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ExtensionItemExtensionType {
        
        /// <summary>
        /// The only value, so every ExtensionItem written carries extensionType="Extended".
        /// </summary>
        Extended,
    }
    
    /// <summary>
    /// Maps a single AddressCode child element to its property.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class AddressItem {
        
        private AddressCode addressCodeField;
        
        [System.Xml.Serialization.XmlElementAttribute("AddressCode")]
        public AddressCode AddressCode {
            get {
                return this.addressCodeField;
            }
            set {
                this.addressCodeField = value;
            }
        }
    }
    
    /// <summary>
    /// The code domain of an AddressCode; no caller names a value.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum AddressCodeCodeDomain {
    }
}
