using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xunit;
using XmlSubsetNamesSpace;
using S = XmlSubsetNamesSpace.XmlSubsetETicketXLib_state_defins;

public class XmlSubsetTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "cxml" + Guid.NewGuid().ToString("N"));
    readonly string template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ContactXMLTemplate.xml");
    readonly XmlSubsetClass xs;
    readonly string file;
    readonly bool owner = true;

    XmlSubsetTests(XmlSubsetClass other, string path) { xs = other; file = path; owner = false; }

    public XmlSubsetTests()
    {
        xs = new XmlSubsetClass();
        Directory.CreateDirectory(dir);
        file = Path.Combine(dir, "contacts.xml");
        Assert.Equal(S.API_RETURN_CODE_DONE, xs.CreateXMLFileMethod(file, template));
        Assert.Equal(20, xs.SetXMLFileMethod(file));
    }

    public void Dispose() { if (owner) Directory.Delete(dir, true); }

    // Runs a read-all (or a search) and gathers the packets up to the finish event.
    List<string> Collect(bool search, string element = null, string text = null)
    {
        var packets = new List<string>();
        long total = -1;
        var done = new ManualResetEvent(false);
        var ev = xs.FireNotifyEventPropertyGet();
        XmlSubsetClass.FireNotifyEventClass.NotifyReadedEventHandler r = (s, e) => packets.Add(e.id + ":" + e.Message);
        XmlSubsetClass.FireNotifyEventClass.NotifyReadFinishedEventHandler rf = (s, e) => { total = e.totalReadedCount; done.Set(); };
        XmlSubsetClass.FireNotifyEventClass.NotifySearchedEventHandler q = (s, e) => packets.Add(e.id + ":" + e.Message);
        XmlSubsetClass.FireNotifyEventClass.NotifySearchFinishedEventHandler qf = (s, e) => { total = e.totalReadedCount; done.Set(); };
        ev.NotifyReadedEvent += r; ev.NotifyReadFinishedEvent += rf; ev.NotifySearchedEvent += q; ev.NotifySearchFinishedEvent += qf;
        long rc = search ? xs.SearchXmlElementDataRequestMethod(element, text) : xs.ReadXMLAllDataRequestMethod();
        Assert.Equal(S.API_RETURN_CODE_DONE, rc);
        Assert.True(done.WaitOne(10000));
        ev.NotifyReadedEvent -= r; ev.NotifyReadFinishedEvent -= rf; ev.NotifySearchedEvent -= q; ev.NotifySearchFinishedEvent -= qf;
        Assert.Equal(packets.Count, total);
        return packets;
    }

    // Read all: one Readed packet per item, in file order, then ReadFinished with the count.
    [Fact]
    public void ReadAll_SendsEveryItemAndTheCount()
    {
        Assert.Equal(S.API_RETURN_CODE_DONE, xs.AddXMLDataMethod("FullName=Taro;Phone1=111;Fax=222;Email=t@x;NickName=taro;"));
        var p = Collect(false);
        Assert.Equal(2, p.Count);
        Assert.StartsWith("0:FullName=-;", p[0]);
        Assert.StartsWith("1:FullName=Taro;Phone1=111;", p[1]);
        Assert.Contains("Fax=222;", p[1]);
        Assert.Contains("Email=t@x;", p[1]);
        Assert.Contains("NickName=taro;", p[1]);
    }

    // Search: exact and wildcard text, element groups (name, phone, extension), and an element
    // outside every group or a "*" inside the text, which find nothing.
    [Fact]
    public void Search_MatchesTheChosenElement()
    {
        xs.AddXMLDataMethod("FullName=Taro;Phone1=111;NickName=taro;");
        xs.AddXMLDataMethod("FullName=Jiro;Phone1=333;NickName=jiro;");
        var p = Collect(true, "FullName", "Jiro");
        Assert.Single(p);
        Assert.StartsWith("2:FullName=Jiro;", p[0]);
        Assert.Equal(2, Collect(true, "FullName", "*ro").Count);
        Assert.StartsWith("1:", Assert.Single(Collect(true, "Phone1", "111")));
        Assert.StartsWith("2:", Assert.Single(Collect(true, "NickName", "jiro")));
        Assert.Empty(Collect(true, "CallingPartyName1", "jiro"));
        Assert.Empty(Collect(true, "NoSuchElement", "Taro"));
        Assert.Empty(Collect(true, "Phone1", "1*1"));
    }

    // A contact with two Phone groups keeps both home numbers; a search sends each contact once,
    // also when the first contact has two groups of the searched kind or none.
    [Fact]
    public void PhoneGroupsAndSearchOverEveryContact()
    {
        string t = File.ReadAllText(template), end = "</ContactXMLItem>";
        int a = t.IndexOf("<ContactXMLItem"), b = t.IndexOf(end) + end.Length;
        string item = t.Substring(a, b - a);
        int p = item.IndexOf("<Phone>"), q = item.IndexOf("</Phone>") + 8, e = item.IndexOf("<Email>"), f = item.IndexOf("</Email>") + 8;
        string home = "<Phone><PhoneItem phoneDevice=\"Phone\" usage=\"usage\">{0}</PhoneItem></Phone>";
        string taro = item.Substring(0, p) + string.Format(home, "111") + string.Format(home, "222") + item.Substring(q, e - q) + item.Substring(f);
        string jiro = item.Replace(">-</EmailItem>", ">j@x</EmailItem>");
        string path = Path.Combine(dir, "two.xml");
        File.WriteAllText(path, t.Substring(0, a) + taro.Replace("<FullName>-<", "<FullName>Taro<") + jiro.Replace("<FullName>-<", "<FullName>Jiro<") + t.Substring(b));
        Assert.Equal(20, xs.SetXMLFileMethod(path));
        Assert.Contains("Phone1=111;Phone2=222;", Collect(false)[0]);
        Assert.StartsWith("0:", Assert.Single(Collect(true, "Phone1", "111")));
        Assert.StartsWith("1:", Assert.Single(Collect(true, "Email", "j@x")));
    }

    // Add two items, modify the first, delete the second, save: the file holds the changed first
    // item whole and no second one.
    [Fact]
    public void AddModifyDeleteSave_WritesTheFile()
    {
        xs.AddXMLDataMethod("FullName=Taro;Phone1=111;NickName=taro;");
        xs.AddXMLDataMethod("FullName=Jiro;Phone1=333;NickName=jiro;");
        Assert.Equal(S.API_RETURN_CODE_DONE, xs.ModifyXMLDataMethod(1, "FullName=Hanako;Phone1=999;Phone2=888;JobTitle=Boss;NickName=hana;"));
        Assert.Equal(S.API_RETURN_CODE_DONE, xs.DeleteXMLDataMethod(2));
        Assert.Equal(S.API_RETURN_CODE_DONE, xs.SaveXMLDataMethod());

        var again = new XmlSubsetClass();
        Assert.Equal(20, again.SetXMLFileMethod(file));
        var saved = new XmlSubsetTests(again, file).Collect(false);
        Assert.Equal(2, saved.Count);
        Assert.StartsWith("1:FullName=Hanako;Phone1=999;Phone2=888;", saved[1]);
        Assert.Contains("JobTitle=Boss;", saved[1]);
        Assert.Contains("NickName=hana;", saved[1]);
    }

    // Delete the newest item of a loaded file, then add one: the new item is added and saved.
    // The rows are accepted first, as .NET's ReadXml leaves a loaded file (Mono's leaves them added).
    [Fact]
    public void AddAfterTheNewestLoadedItemIsDeleted()
    {
        xs.AddXMLDataMethod("FullName=Taro;Phone1=111;NickName=taro;");
        xs.dataSetThreadObject.DataSetObjectGet().DataSetGet().AcceptChanges();
        Assert.Equal(S.API_RETURN_CODE_DONE, xs.DeleteXMLDataMethod(1));
        Assert.Equal(S.API_RETURN_CODE_DONE, xs.AddXMLDataMethod("FullName=Jiro;Phone1=333;NickName=jiro;"));
        Assert.Equal(S.API_RETURN_CODE_DONE, xs.SaveXMLDataMethod());
        var again = new XmlSubsetClass();
        Assert.Equal(20, again.SetXMLFileMethod(file));
        Assert.Single(new XmlSubsetTests(again, file).Collect(true, "FullName", "Jiro"));
    }

    // Create from the template, switch files (the old one is saved first), and delete a file:
    // the active one is refused.
    [Fact]
    public void CreateSwitchAndDeleteFiles()
    {
        string other = Path.Combine(dir, "other.xml");
        Assert.Equal(S.API_RETURN_CODE_DONE, xs.CreateXMLFileMethod(other, template));
        xs.AddXMLDataMethod("FullName=Taro;");
        Assert.Equal(S.XMLSUBSET_ETICKETXLIB_STATE_PATH, xs.SetXMLFileMethod(Path.Combine(dir, "none.xml")));
        Assert.Equal(20, xs.SetXMLFileMethod(other));
        Assert.Contains("Taro", File.ReadAllText(file));
        string current = null;
        Assert.Equal(S.API_RETURN_CODE_DONE, xs.GetCurrentXMLFileMethod(ref current));
        Assert.Equal(other, current);
        Assert.Single(Collect(false));

        Assert.Equal(109, xs.DeleteXmlFileMethod(other));
        Assert.Equal(S.API_RETURN_CODE_DONE, xs.DeleteXmlFileMethod(file));
        Assert.False(File.Exists(file));
    }

    // Lock and unlock through the <name>.lock file; a second user sees the lock, and while the
    // active file is locked no file is deleted.
    [Fact]
    public void LockAndUnlock()
    {
        string other = Path.Combine(dir, "other.xml");
        xs.CreateXMLFileMethod(other, template);
        Assert.Equal(80, xs.IsLockModeXmlFileMethod(file));
        Assert.Equal(S.XMLSUBSET_ETICKETXLIB_STATE_LOCK, xs.LockXmlFileMethod(file));
        Assert.Equal(81, xs.IsLockModeXmlFileMethod(file));
        Assert.Equal(81, new XmlSubsetClass().IsLockModeXmlFileMethod(file));
        Assert.Equal(90, xs.DeleteXmlFileMethod(other));
        Assert.True(File.Exists(other));
        Assert.Equal(S.XMLSUBSET_ETICKETXLIB_STATE_UNLOCK, xs.UnLockXmlFileMethod(file));
        Assert.Equal(80, xs.IsLockModeXmlFileMethod(file));
        Assert.Equal(S.XMLSUBSET_ETICKETXLIB_STATE_PATH, xs.UnLockXmlFileMethod(file));
        string none = Path.Combine(dir, "none.xml");
        Assert.Equal(S.XMLSUBSET_ETICKETXLIB_STATE_LOCK_PER, xs.LockXmlFileMethod(none));
        Assert.Equal(S.XMLSUBSET_ETICKETXLIB_STATE_UNLOCK_PER, xs.UnLockXmlFileMethod(none));
    }
}
