// Stand-in for the phone application's CRM port, the KTS XML link that 044 CrmPlugin.AssistantPlugin
// connects to (AssistantHost/AssistantPort, default 127.0.0.1:20864). The phone application and the
// PBX behind it are not in this tree; this plain stand-in plays one extension's line. It reads each
// <CRMMessageToKTS> request of a connected CRM and answers with the call event it causes, a
// <KTSToCRMMessage> (extension_number, DIALOUT = the number called, Status, ChangeTime, Misc = call handle)
// sent to every connected CRM:
//   <DIALOUT>number</DIALOUT>  a new call to the number: OFFERING; FAIL when a call is up or no number is given;
//   <HANGUP/>                  the call that is up ends: DISCONNECTED (nothing when no call is up).
// Start: mono AssistantCrmPort.exe [port (20864)] [extension (101)]; it listens on 127.0.0.1 until stopped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace AssistantCrmPort
{
    public sealed class CrmPort : IDisposable
    {
        private const string RequestEnd = "</CRMMessageToKTS>";
        private readonly TcpListener listener;
        private readonly List<TcpClient> crms = new List<TcpClient>();
        private readonly string extension;
        private string calledNumber;    // the call that is up (and its handle), or null
        private int callHandle, lastHandle;

        public CrmPort(int port, string extension)
        {
            this.extension = extension;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(AcceptCrms) { IsBackground = true }.Start();
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        private void AcceptCrms()
        {
            try
            {
                while (true)
                {
                    TcpClient crm = listener.AcceptTcpClient();
                    lock (crms) crms.Add(crm);
                    new Thread(() => Serve(crm)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }          // stopped
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient crm)
        {
            StreamReader reader = new StreamReader(crm.GetStream(), Encoding.UTF8);
            char[] buf = new char[1024];
            string text = "";
            int n, end;
            try
            {
                while ((n = reader.Read(buf, 0, buf.Length)) > 0)
                {
                    for (text += new string(buf, 0, n); (end = text.IndexOf(RequestEnd)) >= 0; text = text.Substring(end + RequestEnd.Length))
                        Answer(text.Substring(0, end + RequestEnd.Length));
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (crms) crms.Remove(crm);
            crm.Close();
        }

        private void Answer(string request)
        {
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            try { doc.LoadXml(request.Trim()); }
            catch (XmlException) { return; }
            lock (crms)
            {
                XmlElement dial = doc.DocumentElement["DIALOUT"];
                if (dial != null)
                {
                    string number = dial.InnerText.Trim();
                    if (calledNumber != null || number.Length == 0)
                    {
                        Send(number, "FAIL", ++lastHandle);
                        return;
                    }
                    calledNumber = number;
                    Send(number, "OFFERING", callHandle = ++lastHandle);
                }
                else if (doc.DocumentElement["HANGUP"] != null && calledNumber != null)
                {
                    Send(calledNumber, "DISCONNECTED", callHandle);
                    calledNumber = null;
                }
            }
        }

        private void Send(string number, string status, int call)
        {
            StringWriter text = new StringWriter();
            using (XmlWriter xml = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                xml.WriteStartElement("KTSToCRMMessage");
                xml.WriteElementString("extension_number", extension);
                xml.WriteElementString("DIALOUT", number);
                xml.WriteElementString("Status", status);
                xml.WriteElementString("ChangeTime", DateTime.Now.ToString("HH:mm:ss"));
                xml.WriteElementString("Misc", call.ToString());
                xml.WriteEndElement();
            }
            byte[] bytes = Encoding.UTF8.GetBytes(text.ToString());
            foreach (TcpClient crm in crms)
            {
                try { crm.GetStream().Write(bytes, 0, bytes.Length); }
                catch (Exception e) when (e is IOException || e is InvalidOperationException) { }
            }
        }

        public void Dispose()
        {
            listener.Stop();
            lock (crms) crms.ForEach(crm => crm.Close());
        }

        private static void Main(string[] args)
        {
            CrmPort port = new CrmPort(args.Length > 0 ? int.Parse(args[0]) : 20864, args.Length > 1 ? args[1] : "101");
            Console.WriteLine("CRM port of extension {0} on 127.0.0.1:{1}", port.extension, port.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
