/*
 * Runs both ends of a file transfer between remoting peers. As receiver, it takes a FileSession,
 * asks the local client on a pool thread whether to accept it, and then writes incoming files only
 * when they fall under the accepted target. As sender, it reads the peer's pending session and,
 * once the transfer is accepted, pushes file bytes to the peer through Server.PutFile. Only one
 * session is held at a time, in m_curSession, and the request, write, cancel and query methods all
 * share it. Sessions can also travel as XML strings for peers that cannot pass the object
 * directly.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Xml.Serialization;
using ElriNia;
using TorvoTix.UdpEvent;
using CtiClientCommon;

namespace TorvoTix.CtiClient
{
    public class FileService : MarshalByRefObject, IFileServer
    {
        /// <summary>
        /// Static, so every FileService instance shares one client; while it is null, incoming
        /// requests are logged and dropped.
        /// </summary>
        internal static ICtiClient MyClient = null;
        /// <summary>
        /// Peer endpoint used when this side sends; GetRemoteSession returns null without it.
        /// </summary>
        internal IFileServer Server = null;
        /// <summary>
        /// The only session tracked; each PutFilesRequest replaces it, and PutFile, CancelRequest,
        /// SetComplete and the query methods all read this one reference.
        /// </summary>
        internal FileSession m_curSession = null;
        /// <summary>
        /// One serializer serves both the string request and GetCurrentSession, so both peers must
        /// agree on the FileSession XML shape.
        /// </summary>
        internal XmlSerializer m_ser = new XmlSerializer(typeof(FileSession));

        // : IRemoteQueryService
        public DateTime GetServerTime()
        {
            // Reports this process's local clock, not UTC.
            return DateTime.Now;
        }//public DateTime GetServerTime()

        public void CancelRequest()
        {
            if (m_curSession != null)
            {
                // Only flags the state; a write already under way is not stopped, but later
                // PutFile calls fail the Accepted check.
                m_curSession.State = FileSessionStates.Canceled;
            }
        }//public void CancelRequest()

        public void SetComplete()
        {
            if (m_curSession != null)
            {
                // Besides marking success, this closes the session to further PutFile calls, since
                // IsAcceptedTarget requires Accepted.
                m_curSession.State = FileSessionStates.Complete;
            }
        }//public void SetComplete()

        // : IFileServer
        public void PutFilesRequest(FileSession session)
        {
            LogUtil.Log("FileService.PutFilesRequest from {0}", session.Source);
            if (MyClient != null)
            {
                // Stored before the work is queued, so GetPendingSession can return it while the
                // user is still deciding; AskFiles then changes this same object.
                m_curSession = session;
                // The code continues asynchronously in the AskFiles() method.
                ThreadPool.QueueUserWorkItem(AskFiles, session);
            }
        }//public void PutFilesRequest(FileSession session)

        // This method is for compatability with .Net 1.1, which does not
        // support crossing .Net deserializing boundaries.
        public bool PutFilesRequest(string sessionInfo)
        {
            bool success = false;
            try
            {
                LogUtil.Log("PutFilesRequest received via string");
                StringReader sr = new StringReader(sessionInfo);
                // A malformed string makes Deserialize throw; the catch logs it and the method
                // returns false without replacing the current session.
                FileSession session = (FileSession)m_ser.Deserialize(sr);
                PutFilesRequest(session);
                success = true;
            }//try
            catch (Exception x)
            {
                LogUtil.Log("PutFilesRequest Error: {0}", x.Message);
            }//catch(Exception x)
            return success;
        }//public bool PutFilesRequest(string sessionInfo)

        internal void AskFiles(object state)
        {
            FileSession session = (FileSession)state;

            // Obscure the file names.
            string[] newNames = new string[session.FileNames.Length];
            // Keeps only the last path segment, e.g. C:\data\report.pdf becomes report.pdf;
            // because the object is shared, m_curSession holds the short names afterwards.
            for (int i = 0; i < session.FileNames.Length; i++)
            {
                FileInfo fileInfo = new FileInfo(session.FileNames[i]);
                newNames[i] = fileInfo.Name;
            }
            session.FileNames = newNames;

            // Runs on a pool thread and may wait on the user; the request call has already
            // returned to its caller by then.
            bool accept = MyClient.AcceptFiles(session);
            LogUtil.Log("FileService.OnSendFiles accepted = {0}", accept);

            // The outcome is recorded only in State, and PutFile accepts writes only while it is
            // Accepted.
            if (accept)
            {
                session.State = FileSessionStates.Accepted;
            }
            else
            {
                session.State = FileSessionStates.Rejected;
            }
        }//internal void AskFiles(object state)

        public void PutFile(string fileName, byte[] data)
        {
            try
            {
                LogUtil.Log("FileService.PutFile {0}", fileName);
                // Checked before the disk is touched, so a refused name never creates or truncates
                // a file.
                if (!IsAcceptedTarget(fileName))
                {
                    LogUtil.Log("FileService.PutFile rejected {0}", fileName);
                    throw new UnauthorizedAccessException("Target not accepted: " + fileName);
                }//if (!IsAcceptedTarget(fileName))
                // File.Create overwrites an existing file of the same name.
                FileStream fs = File.Create(fileName);
                fs.Write(data, 0, data.Length);
                fs.Flush();
                fs.Close();
                if (m_curSession != null)
                {
                    m_curSession.SendCount++;
                    // The session completes itself after as many writes as it listed names, e.g.
                    // two names and two successful calls; from then on IsAcceptedTarget refuses
                    // further writes.
                    if (m_curSession.SendCount == m_curSession.FileNames.Length)
                    {
                        m_curSession.State = FileSessionStates.Complete;
                    }//if (m_curSession.SendCount == m_curSession.FileNames.Length)
                }//if (m_curSession != null)
            }//try
            catch (Exception x)
            {
                LogUtil.Log("FileService.PutFile Error: {0} for {1}", x.Message, fileName);
                // Rethrown so the remote caller sees the failure, which makes SendFiles mark its
                // session Canceled.
                throw;
            }//catch(Exception x)
        }//public void PutFile(string fileName, byte[] data)

        // A file may only be written for an accepted session, either as the
        // session's target path itself or directly inside the target folder.
        private bool IsAcceptedTarget(string fileName)
        {
            // Read once into a local so that a concurrent replacement of m_curSession cannot
            // change the session between checks.
            FileSession session = m_curSession;
            if (session == null || session.State != FileSessionStates.Accepted
                || string.IsNullOrEmpty(session.TargetPath) || string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            // Trailing separator removed so C:\In\ and C:\In compare equal.
            string target = Path.GetFullPath(session.TargetPath).TrimEnd(Path.DirectorySeparatorChar);
            string full = Path.GetFullPath(fileName);
            // Exact match covers the single-file case, where SendFiles writes straight to
            // TargetPath.
            if (string.Equals(full, target, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            string dir = Path.GetDirectoryName(full);
            // Otherwise the file's parent must be the target itself, ignoring case: with target
            // C:\In, C:\In\a.txt passes but C:\In\sub\a.txt does not; GetFullPath resolves ..
            // first, so C:\In\..\x.txt is judged as C:\x.txt.
            return dir != null && string.Equals(dir.TrimEnd(Path.DirectorySeparatorChar), target, StringComparison.OrdinalIgnoreCase);
        }//private bool IsAcceptedTarget(string fileName)

        // : IFileProvider
        public FileSession GetPendingSession(int id)
        {
            // Returns whatever the last PutFilesRequest stored, or null if none has arrived.
            return m_curSession;
        }//public FileSession GetPendingSession(int id)

        // This method is for compatability with .Net 1.1, which does not
        // support crossing .Net deserializing boundaries.
        public string GetCurrentSession()
        {
            string sessionInfo = null;
            try
            {
                // With no session the result stays null, which GetRemoteSession treats as absent.
                if (m_curSession != null)
                {
                    StringWriter sw = new StringWriter();
                    m_ser.Serialize(sw, m_curSession);
                    sessionInfo = sw.ToString();
                }//if (m_curSession != null)
            }//try
            catch (Exception x)
            {
                LogUtil.Log("FileService.GetCurrentSession Error: {0}", x.Message);
            }//catch(Exception x)
            return sessionInfo;
        }//public string GetCurrentSession()

        public FileSession GetRemoteSession()
        {
            FileSession session = null;
            if (Server != null)
            {
                try
                {
                    // Errors from the direct call are only logged, so the string form below still
                    // runs.
                    session = Server.GetPendingSession(0);
                }//try
                catch (Exception x)
                {
                    LogUtil.Log("FileService.GetRemoteSession Error: " + x.Message);
                }//catch(Exception x)

                // Also try the .Net 1.1 form, which takes precedence when present.
                string s = Server.GetCurrentSession();
                // When both forms answer, the deserialized string replaces the object from
                // GetPendingSession.
                if (!string.IsNullOrEmpty(s))
                {
                    StringReader sr = new StringReader(s);
                    session = (FileSession)m_ser.Deserialize(sr);
                }
            }
            return session;
        }//public FileSession GetRemoteSession()

        // : IFileListener
        public void OnSendFileResponse(bool accept, FileSession session)
        {
            if (accept)
            {
                LogUtil.Log("FileService.OnSendFileResponse Accepted");
                // Sending runs on a pool thread so the response call returns at once.
                ThreadPool.QueueUserWorkItem(SendFiles, session);
            }//if (accept)
            else
            {
                LogUtil.Log("FileService.OnSendFileResponse Rejected");
            }//else
        }//public void OnSendFileResponse(bool accept, FileSession session)

        private void SendFiles(object state)
        {
            FileSession session = (FileSession)state;
            LogUtil.Log("FileService.SendFiles to {0}", session.TargetPath);
            int fileCount = 0;
            try
            {
                // A single file is written to TargetPath itself, so TargetPath names the file;
                // with several files it is a folder, matching the two cases IsAcceptedTarget
                // allows.
                if (session.FileNames.Length == 1)
                {
                    if (Server != null)
                    {
                        LogUtil.Log("FileService.SendFiles {0} as {1}", session.FileNames[0], session.TargetPath);
                        FileStream fs = File.OpenRead(session.FileNames[0]);
                        BinaryReader br = new BinaryReader(fs);
                        // Reads the whole file into one buffer; a length above int.MaxValue makes
                        // Convert throw, which ends in the catch below.
                        byte[] buf = br.ReadBytes(Convert.ToInt32(fs.Length));
                        br.Close();
                        Server.PutFile(session.TargetPath, buf);
                        fileCount++;
                    }//if (Server != null)
                }//if (session.FileNames.Length == 1)
                else
                {
                    for (int i = 0; i < session.FileNames.Length; i++)
                    {
                        FileStream fs = File.OpenRead(session.FileNames[i]);
                        BinaryReader br = new BinaryReader(fs);
                        byte[] buf = br.ReadBytes(Convert.ToInt32(fs.Length));
                        br.Close();

                        FileInfo fileInfo = new FileInfo(session.FileNames[i]);
                        // E.g. C:\a\x.txt and C:\b\y.txt with target D:\In go to D:\In\x.txt and
                        // D:\In\y.txt.
                        string fileName = session.TargetPath + @"\" + fileInfo.Name;

                        if (Server != null)
                        {
                            LogUtil.Log("FileService.SendFiles {0} as {1}", session.FileNames[i], fileName);
                            Server.PutFile(fileName, buf);
                            fileCount++;
                        }//if (Server != null)
                    }//for (int i = 0; i < session.FileNames.Length; i++)
                }//else if (session.FileNames.Length == 1)
                // Tells the receiver the batch is done, which also stops it accepting more writes.
                Server.SetComplete();
            }//try
            catch (Exception x)
            {
                LogUtil.Log("FileService.SendFiles to {0} error: {1}", session.Destination, x.Message);
                // SendCount records how many files got through before the failure.
                session.SendCount = fileCount;
                session.State = FileSessionStates.Canceled;
                return;
            }//catch(Exception x)

            // The passed-in session is marked Complete only after the receiver has been told.
            session.SendCount = fileCount;
            session.State = FileSessionStates.Complete;
        }//private void SendFiles(object state)
    }//public class FileService : MarshalByRefObject, IFileServer
}//namespace TorvoTix.CtiClient
