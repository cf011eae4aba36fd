/*
 * Round-trip tests for the Vision data model. Each test builds objects in memory, writes them with
 * Save or Serialize, reads them into fresh instances with Load or Deserialize, and compares them
 * field by field. Temp files are deleted before the asserts, so a failing assert does not leave
 * them behind. The cases cover XML-special text, combined font styles, a message shared by the
 * pool and an agent, empty groups and data sets followed by more data, a message without headers,
 * and a copy made without a reference table.
 */
using System.Data;
using System.Drawing;
using System.IO;
using System.Xml;
using Vision.Data;
using Xunit;

// Vision data: VisionData and DataContainer save to XML and load back equal.
public class VisionDataTests
{
    [Fact]
    public void VisionDataRoundTrips()
    {
        VisionData v = new VisionData();
        v.AgentNameFormat = "LastFirst";
        DisplayMessage msg = new DisplayMessage();
        msg.Name = "Welcome";
        // Markup and an ampersand check that the text is escaped on save and comes back unchanged
        // on load.
        msg.Text = "<b>Hello & welcome</b>";
        msg.Font_Descriptor.Name = "Courier New";
        msg.Font_Descriptor.Size = 14.5f;
        // Combined flags check that Bold and Italic both survive as one value, not just one of the
        // two styles.
        msg.Font_Descriptor.Style = FontStyle.Bold | FontStyle.Italic;
        msg.Font_Descriptor.Color = Color.Red;
        v.MessagePool.Add(msg);
        AgentDisplay a = new AgentDisplay();
        a.AgentID = "1234";
        a.Name = "Fred";
        // Adding the pooled message to the agent as well sets up the shared-reference check after
        // loading.
        a.Messages.Add(msg);
        v.Agents.Add(a);
        GroupDisplay g = new GroupDisplay();
        g.Name = "Sales";
        v.Groups.Add(g);
        WallDisplay w = new WallDisplay();
        w.Name = "Lobby";
        w.Address = 3;
        v.WallDisplays.Add(w);

        string file = Path.GetTempFileName();
        v.Save(file);
        VisionData r = new VisionData();
        r.Load(file);
        File.Delete(file);

        Assert.Equal("LastFirst", r.AgentNameFormat);
        // The message is looked up by the UniqueID it had before saving, so the ID itself must
        // survive the round trip.
        DisplayMessage m = (DisplayMessage)r.MessagePool.Find(msg.UniqueID);
        Assert.Equal("Welcome", m.Name);
        // MessageType is never set above, yet the loaded message is expected to report Text.
        Assert.Equal(MessageTypes.Text, m.MessageType);
        Assert.Equal(msg.Text, m.Text);
        Assert.Equal("Courier New", m.Font_Descriptor.Name);
        Assert.Equal(14.5f, m.Font_Descriptor.Size);
        Assert.Equal(FontStyle.Bold | FontStyle.Italic, m.Font_Descriptor.Style);
        // Colors are compared through ToArgb because a Color rebuilt from its numbers does not
        // equal the named Color.Red under Color's own equality.
        Assert.Equal(Color.Red.ToArgb(), m.Font_Descriptor.Color.ToArgb());
        AgentDisplay ra = r.Agents[0];
        Assert.Equal("1234", ra.AgentID);
        // the agent's message reference resolves to the pooled message
        Assert.Same(m, ra.Messages[0]);
        Assert.Equal("Sales", r.Groups[0].Name);
        Assert.Equal(3, r.WallDisplays[0].Address);
    }

    [Fact]
    public void DataContainerRoundTrips()
    {
        DataContainer c = new DataContainer("Stats");
        // Add creates the data set named Queues, and the Calls table filled below is added to it.
        DataTable t = c.Add("Queues").Tables.Add("Calls");
        t.Columns.Add("Queue", typeof(string));
        t.Columns.Add("Waiting", typeof(int));
        t.Columns["Waiting"].Caption = "Calls Waiting";
        // A caption and default value that are not the defaults check that column metadata is
        // saved, not only row data.
        t.Columns["Waiting"].DefaultValue = -1;
        t.Rows.Add("Sales", 4);
        t.Rows.Add("Support", 0);

        string file = Path.GetTempFileName();
        c.Save(file);
        DataContainer r = new DataContainer();
        r.Load(file);
        File.Delete(file);

        DataTable rt = r.GetTable("Queues", "Calls");
        Assert.Equal(2, rt.Rows.Count);
        Assert.Equal("Support", rt.Rows[1]["Queue"]);
        // The cell is compared as text, so this assert holds whatever numeric type it loads as;
        // the column's DataType is checked separately below.
        Assert.Equal("4", rt.Rows[0]["Waiting"].ToString());
        Assert.Equal("Calls Waiting", rt.Columns["Waiting"].Caption);
        Assert.Equal(typeof(int), rt.Columns["Waiting"].DataType);
        // -1 is a boxed int here, so this also requires the default value to load back as an int
        // and not as a string.
        Assert.Equal(-1, rt.Columns["Waiting"].DefaultValue);
    }

    [Fact]
    public void GroupsWithoutAgentsKeepWhatFollows()
    {
        // a group with no agents and no messages is written as an empty element
        VisionData v = new VisionData();
        // Two groups in a row put one empty element right after another, and the flat panel after
        // them checks that reading past those elements does not skip later sections.
        GroupDisplay sales = new GroupDisplay();
        sales.Name = "Sales";
        v.Groups.Add(sales);
        GroupDisplay support = new GroupDisplay();
        support.Name = "Support";
        v.Groups.Add(support);
        FlatPanelDisplay panel = new FlatPanelDisplay();
        panel.Name = "Hall";
        v.FlatPanels.Add(panel);

        string file = Path.GetTempFileName();
        v.Save(file);
        VisionData r = new VisionData();
        r.Load(file);
        File.Delete(file);

        Assert.Equal(2, r.Groups.Count);
        Assert.Equal("Support", r.Groups[1].Name);
        Assert.Equal("Hall", r.FlatPanels[0].Name);
    }

    [Fact]
    public void DataContainerKeepsTheDataSetAfterAnEmptyOne()
    {
        DataContainer c = new DataContainer("Stats");
        // The empty data set comes first, so loading must step past it and still read Queues and
        // its row.
        c.Add("Empty");
        c.Add("Queues").Tables.Add("Calls").Columns.Add("Queue", typeof(string));
        c.GetTable("Queues", "Calls").Rows.Add("Sales");

        string file = Path.GetTempFileName();
        c.Save(file);
        DataContainer r = new DataContainer();
        r.Load(file);
        File.Delete(file);

        Assert.Equal(0, r.GetDataSet("Empty").Tables.Count);
        Assert.Equal("Sales", r.GetTable("Queues", "Calls").Rows[0]["Queue"]);
    }

    [Fact]
    public void DataMessageWithoutHeadersRoundTrips()
    {
        DataMessage m = new DataMessage();
        m.Name = "Queues";
        // Rows at depth 0 and 1 with no headers added exercise a message whose header list is
        // empty.
        foreach (int depth in new[] { 0, 1 })
        {
            MsgRow row = new MsgRow();
            row.Depth = depth;
            MsgCell cell = new MsgCell();
            cell.Text = "row" + depth;
            row.Cells.Add(cell);
            m.Rows.Add(row);
        }
        StringWriter sw = new StringWriter();
        XmlTextWriter w = new XmlTextWriter(sw);
        m.Serialize(w);
        // Flush pushes the writer's buffered output into the StringWriter before its text is read.
        w.Flush();

        DataMessage r = new DataMessage();
        r.Deserialize(new XmlTextReader(new StringReader(sw.ToString())));

        Assert.Empty(r.Headers);
        Assert.Equal(2, r.Rows.Count);
        Assert.Equal("row0", r.Rows[0].Cells[0].Text);
        Assert.Equal(1, r.Rows[1].Depth);
        // ToString is expected to include the cell text; this is checked with the second row's
        // text.
        Assert.Contains("row1", r.ToString());
    }

    [Fact]
    public void TextMessageKeepsScheduleStyleAndOptions()
    {
        DisplayMessage msg = new DisplayMessage();
        msg.Name = "Notice";
        msg.Text = "Lunch at noon";
        // HoldTime, Style and DisplayOptions get values that are not their defaults, so each one
        // is shown to be written and read back.
        msg.Schedule.HoldTime = 42;
        msg.Style = "Bold";
        msg.DisplayOptions = "Scroll";
        StringWriter sw = new StringWriter();
        XmlTextWriter w = new XmlTextWriter(sw);
        msg.Serialize(w);
        w.Flush();

        DisplayMessage r = new DisplayMessage();
        r.Deserialize(new XmlTextReader(new StringReader(sw.ToString())), null);

        Assert.Equal("Lunch at noon", r.Text);
        Assert.Equal(42, r.Schedule.HoldTime);
        Assert.Equal("Bold", r.Style);
        Assert.Equal("Scroll", r.DisplayOptions);
    }

    [Fact]
    public void CopyWithoutAReferenceTableGivesHeadersAndAFillerRow()
    {
        DataTable t = new DataTable("Queues");
        t.Columns.Add("Queue", typeof(string));
        // With one column, no rows and FixedColumns set, CopyTo without a reference table is
        // expected to yield one header and one filler row.
        t.ExtendedProperties["FixedColumns"] = "true";
        DisplayMessage msg = new DisplayMessage(t);
        DataMessage dm = new DataMessage();

        msg.CopyTo(dm, "White", false);

        Assert.Single(dm.Headers);
        Assert.Single(dm.Rows);
    }
}
