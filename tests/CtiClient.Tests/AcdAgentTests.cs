using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AcdClient;
using CtiClientCommon;
using ElriNia;
using Xunit;
using Client = TorvoTix.CtiClient.CtiClient;

namespace CtiClient.Tests
{
    /// <summary>
    /// The ACD agent (016 AcdConnection, as the client creates it) logs in, rests, wraps up, gets
    /// ready and logs out through the client's device on the TAPI stand-in; the agent states the
    /// PBX reports come back to the client as OpenDevice wires them.
    /// </summary>
    public class AcdAgentTests
    {
        [Fact]
        public void AgentLogsInThroughTheDialogChangesStateAndLogsOut()
        {
            C4Session.StartServer("101,102");
            SelteLioDevice dev = C4Session.Dev("101");
            Client client = C4Session.NewClient(dev);
            dev.AgentStateChanged += (AcdAgentStateEvent)Delegate.CreateDelegate(typeof(AcdAgentStateEvent), client, "OnAgentStateChanged");
            List<AcdAgentStates> reported = new List<AcdAgentStates>();
            dev.AgentStateChanged += a => { lock (reported) reported.Add(a.State); };
            AcdConnection acd = new AcdConnection(client, new AcdSettings { IsEnabled = true, IdRequired = true });
            C4Session.Set(client, "m_acdConn", acd);
            Assert.False(acd.IsLoggedIn);

            // No agent ID in the settings: the login dialog asks for it.
            C4Session.Answer<frmLogin>(f => { f.AgentID = "1001"; f.DialogResult = DialogResult.OK; });
            acd.Login();
            // Logging in, then idle.
            Assert.True(C4Session.WaitFor(() => reported.Count == 2 && acd.CurrentState == AcdAgentStates.Ready), "logged in and idle");
            Assert.True(acd.IsLoggedIn);

            // Rest and wrap-up are taken by the PBX; ready is reported back as idle.
            acd.SetOffDuty();
            acd.SetWrapUp();
            acd.SetReady();
            Assert.True(C4Session.WaitFor(() => reported.Count == 3));
            Assert.Equal(AcdAgentStates.Ready, acd.CurrentState);

            acd.Logout();
            Assert.True(C4Session.WaitFor(() => acd.CurrentState == AcdAgentStates.Out), "logged off");
            Assert.Equal(dev.AcdState, acd.CurrentState);
            Assert.False(acd.IsLoggedIn);
            // Logged out, the agent can only log in again: the PBX refuses a state change.
            Assert.False(dev.AcdSetAgentState(AcdAgentStates.Ready));
            Assert.Equal(4, reported.Count);
        }

        [Fact]
        public void RestAndWrapUpComeBackFromThePhonesAcdKeysWhenTheProgramStartsAgain()
        {
            // The PC Phone's provider, whose devices each get their phone (TAPI_STUB_PHONES).
            Environment.SetEnvironmentVariable("TAPI_STUB_PHONES", "1");
            try
            {
                C4Session.StartServer("101,102", "CALTETIX");
                SelteLioDevice dev = C4Session.Dev("101");
                dev.AcdLogin("1001", null);
                Assert.True(C4Session.WaitFor(() => dev.AcdState == AcdAgentStates.Ready), "logged in");
                Assert.True(dev.AcdSetAgentState(AcdAgentStates.OffDuty));

                // A new start reads the agent's state from the phone's key lamps.
                C4Session.StartServer("101,102", "CALTETIX");
                dev = C4Session.Dev("101");
                AcdConnection acd = new AcdConnection(C4Session.NewClient(dev), new AcdSettings { IsEnabled = true });
                Assert.Equal(AcdAgentStates.OffDuty, acd.CurrentState);
                Assert.True(acd.CanRest && acd.CanWrap);

                acd.SetWrapUp();
                C4Session.StartServer("101,102", "CALTETIX");
                Assert.Equal(AcdAgentStates.WrapUp, C4Session.Dev("101").AcdState);
                // Logged out again before the next start, so that no late state reaches another test's device.
                dev = C4Session.Dev("101");
                dev.AcdLogout();
                Assert.True(C4Session.WaitFor(() => dev.AcdState == AcdAgentStates.Out), "logged off");
            }
            finally
            {
                Environment.SetEnvironmentVariable("TAPI_STUB_PHONES", null);
            }
        }
    }
}
