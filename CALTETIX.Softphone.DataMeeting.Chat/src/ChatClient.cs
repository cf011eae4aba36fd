using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CALTETIX.Rtc.RtcApSdk;

namespace CALTETIX.Softphone.DataMeeting.Chat
{
    /// <summary>One chat line: who wrote it, whether it went to everyone, and its text.</summary>
    public class ChatInfo
    {
        public string UserID = string.Empty;
        public bool IsCast;
        public string ChatString = string.Empty;

        /// <summary>The chat message on the wire: user ID, broadcast flag, text (UTF-8).</summary>
        public byte[] Serialize()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms, Encoding.UTF8);
            w.Write(UserID ?? string.Empty);
            w.Write(IsCast);
            w.Write(ChatString ?? string.Empty);
            w.Flush();
            return ms.ToArray();
        }

        public static ChatInfo Deserialize(byte[] data)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(data), Encoding.UTF8);
            ChatInfo info = new ChatInfo();
            info.UserID = r.ReadString();
            info.IsCast = r.ReadBoolean();
            info.ChatString = r.ReadString();
            return info;
        }
    }

    public class OutputChatEventArgs : EventArgs
    {
        public ChatInfo[] ChatData;

        public OutputChatEventArgs(ChatInfo[] chatData)
        {
            this.ChatData = chatData;
        }
    }

    /// <summary>
    /// The meeting's chat client. A message goes to every member, or only to the addresses
    /// given (a whisper); the writer's own copy is output at once. Every line seen is kept, and
    /// ChatCatchUp outputs them all to a chat window that opens late.
    /// </summary>
    public class ChatClient : RtcApSdkClient
    {
        public const int COMMAND_CHAT = 1;

        private readonly List<ChatInfo> history = new List<ChatInfo>();

        public event EventHandler<OutputChatEventArgs> OutputChat;

        public ChatClient(string logPath) : base(logPath)
        {
        }

        public string MyUserID { get { return this.UserID; } }

        /// <summary>
        /// Sends text to address (every member when null; a whisper lists the writer and the
        /// receiver), except those in except. True when it was sent.
        /// </summary>
        public bool SendChat(string[] address, string[] except, string text)
        {
            ChatInfo info = new ChatInfo();
            info.UserID = this.MyUserID;
            info.IsCast = address == null;
            info.ChatString = text;
            string[] to = null;
            if (address != null)
            {
                List<string> others = new List<string>();
                foreach (string id in address)
                {
                    if (id != null && id != this.MyUserID)
                    {
                        others.Add(id);
                    }
                }
                to = others.ToArray();
            }
            if (this.Send(to, except, COMMAND_CHAT, info.Serialize()) != MCUSendStatus.SUCCESS)
            {
                return false;
            }
            Output(info);
            return true;
        }

        /// <summary>Outputs every line kept so far.</summary>
        public void ChatCatchUp()
        {
            ChatInfo[] all;
            lock (history)
            {
                all = history.ToArray();
            }
            if (all.Length > 0 && OutputChat != null)
            {
                OutputChat(this, new OutputChatEventArgs(all));
            }
        }

        protected override void Receive(int commandID, byte[] receiveData)
        {
            if (commandID == COMMAND_CHAT)
            {
                Output(ChatInfo.Deserialize(receiveData));
            }
        }

        private void Output(ChatInfo info)
        {
            lock (history)
            {
                history.Add(info);
            }
            if (OutputChat != null)
            {
                OutputChat(this, new OutputChatEventArgs(new ChatInfo[] { info }));
            }
        }
    }
}
