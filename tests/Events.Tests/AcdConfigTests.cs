/*
 * Checks that an ACD configuration survives both storage forms: the XML file of Save and Load, and
 * the text form of SaveACDPlusConfig and LoadACDPlusConfig. Sample builds one configuration
 * covering groups, an agent with a group descriptor, a terminal, a trunk, the auto-attendant, the
 * operator number and the valid digit table. Each test saves it to a temp file, loads it into a
 * new or existing AcdConfig and compares fields. Further cases cover a failing save, loading over
 * values already set, reloading from a file that holds fewer items, and an empty auto-attendant.
 */
using System.IO;
using AcdCommon;
using Xunit;

// ACD config: AcdConfig.Save/Load (XML) and SaveACDPlusConfig/LoadACDPlusConfig (config.txt).
public class AcdConfigTests
{
    static AcdConfig Sample()
    {
        AcdConfig c = new AcdConfig();
        // Groups are added as 2 then 1, so the name-sort check in AcdPlusConfigRoundTrips cannot
        // pass on insertion order alone.
        foreach (string id in new[] { "2", "1" })
        {
            AcdGroup g = c.Factory.CreateGroup();
            g.ID = id;
            g.Name = id == "1" ? "Sales Team" : "Support";
            g.NightDestination = "300";
            // CAR DNs become 401 and 402; group 1 overflows to ID 2, so the text load is expected
            // to give it OverflowDest 402, group 2's DN.
            g.CAR.DN = "40" + id;
            g.CAR.Channel = 2;
            g.CAR.LampNumber = 7;
            g.ForceGreeting = id == "1";
            g.Enabled = true;
            c.Groups.Add(g);
        }
        // Overflow is set only on group 1, after both groups exist, pointing at group 2.
        c.Groups.Find("1").OverflowDestID = "2";
        c.Groups.Find("1").OverflowType = OverflowTypes.Calls;
        c.Groups.Find("1").OverflowValue = 4;

        AcdAgent a = c.Factory.CreateAgent();
        a.ID = "101";
        a.Name = "Ann Lee";
        a.LoginID = "7001";
        a.Password = "pw";
        a.AllowMonitor = true;
        // The descriptor ties agent 101 to group 1 at preference 3; after the text load the test
        // expects that agent among group 1's Members.
        GroupDescriptor gd = c.Factory.CreateGroupDescriptor();
        gd.ID = "1";
        gd.PreferenceLevel = 3;
        a.GroupDescriptors.Add(gd);
        c.Agents.Add(a);

        AcdTerminal t = c.Factory.CreateTerminal();
        t.DN = "201";
        t.Channel = 1;
        t.OneTouchLamp = 5;
        c.Terminals.Add(t);

        AcdTrunk tr = c.Factory.CreateTrunk();
        tr.TrunkNumber = 5;
        tr.TrunkRoute = "1";
        tr.AnswerRingCount = 3;
        tr.DefaultDestination = "200";
        c.Trunks.Add(tr);

        c.AutoAttendant.DirectDialEnabled = true;
        c.AutoAttendant.Destinations[3] = "201";
        c.OperatorNumber = "9";
        c.ValidDNDigit[2] = true;
        return c;
    }

    [Fact]
    public void XmlConfigRoundTrips()
    {
        AcdConfig c = Sample();
        // Trunk 6 is routed to AutoAttendant, unlike trunk 5 routed to 1, to check which trunks
        // Load places on the auto-attendant's list.
        AcdTrunk aa = c.Factory.CreateTrunk();
        aa.TrunkNumber = 6;
        aa.TrunkRoute = "AutoAttendant";
        c.Trunks.Add(aa);
        // GetTempFileName creates an empty file, which Save then writes over.
        string file = Path.GetTempFileName();
        c.Save(file);

        AcdConfig r = new AcdConfig();
        r.Load(file);
        File.Delete(file);

        AcdGroup g = r.Groups.Find("1");
        Assert.Equal("Sales Team", g.Name);
        Assert.True(g.ForceGreeting);
        Assert.Equal("401", g.CAR.DN);
        Assert.Equal(7, g.CAR.LampNumber);
        Assert.Equal(OverflowTypes.Calls, g.OverflowType);
        AcdAgent a = r.Agents.Find("101");
        Assert.Equal("Ann Lee", a.Name);
        Assert.Equal("pw", a.Password);
        Assert.Equal(3, a.GroupDescriptors.Find("1").PreferenceLevel);
        Assert.Equal(5, r.Terminals.Find("201").OneTouchLamp);
        Assert.Equal("200", r.Trunks.Find(5).DefaultDestination);
        Assert.True(r.AutoAttendant.DirectDialEnabled);
        Assert.Equal("201", r.AutoAttendant.Destinations[3]);
        // a trunk routed to the auto-attendant joins its trunk list
        Assert.Same(r.Trunks.Find(6), r.AutoAttendant.Trunks.Find(6));
        Assert.Null(r.AutoAttendant.Trunks.Find(5));
    }

    [Fact]
    public void XmlSaveThatFailsThrows()
    {
        // The random folder is never created, so opening the file fails with
        // DirectoryNotFoundException, which ThrowsAny accepts as an IOException.
        string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "acd.xml");
        Assert.ThrowsAny<IOException>(() => Sample().Save(file));
    }

    [Fact]
    public void XmlLoadReplacesACarDnAlreadySet()
    {
        string file = Path.GetTempFileName();
        Sample().Save(file);
        AcdConfig c = Sample();
        // This value differs from the file's 401, so the assert shows Load overwrites groups
        // already present rather than keeping their values.
        c.Groups.Find("1").CAR.DN = "499";
        c.Load(file);
        File.Delete(file);

        Assert.Equal("401", c.Groups.Find("1").CAR.DN);
    }

    [Fact]
    public void AcdPlusConfigRoundTrips()
    {
        string file = Path.GetTempFileName();
        Sample().SaveACDPlusConfig(file);

        AcdConfig r = new AcdConfig();
        r.LoadACDPlusConfig(file);
        File.Delete(file);

        // groups come back sorted by name, names with spaces intact
        Assert.Equal("Sales Team", r.Groups[0].Name);
        Assert.Equal("Support", r.Groups[1].Name);
        AcdGroup g = r.Groups.Find("1");
        Assert.True(g.ForceGreeting);
        Assert.False(r.Groups.Find("2").ForceGreeting);
        Assert.Equal("402", g.OverflowDest);
        Assert.Equal("2", g.OverflowDestID);
        Assert.Equal(4, g.OverflowValue);
        AcdAgent a = r.Agents.Find("101");
        Assert.Equal("Ann Lee", a.Name);
        Assert.Equal("7001", a.LoginID);
        Assert.True(a.AllowMonitor);
        // Sample never sets Enabled on the agent, yet the loaded agent is expected to be enabled.
        Assert.True(a.Enabled);
        Assert.Equal(3, a.GroupDescriptors.Find("1").PreferenceLevel);
        // Assert.Same demands the very object found in Agents, not an equal copy, in the group's
        // Members.
        Assert.Same(a, g.Members.Find("101"));
        Assert.Equal(1, r.Terminals.Find("201").Channel);
        Assert.Equal("1", r.Trunks.Find(5).TrunkRoute);
        Assert.Equal(3, r.Trunks.Find(5).AnswerRingCount);
        Assert.Equal("201", r.AutoAttendant.Destinations[3]);
        Assert.True(r.AutoAttendant.DirectDialEnabled);
        Assert.Equal("9", r.OperatorNumber);
        Assert.True(r.ValidDNDigit[2]);
        Assert.False(r.ValidDNDigit[3]);
    }

    [Fact]
    public void ReloadDropsAgentsAndGroupsMissingFromTheFile()
    {
        string file = Path.GetTempFileName();
        // The file holds a single group line for group 1 and nothing else from Sample.
        File.WriteAllLines(file, new[] { "group 1 Sales 0 <none> 0 0 none 0 <none> 0 401 idle 1 1 1 1 0 1 1 1 <none>" });
        // It is loaded over Sample, so the asserts show what becomes of items the file leaves out:
        // groups and agents stay but are disabled, the terminal is removed, and trunk 5's route
        // turns to -1.
        AcdConfig c = Sample();
        c.LoadACDPlusConfig(file);
        File.Delete(file);

        Assert.True(c.Groups.Find("1").Enabled);
        Assert.False(c.Groups.Find("2").Enabled);
        Assert.False(c.Agents.Find("101").Enabled);
        Assert.False(c.Agents.Find("101").AllowMonitor);
        Assert.Null(c.Terminals.Find("201"));
        Assert.Equal("-1", c.Trunks.Find(5).TrunkRoute);
    }

    [Fact]
    public void GroupsAfterAnEmptyAutoAttendantLoad()
    {
        AcdConfig c = new AcdConfig();
        AcdGroup g = c.Factory.CreateGroup();
        g.ID = "1";
        g.Name = "Sales";
        g.NightDestination = "300";
        c.Groups.Add(g);
        string file = Path.GetTempFileName();
        c.Save(file);

        // With nothing set on the auto-attendant, Save still writes its element, empty, with
        // DirectDial False.
        Assert.Contains("<AutoAttendant DirectDial=\"False\" />", File.ReadAllText(file));
        AcdConfig r = new AcdConfig();
        r.Load(file);
        File.Delete(file);

        // Load must get past the empty AutoAttendant element and still return the group.
        Assert.Equal("Sales", r.Groups.Find("1").Name);
    }
}
