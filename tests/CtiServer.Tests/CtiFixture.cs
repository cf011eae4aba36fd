using System;
using System.IO;
using TorvoTix.CtiServer;
using TorvoTix.UdpEvent;
using Xunit;

namespace CtiServer.Tests
{
    /// <summary>
    /// Starts the CTI server core once, as the service host does: the log in a working folder holding the
    /// shipped Settings.ini, then CtiManager.Initialize with the TAPI provider, which here is the
    /// tapi32 stand-in, configured with extensions 101 to 110 (which the
    /// CygnusOM stand-in takes as well).
    /// </summary>
    public class CtiFixture
    {
        public readonly int Devices;
        public readonly string WorkFolder;

        public CtiFixture()
        {
            WorkFolder = Path.Combine(Path.GetTempPath(), "ctiserver-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(WorkFolder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.ini"), Path.Combine(WorkFolder, "Settings.ini"));
            LogUtil.WorkingFolder = WorkFolder;
            LogUtil.LogPath = Path.Combine(WorkFolder, "logfiles");
            LogUtil.Initialize();
            Environment.SetEnvironmentVariable("TAPI_STUB_EXTENSIONS", "101,102,103,104,105,106,107,108,109,110");
            // The service's options file beside the program, as the config tool writes it: the
            // call log is switched on.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SvcConfig.ini"),
                "[Connection]\r\nPbxType=SV8100\r\n[CallLog]\r\nEnabled=True\r\n");
            // The PBX settings: its O&M interface (the CygnusOM stand-in) with its default account.
            new ElriNia.CygSettings { ServerIP = "127.0.0.1", OMUser = "USER1", OMPassword = "1111" }.Save(Path.Combine(WorkFolder, "Settings.xml"));
            // Phone message templates saved by an earlier run.
            var templates = new ElriNia.PhoneMsgTemplates();
            templates.Messages.Add(new ElriNia.PhoneMsg("Call me back", new[] { "Yes", "No" }));
            using (var w = File.CreateText(Path.Combine(WorkFolder, "PhMsgTemplates.xml")))
                new System.Xml.Serialization.XmlSerializer(typeof(ElriNia.PhoneMsgTemplates)).Serialize(w, templates);
            Devices = CtiManager.Initialize("TAPI");
        }
    }

    [CollectionDefinition("Cti")]
    public class CtiCollection : ICollectionFixture<CtiFixture> { }
}
