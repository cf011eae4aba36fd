using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using CtiClientCommon;
using TorvoTix.Controls;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;
using ElriNia;

namespace CtiConsole
{
    public partial class frmConsole : Form, IConsoleForm
    {
        internal void GetInitialIMStatus()
        {
            // Fake out the UserLoggedIn check for all devices that support IM.  This is
            // necessary to get IM working for users that log in and out during the course of the day.
            // As they do that, they won't be seen by actions that occur after the login process completes,
            // which is when we call this method.

            var user = new QMsgUser();
            DeviceDescriptorList devices = m_client.GetDevices();
            foreach (DeviceDescriptor device in devices)
            {
                // Each device is tried on its own, so one failure is logged and the rest are still
                // processed.
                try
                {
                    if ((device.DeviceType == DeviceTypes.Extension
                         && m_client.CanChatInvite(device.Number)))
                    {
                        user.Name = device.Number;
                        m_client_IMUserLoggedIn(user);
                    }
                }
                catch (Exception e)
                {
                    LogUtil.Log("Form1.GetInitialIMStatus Error: {0}", e.Message);
                    LogUtil.Log(e.StackTrace);
                }
            }
        }

        internal void GetIMStatus(string number)
        {
            // Get the CE presence algorithm back in sync with the screen pop.
            var user = new QMsgUser();
            user.Name = number;
            // Devices that cannot take a chat invite are reported as logged out.
            if (m_client.CanChatInvite(number))
            {
                m_client_IMUserLoggedIn(user);
            }
            else
            {
                m_client_IMUserLoggedOut(user);
            }
        }

        private void mnuRingGrp_Click(object sender, EventArgs e)
        {
            // If the client was created with MultiRing support...
            if (m_client.HasMultiRing)
            {
                // Update the ring members.
                m_client.UpdateRingMembers();
            }
        }

        public void DisplayForDID(string did)
        {
            // Tab selection must run on the UI thread. Invoke blocks the caller until it completes
            // there.
            if (InvokeRequired)
            {
                Invoke(new TextDelegate(DisplayForDID), new object[] { did });
                return;
            }


            // Keys are stored as digits only, so the incoming DID is reduced the same way;
            // punctuation or formatting differences still match.
            string cleaned = TextUtil.GetDigits(did);
            // An unknown DID leaves the current tab selected.
            if (didXref.ContainsKey(cleaned))
            {

                TabPage page = didXref[cleaned];
                tabBlfs.SelectedTab = page;
            }

        }

        private void ExtractDIDs(ElriNia.BlfGroup group, TabPage page)
        {
            if (group.DidList != null)
            {
                foreach (string did in group.DidList)
                {
                    var cleaned = TextUtil.GetDigits(did);
                    // Don't do empty DIDs!
                    if (!String.IsNullOrEmpty(cleaned))
                    {
                        // Dictionary.Add throws on a duplicate key, so a DID whose digits repeat
                        // within one list or across groups raises ArgumentException here. Each
                        // cleaned DID must map to exactly one tab.
                        didXref.Add(cleaned, page);
                    }
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
