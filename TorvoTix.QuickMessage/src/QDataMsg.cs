/*
 * Holds the quick-message setup: a list of reply strings and a list of message templates, where
 * each template carries the replies it offers as prompts. The constructor only creates the two
 * empty collections. SetupDefaults clears both and refills them with localized texts looked up by
 * key through Strings.GetString. Both lists are exposed as settable properties, and the class is
 * marked Serializable.
 */
using System;
using System.Collections.Specialized;
using Constants;

namespace TorvoTix.QuickMessage {
    [Serializable]
    public class QDataMsg {
        /// <summary>
        /// Pool of reply texts. It starts empty after construction, and the setter replaces it with
        /// whatever is assigned, including null.
        /// </summary>
        internal StringCollection m_responseList;
        /// <summary>
        /// Template messages shown to users. Each holds its own Prompts collection, filled from the
        /// same reply strings as m_responseList.
        /// </summary>
        internal QMsgList m_qmsgList;

        public QMsgList MessageTemplates {
            get {
                return m_qmsgList;
            }
            set {
                m_qmsgList = value;
            }
        }

        public StringCollection ResponseList {
            get {
                return m_responseList;
            }
            set {
                m_responseList = value;
            }
        }

        public QDataMsg() {
            m_responseList = new StringCollection();
            m_qmsgList = new QMsgList();
        }

        /// <summary>
        /// Clears both lists before adding, so calling it again rebuilds the defaults rather than
        /// appending duplicates. The result is six responses and seven templates.
        /// </summary>
        public void SetupDefaults() {
            m_responseList.Clear();
            m_qmsgList.Clear();

            string DefaultSendToMe = Strings.GetString("QMSendToMe");
            string DefaultVoiceMail = Strings.GetString("QMVoiceMail");
            string DefaultTakeMsg = Strings.GetString("QMTakeMsg");
            string DefaultPark = Strings.GetString("QMPark");
            string DefaultOK = Strings.GetString("QMOK");
            string DefaultOnMyWay = Strings.GetString("QMOnMyWay");

            // Base responses
            m_responseList.Add(DefaultSendToMe);
            m_responseList.Add(DefaultVoiceMail);
            m_responseList.Add(DefaultTakeMsg);
            m_responseList.Add(DefaultPark);
            m_responseList.Add(DefaultOK);
            m_responseList.Add(DefaultOnMyWay);

            // Base messages
            string MessageText = Strings.GetString("QMOnPhone");
            // Only this template is built with the parameterless constructor and then given Text.
            // The rest pass the text to the constructor.
            QMsgMessage MessageItem = new QMsgMessage();
            MessageItem.Text = MessageText;
            // The on-phone template is the only one offering the four call-handling replies: send
            // to me, voice mail, take message and park.
            MessageItem.Prompts.Add(DefaultSendToMe);
            MessageItem.Prompts.Add(DefaultVoiceMail);
            MessageItem.Prompts.Add(DefaultTakeMsg);
            MessageItem.Prompts.Add(DefaultPark);
            m_qmsgList.Add(MessageItem);

            MessageText = Strings.GetString("QMSomeoneCalled");
            MessageItem = new QMsgMessage(MessageText);
            MessageItem.Prompts.Add(DefaultOK);
            m_qmsgList.Add(MessageItem);

            MessageText = Strings.GetString("QMPleaseCallBack");
            MessageItem = new QMsgMessage(MessageText);
            MessageItem.Prompts.Add(DefaultOK);
            m_qmsgList.Add(MessageItem);

            MessageText = Strings.GetString("QMParkedAt");
            MessageItem = new QMsgMessage(MessageText);
            MessageItem.Prompts.Add(DefaultOK);
            m_qmsgList.Add(MessageItem);

            MessageText = Strings.GetString("QMSomeonToSeeYou");
            MessageItem = new QMsgMessage(MessageText);
            MessageItem.Prompts.Add(DefaultOK);
            // Templates about a visitor or a late meeting add a second "on my way" reply after OK.
            // The remaining templates offer OK alone.
            MessageItem.Prompts.Add(DefaultOnMyWay);
            m_qmsgList.Add(MessageItem);

            MessageText = Strings.GetString("QMLookingForYou");
            MessageItem = new QMsgMessage(MessageText);
            MessageItem.Prompts.Add(DefaultOK);
            m_qmsgList.Add(MessageItem);

            MessageText = Strings.GetString("QMLateForMeeting");
            MessageItem = new QMsgMessage(MessageText);
            MessageItem.Prompts.Add(DefaultOK);
            MessageItem.Prompts.Add(DefaultOnMyWay);
            m_qmsgList.Add(MessageItem);

        }

    }
}
