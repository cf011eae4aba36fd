/*
 * Raises two kinds of notification to subscribers: a per-item event carrying a message string and
 * an id, and a finish event carrying a total count. Each public Notify method packs its arguments
 * into a fresh args object and hands it to a protected virtual raiser.
 */
using System;
using System.Data.SqlTypes;



namespace XmlSubsetReadXmlAllDataNameSpace
{
    public class ReadXmlAllDataClass
    {

        public ReadXmlAllDataClass()
        {
        }

    }


    public class ReadEventArgs : EventArgs
    {
        public string Message;
        public Int64 id;
        public ReadEventArgs()
        {
        }
    }

    public class ReadFinishEventArgs : EventArgs
    {
        public Int64 totalReadedCount;
        public ReadFinishEventArgs()
        {
        }
    }



    public class ReadEventClass
    {

        public delegate void ReadedEventHandler(object sender, ReadEventArgs e);
        public event ReadedEventHandler Readed;

        // メソッドの登録・消去を同期化する
        public delegate void ReadFinishedEventHandler(object sender, ReadFinishEventArgs e);
        public event ReadFinishedEventHandler ReadFinished;


        /// <summary>
        /// Nothing is stored between calls, so each notification is independent.
        /// </summary>
        public void NotifyReaded(string packet, Int64 itemId)
        {
            ReadEventArgs e = new ReadEventArgs();
            e.Message = packet;
            e.id = itemId;
            OnNotifyReaded(e);
        }


        public void NotifyReadFinish(Int64 totalReadedCount)
        {
            ReadFinishEventArgs e = new ReadFinishEventArgs();
            e.totalReadedCount = totalReadedCount;
            OnNotifyReadFinish(e);
        }


        /// <summary>
        /// Virtual so a subclass can intercept or extend raising.
        /// </summary>
        protected virtual void OnNotifyReaded(ReadEventArgs e)
        {
            // With no subscribers the event field is null, and the notification is silently
            // dropped instead of throwing.
            if (Readed != null)
            {
                Readed(this, e);
            }
        }

        protected virtual void OnNotifyReadFinish(ReadFinishEventArgs e)
        {
            if (ReadFinished != null)
            {
                ReadFinished(this, e);
            }
        }

    }
}
