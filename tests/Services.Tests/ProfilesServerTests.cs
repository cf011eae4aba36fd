/*
 * Drives a profiles client against the running profiles server. It adds, updates and removes a
 * profile, waits for the client's matching event after each step, looks the profile up by phone
 * number and by name, and waits for the saved database file to show the change. The client runs in
 * a separate AppDomain built with the current setup. Any exception there comes back as text, so
 * the outer assertion reports it as a string that is not "ok".
 */
using System;
using System.IO;
using System.Threading;
using AppLogger;
using PresenceCommon;
using ProfilesCommon;
using ProfilesManager;
using Xunit;

[Collection("remoting")]
public class ProfilesServerTests
{
    // The client runs in an AppDomain of its own, as it runs in a program of its own.
    public class ClientRun : MarshalByRefObject
    {
        public string Run(int port)
        {
            // Every exception is caught and returned as text, so a failed assertion inside the
            // other domain still reaches the caller.
            try { Exercise(port); return "ok"; }
            catch (Exception ex) { return ex.ToString(); }
        }
    }

    [Fact]
    public void AClientAddsUpdatesAndRemovesProfilesOnARunningServer()
    {
        int port = ServicesHost.Port;
        // Passing the current SetupInformation makes the new domain use the same base directory
        // and configuration.
        AppDomain d = AppDomain.CreateDomain("profiles-client", null, AppDomain.CurrentDomain.SetupInformation);
        // ClientRun derives from MarshalByRefObject, so this returns a proxy, and Run executes
        // inside the new domain.
        var run = (ClientRun)d.CreateInstanceAndUnwrap(typeof(ClientRun).Assembly.FullName, typeof(ClientRun).FullName);
        Assert.Equal("ok", run.Run(port));
        AppDomain.Unload(d);
    }

    static void Exercise(int port)
    {
        string logs = Path.Combine(Path.GetTempPath(), "profiles-" + Guid.NewGuid().ToString("N"));

        var client = new ProfilesClient("127.0.0.1", port.ToString(), new Logger("ProfilesClient", logs));
        // Waits up to 150 × 100 ms, 15 seconds, for the client to become Ready.
        for (int i = 0; i < 150 && !client.Ready; i++) Thread.Sleep(100);
        Assert.True(client.Ready);
        var added = new ManualResetEvent(false);
        var updated = new ManualResetEvent(false);
        var removed = new ManualResetEvent(false);
        client.ProfileAddedEvent += p => added.Set();
        client.ProfileUpdatedEvent += p => updated.Set();
        client.ProfileRemovedEvent += p => removed.Set();

        // A slice of a new GUID makes the company name unique to this run in the shared database.
        string name = "Fabrikam " + Guid.NewGuid().ToString("N").Substring(0, 8);
        var profile = new CompanyProfile { CompanyName = name };
        string digits = new Random().Next(10000000, 99999999).ToString();
        // The number is stored with dashes and looked up without them. For example, digits
        // 12345678 are stored as "03-1234-5678" and searched as "0312345678".
        profile.InboundPhoneNumbers.Add(new NameAndNumber("Main", "03-" + digits.Substring(0, 4) + "-" + digits.Substring(4)));
        Assert.True(client.AddProfile(profile));
        Assert.True(added.WaitOne(15000));
        Assert.Equal(profile.UniqueID, client.FindProfileByInboundPhoneNumber("03" + digits).UniqueID);

        profile.CompanyName = name + " Japan";
        Assert.True(client.UpdateProfile(profile));
        Assert.True(updated.WaitOne(15000));
        // The lookup uses the lowercased name, so it relies on a case-insensitive match.
        Assert.NotNull(client.FindProfileByCompanyName((name + " Japan").ToLower()));

        // The server saves ProfilesDB.xml on its own after each change.
        string db = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LorvoNix", "Shared Services", ProfilesServer.PROFILES_DB);
        // Polls up to 100 × 100 ms for the file to exist and contain the new name.
        for (int i = 0; i < 100 && !(File.Exists(db) && File.ReadAllText(db).Contains(name + " Japan")); i++) Thread.Sleep(100);
        Assert.Contains(name + " Japan", File.ReadAllText(db));

        Assert.True(client.RemoveProfile(profile));
        Assert.True(removed.WaitOne(15000));
        // Once the profile is removed, looking up its name returns null.
        Assert.Null(client.FindProfileByCompanyName(name + " Japan"));
    }
}
