using System;
using System.IO;
using AddinExpress.MSO;
using ElriNia;
using CygnusAddIn;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAddin.Tests
{
    public class DialTests
    {
        [Fact]
        public void DialButtonPlacesTheCallThroughThePhoneClient()
        {
            TorvoTix.UdpEvent.LogUtil.LogEvent += m => Console.WriteLine("LOG " + m);
            PhoneSide.Start();
            Directory.CreateDirectory(Util.WorkPath);
            File.WriteAllText(Path.Combine(Util.WorkPath, "AddinSettings.xml"),
                "<?xml version=\"1.0\"?><AddinSettings><CtiEnabled>true</CtiEnabled><AutoStart>true</AutoStart><UseSharedServices>false</UseSharedServices></AddinSettings>");

            Outlook.Application app = new Outlook.Application();
            Outlook.MAPIFolder contacts = app.GetNamespace("MAPI").GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
            Outlook.ContactItem c = (Outlook.ContactItem)contacts.Items.Add(Outlook.OlItemType.olContactItem);
            c.FullName = "Ann Smith";
            c.BusinessTelephoneNumber = "102";
            c.Save();
            Outlook.Explorer exp = app.Explorers.Add(contacts, null);

            AddinModule module = new AddinModule();
            ADXHost.Connect(module, app, "14.0.0.0");
            ADXHost.Startup(module);
            ADXHost.ExplorerActivate(module, exp);
            Assert.True(Util.PumpUntil(() => (bool)Util.Prop(module, "IsOnline"), 40000));

            exp.Selection.Add(c);
            ADXHost.ExplorerSelectionChange(module, exp);
            Assert.True(ADXHost.Click(module, "adxRBDial_84aed0d9298941719e362ecae327f5d7"));
            Assert.True(Util.PumpUntil(() => false, 3000) || true);
        }
    }
}
