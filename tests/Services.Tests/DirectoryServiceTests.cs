/*
 * Tests the directory service from two sides. The first test reaches the running service over .NET
 * remoting on the ServicesHost port and watches entry events through a UDP receiver. It then
 * checks that committed changes show up in the directory and in its saved XML file. The CSV tests
 * export a ContactList and import it back with the same column order and encoding, after
 * initializing Strings and loading or creating a directory. Every test class in the "remoting"
 * collection runs one after another, because xUnit never runs tests of one collection in parallel.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Text;
using System.Threading;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using Xunit;

[Collection("remoting")]
public class DirectoryServiceTests
{
    /// <summary>
    /// Returns a new, empty folder under the temp path. The GUID in "N" format (32 hex digits, no
    /// dashes) makes each call's folder unique.
    /// </summary>
    static string NewFolder()
    {
        string d = Path.Combine(Path.GetTempPath(), "dir-" + Guid.NewGuid().ToString("N"));
        System.IO.Directory.CreateDirectory(d);
        return d;
    }

    [Fact]
    public void AnEntryAddedThroughTheServiceReachesAListenerAndIsSaved()
    {
        // The directory service as the stand-alone presence server publishes it.
        int port = ServicesHost.Port;
        ServicesHost.RegisterClientChannel();
        // This is the shared folder the service saves to; the end of the test reads External.xml
        // from it.
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LorvoNix", "Shared Services");
        // GetObject only builds a proxy. The first real call to the server is FetchDirectory.
        var service = (DirectoryService)Activator.GetObject(typeof(DirectoryService), "tcp://127.0.0.1:" + port + "/RPDirectoryURI");
        ContactDirectory dir = service.FetchDirectory("External");
        Assert.NotNull(dir);

        var receiver = new UdpEventReceiver("127.0.0.1", port, 0);
        Assert.True(receiver.Initialize());
        var listener = new DirectoryListener(dir, receiver);
        ContactItem added = null;
        var got = new ManualResetEvent(false);
        // The entry is stored before the event is set, so the assertions after WaitOne see it.
        listener.EntryAdded += e => { added = e; got.Set(); };
        try
        {
            var entry = new ContactItem(new FullName("Ann", "Baker"), "301");
            dir.AddEntry(entry);
            dir.CommitChanges();
            // The event comes back through the receiver only after AddEntry and CommitChanges, and
            // it may take some time, hence the 15-second wait.
            Assert.True(got.WaitOne(15000));
            Assert.Equal("301", added.Number);
            Assert.Equal("Ann", added.Name.First);

            // The same entry object is edited and passed back to UpdateEntry. The lookup by
            // UniqueID checks the directory's copy, and the file text shows that the commit
            // reached disk.
            entry.EMail = "ann.baker@example.com";
            dir.UpdateEntry(entry);
            dir.CommitChanges();
            Assert.Equal("ann.baker@example.com", dir.GetEntries().FindById(entry.UniqueID).EMail);
            Assert.Contains("ann.baker@example.com", File.ReadAllText(Path.Combine(folder, "External.xml")));
        }
        finally
        {
            // Both run in finally, so the listener and the receiver are closed even when an
            // assertion fails.
            listener.Release();
            receiver.Shutdown();
        }
    }

    [Fact]
    public void CsvExportAndImportRoundTrip()
    {
        Constants.Strings.Initialize("Strings", AppDomain.CurrentDomain.BaseDirectory);
        string folder = NewFolder();
        // A loaded directory sets up the alternate-number types that the CSV columns map to.
        DirectoryService.DataFolder = folder;
        Assert.NotNull(DirectoryService.Load("External"));
        var list = new ContactList();
        var a = new ContactItem(new FullName("Ann", "Baker"), "201");
        a.EMail = "ann@example.com";
        list.Add(a);
        // The second contact has Japanese names, which checks that non-ASCII text survives export
        // and import in code page 932.
        list.Add(new ContactItem(new FullName("太郎", "山田"), "0312345678"));
        string path = Path.Combine(folder, "out.csv");
        var csv = new CsvExchange();
        CsvColumns[] order = CsvExchange.GetColumnOrder(true);
        Encoding sjis = Encoding.GetEncoding(932);
        // ExportFile is expected to report one row per contact, two here.
        Assert.Equal(2, csv.ExportFile(list, path, order, sjis));

        ContactList back = csv.ImportFile(path, true, order, sjis);
        // Imported rows keep export order, so back[0] is Ann and back[1] the second contact.
        Assert.Equal(2, back.Count);
        Assert.Equal("Baker", back[0].Name.Last);
        Assert.Equal("ann@example.com", back[0].EMail);
        Assert.Equal("山田", back[1].Name.Last);
        Assert.Equal("0312345678", back[1].Number);
    }

    [Fact]
    public void EveryHandlerOfAnEntryEventIsCalled()
    {
        // The shared services subscribe to the directory (026 Utils.AddHandlers) beside the proxies that watch it.
        var dir = (ContactDirectoryImpl)new DirProviderXml().load(Path.Combine(NewFolder(), "External.xml"));
        var first = new ManualResetEvent(false);
        var second = new ManualResetEvent(false);
        // Two handlers with their own wait handles prove that both are called, not only the last
        // one added.
        dir.EntryAdded += e => first.Set();
        dir.EntryAdded += e => second.Set();
        dir.AddEntry(new ContactItem(new FullName("Ann", "Baker"), "301"));
        Assert.True(first.WaitOne(5000));
        Assert.True(second.WaitOne(5000));
    }

    [Fact]
    public void CsvKeepsQuotesInsideAField()
    {
        Constants.Strings.Initialize("Strings", AppDomain.CurrentDomain.BaseDirectory);
        // The directory newDirectory returns is not kept; the call matters only for its setup.
        string path = Path.Combine(NewFolder(), "quotes.csv");
        // A directory sets up the alternate-number types that the CSV columns map to.
        new DirProviderXml().newDirectory();
        var list = new ContactList();
        var a = new ContactItem(new FullName("Ann", "Baker"), "201");
        // The embedded quotes and comma must be quoted and escaped in the CSV for the field to
        // come back whole.
        a.Notes = "She said \"call me\", then left";
        list.Add(a);
        var csv = new CsvExchange();
        CsvColumns[] order = CsvExchange.GetColumnOrder(false);
        Assert.Equal(1, csv.ExportFile(list, path, order, Encoding.UTF8));

        ContactList back = csv.ImportFile(path, true, order, Encoding.UTF8);
        // The check compares against a.Notes rather than a literal, so the exact quotes and comma
        // must match.
        Assert.Equal(a.Notes, back[0].Notes);
        Assert.Equal("201", back[0].Number);
    }
}
