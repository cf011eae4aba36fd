/*
 * Tests ChatSql against a real database file in a fresh temporary folder per test. It covers
 * sessions with participants, messages with recipients, deletion cascades, originator and party
 * queries, and stored departures. Each test opens the file through Open, which turns any reported
 * database error into a thrown exception. Some tests reopen the file with a second ChatSql to
 * prove the data reached disk, and sessions come from the Session helper, which both creates and
 * ends them.
 */
using System;
using System.IO;
using System.Linq;
using ChatDB;
using Xunit;

public class ChatSqlTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance per test, so every test gets its own folder and database file.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "chatdb" + Guid.NewGuid().ToString("N"));
    readonly string path;

    public ChatSqlTests()
    {
        Directory.CreateDirectory(dir);
        path = Path.Combine(dir, "ChatHistory.db");
    }

    public void Dispose() { Directory.Delete(dir, true); }

    ChatSql Open()
    {
        var db = new ChatSql(path);
        // Throwing from the handler makes a database error fail the test instead of only being
        // reported.
        db.OnDbError += (s, msg, ex) => { throw new Exception(msg, ex); };
        return db;
    }

    static ChatSession Session(ChatSql db, string orig, DateTime start, DateTime end, params string[] parties)
    {
        // The id is 0 before creation; tests then use the SessionID the session holds after
        // CreateSession.
        var s = new ChatSession(0, orig) { SessionStart = start, SessionEnd = end };
        foreach (var p in parties) s.AddParticipant(new ChatParticipant(p));
        Assert.True(db.CreateSession(s) > 0);
        // EndSession must update exactly one row, the session just created.
        Assert.Equal(1, db.EndSession(s));
        return s;
    }

    // Create the file, store a session with parties and a message with a recipient, then reopen it
    // and fetch them by originator and by party.
    [Fact]
    public void StoresAndFetchesSessionsPartiesAndMessages()
    {
        var db = Open();
        var t = new DateTime(2024, 5, 1, 10, 0, 0);
        var s = Session(db, "ann", t, t.AddMinutes(5), "ann", "bob");
        var m = new ChatMessage(0, "ann", "hello bob") { MessageTime = t.AddMinutes(1) };
        m.AddRecipient(new ChatParticipant("bob"));
        Assert.True(db.CreateMessage(s, m) > 0);
        var reply = new ChatMessage(0, "bob", "hi ann") { IsInbound = true, MessageTime = t.AddMinutes(2) };
        db.CreateMessage(s, reply);

        // A second ChatSql on the same path can only see what was written to the file.
        var again = Open();
        Assert.Equal(1, again.GetSessionCount());
        var byOrig = Assert.Single(again.FetchSessionsByOriginator("ann"));
        Assert.Equal(s.SessionID, byOrig.SessionID);
        Assert.Equal(t.AddMinutes(5), byOrig.SessionEnd);
        Assert.Equal(new[] { "ann", "bob" }, byOrig.Participants.Select(p => p.Party));
        Assert.Empty(again.FetchSessionsByOriginator("bob"));
        // Fetching by party finds bob's session even though he did not originate it.
        Assert.Equal(s.SessionID, Assert.Single(again.FetchSessions("bob")).SessionID);

        var msgs = again.FetchMessages(byOrig);
        Assert.Equal(2, msgs.Count);
        Assert.Equal("hello bob", msgs[0].Message);
        Assert.False(msgs[0].IsInbound);
        Assert.Equal(t.AddMinutes(1), msgs[0].MessageTime);
        Assert.Equal("bob", Assert.Single(msgs[0].Recipients).Party);
        Assert.True(msgs[1].IsInbound);
        Assert.Empty(msgs[1].Recipients);
    }

    // Deleting a session takes its parties, messages and their recipients with it (triggers).
    [Fact]
    public void DeleteSessionRemovesItsRows()
    {
        var db = Open();
        var t = new DateTime(2024, 5, 1, 10, 0, 0);
        var keep = Session(db, "ann", t, t, "bob");
        var gone = Session(db, "ann", t.AddHours(1), t.AddHours(1), "cy");
        var m = new ChatMessage(0, "ann", "bye");
        m.AddRecipient(new ChatParticipant("cy"));
        db.CreateMessage(gone, m);

        Assert.Equal(1, db.DeleteSession(gone));
        // The second delete, by id, finds no row and returns 0.
        Assert.Equal(0, db.DeleteSession(gone.SessionID));
        Assert.Empty(db.FetchMessages(gone.SessionID));
        // FetchParticipants and FetchRecipients return counts here, zero since the rows went with
        // the session.
        Assert.Equal(0, db.FetchParticipants(gone));
        Assert.Equal(0, db.FetchRecipients(m));
        Assert.Equal(keep.SessionID, Assert.Single(db.FetchAllSessions(true)).SessionID);
    }

    // Originator/party fetch keeps only sessions that start after the previous one ended (the
    // youngest of a chain of nested sessions); a party that leaves gets its departure stored.
    [Fact]
    public void FetchByOriginatorAndPartySkipsNestedSessions()
    {
        var db = Open();
        var t = new DateTime(2024, 5, 1, 10, 0, 0);
        // Trace: a runs 10:00-10:30. The next session, 10:05-10:20, starts before a ends and is
        // skipped. c, 10:40-10:50, starts after 10:30 and is kept. The 11:00 session has cy, not
        // bob.
        var a = Session(db, "ann", t, t.AddMinutes(30), "bob");
        Session(db, "ann", t.AddMinutes(5), t.AddMinutes(20), "bob");
        var c = Session(db, "ann", t.AddMinutes(40), t.AddMinutes(50), "bob");
        Session(db, "ann", t.AddMinutes(60), t.AddMinutes(70), "cy");

        Assert.Equal(new[] { a.SessionID, c.SessionID }, db.FetchSessions("ann", "bob").Select(s => s.SessionID));
        Assert.Empty(db.FetchSessions("bob", "ann"));

        // bob is a's only participant.
        var bob = a.Participants[0];
        bob.DepartureTime = t.AddMinutes(25);
        Assert.Equal(1, db.ParticipantLeave(bob));
        // Reloads a's participants so the stored departure is read back.
        db.FetchParticipants(a);
        Assert.Equal(t.AddMinutes(25), a.Participants[0].DepartureTime);
    }

    // A session's participant who is also a message's recipient keeps his ChatParties key, so his
    // leaving is stored on his own row.
    [Fact]
    public void ARecipientWhoIsAlsoAPartyLeavesOnHisOwnRow()
    {
        var db = Open();
        var t = new DateTime(2024, 5, 1, 10, 0, 0);
        var s = Session(db, "ann", t, t.AddMinutes(30), "ann", "bob");
        var bob = s.Participants[1];
        var m = new ChatMessage(0, "ann", "hello bob") { MessageTime = t.AddMinutes(1) };
        // The recipient is the session's own participant object, not a new one named bob.
        m.AddRecipient(bob);
        Assert.True(db.CreateMessage(s, m) > 0);

        bob.DepartureTime = t.AddMinutes(25);
        Assert.Equal(1, db.ParticipantLeave(bob));
        db.FetchParticipants(s);
        Assert.Equal(t.AddMinutes(25), s.Participants.Single(p => p.Party == "bob").DepartureTime);
    }
}
