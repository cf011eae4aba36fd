/*
 * Checks that a control's saved style XML restores background, border and font on another control.
 * It also checks that loading skips a property name the control lacks, that a binary-formatted
 * image value of another type is not built, and that a style manager applies its loaded style to
 * the controls that point at it. The licence test switches the process-wide licence context to
 * design time and restores it afterwards. A later construction succeeds only once the saved
 * context is back.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Xml;
using Draterio.Windows.Forms.EntryLib.v1;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using Xunit;

namespace Controls.Tests
{
    public class StyleTests
    {
        /// <summary>
        /// Sets one value in each of the background, border and text styles, so a round trip that
        /// drops any of these style groups fails one of the asserts.
        /// </summary>
        private static ELButton RedButton()
        {
            ELButton button = new ELButton();
            button.BackgroundStyle.PaintType = PaintTypes.Solid;
            button.BackgroundStyle.SolidColor = Color.Red;
            button.BorderStyle.BorderType = BorderTypes.Dash;
            button.TextStyle.Font = new Font(FontFamily.GenericSansSerif, 11.5f, FontStyle.Bold);
            return button;
        }

        [Fact]
        public void SavedControlStyleLoadsIntoAnotherControl()
        {
            StringWriter saved = new StringWriter();
            RedButton().SaveStyle(saved);

            ELButton other = new ELButton();
            other.LoadStyle(new StringReader(saved.ToString()));
            Assert.Equal(PaintTypes.Solid, other.BackgroundStyle.PaintType);
            // Colours are compared as ARGB because Color equality also compares the name, and a
            // loaded colour need not carry the known name Red.
            Assert.Equal(Color.Red.ToArgb(), other.BackgroundStyle.SolidColor.ToArgb());
            Assert.Equal(BorderTypes.Dash, other.BorderStyle.BorderType);
            Assert.Equal(11.5f, other.TextStyle.Font.Size);
            Assert.True(other.TextStyle.Font.Bold);
        }

        [Fact]
        public void StyleWithAPropertyThisVersionLacksStillLoads()
        {
            StringWriter saved = new StringWriter();
            RedButton().SaveStyle(saved);
            XmlDocument style = new XmlDocument();
            style.LoadXml(saved.ToString());
            XmlElement unknown = style.CreateElement("Property");
            unknown.SetAttribute("Name", "NoSuchProperty");
            unknown.SetAttribute("Value", "1");
            // The unknown property goes first under the root's first child, so the loader must
            // step past it before it reaches the saved properties; the red background asserted
            // below shows the rest still loaded.
            style.DocumentElement.FirstChild.PrependChild(unknown);

            ELButton other = new ELButton();
            other.LoadStyle(new StringReader(style.OuterXml));
            Assert.Equal(Color.Red.ToArgb(), other.BackgroundStyle.SolidColor.ToArgb());
        }

        [Serializable]
        public sealed class NotAnImage
        {
            /// <summary>
            /// Static, so the test can see whether any instance was ever deserialized; the
            /// OnDeserialized hook sets it while reading.
            /// </summary>
            public static bool Made;

            [System.Runtime.Serialization.OnDeserialized]
            private void Deserialized(System.Runtime.Serialization.StreamingContext context)
            {
                Made = true;
            }
        }

        // An image value is written with the binary formatter; reading it back makes only the
        // types that the writer puts there.
        [Fact]
        public void SavedImageLoadsButAnImageValueOfAnotherTypeIsNotMade()
        {
            ELButton button = RedButton();
            button.BackgroundImageStyle.Image = new Bitmap(3, 2);
            StringWriter saved = new StringWriter();
            button.SaveStyle(saved);
            ELButton other = new ELButton();
            other.LoadStyle(new StringReader(saved.ToString()));
            Assert.Equal(new Size(3, 2), other.BackgroundImageStyle.Image.Size);

            XmlDocument style = new XmlDocument();
            style.LoadXml(saved.ToString());
            MemoryStream foreign = new MemoryStream();
            // The saved image value is replaced by the base64 of a serialized NotAnImage; if
            // LoadStyle built that object, its hook would set Made.
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(foreign, new NotAnImage());
            ((XmlElement)style.SelectSingleNode("//Property[@Name='BackgroundImageStyle']/Class/Property[@Name='Image']"))
                .SetAttribute("Value", Convert.ToBase64String(foreign.ToArray()));
            other.LoadStyle(new StringReader(style.OuterXml));
            Assert.False(NotAnImage.Made);
        }

        [Fact]
        public void StyleManagerAppliesItsStyleToTheControlsThatUseIt()
        {
            StringWriter saved = new StringWriter();
            RedButton().SaveStyle(saved);
            XmlDocument control = new XmlDocument();
            control.LoadXml(saved.ToString());
            // The control's root element is swapped for a Style root, keeping the same property
            // XML inside, which is the form the style manager loads.
            string style = "<Style>" + control.DocumentElement.InnerXml + "</Style>";

            ELStyleManager manager = new ELStyleManager();
            manager.LoadStyle(new StringReader(style));
            ELButton button = new ELButton();
            ELLabel label = new ELLabel();
            Color labelColor = label.BackgroundStyle.SolidColor;
            button.StyleManager = manager;
            label.StyleManager = manager;
            manager.ApplyStyle();

            Assert.Equal(Color.Red.ToArgb(), button.BackgroundStyle.SolidColor.ToArgb());
            // The style was saved from a button, and the label keeps the background colour it had
            // before the style was applied.
            Assert.Equal(labelColor, label.BackgroundStyle.SolidColor);
        }
    }

    public class LicenceTests
    {
        [Fact]
        public void DesignTimeUseIsRefusedALicence()
        {
            // The licence context is process-wide, so the runtime one is saved and put back in the
            // finally block; without that, later tests would construct controls under the
            // design-time context.
            LicenseContext saved = LicenseManager.CurrentContext;
            LicenseManager.CurrentContext = new DesigntimeLicenseContext();
            try
            {
                Assert.Throws<LicenseException>(() => new ELEntryBox());
                Assert.Throws<LicenseException>(() => new ELStyleManager());
            }
            finally
            {
                LicenseManager.CurrentContext = saved;
            }
            // With the context restored, the same constructor succeeds.
            Assert.NotNull(new ELEntryBox());
        }
    }
}
