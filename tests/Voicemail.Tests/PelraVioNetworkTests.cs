/*
 * Runs 024's PelraVio.Network client classes against a voicemail server that VoicemailFixture
 * starts on a loopback port. Each test makes its own fixture inside a using block. The tests cover
 * four things: a mailbox session that counts, reads, fetches and deletes a message; refusal of a
 * wrong password and a second call request; overwriting a remote file; and restarting an XDPP
 * listener. Message records are raw bytes, so the fields are found by fixed offsets into the
 * record.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using PelraVio.Network.Common;
using PelraVio.Network.RFW.ReparteeFileClient;
using PelraVio.Network.RFW.ReparteeRPC;
using PelraVio.Network.RFW.ReparteeVMInterface;
using PelraVio.Network.XDPP;
using static PelraVio.Network.RFW.ReparteeVMInterface.Defs.Enums;
using Xunit;

namespace Voicemail.Tests
{
    /// <summary>024 PelraVio.Network against the voicemail server stand-in, used the way 056 uses it.</summary>
    // 024's ReparteeRpc is one instance a process: a test that closes its connection while another
    // opens one could meet the closing socket in its connection list, so these classes run one at a time.
    [Collection("PelraVio ReparteeRpc")]
    public class PelraVioNetworkTests
    {
        // Offsets in the raw message record (056's RMIMSG): three ENTINFO of 355 bytes and three times of 6.
        private const int ObjectIdOffset = 3 * 355 + 18, VoiceFileOffset = ObjectIdOffset + 6 + 8 + 4 + 2 + 128;

        /// <summary>
        /// Reads a NUL-terminated ASCII field of at most width bytes and cuts it at the first NUL.
        /// The field must hold a NUL within width, or IndexOf gives -1 and Substring throws.
        /// </summary>
        private static string Field(byte[] record, int offset, int width)
        {
            string text = Encoding.ASCII.GetString(record, offset, width);
            return text.Substring(0, text.IndexOf('\0'));
        }

        [Fact]
        public void ReparteeVm_OpensMailbox_ListsFetchesAndDeletesMessage()
        {
            using (VoicemailFixture vm = new VoicemailFixture())
            {
                ReparteeVm client = new ReparteeVm(IPAddress.Loopback, vm.Port);
                ReparteeFileClient files = new ReparteeFileClient(IPAddress.Loopback, vm.Port);
                Assert.True(client.OpenSession("100", "1234"));
                short count;
                // A return of 0 means success here, and the fixture's mailbox starts with exactly
                // one message.
                Assert.Equal(0, client.MsgGetCount(out count));
                Assert.Equal(1, count);

                RpcBytestream stream;
                Assert.Equal(0, client.MsgFirst(out stream));
                // The first two bytes of the bytestream come before the record, so they are
                // dropped to make the offsets line up: ObjectIdOffset is 3*355+18 = 1083 and
                // VoiceFileOffset is 1083+148 = 1231.
                byte[] record = stream.Bytes.Skip(2).ToArray();
                // The object id is 6 bytes long. Its uint32 starts 2 bytes in and is read in the
                // machine's byte order.
                Assert.Equal(7u, BitConverter.ToUInt32(record, ObjectIdOffset + 2));
                string voiceFile = Field(record, VoiceFileOffset, 128);
                // A non-zero result shows that there is no second message after the only one.
                Assert.NotEqual(0, client.MsgNext(out stream));

                ReparteeRemoteFile remote = files.GetRemoteFile(voiceFile);
                remote.Open(FileMode.Open, FileAccess.Read, true);
                AvBytestream audio = new AvBytestream();
                // Reads the file in 4096-byte chunks until Read returns an empty chunk, then
                // compares the joined bytes with the fixture's audio.
                AvBytestream chunk;
                while ((chunk = remote.Read(4096)).Bytes.Length > 0) audio.Write(chunk.Bytes);
                remote.Close();
                Assert.Equal(vm.Audio, audio.Bytes);

                // A message is deleted by the 6-byte object id sliced from the record. The count
                // then falls to 0, and a second delete of the same id fails.
                Assert.Equal(0, client.MsgDelete(record.Skip(ObjectIdOffset).Take(6).ToArray()));
                Assert.Equal(0, client.MsgGetCount(out count));
                Assert.Equal(0, count);
                Assert.NotEqual(0, client.MsgDelete(record.Skip(ObjectIdOffset).Take(6).ToArray()));
                // The session is closed before the clients are disposed.
                client.CloseSession();
                files.Dispose();
                client.Dispose();
            }
        }

        [Fact]
        public void ReparteeVm_WrongPassword_IsRefused()
        {
            using (VoicemailFixture vm = new VoicemailFixture())
            {
                ReparteeVm client = new ReparteeVm(IPAddress.Loopback, vm.Port);
                // A wrong password throws instead of returning false. The same client can then
                // still open a session with the right password.
                ReparteeVmConnectionException refused =
                    Assert.Throws<ReparteeVmConnectionException>(() => client.OpenSession("100", "9999"));
                Assert.True(client.OpenSession("100", "1234"));
                client.Dispose();
            }
        }

        [Fact]
        public void ReparteeVm_MakeCall_RingsSubscriberThenTransfersToTarget()
        {
            using (VoicemailFixture vm = new VoicemailFixture())
            {
                ReparteeVm client = new ReparteeVm(IPAddress.Loopback, vm.Port);
                Assert.True(client.OpenSession("100", "1234"));
                List<MakeCallStatus> statuses = new List<MakeCallStatus>();
                ManualResetEvent ended = new ManualResetEvent(false);
                // The handler may run on another thread, so the list is locked wherever it is
                // used. CompletedSuccessfully or Aborted ends the wait.
                client.OnMakeCallStatus += status =>
                {
                    lock (statuses) statuses.Add(status);
                    if (status == MakeCallStatus.CompletedSuccessfully || status == MakeCallStatus.Aborted) ended.Set();
                };
                Assert.True(client.MakeCall("2200"));
                // Waits at most 10 seconds and shows the statuses seen so far if it times out.
                Assert.True(ended.WaitOne(10000), string.Join(",", statuses));
                // The statuses must arrive in exactly this order: subscriber, then target, then
                // completion.
                lock (statuses)
                    Assert.Equal(new[] { MakeCallStatus.CallingSubscriber, MakeCallStatus.CallingTarget, MakeCallStatus.CompletedSuccessfully }, statuses.ToArray());
                client.Dispose();
            }
        }

        [Fact]
        public void ReparteeRemoteFile_OpenedToWrite_OverwritesInPlace()
        {
            using (VoicemailFixture vm = new VoicemailFixture())
            {
                ReparteeFileClient files = new ReparteeFileClient(IPAddress.Loopback, vm.Port);
                ReparteeRemoteFile remote = files.GetRemoteFile("100\\messages\\7.vox");
                // The file is opened with FileMode.Open for writing, so it is not truncated.
                remote.Open(FileMode.Open, FileAccess.Write, true);
                // Write returns the number of bytes written as a short.
                Assert.Equal((short)2, remote.Write(new AvBytestream(new byte[] { 1, 2 })));
                remote.Close();
                // Only the first two bytes change, and the rest of the file and its length stay as
                // they were.
                Assert.Equal(new byte[] { 1, 2 }.Concat(vm.Audio.Skip(2)), File.ReadAllBytes(vm.MessageFile));
                files.Dispose();
            }
        }

        [Fact]
        public void ReparteeVm_SecondMakeCallDuringACall_IsRefusedAndTheCallGoesOn()
        {
            using (VoicemailFixture vm = new VoicemailFixture())
            {
                ReparteeVm client = new ReparteeVm(IPAddress.Loopback, vm.Port);
                Assert.True(client.OpenSession("100", "1234"));
                List<MakeCallStatus> statuses = new List<MakeCallStatus>();
                ManualResetEvent ended = new ManualResetEvent(false);
                client.OnMakeCallStatus += status =>
                {
                    lock (statuses) statuses.Add(status);
                    if (status == MakeCallStatus.CompletedSuccessfully || status == MakeCallStatus.Aborted) ended.Set();
                };
                Assert.True(client.MakeCall("2200"));
                // A second request while a call is running returns false.
                Assert.False(client.MakeCall("2300"));
                Assert.True(ended.WaitOne(10000), string.Join(",", statuses));
                lock (statuses)
                {
                    // The refused request must not abort the running call, which still ends in
                    // success.
                    Assert.DoesNotContain(MakeCallStatus.Aborted, statuses);
                    Assert.Equal(MakeCallStatus.CompletedSuccessfully, statuses.Last());
                }
                client.Dispose();
            }
        }

        [Fact]
        public void XdppConnectionManager_Stop_StopsListeningUntilStartedAgain()
        {
            // Binding port 0 makes the OS pick a free port, and the listener is stopped so the
            // port can be reused.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            XDPPConnectionManager server = new XDPPConnectionManager();
            server.Start(port, 10, 65536);
            // After Stop the port has no listener, so a connect attempt throws SocketException.
            server.Stop();
            Assert.False(server.Connected);
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
            // Start works again on the same port and accepts a connection.
            server.Start(port, 10, 65536);
            Assert.True(server.Connected);
            new TcpClient("127.0.0.1", port).Close();
            server.Stop();
        }
    }
}
