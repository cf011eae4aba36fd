/*
 * Serializable data carrier for one IM message: sender, recipient, id, body, send time and server
 * address. IMUtils turns it into the single JSON line exchanged by IMClient and IMServer.
 */
using System;

namespace LorveTroLibrary.Common
{
    /// <summary>
    /// IM消息封装
    /// </summary>
    [Serializable]
    class IMMessage
    {
        public  string FromUser
        {
            get;
            set;
        }
        public  string ToUser
        {
            get;
            set;
        }    
        public  string Id
        {
            get;
            set;
        }
        public  string Body
        {
            get;
            set;
        }     
        public  long SendTime
        {
            get;
            set;
        }
        public string IMIP
        {
            get;
            set;
        }
        public int IMPort
        {
            get;
            set;
        }         
    }
}
