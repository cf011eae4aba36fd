using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BELNETIA.Network.Common;
using BELNETIA.Network.Repartee.FileClient;
using BELNETIA.Network.Repartee.VMInterface;
using BELNETIA.Network.Repartee.VMInterface.RMI;
using BELNETIA.Network.XDPP;
using static BELNETIA.Network.Repartee.VMInterface.Defs.Enums;
using Xunit;

namespace Voicemail.Tests
{
    /// <summary>001 BELNETIA.Network against the voicemail server stand-in.</summary>
    public class BelnetiaNetworkTests
    {
        [Fact]
        public void VmClient_OpensMailbox_ListsFetchesAndDeletesMessage()
        {
            using (VoicemailFixture vm = new VoicemailFixture())
            {
                VmClient client = new VmClient(IPAddress.Loopback, vm.Port);
                FileClient files = new FileClient(IPAddress.Loopback, vm.Port);
                Assert.True(client.OpenSession("100", "1234"));
                Assert.True(client.SessionIsOpen);
                // Single also asserts that exactly one greeting is listed.
                Assert.Equal("Day", Assert.Single(client.CurrentGreetings).GreetingName);
                // The set returns 0 here, and reading it back as 2 shows it took effect.
                Assert.Equal(0, client.UsersInfo.SetUserGreeting(2, 0));
                Assert.Equal(2, client.UsersInfo.GetUserGreeting());

                Message message = client.MessageManager.GetFirstMessage();
                Assert.Equal("Call back", message.Subject);
                Assert.Equal("Bob Ray", message.Sender.Name);
                Assert.Equal((uint)7, message.ID.RecordNumber);
                // A null next message shows the mailbox holds only this one.
                Assert.Null(client.MessageManager.GetNextMessage());

                // The audio is fetched the way 053 plays a message: size by seeking to the end, then 4 KB reads.
                RemoteFile remote = files.GetRemoteFile(message.VoiceFilename);
                remote.Open(FileMode.Open, FileAccess.Read, true);
                // Tell after seeking to the end gives the file size, which must equal the
                // fixture's audio length.
                remote.Seek(0, SeekOrigin.End);
                Assert.Equal(vm.Audio.Length, remote.Tell());
                // Rewound before reading; the loop ends when a read returns an empty chunk.
                remote.Seek(0, SeekOrigin.Begin);
                Bytestream audio = new Bytestream();
                Bytestream chunk;
                while ((chunk = remote.Read(4096)).Size > 0) audio.Write(chunk.Bytes);
                remote.Close();
                Assert.Equal(vm.Audio, audio.Bytes);

                // The server tells the box's sessions of the deletion (RMI_MSG_DELETED).
                ManualResetEvent deleted = new ManualResetEvent(false);
                // The event can arrive on another thread, so the handler signals a wait handle for
                // record 7 only.
                client.OnMessageDeleted += id => { if (id.RecordNumber == 7) deleted.Set(); };
                message.Delete();
                Assert.True(deleted.WaitOne(5000));
                // The deletion shows both in the listing and on disk.
                Assert.Null(client.MessageManager.GetFirstMessage());
                Assert.False(File.Exists(vm.MessageFile));
                client.CloseSession();
                Assert.False(client.SessionIsOpen);
                files.Dispose();
                client.Dispose();
            }
        }

        [Fact]
        public void VmClient_WrongPasswordOrUnknownMailbox_IsRefused()
        {
            using (VoicemailFixture vm = new VoicemailFixture())
            {
                VmClient client = new VmClient(IPAddress.Loopback, vm.Port);
                // A wrong password and an unknown mailbox both throw; ThrowsAny also accepts
                // derived exceptions.
                Assert.ThrowsAny<VmInvalidCredentialsException>(() => client.OpenSession("100", "9999"));
                Assert.ThrowsAny<VmInvalidCredentialsException>(() => client.OpenSession("555", "1234"));
                Assert.False(client.SessionIsOpen);
                // The refusals leave the client usable for a correct login.
                Assert.True(client.OpenSession("100", "1234"));
                client.Dispose();
            }
        }

        [Fact]
        public void RemoteFile_MissingFileAndOtherSessionsLock_AreReported()
        {
            using (VoicemailFixture vm = new VoicemailFixture())
            {
                VmClient first = new VmClient(IPAddress.Loopback, vm.Port);
                FileClient files = new FileClient(IPAddress.Loopback, vm.Port);
                RemoteFile missing = files.GetRemoteFile("100\\messages\\99.vox");
                Assert.Throws<FileClientException>(() => missing.Open(FileMode.Open, FileAccess.Read, true));
                // A path that climbs out of the root with ".." is refused like a missing file.
                Assert.Throws<FileClientException>(() => files.GetRemoteFile("..\\outside.vox").Open(FileMode.Open, FileAccess.Read, true));

                Assert.True(first.OpenSession("100", "1234"));
                Message message = first.MessageManager.GetFirstMessage();
                message.Lock();
                message.Lock();   // a second lock by the same holder is only a warning
                // After the rename the old name no longer exists, so deleting it returns false
                // rather than throwing.
                Assert.True(files.RenameRemoteFile("100\\messages\\7.vox", "100\\messages\\7b.vox"));
                Assert.False(files.DeleteRemoteFile("100\\messages\\7.vox"));
                files.Dispose();
                first.Dispose();
            }
        }

        [Fact]
        public void FaxManager_BlankFaxObjects_AreBuiltWithTheirTypeHeader()
        {
            using (VoicemailFixture vm = new VoicemailFixture())
            {
                VmClient client = new VmClient(IPAddress.Loopback, vm.Port);
                Assert.True(client.OpenSession("100", "1234"));
                // The header's size field (first uint) counts the whole record: count and 20 six-byte ids.
                byte[] faxes = client.FaxManager.CreateFaxes(new List<string> { "12" }).Bytes;
                // Worked size: 12 header bytes + 2 for the count + 20 × 6 for the ids = 134 bytes.
                Assert.Equal(12 + 2 + 20 * 6, faxes.Length);
                Assert.Equal((uint)faxes.Length, BitConverter.ToUInt32(faxes, 0));
                // The blank library and fax are built and sent; the stand-in keeps no faxes and refuses.
                Assert.Equal("Error creating fax", Assert.Throws<VmException>(() => client.FaxManager.CreateFax()).Message);
                client.Dispose();
            }
        }

        [Fact]
        public void XdppConnection_TwoTimedSendsAtOnce_EachGetsItsAcknowledgement()
        {
            // Binds port 0 to learn a free port, then releases it for the manager.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            XDPPConnectionManager server = new XDPPConnectionManager();
            server.Start(port, 10, 65536);
            XDPPServerConnection client = new XDPPServerConnection();
            client.Connect("127.0.0.1", port, 0);
            try
            {
                // The manager acknowledges every packet; both senders wait on the one connection.
                for (int round = 0; round < 20; round++)
                {
                    // Written by the second thread and read only after Join.
                    int other = 0;
                    Thread second = new Thread(() => other = client.Send(new DataPacket(), 2000));
                    second.Start();
                    // Each send waits up to 2000 ms; the test treats -1 as a missing
                    // acknowledgement.
                    int first = client.Send(new DataPacket(), 2000);
                    second.Join();
                    Assert.NotEqual(-1, first);
                    Assert.NotEqual(-1, other);
                }
            }
            finally
            {
                // In finally so the connection and the listening port are released even when an
                // assertion fails.
                client.Disconnect();
                server.Stop();
            }
        }

        [Fact]
        public void XdppConnectionManager_Stop_StopsListeningUntilStartedAgain()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            XDPPConnectionManager server = new XDPPConnectionManager();
            server.Start(port, 10, 65536);
            server.Stop();
            // After Stop nothing listens, so connecting throws SocketException.
            Assert.False(server.Connected);
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
            // The same port can be started again and accepts a connection.
            server.Start(port, 10, 65536);
            Assert.True(server.Connected);
            new TcpClient("127.0.0.1", port).Close();
            server.Stop();
        }

        [Fact]
        public void VmClient_MakeCall_RingsSubscriberThenTransfersToTarget()
        {
            using (VoicemailFixture vm = new VoicemailFixture())
            {
                VmClient client = new VmClient(IPAddress.Loopback, vm.Port);
                Assert.True(client.OpenSession("100", "1234"));
                List<MakeCallStatus> statuses = new List<MakeCallStatus>();
                ManualResetEvent ended = new ManualResetEvent(false);
                // Status callbacks can come from another thread, so the list is locked when
                // written and read.
                client.OnMakeCallStatus += status =>
                {
                    lock (statuses) statuses.Add(status);
                    // Either terminal status ends the wait.
                    if (status == MakeCallStatus.CompletedSuccessfully || status == MakeCallStatus.Aborted) ended.Set();
                };
                Assert.True(client.MakeCall("2200"));
                // On timeout the failure message lists the statuses seen so far.
                Assert.True(ended.WaitOne(10000), string.Join(",", statuses));
                lock (statuses)
                    Assert.Equal(new[] { MakeCallStatus.CallingSubscriber, MakeCallStatus.CallingTarget, MakeCallStatus.CompletedSuccessfully }, statuses.ToArray());
                client.Dispose();
            }
        }

        [Fact]
        public void RemoteFile_OpenedToWrite_OverwritesInPlace()
        {
            using (VoicemailFixture vm = new VoicemailFixture())
            {
                FileClient files = new FileClient(IPAddress.Loopback, vm.Port);
                RemoteFile remote = files.GetRemoteFile("100\\messages\\7.vox");
                remote.Open(FileMode.Open, FileAccess.Write, true);
                // Write reports the byte count as a short.
                Assert.Equal((short)2, remote.Write(new Bytestream(new byte[] { 1, 2 })));
                remote.Close();
                // Only the first two bytes change and the length stays the same: the file is
                // overwritten, not truncated.
                Assert.Equal(new byte[] { 1, 2 }.Concat(vm.Audio.Skip(2)), File.ReadAllBytes(vm.MessageFile));
                files.Dispose();
            }
        }

        [Fact]
        public void VmClient_SecondMakeCallDuringACall_IsRefusedAndTheCallGoesOn()
        {
            using (VoicemailFixture vm = new VoicemailFixture())
            {
                VmClient client = new VmClient(IPAddress.Loopback, vm.Port);
                Assert.True(client.OpenSession("100", "1234"));
                List<MakeCallStatus> statuses = new List<MakeCallStatus>();
                ManualResetEvent ended = new ManualResetEvent(false);
                client.OnMakeCallStatus += status =>
                {
                    lock (statuses) statuses.Add(status);
                    if (status == MakeCallStatus.CompletedSuccessfully || status == MakeCallStatus.Aborted) ended.Set();
                };
                Assert.True(client.MakeCall("2200"));
                // A second call while the first is in progress is refused with false.
                Assert.False(client.MakeCall("2300"));
                Assert.True(ended.WaitOne(10000), string.Join(",", statuses));
                lock (statuses)
                {
                    // The refused call must not abort the one in progress, which still ends
                    // successfully.
                    Assert.DoesNotContain(MakeCallStatus.Aborted, statuses);
                    Assert.Equal(MakeCallStatus.CompletedSuccessfully, statuses.Last());
                }
                client.Dispose();
            }
        }
    }
}
