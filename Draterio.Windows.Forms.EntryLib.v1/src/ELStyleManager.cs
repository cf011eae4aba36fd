/*
 * Keeps an XML style definition as a string and pushes it onto a set of registered objects.
 * Objects join or leave the set through IncludeClass and ExcludeClass. The LoadStyle overloads
 * only fill the string from a file, reader or stream. ApplyStyle then parses that string and
 * deserializes the matching Class element into each registered object, bracketed by
 * BeginInit/EndInit on those that support it. The converter at the top lets the designer emit
 * ELTabButtonStateStyle values as constructor calls.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1.Design;


namespace Draterio.Windows.Forms.EntryLib.v1 
{
    /// <summary>
    /// Makes ELTabButtonStateStyle expandable in the property grid and serializable by the designer
    /// code generator.
    /// </summary>
    internal class ELTabButtonStateStyleConverter: ExpandableObjectConverter {
        [SuppressMessage("Microsoft.Performance", "CA1808:AvoidCallsThatBoxValueTypes", Justification = "Using Microsoft FixedCostStringConverter as guideline")]
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType) {
            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) {
            return true;
            }
            return base.CanConvertTo(context, destType);
        }
        
        [SuppressMessage("Microsoft.Performance", "CA1808:AvoidCallsThatBoxValueTypes", Justification = "Using Microsoft FixedCostStringConverter as guideline")]
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType) {
            if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) {
            ConstructorInfo ci = typeof(ELTabButtonStateStyle).GetConstructor(new Type[0]);
            // With no arguments and isComplete set to false, the generator writes a parameterless
            // constructor call and then serializes the object's properties one by one.
            return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, null, false);
            }
            if (destType == typeof(string)) {
                // An empty string leaves the collapsed property-grid row blank instead of showing
                // the type name.
                return "";
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
    [ToolboxBitmap(typeof(ELStyleManager), "ELStyleManager.ico"), Designer(typeof(ELStyleManagerDesigner)), LicenseProvider(typeof(EntryLibLicenseProvider))]
    public class ELStyleManager : System.ComponentModel.Component {
        /// <summary>
        /// An empty string means no style is defined; ShouldSerializeStyleXml then keeps it out of
        /// designer code.
        /// </summary>
        protected string PStyleXml = "";

        /// <summary>
        /// Objects that ApplyStyle will restyle; IncludeClass keeps each object in it at most once.
        /// </summary>
        private ArrayList MyClasses = new ArrayList();
        private XmlDocument MyStyleXmlDocument= new XmlDocument();
        private System.ComponentModel.Container components = null;

        public ELStyleManager(System.ComponentModel.IContainer container) {
            container.Add(this);
            InitializeComponent();

            // The license check runs only when the caller is outside this assembly, so the library
            // can create instances internally without one.
            if (Assembly.GetCallingAssembly()!=typeof (ELStyleManager).Assembly)
                EntryLibLicenseProvider.CheckLicense(typeof(ELStyleManager), this);
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ELStyleManager() {
            InitializeComponent();

            if (Assembly.GetCallingAssembly()!=typeof (ELStyleManager).Assembly)
                EntryLibLicenseProvider.CheckLicense(typeof(ELStyleManager), this);
        }

        [SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId="return", Justification="Supported by the .NET CF")]
        private void InitializeComponent() 
        {
            components = new System.ComponentModel.Container();
        }

 
        [Browsable(false), DefaultValue(""), Description("Indicates the Xml string containing the style definition.")]
        public string StyleXml 
        {
            get {
                return PStyleXml;
            }
            set {
                PStyleXml = value;
            }
        }
        public bool ShouldSerializeStyleXml() {
            return (PStyleXml!="");
        }

        internal void IncludeClass(object MyClass)
        {
            if (!MyClasses.Contains(MyClass))
                MyClasses.Add(MyClass);
        }

        internal void ExcludeClass(object MyClass)
        {
            if (MyClasses.Contains(MyClass))
                MyClasses.Remove(MyClass);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public void ApplyStyle()
        {
            try
            {
                // Clearing the resolver stops the parser from fetching external DTDs or entities
                // named in the XML.
                MyStyleXmlDocument.XmlResolver = null;
                MyStyleXmlDocument.LoadXml(PStyleXml);
            }
            catch
            {
                // An empty or malformed PStyleXml makes LoadXml throw, so the user sees a warning
                // and no registered object is touched.
                MessageBox.Show("There is no defined style to apply!","Defined Style",MessageBoxButtons.OK,MessageBoxIcon.Warning);
                return;
            }
            
            foreach(Object MyClass in MyClasses) 
            {
                // The interface is looked up by name, ignoring case. Every object supporting
                // ISupportInitialize enters init mode before any of them is changed.
                if (MyClass.GetType().GetInterface("ISupportInitialize",true)!=null)
                    ((ISupportInitialize) MyClass).BeginInit();
            }

            // The finally block ends init mode on every object even when a deserialization throws
            // partway through the list.
            try
            {
                foreach(Object MyClass in MyClasses) 
                {

                    // Matches on the object's full type name. For example, an object of type A.B.C
                    // selects "/Style/Class[@Type='A.B.C']", and only the first match is used.
                    XmlNodeList nodes=MyStyleXmlDocument.SelectNodes("/Style/Class[@Type='" + MyClass.GetType().FullName + "']");
                    // Objects with no matching Class element keep their current values.
                    if (nodes.Count>0)
                        XmlSerializer.DeSerializeObjectFromXML(MyClass,nodes[0] as XmlElement);
                }
            }
            finally
            {
                foreach(Object MyClass in MyClasses) 
                {
                    if (MyClass.GetType().GetInterface("ISupportInitialize",true)!=null)
                        ((ISupportInitialize) MyClass).EndInit();
                }
            }
        }

 		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public void LoadStyle(string fileName)
        {
            try
            {
                MyStyleXmlDocument.XmlResolver = null;
                MyStyleXmlDocument.Load(fileName);
            }
            catch
            {
                // If loading fails, the document is replaced by an empty one, so the next line
                // sets PStyleXml to an empty string and a later ApplyStyle shows the warning.
                MyStyleXmlDocument=new XmlDocument();
            }
            // Only the string is updated here; no object changes until ApplyStyle re-parses it.
            PStyleXml= MyStyleXmlDocument.OuterXml;
        }

 		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public void LoadStyle(XmlReader xmlReader)
        {
            try
            {
                MyStyleXmlDocument.XmlResolver = null;
                MyStyleXmlDocument.Load(xmlReader);
            }
            catch
            {
                MyStyleXmlDocument=new XmlDocument();
            }

            // As with the file overload, a failed read leaves PStyleXml empty.
            PStyleXml= MyStyleXmlDocument.OuterXml;
        }

 		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public void LoadStyle(System.IO.TextReader textReader)
        {
            try
            {
                MyStyleXmlDocument.XmlResolver = null;
                MyStyleXmlDocument.Load(textReader);
            }
            catch
            {
                MyStyleXmlDocument=new XmlDocument();
            }
            // Stores the loaded text for a later ApplyStyle; it is empty after a failed read.
            PStyleXml= MyStyleXmlDocument.OuterXml;
        }

 		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public void LoadStyle(System.IO.Stream stream)
        {
            try
            {
                MyStyleXmlDocument.XmlResolver = null;
                MyStyleXmlDocument.Load(stream);
            }
            catch
            {
                MyStyleXmlDocument=new XmlDocument();
            }
            // The stream is read from its current position, and the result waits for ApplyStyle to
            // use it.
            PStyleXml= MyStyleXmlDocument.OuterXml;
        }

    }
}
