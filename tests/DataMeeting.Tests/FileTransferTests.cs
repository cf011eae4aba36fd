/*
 * Sends a 10000-byte file from one meeting member to another in 1000-byte packets and checks that
 * it arrives intact only at the chosen receiver. It also tests request framing, temp names for
 * duplicate file names, and the transaction table. Clients hook their events, join "ft1" on
 * channel 40000 and call StartAccept before anything is sent; the test then waits on the flags
 * those events set. Each client gets its own folder under a unique root, so runs do not collide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CALTETIX.Softphone.DataMeeting.FileTransfer;
using Xunit;

namespace DataMeeting.Tests
{
    public class FileTransferTests
    {
        static string Log() { return Path.Combine(Path.GetTempPath(), "dmtest"); }

        static FTClientInfo Info(string temp, int packet)
        {
            Directory.CreateDirectory(temp);
            // Temp and save folders are the same folder, so a received temp file can be read there
            // directly; at most two files are allowed each way.
            return new FTClientInfo { TempFolderPath = temp, SaveFolderPath = temp, TempFileExt = ".tmp", ReceiveFileMax = 2, PacketDataSize = packet, SendFileMax = 2 };
        }

        static void WaitFor(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done())
            {
                if (DateTime.Now > end) throw new TimeoutException();
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void FilesSentInPiecesArriveWholeAtTheChosenMember()
        {
            var keys = Meeting.Start("ft1", "alice", "bob", "carol");
            string root = Path.Combine(Path.GetTempPath(), "dmtest_ft_" + Guid.NewGuid().ToString("N"));
            string file = Path.Combine(root, "report.txt");
            Directory.CreateDirectory(root);
            byte[] content = new byte[10000];
            // Seed 1 gives the same content on every run.
            new Random(1).NextBytes(content);
            File.WriteAllBytes(file, content);
            using (var a = new FileTransferClient("alice", Info(Path.Combine(root, "a"), 1000), Log()))
            using (var b = new FileTransferClient("bob", Info(Path.Combine(root, "b"), 1000), Log()))
            using (var c = new FileTransferClient("carol", Info(Path.Combine(root, "c"), 1000), Log()))
            {
                FileTransferInfo received = null, sent = null;
                bool carolAsked = false;
                // Bob's handler returns true only for transfers from alice, accepting them.
                // Carol's handler only records being asked, and it must never run because she is
                // not a target.
                b.ToControlReceiveRequested += info => info.UserID == "alice";
                b.ToControlReceiveCompleted += info => received = info;
                c.ToControlReceiveRequested += info => carolAsked = true;
                a.ToControlSendCompleted += info => sent = info;
                Meeting.Join(a, "ft1", "alice", keys["alice"], 40000);
                Meeting.Join(b, "ft1", "bob", keys["bob"], 40000);
                Meeting.Join(c, "ft1", "carol", keys["carol"], 40000);
                foreach (var x in new[] { a, b, c }) x.StartAccept();

                // A positive ID means the transfer started; it completes asynchronously.
                long id = a.SendFile(new[] { "bob" }, new[] { file });
                Assert.True(id > 0);
                WaitFor(() => received != null && sent != null);

                Assert.Equal("alice", received.UserID);
                Assert.Equal(new[] { "report.txt" }, received.FileName);
                b.VerifyReceivedFiles(received, out string[] ok, out string[] failed);
                Assert.Equal(new[] { "report.txt" }, ok);
                Assert.Empty(failed);
                // The temp file named by TempName must match the source byte for byte.
                Assert.Equal(content, File.ReadAllBytes(Path.Combine(root, "b", received.TempName[0])));
                Assert.Empty(a.SendErrorList);
                Assert.False(carolAsked);
                Assert.Equal(FTClientSendState.Ready, a.SendState);

                // Discarding the received files deletes their temp file.
                b.ThrowReceivedFiles(received);
                Assert.False(File.Exists(Path.Combine(root, "b", received.TempName[0])));
            }
        }

        [Fact]
        public void TransferRequestNamesOnlyFileNames()
        {
            var info = new FileTransferInfo { TransID = 7, UserID = "u", FileName = new[] { "../../etc/x.txt" }, FileSize = new long[] { 3 } };
            var back = FileTransferClient.ReadRequest(FileTransferClient.WriteRequest(info));
            Assert.Equal(7, back.TransID);
            // Only the last path segment survives the round trip, so a request cannot name folders
            // on the receiving side.
            Assert.Equal(new[] { "x.txt" }, back.FileName);
            Assert.Equal(new long[] { 3 }, back.FileSize);
        }

        [Fact]
        public void SameNamedFilesKeepTheirOwnTempFiles()
        {
            // Names arrive without folders, so two files may share one.
            var info = new FileTransferInfo { FileName = new[] { "a.txt", "a.txt", "b.txt" }, TempName = new[] { "1.tmp", "2.tmp", "3.tmp" } };
            // Creates the control without running its constructor, so the private
            // RecvNamesToTempNames can be invoked directly.
            object control = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(FileTransferControl));
            var temp = (string[])typeof(FileTransferControl).GetMethod("RecvNamesToTempNames", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(control, new object[] { info, new[] { "a.txt", "a.txt", "b.txt" } });
            // Each duplicate name keeps its own temp name in order, instead of both taking the
            // first match.
            Assert.Equal(new[] { "1.tmp", "2.tmp", "3.tmp" }, temp);
        }

        [Fact]
        public void TransactionTableKeepsOneRecordPerTransferAndUser()
        {
            var table = new FTTransactionTable();
            Assert.NotNull(table.Add(1, "a"));
            // A second Add for the same transfer and user returns null, and Remove returns false
            // once the record is gone. That leaves only the (1, "b") record.
            Assert.Null(table.Add(1, "a"));
            Assert.NotNull(table.Add(1, "b"));
            Assert.True(table.Remove(1, "a"));
            Assert.False(table.Remove(1, "a"));
            Assert.Single(table.GetRecordList());
        }
    }
}
