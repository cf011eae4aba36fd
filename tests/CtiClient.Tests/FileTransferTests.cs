/*
 * Tests peer file transfer over .NET Remoting. The sender's SendFiles runs against a FileSession
 * while an frmFtp window follows that session's progress. The receiver's FileServer in this same
 * process answers the transfer, and the UI thread handles its invitation and save dialogs. Each
 * test writes a Port value under the application's HKCU key before sending and puts the earlier
 * value back in its finally block through RestorePort. That registry value and the remoting
 * registration are process-wide, so every test here shares them.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Threading;
using System.Windows.Forms;
using ElriNia;
using Microsoft.Win32;
using TorvoTix.CtiClient;
using Xunit;
using static CtiClient.Tests.C4Session;

namespace CtiClient.Tests
{
    /// <summary>Peer file transfer: a file sent from one client to another's FileServer on 127.0.0.1 arrives where the receiver saves it.</summary>
    public class FileTransferTests
    {
        [Fact]
        public void SentFileArrivesWhereTheReceiverSavesIt()
        {
            // The client's host channel with the FileServer that InitProc registers; peers find it on the port kept in the registry.
            int port = ClientChannel();
            // The check keeps the FileServer registered only once, however many tests in this
            // process reach this line.
            if (!RemotingConfiguration.GetRegisteredWellKnownServiceTypes().Any(t => t.ObjectUri == "FileServer"))
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(FileService), "FileServer", WellKnownObjectMode.Singleton);
            // Keeps the user's existing Port value, or null when there is none, so that
            // RestorePort can put it back or delete it afterwards.
            object oldPort = Registry.CurrentUser.CreateSubKey(appKey).GetValue("Port");
            string work = StartServer("101,102");
            var sender = NewClient(Dev("101"));
            var receiver = NewClient(Dev("102")); // the client started last answers this process's FileServer
            // A shown form is set as the receiver's MainForm, and the finally block disposes of
            // it.
            Form main = new Form();
            main.Show();
            receiver.MainForm = main;
            string source = Path.Combine(work, "notes.txt"), target = Path.Combine(work, "received.txt");
            File.WriteAllText(source, "minutes of the meeting");
            // The timer fires on the UI thread every 100 ms to look for the save dialog, which can
            // only be filled in once it is open.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
            try
            {
                // The receiver accepts the invitation and saves under the name it chooses.
                Answer<frmInvite>(f => f.AcceptButton.PerformClick());
                // Mono's save dialog: the file name typed in its name box, then Save.
                t.Tick += delegate
                {
                    // The dialog is found by a type name containing "Dialog", so any other visible
                    // form whose type name contains that word would match too.
                    Form save = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name.Contains("Dialog"));
                    // The dialog fills its name box after it shows; until then the next tick looks again.
                    ComboBox name = save == null ? null : All(save).OfType<ComboBox>().SingleOrDefault(c => c.Text == "notes.txt");
                    if (name == null)
                        return;
                    // Stopping the timer before filling in the dialog keeps a later tick from
                    // clicking Save a second time.
                    t.Stop();
                    name.Text = target;
                    All(save).OfType<Button>().Single(c => c.Text == "Save").PerformClick();
                };
                t.Start();

                // The port is written after the dialog answers are armed and before SendFiles
                // starts, so the send finds this process's channel port.
                Registry.CurrentUser.CreateSubKey(appKey).SetValue("Port", port.ToString());
                FileSession session = new FileSession { Caption = "102", FileNames = new[] { source }, Destination = "127.0.0.1", Source = "101" };
                // SendFiles runs on a pool thread so that this thread can go on to show the
                // transfer window and wait.
                ThreadPool.QueueUserWorkItem(s => Call(sender, "SendFiles", s), session);
                frmFtp ftp = new frmFtp { Client = sender, Session = session };
                ftp.Show();

                // The failure message carries both the channel port and the registry value, so a
                // mismatch between them shows up when the file never arrives.
                Assert.True(WaitFor(() => File.Exists(target)), "the file arrives at port " + port + ", registry " + Registry.CurrentUser.CreateSubKey(appKey).GetValue("Port"));
                Assert.Equal("minutes of the meeting", File.ReadAllText(target));
                // The sender's transfer window follows the session to its end.
                Label prompt = Get<Label>(ftp, "lblPrompt");
                // The prompt is compared with the localized FileSendComplete string, the text the
                // window shows once the session ends.
                Assert.True(WaitFor(() => prompt.Text == Constants.Strings.GetString("FileSendComplete")), prompt.Text);
                ftp.Close();
            }
            finally
            {
                // Runs even when an assertion fails, so later tests see the port as it was before
                // this test.
                RestorePort(oldPort);
                t.Dispose();
                main.Dispose();
            }
        }

        [Fact]
        public void CancelWhileTheReceiverIsAskedCancelsTheSessionThere()
        {
            int port = ClientChannel();
            if (!RemotingConfiguration.GetRegisteredWellKnownServiceTypes().Any(t => t.ObjectUri == "FileServer"))
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(FileService), "FileServer", WellKnownObjectMode.Singleton);
            object oldPort = Registry.CurrentUser.CreateSubKey(appKey).GetValue("Port");
            string work = StartServer("101,102");
            var sender = NewClient(Dev("101"));
            var receiver = NewClient(Dev("102"));
            Form main = new Form();
            main.Show();
            receiver.MainForm = main;
            string source = Path.Combine(work, "notes.txt");
            File.WriteAllText(source, "minutes of the meeting");
            try
            {
                Registry.CurrentUser.CreateSubKey(appKey).SetValue("Port", port.ToString());
                FileSession session = new FileSession { Caption = "102", FileNames = new[] { source }, Destination = "127.0.0.1", Source = "101" };
                // The window as ShowFtpWindow opens it, with the sender's file service.
                FileService service = Get<FileService>(sender, "m_fileSvr");
                frmFtp ftp = new frmFtp { Client = sender, Session = session, Service = service };
                // While the receiver's invitation is open the sender cancels; the receiver then declines.
                FileSessionStates? there = null;
                Answer<frmInvite>(f =>
                {
                    Call(ftp, "btnCancel_Click", Get<Button>(ftp, "btnCancel"), EventArgs.Empty); // the invitation, modal in this one process, disables the window
                    // The remote state is read after the cancel but before the receiver declines,
                    // so the assertion sees the state the cancel produced rather than the decline.
                    there = service.GetRemoteSession().State;
                    f.CancelButton.PerformClick();
                });
                // The send is queued only after the invitation answer is armed, so the dialog is
                // handled as soon as it appears.
                ThreadPool.QueueUserWorkItem(s => Call(sender, "SendFiles", s), session);
                ftp.Show();

                Assert.True(WaitFor(() => there != null), "the receiver is asked");
                Assert.Equal(FileSessionStates.Canceled, there);
                // Any state other than Asking passes, so the test does not depend on which end
                // state the cancel leaves the session in.
                Assert.True(WaitFor(() => session.State != FileSessionStates.Asking), "the send ends");
            }
            finally
            {
                RestorePort(oldPort);
                main.Dispose();
            }
        }

        [Fact]
        public void SendToAnUnreachablePeerShowsAsFailed()
        {
            // Port 0 lets the system pick a free port; stopping the listener right away leaves a
            // port that nothing listens on, so the sender's connection fails.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            object oldPort = Registry.CurrentUser.CreateSubKey(appKey).GetValue("Port");
            try
            {
                Registry.CurrentUser.CreateSubKey(appKey).SetValue("Port", port.ToString());
                FileSession session = new FileSession { Caption = "102", FileNames = new[] { "notes.txt" }, Destination = "127.0.0.1", Source = "101" };
                // The client is built from null, and SendFiles is called on this thread, since no
                // receiver dialog has to be answered here.
                frmFtp ftp = new frmFtp { Client = new TorvoTix.CtiClient.CtiClient(null), Session = session };
                ftp.Show();

                Call(ftp.Client, "SendFiles", session);

                Label prompt = Get<Label>(ftp, "lblPrompt");
                Assert.True(WaitFor(() => prompt.Text == Constants.Strings.GetString("FileSendFailed")), prompt.Text);
                ftp.Close();
            }
            finally
            {
                RestorePort(oldPort);
            }
        }

        /// <summary>
        /// The HKCU key under which the Port value for peer lookup is stored.
        /// </summary>
        private const string appKey = @"Software\TorvoTix\CtiPhone";

        /// <summary>
        /// A null oldPort means no value existed before, so the value is deleted; passing false
        /// lets DeleteValue pass quietly when the value is already gone.
        /// </summary>
        private static void RestorePort(object oldPort)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(appKey))
            {
                if (oldPort != null)
                    key.SetValue("Port", oldPort);
                else
                    key.DeleteValue("Port", false);
            }
        }
    }
}
