/*
 * Writes a control's style into an XmlDocument and later applies such a document back onto an
 * existing control instance. SerializeObjectToXml builds a root element "EntryLibNetControlStyle".
 * Its first child is a "Class" element for the object itself, followed for panels, entry boxes and
 * tabs by container elements holding one Class element per button or tab page. SerializeClassToXml
 * chooses properties either from an embedded filter document or by being browsable and writable,
 * and SerializePropertyToXml writes each one as a string attribute, a nested Class element, a list
 * of gradient blends or base64 binary data. Reading walks the same shape, matching properties by
 * name and buttons or pages by position, so the target must already hold the items being restored.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Xml;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Resources;
using System.Globalization;
using Draterio.Windows.Forms.EntryLib.v1;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	/// <summary>
	///	This class implements the serialization and deserialization methods for an xml document.
	/// </summary>
	internal sealed class XmlSerializer
	{
        /// <summary>
        /// All members are static; the instance constructor does no work.
        /// </summary>
        public XmlSerializer()
        {
        }

        /// <summary>
        /// Holds the property filter read from the embedded resource. It is shared by every call
        /// and reloaded by SerializeClassToXml whenever filtering is on, so lookups always see the
        /// most recent load.
        /// </summary>
        private static XmlDocument MyPropertyFilterXmlDocument = new XmlDocument();

        /// <summary>
        /// The root element is appended to MyXmlDocument, so the document must not already have a
        /// document element. DeSerializeObjectFromXML depends on the layout built here: the
        /// object's Class element comes first, and any container elements follow it.
        /// </summary>
        public static void SerializeObjectToXml(object MyObject, XmlDocument MyXmlDocument, bool FilterProperties)
        {
            // The invariant culture makes converted text such as sizes and colors independent of
            // the machine's locale. DeSerializeClassFromXml reads with the same culture.
            CultureInfo MyCultureInfo = CultureInfo.InvariantCulture;
            XmlElement MyXmlElement = MyXmlDocument.CreateElement("EntryLibNetControlStyle");
            MyXmlElement.AppendChild(XmlSerializer.SerializeClassToXml(MyObject, MyXmlDocument, FilterProperties, MyCultureInfo));
            // These type tests are exclusive, so at most one container branch runs.
            // ELPanelControlBase is tested first.
            if (MyObject is ELPanelControlBase)
            {
                ELPanelControlBase MyELPanelControlBase = (ELPanelControlBase)MyObject;
                // A container element is written only when there is at least one item. On reading,
                // a missing container leaves the existing buttons untouched.
                if (MyELPanelControlBase.HeaderStyle.ButtonStyle.Buttons.Count > 0)
                {
                    XmlElement MyHeaderButtonsXmlElement = MyXmlDocument.CreateElement("HeaderButtons");
                    foreach (ELHeaderButton MyELHeaderButton in MyELPanelControlBase.HeaderStyle.ButtonStyle.Buttons)
                    {
                        MyHeaderButtonsXmlElement.AppendChild(XmlSerializer.SerializeClassToXml(MyELHeaderButton, MyXmlDocument, FilterProperties, MyCultureInfo));
                    }
                    MyXmlElement.AppendChild(MyHeaderButtonsXmlElement);
                }
                if (MyELPanelControlBase.FooterStyle.ButtonStyle.Buttons.Count > 0)
                {
                    XmlElement MyFooterButtonsXmlElement = MyXmlDocument.CreateElement("FooterButtons");
                    // Footer buttons are enumerated with the same ELHeaderButton type as header
                    // buttons, and each is written as its own Class element.
                    foreach (ELHeaderButton MyELHeaderButton in MyELPanelControlBase.FooterStyle.ButtonStyle.Buttons)
                    {
                        MyFooterButtonsXmlElement.AppendChild(XmlSerializer.SerializeClassToXml(MyELHeaderButton, MyXmlDocument, FilterProperties, MyCultureInfo));
                    }
                    MyXmlElement.AppendChild(MyFooterButtonsXmlElement);
                }
            }
            else if (MyObject is ELEntryBox)
            {
                ELEntryBox MyELEntryBox = (ELEntryBox)MyObject;
                if (MyELEntryBox.ButtonStyle.Buttons.Count > 0)
                {
                    XmlElement MyEntryBoxButtonsXmlElement = MyXmlDocument.CreateElement("EntryBoxButtons");
                    foreach (ELEntryBoxButton MyELEntryBoxButton in MyELEntryBox.ButtonStyle.Buttons)
                    {
                        MyEntryBoxButtonsXmlElement.AppendChild(XmlSerializer.SerializeClassToXml(MyELEntryBoxButton, MyXmlDocument, FilterProperties, MyCultureInfo));
                    }
                    MyXmlElement.AppendChild(MyEntryBoxButtonsXmlElement);
                }
            }
            else if (MyObject is ELTab)
            {
                ELTab MyELTab = (ELTab)MyObject;
                if (MyELTab.TabPages.Count > 0)
                {
                    XmlElement MyTabPagesXmlElement = MyXmlDocument.CreateElement("TabPages");
                    foreach (ELTabPage MyELTabPage in MyELTab.TabPages)
                    {
                        MyTabPagesXmlElement.AppendChild(XmlSerializer.SerializeClassToXml(MyELTabPage, MyXmlDocument, FilterProperties, MyCultureInfo));
                    }
                    MyXmlElement.AppendChild(MyTabPagesXmlElement);
                }
            }
            // The root is attached only after all of its children have been built.
            MyXmlDocument.AppendChild(MyXmlElement);
        }

        /// <summary>
        /// Returns a Class element carrying the object's full type name and its assembly version,
        /// with one Property child per selected property. With filtering on, a property is kept
        /// only if the filter document lists it under a Class entry whose Type equals this object's
        /// full type name. With filtering off, it is kept when it is browsable and not read-only.
        /// </summary>
        public static XmlElement SerializeClassToXml(object MyClass, XmlDocument MyXmlDocument, bool FilterProperties, CultureInfo MyCultureInfo)
        {
            XmlElement MyClassXmlElement;
            XmlAttribute MyXmlAttribute;
            PropertyDescriptorCollection MyPropertyDescriptorCollection;
            PropertyDescriptor MyPropertyDescriptor;
            bool PropertyFitler;
            if (FilterProperties)
            {
                // The filter resource is looked up in the assembly that defines the object's type,
                // not necessarily the assembly of this class.
                Assembly MyAssembly = MyClass.GetType().Assembly;
                Stream MyPropertyFilterStream = MyAssembly.GetManifestResourceStream("Draterio.Windows.Forms.EntryLib.v1.Design.PropertyPages.PropertyFilter.xml");
                MyPropertyFilterXmlDocument.Load(MyPropertyFilterStream);
            }
            MyClassXmlElement = MyXmlDocument.CreateElement("Class");
            MyXmlAttribute = MyXmlDocument.CreateAttribute("Type");
            MyXmlAttribute.Value = MyClass.GetType().FullName;
            MyClassXmlElement.Attributes.Append(MyXmlAttribute);
            MyXmlAttribute = MyXmlDocument.CreateAttribute("Version");
            // The version text comes from the type converter of AssemblyName's Version property.
            // Reading matches only property names and ignores both the Type and Version
            // attributes.
            MyPropertyDescriptor = TypeDescriptor.GetProperties(MyClass.GetType().Assembly.GetName())["Version"];
            MyXmlAttribute.Value = MyPropertyDescriptor.Converter.ConvertToString(MyClass.GetType().Assembly.GetName().Version);
            MyClassXmlElement.Attributes.Append(MyXmlAttribute);
            MyPropertyDescriptorCollection = TypeDescriptor.GetProperties(MyClass);
            foreach (PropertyDescriptor Property in MyPropertyDescriptorCollection)
            {
                // The flag is reset for every property, so a decision never carries over from the
                // previous one.
                PropertyFitler = false;
                if (FilterProperties)
                {
                    // The XPath query is built from the object's full type name and the property
                    // name. Any match, even more than one, selects the property.
                    if (MyPropertyFilterXmlDocument.SelectNodes("/Classes/Class[@Type='" + MyClass.GetType().FullName + "']/Property[@Name='" + Property.Name + "']").Count > 0)
                    {
                        PropertyFitler = true;
                    }
                }
                else
                {
                    // Unfiltered mode skips read-only properties. A property whose value is itself
                    // an object must therefore be writable before its contents are serialized.
                    if (Property.IsBrowsable && Property.IsReadOnly == false)
                        PropertyFitler = true;
                }
                if (PropertyFitler)
                {
                    MyClassXmlElement.AppendChild(XmlSerializer.SerializePropertyToXml(MyClass, Property, MyXmlDocument, FilterProperties, MyCultureInfo));
                }
            }
            return MyClassXmlElement;
        }

        /// <summary>
        /// The branch order matters. A GradientBlendCollection is tested first because it would
        /// otherwise fall into the nested branch. The string-converter test comes before the nested
        /// one, so types such as Color or Size become a single Value attribute instead of being
        /// walked property by property. Image is excluded from the nested branch so that images go
        /// to the binary branch.
        /// </summary>
        private static XmlElement SerializePropertyToXml(object MyObject, PropertyDescriptor MyPropertyDescriptor, XmlDocument MyXmlDocument, bool FilterProperties, CultureInfo MyCultureInfo)
        {
            XmlElement MyPropertyXmlElement = MyXmlDocument.CreateElement("Property");
            XmlAttribute MyXmlAttribute = MyXmlDocument.CreateAttribute("Name");
            MyXmlAttribute.Value = MyPropertyDescriptor.Name;
            MyPropertyXmlElement.Attributes.Append(MyXmlAttribute);
            if (MyPropertyDescriptor.PropertyType == typeof(GradientBlendCollection))
            {
                GradientBlendCollection MyGradientBlends = (GradientBlendCollection)MyPropertyDescriptor.GetValue(MyObject);
                foreach (GradientBlend MyGradientBlend in MyGradientBlends)
                {
                    // Blends are always serialized with filtering on, whatever the caller asked
                    // for, so a GradientBlend's properties come from the filter document.
                    MyPropertyXmlElement.AppendChild(SerializeClassToXml(MyGradientBlend, MyXmlDocument, true, MyCultureInfo));
                }
            }
            else if (MyPropertyDescriptor.Converter.CanConvertFrom(typeof(string)))
            {
                MyXmlAttribute = MyXmlDocument.CreateAttribute("Value");
                // The value is converted with no context and the invariant culture. For example, a
                // Size of width 10 and height 20 becomes the text "10, 20", which
                // ConvertFromString turns back into the same Size.
                MyXmlAttribute.Value = MyPropertyDescriptor.Converter.ConvertToString(null, MyCultureInfo, MyPropertyDescriptor.GetValue(MyObject));
                MyPropertyXmlElement.Attributes.Append(MyXmlAttribute);
            }
            else if (MyPropertyDescriptor.PropertyType.GetProperties().Length > 0 && MyPropertyDescriptor.PropertyType != typeof(Image))
            {
                // The object the property currently holds becomes a Class element inside this
                // Property element, using the caller's filtering mode.
                MyPropertyXmlElement.AppendChild(SerializeClassToXml(MyPropertyDescriptor.GetValue(MyObject), MyXmlDocument, FilterProperties, MyCultureInfo));
            }
            else
            {
                MyXmlAttribute = MyXmlDocument.CreateAttribute("Value");
                // This branch covers values whose type has no string converter and no public
                // properties, and also images.
                MemoryStream MyMemoryStream = new MemoryStream();
                if (MyPropertyDescriptor.GetValue(MyObject) != null)
                {
                    BinaryFormatter MyBinaryFormatter = new BinaryFormatter();
                    MyBinaryFormatter.Serialize(MyMemoryStream, MyPropertyDescriptor.GetValue(MyObject));
                    // The bytes held by the stream are base64-encoded into the Value attribute.
                    byte[] Buffer = MyMemoryStream.GetBuffer();
                    MyXmlAttribute.Value = Convert.ToBase64String(Buffer);
                }
                else
                {
                    // A null value is stored as the literal text "null", which
                    // DeSerializePropertyFromXml turns back into a null assignment.
                    MyXmlAttribute.Value = "null";
                }
                MyPropertyXmlElement.Attributes.Append(MyXmlAttribute);
            }
            return MyPropertyXmlElement;
        }

        /// <summary>
        /// Does nothing unless the document's first child node is named EntryLibNetControlStyle.
        /// Any node placed before the root, such as an XML declaration, therefore makes the whole
        /// call a no-op.
        /// </summary>
        public static void DeSerializeObjectFromXML(object MyObject, XmlDocument MyXmlDocument)
        {
            if (MyXmlDocument.HasChildNodes && MyXmlDocument.FirstChild.Name == "EntryLibNetControlStyle")
            {
                // The root's first child is the object's own Class element, as
                // SerializeObjectToXml writes it.
                DeSerializeClassFromXml(MyObject, (XmlElement)MyXmlDocument.FirstChild.FirstChild);
                if (MyObject is ELPanelControlBase)
                {
                    ELPanelControlBase MyELPanelControlBase = (ELPanelControlBase)MyObject;
                    // Container elements, if present, follow the Class element as its siblings.
                    if (MyXmlDocument.FirstChild.FirstChild.NextSibling != null)
                    {
                        XmlElement MyXmlElement = (XmlElement)MyXmlDocument.FirstChild.FirstChild.NextSibling;
                        // For panels, every following sibling is visited and recognised by name,
                        // so HeaderButtons and FooterButtons may appear in either order. Elements
                        // with other names are skipped.
                        do
                        {
                            // HeaderButtons
                            if (MyXmlElement.Name == "HeaderButtons")
                            {
                                // Items are matched by position. If the XML has three buttons and
                                // the control has two, the first two are applied and the third is
                                // skipped. If the control has four, the last two keep their
                                // values. Buttons are never created or removed.
                                int MyCounter = 0;
                                if (MyXmlElement.HasChildNodes)
                                {
                                    XmlElement MyHeaderButtonXmlElement = (XmlElement)MyXmlElement.FirstChild;
                                    do
                                    {
                                        if (MyELPanelControlBase.HeaderStyle.ButtonStyle.Buttons.Count > MyCounter)
                                        {
                                            DeSerializeClassFromXml(MyELPanelControlBase.HeaderStyle.ButtonStyle.Buttons[MyCounter], MyHeaderButtonXmlElement);
                                        }
                                        MyCounter++;
                                        // The cast requires every sibling to be an element; a
                                        // comment node here would make it throw.
                                        MyHeaderButtonXmlElement = (XmlElement)MyHeaderButtonXmlElement.NextSibling;
                                    } while (MyHeaderButtonXmlElement != null);
                                }
                            }
                            // FooterButtons
                            else if (MyXmlElement.Name == "FooterButtons")
                            {
                                int MyCounter = 0;
                                if (MyXmlElement.HasChildNodes)
                                {
                                    XmlElement MyFooterButtonXmlElement = (XmlElement)MyXmlElement.FirstChild;
                                    do
                                    {
                                        if (MyELPanelControlBase.FooterStyle.ButtonStyle.Buttons.Count > MyCounter)
                                        {
                                            DeSerializeClassFromXml(MyELPanelControlBase.FooterStyle.ButtonStyle.Buttons[MyCounter], MyFooterButtonXmlElement);
                                        }
                                        MyCounter++;
                                        MyFooterButtonXmlElement = (XmlElement)MyFooterButtonXmlElement.NextSibling;
                                    } while (MyFooterButtonXmlElement != null);
                                }
                            }


                            MyXmlElement = (XmlElement)MyXmlElement.NextSibling;
                        } while (MyXmlElement != null);
                    }
                }
                else if (MyObject is ELEntryBox)
                {
                    ELEntryBox MyELEntryBox = (ELEntryBox)MyObject;
                    if (MyXmlDocument.FirstChild.FirstChild.NextSibling != null)
                    {
                        XmlElement MyXmlElement = (XmlElement)MyXmlDocument.FirstChild.FirstChild.NextSibling;
                        // Entry boxes and tabs look only at the single element directly after the
                        // Class element, unlike the loop used for panels.
                        if (MyXmlElement.Name == "EntryBoxButtons")
                        {
                            int MyCounter = 0;
                            if (MyXmlElement.HasChildNodes)
                            {
                                XmlElement MyEntryBoxButtonXmlElement = (XmlElement)MyXmlElement.FirstChild;
                                do
                                {
                                    if (MyELEntryBox.ButtonStyle.Buttons.Count > MyCounter)
                                    {
                                        DeSerializeClassFromXml(MyELEntryBox.ButtonStyle.Buttons[MyCounter], MyEntryBoxButtonXmlElement);
                                    }
                                    MyCounter++;
                                    MyEntryBoxButtonXmlElement = (XmlElement)MyEntryBoxButtonXmlElement.NextSibling;
                                } while (MyEntryBoxButtonXmlElement != null);
                            }
                        }
                    }
                }
                else if (MyObject is ELTab)
                {
                    ELTab MyELTab = (ELTab)MyObject;
                    if (MyXmlDocument.FirstChild.FirstChild.NextSibling != null)
                    {
                        XmlElement MyXmlElement = (XmlElement)MyXmlDocument.FirstChild.FirstChild.NextSibling;
                        if (MyXmlElement.Name == "TabPages")
                        {
                            int MyCounter = 0;
                            if (MyXmlElement.HasChildNodes)
                            {
                                XmlElement MyTabPageXmlElement = (XmlElement)MyXmlElement.FirstChild;
                                do
                                {
                                    if (MyELTab.TabPages.Count > MyCounter)
                                    {
                                        // Tab pages follow the same positional rule as buttons:
                                        // any extra pages in the XML are ignored.
                                        DeSerializeClassFromXml(MyELTab.TabPages[MyCounter], MyTabPageXmlElement);
                                    }
                                    MyCounter++;
                                    MyTabPageXmlElement = (XmlElement)MyTabPageXmlElement.NextSibling;
                                } while (MyTabPageXmlElement != null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a single Class element to the object, with no root check and no handling of
        /// containers. The element passed in must have Property elements as its children.
        /// </summary>
        public static void DeSerializeObjectFromXML(object MyObject, XmlElement MyXmlElement)
        {
            DeSerializeClassFromXml(MyObject, MyXmlElement);
        }

        /// <summary>
        /// Every child must be a Property element with a Name attribute. The name is looked up
        /// among the target's current properties, and unknown names are skipped. XML written from
        /// another type therefore applies only the names the two types share, and properties
        /// missing from the XML keep their current values.
        /// </summary>
        private static void DeSerializeClassFromXml(object MyClass, XmlElement MyXmlElement)
        {
            // This is the same invariant culture the serializer used, so text round-trips exactly.
            CultureInfo MyCultureInfo = CultureInfo.InvariantCulture;
            if (MyXmlElement.HasChildNodes)
            {
                PropertyDescriptor MyPropertyDescriptor;
                XmlElement MyPropertyXmlElement = (XmlElement)MyXmlElement.FirstChild;
                do
                {
                    // The descriptor collection's name indexer returns null for a name the object
                    // does not have; that null is what the next check filters out.
                    MyPropertyDescriptor = TypeDescriptor.GetProperties(MyClass)[MyPropertyXmlElement.Attributes["Name"].Value];
                    if (MyPropertyDescriptor != null)
                        DeSerializePropertyFromXml(MyClass, MyCultureInfo, MyPropertyDescriptor, MyPropertyXmlElement);
                    MyPropertyXmlElement = (XmlElement)MyPropertyXmlElement.NextSibling;
                } while (MyPropertyXmlElement != null);
            }
        }

        /// <summary>
        /// Uses the same branch order as SerializePropertyToXml. The branch is chosen from the
        /// target property's type, not from the shape of the XML, so both sides must agree on that
        /// type.
        /// </summary>
        private static void DeSerializePropertyFromXml(object MyObject, CultureInfo MyCultureInfo, PropertyDescriptor MyPropertyDescriptor, XmlElement MyXmlElement)
        {
            if (MyPropertyDescriptor.PropertyType == typeof(GradientBlendCollection))
            {
                GradientBlendCollection MyGradientBlends = (GradientBlendCollection)MyPropertyDescriptor.GetValue(MyObject);
                // The collection is emptied and then refilled with one new GradientBlend per child
                // Class element. An empty Property element therefore leaves the collection empty.
                MyGradientBlends.Clear();
                if (MyXmlElement.HasChildNodes == true)
                {
                    XmlElement MyXmlElementChild = (XmlElement)MyXmlElement.FirstChild;
                    do
                    {
                        GradientBlend MyGradientBlend = new GradientBlend();
                        DeSerializeClassFromXml(MyGradientBlend, MyXmlElementChild);
                        MyGradientBlends.Add(MyGradientBlend);
                        MyXmlElementChild = (XmlElement)MyXmlElementChild.NextSibling;
                    } while (MyXmlElementChild != null);
                }
            }
            else if (MyPropertyDescriptor.Converter.CanConvertFrom(typeof(string)))
            {
                // After trimming, a blank value or the text "(none)" resets the property to its
                // default through ResetValue instead of being converted.
                if (MyXmlElement.Attributes["Value"].Value.Trim() == "" || MyXmlElement.Attributes["Value"].Value.Trim() == "(none)")
                {
                    MyPropertyDescriptor.ResetValue(MyObject);
                }
                else
                {
                    // This conversion uses the invariant culture; for example, the text "10, 20"
                    // becomes a Size of width 10 and height 20.
                    MyPropertyDescriptor.SetValue(MyObject, MyPropertyDescriptor.Converter.ConvertFromString(null, MyCultureInfo, MyXmlElement.Attributes["Value"].Value));
                }
            }
            else if (MyPropertyDescriptor.PropertyType.GetProperties().Length > 0 && MyPropertyDescriptor.PropertyType != typeof(Image))
            {
                // The object the property already holds is filled in place, and SetValue is not
                // called. The Property element's first child must be that object's Class element.
                DeSerializeClassFromXml(MyPropertyDescriptor.GetValue(MyObject), (XmlElement)MyXmlElement.FirstChild);
            }
            else
            {
                // The literal "null" assigns null, while an empty value leaves the property
                // unchanged.
                if (MyXmlElement.Attributes["Value"].Value == "null")
                {
                    MyPropertyDescriptor.SetValue(MyObject, null);
                }
                else if (MyXmlElement.Attributes["Value"].Value != "")
                {
                    MemoryStream MyMemoryStream = new MemoryStream(Convert.FromBase64String(MyXmlElement.Attributes["Value"].Value));
                    BinaryFormatter MyBinaryFormatter = new BinaryFormatter();
                    // The binder decides which types the formatter may create; any other type
                    // makes Deserialize throw, and the property is then not set.
                    MyBinaryFormatter.Binder = new ValueBinder();
                    MyPropertyDescriptor.SetValue(MyObject, MyBinaryFormatter.Deserialize(MyMemoryStream));
                }
            }
        }

        /// <summary>
        ///	Binds only the types that SerializePropertyToXml writes with the binary formatter: images and image indices.
        /// </summary>
        private sealed class ValueBinder : SerializationBinder
        {
            /// <summary>
            /// Compares only the type name against the full names of the listed types and ignores
            /// assemblyName. For example, the name "System.Drawing.Bitmap" resolves to
            /// typeof(Bitmap).
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (Type MyType in new Type[] { typeof(int), typeof(Bitmap), typeof(Metafile) })
                {
                    if (MyType.FullName == typeName)
                        return MyType;
                }
                // Any type name outside the list ends the read with a SerializationException.
                throw new SerializationException("A style value of type " + typeName + " is not read.");
            }
        }
	}
}
