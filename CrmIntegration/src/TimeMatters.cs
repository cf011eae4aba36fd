/*
 * A contact mapper that shows a caller's number in an external application through DDE. Initialize
 * creates a DdeClient for the "TimeMatters" service and "System" topic and hooks Disconnected,
 * which marks the mapper unavailable. ShowContact normalizes the number, connects if the client is
 * not connected, and executes a CALLERID command. Shutdown disconnects and drops the client. The
 * static parens flag is shared by every instance and is refreshed from CrmFactory settings when a
 * number contains spaces.
 */
using System;
using System.Text;
using TorvoTix.UdpEvent;
using NDde;
using NDde.Client;

namespace CrmIntegration
{
    class TimeMatters : CtiClientCommon.ContactMapper
    {
        /// <summary>
        /// Provider index from the constructor, exposed unchanged through ProviderNumber.
        /// </summary>
        private int m_num;

        public TimeMatters(int idx)
        {
            m_num = idx;
            // Starts out available before any connection exists; only the Disconnected handler
            // sets it to false.
            m_avail = true;
        }
        public string Name
        {
            get
            {
                return "Time Matters";
            }
        }
        public bool Available
        {
            get
            {
                return m_avail;
            }
        }

        public int ProviderNumber
        {
           get {
               return m_num;
           }
        }
        public bool CanUserPop
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Static, so a value set here applies to all instances until ShowContact overwrites it
        /// from CrmFactory.CrmSettings.
        /// </summary>
        public static bool UseParens
        {
            set
            {
                parens = value;
            }
            get
            {
                return parens;
            }
        }
       
        public bool Initialize()
        {
            try
            {
                // ShowContact connects later if the client is not yet connected.
                m_client = new DdeClient("TimeMatters", "System");
                m_client.Advise += new EventHandler<DdeAdviseEventArgs>(ClientAdvise);
                m_client.Disconnected += new EventHandler<DdeDisconnectedEventArgs>(ClientDisconnected);
                return true;
            }
            catch (Exception ex)
            {
                LogUtil.Log("Error Connecting to TimeMatters " + ex.Message);
            }
            return false;
        }

        private void ClientDisconnected(object sender, DdeDisconnectedEventArgs e)
        {
            // After this, Available reports false, and a reconnect inside ShowContact does not set
            // it back to true.
            m_avail = false;
        }


        private void ClientAdvise(object sender, DdeAdviseEventArgs e)
        {
        }

        public void Shutdown()
        {
            try
            {
             if (m_client != null)
            {
                if (m_client.IsConnected)
                {
                    m_client.Disconnect();
                }
                // With the client null, ShowContact skips the DDE command but still logs and marks
                // the entry displayed.
                m_client = null;
            }
        }
            catch
            {
            }
        }

        public bool ShowContact(string number, CtiClientCommon.CallTableEntry entry)
        {
            try
            {
                string search = number;
                entry.ContactNumber = number;
                // Rewriting happens only when the number contains a space. With parens false,
                // "(555) 123 4567" drops "(", turns ")" into "-" and strips the spaces, giving
                // "555-1234567". "(555)123-4567" has no space, so it is sent unchanged.
                if (search.IndexOf(' ') >= 0)
                {
                    // If the settings are null, the previous static value is kept, which starts as
                    // true.
                    if (CrmFactory.CrmSettings != null)
                    {
                        parens = CrmFactory.CrmSettings.UseParens;
                    }
                    StringBuilder sb = new StringBuilder();
                    for (int ix = 0; ix < search.Length; ix++)
                    {
                        if (!Char.IsWhiteSpace(search[ix]))
                        {
                            if ( parens)
                            {
                                sb.Append(search[ix]);
                            }
                            else
                            {
                                if (search[ix] == '(')
                                {
                                    // skip this paren char
                                }
                                else if (search[ix] == ')')
                                {
                                    // change to a dash
                                    sb.Append('-');
                                }
                                else
                                {
                                    sb.Append(search[ix]);
                                }
                            }
                        }
                    }
                    search = sb.ToString();
                }
                if (m_client != null)
                {
                    if (!m_client.IsConnected)
                    {
                        m_client.Connect();
                    }
                    // The command text is "CALLERID=" plus the number plus a trailing comma, with
                    // a 500 ms timeout.
                    m_client.Execute("CALLERID=" + search + ",", 500);
                }
                LogUtil.Log("TimeMatters show entry for " + search);
                // This is reached only if nothing above threw.
                entry.entryDisplayed = true;
            }
            catch (Exception ex)
            {
                LogUtil.Log("TimeMatters.ShowContact Error: {0}", ex.Message);
            }
            // Returns true whether or not the pop succeeded, so callers cannot detect failure from
            // the result.
            return true;
            
        }

        public bool FindContact(string number, CtiClientCommon.CallTableEntry entry)
        {
            // Does no lookup and reports success for any input.
            return true;
        }

        public void CallStateChanged(ElriNia.CallDescriptor call)
        {
        }

        public CtiClientCommon.CallEntryList CallEntries
        {
            set
            {
                m_entryList = value;
            }
            get
            {
                return m_entryList;
            }
        }
        private CtiClientCommon.CallEntryList m_entryList;
        private DdeClient m_client;
        private bool m_avail;
        private static bool parens = true;
    }
}
