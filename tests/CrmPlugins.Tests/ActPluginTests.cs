/*
 * Drives the CRM plug-in through a simulated CRM application and talks to it over loopback UDP as
 * a phone client would. ActSession builds a framework with one contact and two phone masks. It
 * loads the plug-in and logs on, then waits until the plug-in publishes its port in the settings
 * store. Queries are sent to that port and read back until a reply comes that is not a log echo.
 * The tests cover lookups across phone fields, showing a contact on a window thread, the port's
 * life across logoff and logon, and the move to the next port when one is taken.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Phones;
using Act.UI;
using ACTPlugin;
using Microsoft.VisualBasic;
using Xunit;

namespace CrmPlugins.Tests
{
    /// <summary>ACT! with the plug-in loaded and a user logged on, as the ActHost stand-in runs it;
    /// queries go over UDP to the port the plug-in publishes, as 054 ACTMapper sends them.</summary>
    sealed class ActSession : IDisposable
    {
        public readonly ActFramework Framework = new ActFramework();
        public ActApplication App;
        public readonly DtermPlugin Plugin = new DtermPlugin();
        public int Port;
        /// <summary>
        /// The socket binds to an ephemeral loopback port, so the plug-in's replies come back to
        /// this session only.
        /// </summary>
        readonly UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));

        /// <summary>
        /// The contact gets the given phone in the given column, and two masks of seven and ten
        /// slots are added for formatting.
        /// </summary>
        public ActSession(string column, string phone)
        {
            Contact c = new Contact("Jane Smith");
            c[column] = phone;
            Framework.Contacts.Add(c);
            Framework.PhoneManager.Masks.Add(new Mask("%%%-%%%%"));
            Framework.PhoneManager.Masks.Add(new Mask("(%%%) %%%-%%%%"));
            // With a 1.5 s receive timeout, Receive throws a SocketException when nothing arrives,
            // and Query turns that into null.
            udp.Client.ReceiveTimeout = 1500;
        }

        public static string PublishedPort()
        {
            // Reads the port from the settings store. The default is an empty string, so "" means
            // nothing is published.
            return Interaction.GetSetting("DtermAssistant", "ACTPlugin", "Port", "");
        }

        public void Logon(ActApplication app = null)
        {
            App = app ?? new ActApplication(Framework);
            // OnLoad must run before Logon so that the plug-in sees the logon.
            Plugin.OnLoad(App);
            App.Logon();
            Stopwatch sw = Stopwatch.StartNew();
            // Waits up to 5 s for the port to appear. If it never does, int.Parse throws on the
            // empty string.
            while (PublishedPort() == "" && sw.ElapsedMilliseconds < 5000)
                Thread.Sleep(20);
            Port = int.Parse(PublishedPort());
        }

        public void Send(string cmd)
        {
            byte[] b = Encoding.UTF8.GetBytes(cmd);
            udp.Send(b, b.Length, new IPEndPoint(IPAddress.Loopback, Port));
        }

        /// <summary>The reply to a query, skipping the plug-in's "Log=" echoes; null when none comes.</summary>
        public string Query(string cmd)
        {
            Send(cmd);
            IPEndPoint ep = null;
            try
            {
                while (true)
                {
                    // Replies starting with "Log=" are skipped, and the next datagram is read
                    // within the same timeout.
                    string s = Encoding.UTF8.GetString(udp.Receive(ref ep));
                    if (!s.StartsWith("Log="))
                        return s;
                }
            }
            catch (SocketException)
            {
                return null;
            }
        }

        public void Dispose()
        {
            // App is used without a null check, so Logon must have run before Dispose.
            App.Logoff();
            // Mono's runtime can fail when it aborts a thread that runs managed code (the plug-in's
            // log file and echo after a reply); the receiver is unloaded once it waits in Receive again.
            Thread.Sleep(300);
            Plugin.OnUnLoad();
            udp.Close();
        }
    }

    [Collection("ACT")]
    public class ActPluginTests
    {
        [Fact]
        public void FindRepliesWithTheContactsName_AndThePortIsPublishedUntilLogoff()
        {
            using (ActSession s = new ActSession("BUSINESS_PHONE", "(555) 555-0100"))
            {
                s.Logon();
                // Ten digits: the seven-slot mask is passed over, the ten-slot mask formats the number.
                Assert.Equal("5555550100=Jane Smith", s.Query("find=5555550100"));
                s.App.Logoff();
                // Logoff clears the published port back to the empty string.
                Assert.Equal("", ActSession.PublishedPort());
            }
        }

        [Fact]
        public void LogoffStopsTheReceiver_AndTheNextLogonAnswersAgain()
        {
            using (ActSession s = new ActSession("BUSINESS_PHONE", "(555) 555-0100"))
            {
                s.Logon();
                int port = s.Port;
                Assert.Equal("5555550100=Jane Smith", s.Query("find=5555550100"));
                s.App.Logoff();
                // The logged-off plug-in no longer answers on its port.
                Assert.Null(s.Query("find=5555550100"));
                // The second logon goes through the same plug-in instance, and the test expects it
                // to publish the same port again.
                s.App.Logon();
                Stopwatch sw = Stopwatch.StartNew();
                while (ActSession.PublishedPort() == "" && sw.ElapsedMilliseconds < 5000)
                    Thread.Sleep(20);
                Assert.Equal(port.ToString(), ActSession.PublishedPort());
                Assert.Equal("5555550100=Jane Smith", s.Query("find=5555550100"));
            }
        }

        [Theory]
        [InlineData("MOBILE_PHONE", "555-0142", "getname=555-0142", "555-0142=Jane Smith")]
        [InlineData("HOME_PHONE", "555 0143", "find=555 0143", "555 0143=Jane Smith")]
        [InlineData("BUSINESS_SUFFIX", "0144", "find=0144", "0144=Jane Smith")]
        [InlineData("BUSINESS_PHONE", "5550145", "FIND=555.0145", "555.0145=Jane Smith")]
        [InlineData("BUSINESS_PHONE", "12 3456 7890", "find=+61 12 3456 7890", "+61 12 3456 7890=Jane Smith")]
        [InlineData("BUSINESS_PHONE", "555-0146", "find=555-0199", null)]
        [InlineData("BUSINESS_PHONE", "555-0147", "=555-0147", null)]
        public void LookupSearchesEachPhoneFieldThenDigitsThenMasks(string column, string stored, string query, string reply)
        {
            using (ActSession s = new ActSession(column, stored))
            {
                s.Logon();
                Assert.Equal(reply, s.Query(query));
            }
        }

        [Fact]
        public void ShowShowsTheContactThroughTheWindowsThread()
        {
            using (ActSession s = new ActSession("BUSINESS_PHONE", "(555) 555-0100"))
            {
                ManualResetEvent shown = new ManualResetEvent(false);
                ActApplication app = null;
                // The application must be created and run on its own STA thread with a message
                // loop. Logon waits for Shown so the window exists before the plug-in is attached
                // to it.
                Thread ui = new Thread(delegate ()
                {
                    app = new ActApplication(s.Framework);
                    app.Shown += delegate { shown.Set(); };
                    Application.Run(app);
                });
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                Assert.True(shown.WaitOne(10000));
                s.Logon(app);
                // Show sends no reply, so Send is used instead of Query, and the result is watched
                // through CurrentContact.
                s.Send("show=5555550100");
                Stopwatch sw = Stopwatch.StartNew();
                while (app.UIContactManager.CurrentContact == null && sw.ElapsedMilliseconds < 5000)
                    Thread.Sleep(20);
                Assert.Equal("Jane Smith", app.UIContactManager.CurrentContact.FullName);
                // Close is marshalled onto the window thread through Invoke, which ends
                // Application.Run so the thread can be joined.
                app.Invoke(new MethodInvoker(app.Close));
                Assert.True(ui.Join(5000));
            }
        }

        [Fact]
        public void ATakenPortMakesThePluginCountUpward()
        {
            // Sockets of plug-ins unloaded earlier go when collected; Mono's own UDP sockets share
            // a port, so the port is held exclusively.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            // ExclusiveAddressUse must be set before Bind for the port to be held exclusively.
            UdpClient blocker = new UdpClient(AddressFamily.InterNetwork);
            blocker.ExclusiveAddressUse = true;
            blocker.Client.Bind(new IPEndPoint(IPAddress.Loopback, 4110));
            using (blocker)
            using (ActSession s = new ActSession("BUSINESS_PHONE", "555-0100"))
            {
                s.Logon();
                // With 4110 held, the plug-in is expected on 4111, the next port up.
                Assert.Equal(4111, s.Port);
                Assert.Equal("555-0100=Jane Smith", s.Query("find=555-0100"));
            }
        }
    }
}
