/*
 * Drives PBX programming through OMLib against a local O&M service and checks that each setting
 * reads back as written. Every request returns a code at once and delivers its real result later
 * through an OMLib event. The helpers Register and Set therefore attach a handler filtered by
 * function code, send the request, wait up to Wait for the matching event and then detach. Each
 * test creates its own OMLib, logs in through Register, then sets a value and reads it back
 * through the matching result event.
 */
using System;
using System.Threading;
using OandM;
using Xunit;

namespace CtiServer.Tests
{
    /// <summary>
    /// PBX programming over O&amp;M (073 OMLib) on the CygnusOM stand-in: log in, then get and set
    /// settings; every result arrives as the event OMLib raises from the library's callback.
    /// </summary>
    [Collection("Cti")]
    public class PbxProgrammingTests
    {
        /// <summary>
        /// Upper bound for each asynchronous result; a missing event fails the WaitOne assert after
        /// five seconds instead of hanging the run.
        /// </summary>
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        static int Register(OMLib om, string user, string password)
        {
            int result = 0;
            var done = new ManualResetEvent(false);
            // Only the login result sets done; results for other functions raised on the same
            // event are ignored.
            SetResultEvent handler = (rc, func) => { if (func == OMLib.OM_REGISTCYGNUSDATA) { result = rc; done.Set(); } };
            om.OnSetResult += handler;
            // The immediate return only says the request was accepted; the login outcome is the rc
            // delivered to the handler.
            Assert.Equal(OMLib.OM_OK, om.Register("127.0.0.1", "8010", false, (uint)OMLib.OMDestination.NorthAmerica, user, password));
            Assert.True(done.WaitOne(Wait));
            // Detaching keeps this handler from overwriting result or setting done on later events
            // of the same OMLib.
            om.OnSetResult -= handler;
            return result;
        }

        /// <summary>
        /// request is a delegate so the handler is attached before the request goes out, and a
        /// result raised straight away cannot be missed.
        /// </summary>
        static int Set(OMLib om, int function, Func<int> request)
        {
            int result = 0;
            var done = new ManualResetEvent(false);
            SetResultEvent handler = (rc, func) => { if (func == function) { result = rc; done.Set(); } };
            om.OnSetResult += handler;
            Assert.Equal(OMLib.OM_OK, request());
            Assert.True(done.WaitOne(Wait));
            om.OnSetResult -= handler;
            return result;
        }

        [Fact]
        public void AWrongPasswordIsRefused()
        {
            Assert.Equal((int)OMErrorCodes.NotLogin, Register(new OMLib(), "USER1", "wrong"));
        }

        [Fact]
        public void DoNotDisturbAndForwardSettingsAreKeptPerExtension()
        {
            var om = new OMLib();
            Assert.Equal(OMLib.OM_OK, Register(om, "USER1", "1111"));

            Assert.Equal(OMLib.OM_OK, Set(om, OMLib.OM_SETDONOTDISTURB, () => om.SetDoNotDisturb("109", (uint)OMDnDMode.All)));
            OMDnDMode dnd = OMDnDMode.AllCancel;
            var gotDnd = new ManualResetEvent(false);
            // Subscribed before GetDoNotDisturb so the reply cannot arrive unobserved; only
            // replies for 109 are taken.
            om.OnDndResult += (rc, ext, mode) => { if (ext == "109") { dnd = mode; gotDnd.Set(); } };
            om.GetDoNotDisturb("109");
            Assert.True(gotDnd.WaitOne(Wait));
            Assert.Equal(OMDnDMode.All, dnd);

            var fwd = new[] { new ForwardDef { Condition = (uint)OMForwardMode.Busy, Number = "104", On = true } };
            Assert.Equal(OMLib.OM_OK, Set(om, OMLib.OM_SETCALLFORWARD, () => om.SetCallForward("109", fwd)));
            ForwardDef[] items = null;
            var gotFwd = new ManualResetEvent(false);
            om.OnForwardResult += (rc, ext, list) => { items = list; gotFwd.Set(); };
            om.GetCallForward("109");
            Assert.True(gotFwd.WaitOne(Wait));
            // The reply lists more than the one condition set here: Busy carries 104, while
            // Immediate, never set, comes back with an empty number.
            Assert.Equal("104", Array.Find(items, f => f.Condition == (uint)OMForwardMode.Busy).Number);
            Assert.Equal("", Array.Find(items, f => f.Condition == (uint)OMForwardMode.Immediate).Number);
        }

        [Fact]
        public void FollowMeNumbersComeBackAsTheyWereSet()
        {
            var om = new OMLib();
            Assert.Equal(OMLib.OM_OK, Register(om, "USER1", "1111"));
            Assert.Equal(OMLib.OM_OK, Set(om, OMLib.OM_SETFOLLOWME, () => om.SetFollowMe("109", true, new[] { "2015", "5550123" })));
            string[] numbers = null;
            var done = new ManualResetEvent(false);
            om.OnFollowMeResult += (rc, ext, list) => { numbers = list; done.Set(); };
            om.GetFollowMe("109");
            Assert.True(done.WaitOne(Wait));
            // Assert.Equal on arrays compares element by element, so the follow-me numbers must
            // also keep their order.
            Assert.Equal(new[] { "2015", "5550123" }, numbers);
        }

        [Fact]
        public void ExtensionNamesAreListedAndRenamed()
        {
            var om = new OMLib();
            Assert.Equal(OMLib.OM_OK, Register(om, "USER1", "1111"));
            Assert.Equal(OMLib.OM_OK, Set(om, OMLib.OM_SETEXTENSIONNAME, () => om.SetExtensionName("109", "Reception desk")));
            AllExtNamesDef[] names = null;
            var done = new ManualResetEvent(false);
            om.OnAllExtensionNameResult += (rc, list) => { names = list; done.Set(); };
            om.GetAllExtensionName();
            Assert.True(done.WaitOne(Wait));
            Assert.Contains(names, n => n.ExtNo == "101");
            // OMLib keeps names to six characters.
            Assert.Equal("Recept", Array.Find(names, n => n.ExtNo == "109").Name);
        }

        [Fact]
        public void UnknownExtensionIsReportedNotFound()
        {
            var om = new OMLib();
            Assert.Equal(OMLib.OM_OK, Register(om, "USER1", "1111"));
            // The login succeeds, so the NotFound code comes from the unknown extension in the set
            // request, delivered as rc of the OM_SETDONOTDISTURB event.
            Assert.Equal((int)OMErrorCodes.NotFound, Set(om, OMLib.OM_SETDONOTDISTURB, () => om.SetDoNotDisturb("999", 1)));
        }
    }
}
