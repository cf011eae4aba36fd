/*
 * Covers data the CTI server keeps itself: phone number masking, message templates, per-user
 * profiles, the user list and per-user call logs. Files land under the fixture's WorkFolder.
 * Writes to the user list and the call log finish asynchronously, so those tests poll for up to
 * about 2.5 seconds.
 */
using System;
using System.IO;
using System.Linq;
using ElriNia;
using TorvoTix.CtiServer;
using Xunit;

namespace CtiServer.Tests
{
    /// <summary>The CTI server's own data: number formatting, templates, profiles, call log.</summary>
    [Collection("Cti")]
    public class ServerDataTests
    {
        readonly CtiFixture cti;
        public ServerDataTests(CtiFixture cti) { this.cti = cti; }

        [Fact]
        public void NumbersAreFormattedWithTheCountryMask()
        {
            // Ten digits get the area code in parentheses, while seven digits get only the dash,
            // so the mask follows the digit count.
            Assert.Equal("(555) 123-4567", CtiManager.formatPhoneNumber("5551234567", false));
            Assert.Equal("123-4567", CtiManager.formatPhoneNumber("1234567", false));
        }

        [Fact]
        public void SavedPhoneMessageTemplatesAreLoadedAtStart()
        {
            PhoneMsgList list = new CtiManager().PhoneMessageTemplates;
            Assert.Equal("Call me back", list[0].Message);
        }

        /// <summary>
        /// The test saves non-default values, so reading back a fresh instance would fail the
        /// assertions.
        /// </summary>
        public class Prefs { public string Ring = "soft"; public int Volume = 3; }

        [Fact]
        public void ProfilesAreSavedAndReadBackButNotOutsideTheirFolder()
        {
            var mgr = new CtiManager();
            Assert.Equal(string.Empty, mgr.SaveProfile(new Prefs { Ring = "loud", Volume = 7 }, "alice"));
            var back = (Prefs)mgr.RetrieveProfile("alice", typeof(Prefs));
            Assert.Equal("loud", back.Ring);
            Assert.Equal(7, back.Volume);
            // SaveProfile returns an empty string on success and error text otherwise. A name that
            // climbs out with ../ must fail and leave no escape.xml in WorkFolder.
            Assert.NotEqual(string.Empty, mgr.SaveProfile(new Prefs(), "../escape"));
            Assert.False(File.Exists(Path.Combine(cti.WorkFolder, "escape.xml")));
        }

        [Fact]
        public void UsersAreAddedSavedAndRemoved()
        {
            var mgr = new CtiManager();
            var user = new CtiUser { Name = "105", Password = "secret" };
            mgr.AddUser(user);
            Assert.Contains(mgr.Users.Cast<CtiUser>(), u => u.Name == "105");
            string file = Path.Combine(cti.WorkFolder, "Users", "__Users.xml");
            // Waits until the users file exists and names the user, for up to 50 polls of 50 ms.
            for (int i = 0; i < 50 && !(File.Exists(file) && File.ReadAllText(file).Contains("105")); i++)
                System.Threading.Thread.Sleep(50);
            Assert.Contains("105", File.ReadAllText(file));
            mgr.RemoveUser(mgr.Users.Cast<CtiUser>().First(u => u.Name == "105").UniqueID);
            Assert.DoesNotContain(mgr.Users.Cast<CtiUser>(), u => u.Name == "105");
        }

        [Fact]
        public void CallLogKeepsEntriesPerUser()
        {
            ICallLog log = new CtiManager().GetCallLog("101");
            Assert.NotNull(log);
            var entry = new LogEntry { User = "101", Number = "5551234567", Name = "Sam", Outbound = true, Date = DateTime.Now, Duration = 42 };
            log.AddEntry(entry);
            LogEntry[] entries = null;
            for (int i = 0; i < 50; i++)
            {
                entries = log.FetchEntries();
                if (entries.Any(e => e.Number == "5551234567")) break;
                System.Threading.Thread.Sleep(50);
            }
            LogEntry found = entries.First(e => e.Number == "5551234567");
            Assert.Equal(42, found.Duration);
            // A new manager reads user 102's log, which must not hold the number added to 101's
            // log.
            Assert.Empty(new CtiManager().GetCallLog("102").FetchEntries().Where(e => e.Number == "5551234567"));
        }
    }
}
