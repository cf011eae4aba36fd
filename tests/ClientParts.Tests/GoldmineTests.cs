/*
 * Checks GoldmineMapper's cached lookup. The constructor registers the Gmw.UI class key and puts
 * two contact records in the shared GoldMine.UI.Contacts list. With UseCache on, Initialize writes
 * phone lists keyed by digits into the application data folder, and the test waits for them. Find
 * starts a lookup and polls the call entry for a name. Dispose turns the cache off and removes
 * only the key, files and folder the test created.
 */
using System;
using System.IO;
using System.Threading;
using CrmIntegration;
using CtiClientCommon;
using ElriNia;
using Microsoft.Win32;
using Xunit;

namespace ClientParts.Tests
{
    /// <summary>
    /// Screen pop through Goldmine (054 GoldmineMapper) over the GoldMine.UI stand-in: with the
    /// cache on, CONTACT1 is walked once into PhoneList.xml and callers are found there.
    /// </summary>
    public class GoldmineTests : IDisposable
    {
        /// <summary>
        /// made and keyMade record whether the folder and the class key were absent before the
        /// test, so Dispose deletes only what the test brought in.
        /// </summary>
        static readonly string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LorvoNix", "PC Phone");
        readonly bool made = !System.IO.Directory.Exists(dir);
        readonly bool keyMade = Registry.ClassesRoot.OpenSubKey("Gmw.UI") == null;

        public GoldmineTests()
        {
            Registry.ClassesRoot.CreateSubKey("Gmw.UI").Close();
            // The contacts list is static and shared, so it is cleared and filled under a lock on
            // itself.
            lock (GoldMine.UI.Contacts)
            {
                GoldMine.UI.Contacts.Clear();
                GoldMine.UI.Contacts.Add(new GoldMine.Contact { RecId = "R1", Phone1 = "(555) 123-4567", Phone2 = "555-0002" });
                GoldMine.UI.Contacts.Add(new GoldMine.Contact { RecId = "R2", Phone1 = "555 765 4321" });
            }
        }

        public void Dispose()
        {
            // UseCache is static; turning it off keeps the setting from reaching other tests.
            GoldmineMapper.UseCache = false;
            if (keyMade) Registry.ClassesRoot.DeleteSubKey("Gmw.UI", false);
            foreach (string f in new[] { "PhoneList.xml", "Phone2List.xml", "Phone3List.xml" })
                File.Delete(Path.Combine(dir, f));
            if (made && System.IO.Directory.Exists(dir)) System.IO.Directory.Delete(dir, true);
            lock (GoldMine.UI.Contacts) GoldMine.UI.Contacts.Clear();
        }

        /// <summary>
        /// Polls every 20 ms until the condition holds, returning true, or the deadline passes,
        /// returning false. The condition is checked before the deadline, so one that holds right
        /// at the end still counts.
        /// </summary>
        static bool WaitFor(Func<bool> done, int ms = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done())
            {
                if (DateTime.Now > end) return false;
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Gives FindContact a fresh call entry and waits for its ContactName; on timeout it
        /// returns whatever is set, null or empty. In the test the name returned is the number as
        /// passed, e.g. "555-0002" with its hyphen.
        /// </summary>
        static string Find(GoldmineMapper mapper, string number, int ms = 10000)
        {
            CallTableEntry entry = new CallTableEntry(new CallDescriptor());
            entry.LookupComplete = false;
            mapper.FindContact(number, entry);
            // The lookup runs on the pool; it has run once the contact name is set or a moment passed.
            WaitFor(() => !string.IsNullOrEmpty(entry.ContactName), ms);
            return entry.ContactName;
        }

        /// <summary>
        /// Flattens the Record elements' Key and Value attributes into "key=value;" pairs in
        /// document order. A missing or unreadable file yields null, so WaitFor keeps polling.
        /// </summary>
        static string Records(string file)
        {
            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.Load(file);
                string r = "";
                foreach (System.Xml.XmlElement e in doc.SelectNodes("/PhoneList/Record"))
                    r += e.GetAttribute("Key") + "=" + e.GetAttribute("Value") + ";";
                return r;
            }
            catch (Exception)
            {
                return null;
            }
        }

        [Fact]
        public void CachedLookupFindsCallersByTheirDigits()
        {
            GoldmineMapper.UseCache = true;
            GoldmineMapper mapper = new GoldmineMapper(1, null);
            Assert.True(mapper.Initialize());
            string list = Path.Combine(dir, "PhoneList.xml");
            string phone2 = Path.Combine(dir, "Phone2List.xml");
            // The lists are saved by digits with the record id: phone 1 of both records, phone 2 of R1.
            Assert.True(WaitFor(() => Records(list) == "5551234567=R1;5557654321=R2;" && Records(phone2) == "5550002=R1;"));

            Assert.Equal("5557654321", Find(mapper, "5557654321"));
            Assert.Equal("555-0002", Find(mapper, "555-0002"));
            mapper.Shutdown();
        }
    }
}
