/*
 * Checks that the phone message form, shown with a mocked client whose devices are two extensions
 * with displays and one trunk, lists only the preset destination. On Send it must hand itself once
 * to the client's ProcessPhoneMessage, whose callback captures the built PhoneMsg so its
 * extension, text, non-empty replies and response flag can be checked.
 */
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
using Moq;
using Xunit;

namespace ClientCommon.Tests
{
    /// <summary>frmPhoneMsg builds a text message with reply choices and hands it to the client.</summary>
    public class PhoneMsgTests
    {
        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches nested containers too; indexing [0] throws when no control has the name,
            // which fails the test rather than returning null.
            return (T)parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void SendsTextWithRepliesToChosenPhone()
        {
            var devices = new DeviceDescriptorList();
            foreach (string n in new[] { "201", "202" })
                devices.Add(new DeviceDescriptor { Number = n, DeviceType = DeviceTypes.Extension, HasDisplay = true });
            devices.Add(new DeviceDescriptor { Number = "9001", DeviceType = DeviceTypes.Trunk });
            var client = new Mock<ICtiClient>();
            client.Setup(c => c.GetDevices()).Returns(devices);
            client.Setup(c => c.BlfGroups).Returns(new BlfGroupList());
            PhoneMsg sent = null;
            // The callback reads f.Message at the moment of the call, so the message checked is
            // the one the form built on Send.
            client.Setup(c => c.ProcessPhoneMessage(It.IsAny<frmPhoneMsg>())).Callback<frmPhoneMsg>(f => sent = f.Message);

            var form = new frmPhoneMsg { CtiApplication = client.Object, Destination = "202" };
            form.Show();
            // Pumps pending window messages so the form's load work has filled lbParties before it
            // is read.
            Application.DoEvents();
            Assert.Equal(new object[] { "202" }, new System.Collections.ArrayList(Find<ListBox>(form, "lbParties").Items).ToArray());
            Find<ComboBox>(form, "cbMessage").Text = "Call the front desk";
            Find<TextBox>(form, "tbResponse1").Text = "Yes";
            // tbResponse2 stays empty, and the expected prompts are just "Yes" and "Later", so
            // blank reply boxes between filled ones are left out.
            Find<TextBox>(form, "tbResponse3").Text = "Later";
            Find<Button>(form, "btnSend").PerformClick();

            Assert.NotNull(sent);
            Assert.Equal("202", sent.Extension);
            Assert.Equal("Call the front desk", sent.Message);
            Assert.Equal(new[] { "Yes", "Later" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<string>(sent.Prompts)));
            Assert.False(sent.IgnoreResponse);
            client.Verify(c => c.ProcessPhoneMessage(form), Times.Once());
        }
    }
}
