/*
 * Connects a phone client to ACT: after logon, a background thread listens on a loopback UDP port
 * and answers text commands by looking up contacts by phone number. A "phone=" or "show=" command
 * brings the matching contact up in the ACT window, and a "find=" or "getname=" command sends the
 * contact's full name back to the sender. GetContact tries the number as given, then digits only,
 * then the digits reformatted through each active ACT phone mask, and FindContact searches the
 * phone fields for each candidate. The UI thread and the receiver thread share m_active, mySock
 * and remoteEP, and Log also echoes each message to the last UDP sender.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Act.UI;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Lookups;
using System.Collections;
using Act.Shared.Collections;
using Act.Framework.Phones;
using System.Threading;
using Act.Framework.Database;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;
using System.Text;

namespace ACTPlugin
{
    /// <summary>
    /// Has the same shape as ShowContact, so ShowContact can pass itself to ACTAPP.Invoke and run
    /// again on the UI thread.
    /// </summary>
    public delegate void EventNotification(object state);

    public class DtermPlugin : IPlugin
    {

        //reference to the act application 
        private ActApplication ACTAPP;
        private System.Threading.Timer m_timer;
        /// <summary>
        /// Runs ReceiveProc; Log also checks it before echoing over UDP.
        /// </summary>
        private System.Threading.Thread m_receiver;
        /// <summary>
        /// Bound to loopback inside ReceiveProc and closed at logoff, which ends a blocked Receive.
        /// </summary>
        private UdpClient mySock;
        /// <summary>
        /// Receive overwrites this with each sender's address; replies and Log echoes go there, and
        /// its port stays 0 until the first packet arrives.
        /// </summary>
        private IPEndPoint remoteEP;
        /// <summary>
        /// Loop condition for ReceiveProc: set at logon, cleared at logoff and unload.
        /// </summary>
        private bool m_active;

        /// <summary>
        /// An ACT phone mask with Count holding the number of '%' placeholders in it, that is, how
        /// many digits it takes.
        /// </summary>
        public struct MaskDesc
        {
            public int Count;
            public Mask Mask;
        }

        /// <summary>
        /// MaskDesc entries, reset at each logon and filled by GetContact the first time a plain
        /// lookup fails.
        /// </summary>
        private ArrayList m_masks;
        /// <summary>
        /// APP_NAME, SECT_NAME and PORT_NAME name the setting that tells clients which UDP port is
        /// listening; it is blanked whenever the listener stops.
        /// </summary>
        private const string APP_NAME = "DtermAssistant";
        private const string SECT_NAME = "ACTPlugin";
        private const string PORT_NAME = "Port";
		/// <summary>
		/// The current-user registry path where Interaction.SaveSetting keeps values for this
		/// APP_NAME and SECT_NAME.
		/// </summary>
		private const string KEY_NAME = "Software\\VB And VBA Program Settings\\CALTETIX\\DtermAssistant\\ACTPlugin";

		/// <summary>
		/// Port 0 keeps Log from echoing over UDP until a peer has sent a packet.
		/// </summary>
		public DtermPlugin()
        {
            // Any address any port
            remoteEP = new IPEndPoint(IPAddress.Any, 0);
        }

        /// <summary>
        /// Writes a timestamped line to ACTPlugin.log under the common application data folder,
        /// then echoes it as "Log=msg" to the UDP peer; every exception is swallowed, so logging
        /// never throws into the caller.
        /// </summary>
        private void Log(string msg) {
            bool fAppend = true;

            try {
                string logfile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                logfile = System.IO.Path.Combine(logfile, "CALTETIX-i");
                logfile = System.IO.Path.Combine(logfile, "PC Phone");
                logfile = System.IO.Path.Combine(logfile, "ACTPlugin.log");
                System.IO.FileInfo fi = new System.IO.FileInfo(logfile);
                if (fi.Exists) {
                    // The file starts over once it reaches 64 KB: a 70000-byte log is recreated,
                    // while a 1000-byte log is appended to.
                    if (fi.Length < 65536)
                    {
                        fAppend = true;
                    }
                    else
                    {
                        fAppend = false;
                    }
                }
                else
                {
                    fAppend = false;
                }
                System.IO.StreamWriter logger = fAppend ? System.IO.File.AppendText(logfile) : System.IO.File.CreateText(logfile);
                logger.WriteLine(DateAndTime.Now.ToLongTimeString() + " " + msg);
                logger.Flush();
                logger.Close();

                // Echo only after the receiver exists and a received packet has set a real peer
                // port.
                if ((m_receiver != null) && (mySock != null) && (remoteEP.Port > 0))
                {
                    byte[] sendBytes = Encoding.UTF8.GetBytes("Log=" + msg);
                    mySock.Send(sendBytes, sendBytes.Length, remoteEP);
                }
            }
            catch (Exception ex)
            {

            }
        }
        #region IPlugin members

        /// <summary>
        /// Called by ACT when the plugin loads; it only stores the application and hooks logon and
        /// logoff, and the listener starts later, in AfterLogon.
        /// </summary>
        public void OnLoad(ActApplication App)
        {
            Log("DtermPlugin.OnLoad Start");
            try {
                //hold our application
                ACTAPP = App;

                //hook into several events
                ACTAPP.AfterLogon += new EventHandler(ACTAPP_AfterLogon);
                ACTAPP.BeforeLogoff += new EventHandler(ACTAPP_BeforeLogoff);
                Log("DtermPlugin.OnLoad Complete");
            }
            catch (Exception ex)
            {
                Log("ACT OnLoad Error: " + ex.Message);
            }
        }


        /// <summary>
        /// Clears the flag, stops the receiver and blanks the published port, so clients do not use
        /// a stale one.
        /// </summary>
        public void OnUnLoad()
        {
            //release resources here if there are any
            m_active = false;
            if (m_receiver != null)
            {
                m_receiver.Abort();
            }
            Interaction.SaveSetting(DtermPlugin.APP_NAME, DtermPlugin.SECT_NAME, DtermPlugin.PORT_NAME, string.Empty);
        }
        #endregion

        #region Events
        /// <summary>
        /// Waits for any earlier receiver to finish, then resets the masks so they reload for the
        /// new session, and starts a new listener.
        /// </summary>
        private void ACTAPP_AfterLogon(object Sender, EventArgs e)
        {
            Log("AfterLogon Start");
            if (m_receiver != null)
            {
                // Join returns only because BeforeLogoff closed the old socket, which lets the old
                // loop exit.
                m_receiver.Join();
            }
            m_active = true;
            m_masks = new ArrayList();
            m_receiver = new Thread(new ThreadStart(this.ReceiveProc));
            // A background thread does not keep the process alive on exit.
            m_receiver.IsBackground = true;
            m_receiver.Start();
            Log("AfterLogon Complete");
        }

        /// <summary>
        /// Runs GetContact on fixed sample numbers (local, international and mobile style) and logs
        /// each match; its object parameter suits a timer callback.
        /// </summary>
        private void TestFormat(Object state)
        {
            Contact ctx;
            string testval = "(555) 555-0100";

            Log("Lookup contact for " + testval);
            ctx = this.GetContact(testval);
            if (ctx != null) {
                Log("Contact is " + ctx.FullName);
            }

            testval = "+61 12 3456 7890";
            Log("International lookup of " + testval);
            ctx = this.GetContact(testval);
            if (ctx != null) {
                Log("Contact is " + ctx.FullName);
            }

            testval = "(555) 555-0199";
            Log("lookup of " + testval);
            ctx = this.GetContact(testval);
            if (ctx != null)
            {
                Log("Contact is " + ctx.FullName);
            }

            testval = "0412 345 678";
            Log("lookup of " + testval);
            ctx = this.GetContact(testval);
            if (ctx != null)
            {
                Log("Contact is " + ctx.FullName);
            }

        }
        //fires when a user logs off of ACT/FW
        private void ACTAPP_BeforeLogoff(object Sender, EventArgs e)
        {
            Log("BeforeLogoff");
            // The flag is cleared before the socket is closed, so when the blocked Receive fails
            // the loop sees m_active false and ends.
            m_active = false;
            if (mySock != null)
            {
                mySock.Close();
            }
            Interaction.SaveSetting(DtermPlugin.APP_NAME, DtermPlugin.SECT_NAME, DtermPlugin.PORT_NAME, string.Empty);
        }



        public void ACTAPP_BeforeDatabaseLock(System.Object obj, DatabaseLockInformation LockInfo)
        {
        }
        #endregion

        /// <summary>
        /// ReceiveProc calls this on the receiver thread; it then re-invokes itself on the UI
        /// thread with the same argument, so both the lookup and the window calls run there. state
        /// must be a phone number string.
        /// </summary>
        public void ShowContact(Object state) {
            Contact ctx;

            if (ACTAPP.InvokeRequired)
            {
                Object[] parms = { state };
                try
                {
                    ACTAPP.Invoke(new EventNotification(ShowContact), parms);
                }
                catch (Exception ex)
                {
                }
            }
            else {
                try
                {
                    string s = (string)state;
                    ctx = GetContact(s);
                    if (ctx != null)
                    {
                        Log("ShowContact found contact " + ctx.FullName + " for " + s);
                        // A minimized window is maximized before Activate so the contact is
                        // visible.
                        if (ACTAPP.WindowState == FormWindowState.Minimized)
                        {
                            ACTAPP.WindowState = FormWindowState.Maximized;
                        }
                        ACTAPP.Activate();

                        ACTAPP.UIContactManager.ShowContact(ctx);
                    }
                    else
                    {
                        Log("ShowContact unable to find contact for " + s);
                    }
                }
                catch (Exception ex)
                {
                    Log("ShowContact Error: " + ex.Message);
                }
            }


        }


        /// <summary>
        /// Returns the first contact found for phone, trying the number as given, then digits only,
        /// then the digits formatted through each mask in order; null if nothing matches.
        /// </summary>
        private Contact GetContact(string phone) {
            Contact ctx = null;
            MaskDesc md;
            string str = phone;
            string stripped = string.Empty;
            int i, j, k;
            string used = string.Empty;

            /* handle international by ignoring the +xx that preceeds the actual number */
            k = 0;
            // For "+61 12 3456 7890" the first space is at index 3, leaving "12 3456 7890"; with
            // no space IndexOf gives -1 and Substring(0) keeps the whole string.
            if (phone.StartsWith("+"))
            {
                k = phone.IndexOf(" ");
                str = phone.Substring(k + 1);
            }

            ctx = FindContact(str);

            if (ctx == null) {
                // Masks load once per logon; if ACT has no active masks, the list stays empty and
                // loading is tried again on each miss.
                if (m_masks.Count == 0) {
                    /* load the masks that ACT! is configured to use */
                    LoadMasks();
                }
                /* try a variety of possibilities given that Dterm may not be formatting the
                 * number the same way ACT! does.  We do this by first stripping all but the
                 * digits off the phone number and attempting to match that.  Failing that we
                 * walk the masks that ACT/FW has configured, format the phone number the 
                 * same way ACT/FW has configured to format the number from Dterm.
                 */

                /* Simply strip all but the digits off the number and re-interpret it using the masks */
                for (i = 0; i <= str.Length - 1; i++) {
                    if (char.IsDigit(str[i])) {
                        stripped += str.Substring(i,1);
                    }
                }

                // Search digits only when stripping changed something, e.g. "(555) 555-0100"
                // becomes "5555550100".
                if (stripped.Length != str.Length) {
                    ctx = FindContact(stripped);
                }

                if (ctx == null) {
                    int ndx;

                    // ndx first holds the digit count, so a mask is tried only if it has at least
                    // that many '%'; it is then reused as the read position.
                    ndx = stripped.Length;
                        
                    foreach (MaskDesc md2 in m_masks) {
                        md = md2;
                        if (md.Count >= ndx) {
                            // Each mask that is used consumes all stripped digits, so ndx ends
                            // equal to stripped.Length again and the same filter holds for later
                            // masks.
                            ndx = 0;
                            /* create a new phone number from the mask */
                            System.Text.StringBuilder sb = new System.Text.StringBuilder(md.Mask.MaskText.Length);
                            // With mask "(%%%) %%%-%%%%" and "5555550100" this builds "(555)
                            // 555-0100"; '%' slots beyond the available digits are dropped.
                            for (i = 0; i <= md.Mask.MaskText.Length - 1; i++) {
                                if (md.Mask.MaskText[i].ToString() == "%") {
                                    if (ndx < stripped.Length) {
                                        sb.Append(stripped[ndx]);
                                        ndx += 1;
                                    }
                                } else {
                                    sb.Append(md.Mask.MaskText[i]);
                                }
                            }
                            str = sb.ToString();
                            ctx = FindContact(str);
                            if (ctx != null) {
                                break;
                            }
                        }
                    }
                }
                
            }
            return ctx;
        }

        /// <summary>
        /// Runs up to three Like lookups in turn (business or mobile phone, then home or alternate
        /// phone, then business suffix) and returns the first contact of the first lookup that
        /// finds any.
        /// </summary>
        private Contact FindContact(string phone) {
            CriteriaColumn crcol;
            CriteriaColumn crcol2;
            Contact ctx = null;

            Log("Search for contact of " + phone);
            crcol2 = ACTAPP.ActFramework.Lookups.GetCriteriaColumn("TBL_CONTACT", "BUSINESS_PHONE", true);
            crcol = ACTAPP.ActFramework.Lookups.GetCriteriaColumn("TBL_CONTACT", "MOBILE_PHONE", true);

            // Open starts the group, and Or joins the second column, so either field may match.
            Criteria[] crr = {
                new Criteria(LogicalOperator.Open, (byte)0, (byte)0, crcol2, OperatorEnum.Like, phone),
                new Criteria(LogicalOperator.Or, (byte)0, (byte)0, crcol, OperatorEnum.Like, phone)
				};
            ContactList cl;
            ContactLookup ctxLookup;
            ctxLookup = ACTAPP.ActFramework.Lookups.LookupContactsReplace(crr, true, true);
            cl = ctxLookup.GetContacts(null);
            if (cl.Count > 0) {
                ctx = cl[0];
            } else {
                crcol2 = ACTAPP.ActFramework.Lookups.GetCriteriaColumn("TBL_CONTACT", "HOME_PHONE", true);
                crcol = ACTAPP.ActFramework.Lookups.GetCriteriaColumn("TBL_CONTACT", "ALTERNATE_PHONE", true);

                Criteria[] cra = {
                    new Criteria(LogicalOperator.Open, (byte)0, (byte)0, crcol2, OperatorEnum.Like, phone),
                    new Criteria(LogicalOperator.Or, (byte)0, (byte)0, crcol, OperatorEnum.Like, phone)};
                ctxLookup = ACTAPP.ActFramework.Lookups.LookupContactsReplace(cra, true, true);
                cl = ctxLookup.GetContacts(null);
                if (cl.Count > 0) {
                    ctx = cl[0];
                } else {
                    crcol2 = ACTAPP.ActFramework.Lookups.GetCriteriaColumn("TBL_CONTACT", "BUSINESS_SUFFIX", true);
                    Criteria[] crs = {new Criteria(LogicalOperator.Or, (byte)0, (byte)0, crcol2, OperatorEnum.Like, phone)};
                    ctxLookup = ACTAPP.ActFramework.Lookups.LookupContactsReplace(crs, true, true);
                    cl = ctxLookup.GetContacts(null);
                    if (cl.Count > 0) {
                        ctx = cl[0];
                    }
                }
            }
            return ctx;
        }

        /// <summary>
        /// Binds to loopback from port 4110 upward until a bind succeeds (with 4110 and 4111 taken
        /// it uses 4112), publishes the port, then handles one "token=value" packet at a time.
        /// </summary>
        private void ReceiveProc() {
            bool bound = false;
            Contact ctx;

            int port = 4110;
            Log("ReceiveProc Start");
            while (!bound)
            {
                try
                {
                    mySock = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
                    bound = true;
                }
                catch (Exception ex)
                {
                    port += 1;
                }
            }
            Log("UDP Port = " + port.ToString());
            // Clients read this setting to learn which port to send to.
            Interaction.SaveSetting(DtermPlugin.APP_NAME, DtermPlugin.SECT_NAME, DtermPlugin.PORT_NAME, StringType.FromInteger(port));
            // m_active is only checked between packets. At logoff the socket is closed, which ends
            // the blocked Receive so the loop can exit.
            while (m_active) {
                try {
                    byte[] buff = mySock.Receive(ref remoteEP);
                    if (buff.Length > 0) {
                        string cmd = Encoding.UTF8.GetString(buff);
                        Log("Received: " + cmd);
                        // port is reused as the index of the first '='; the token must be
                        // non-empty and is matched case-insensitively, so "Find=5555550100" gives
                        // token "find" and value "5555550100".
                        port = cmd.IndexOf("=");
                        if (port > 0)
                        {
                            string tok = cmd.Substring(0, port);
                            tok = tok.ToLower();
                            // | on bools gives the same result as ||; both sides are simply
                            // evaluated.
                            if (tok.Equals("phone") | tok.Equals("show"))
                            {
                                string str = cmd.Substring(port + 1);
                                ShowContact(str);
                            }
                            else if (tok.Equals("find") | tok.Equals("getname"))
                            {
                                string str = cmd.Substring(port + 1);
                                ctx = GetContact(str);
                                if (ctx != null)
                                {
                                    cmd = ctx.FullName;
                                    // The reply echoes the query, e.g. "5555550100=Full Name", and
                                    // goes only to this packet's sender; nothing is sent when no
                                    // contact matches.
                                    buff = Encoding.UTF8.GetBytes(str + "=" + cmd);
                                    mySock.Send(buff, buff.Length, remoteEP);
                                    Log("Found contact " + cmd + " for " + str);
                                }
                                else {
                                    Log("Unable to find contact for " + str);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, including the one caused by closing the socket at logoff, is
                    // logged, and the loop then rechecks m_active.
                    Log("ReceiveProc Error: " + ex.Message);
                }

            }
            mySock.Close();
            Log("ReceiveProc Ended");
        }


        /// <summary>
        /// Rebuilds m_masks from ACT's active masks, counting the '%' in each; "(%%%) %%%-%%%%"
        /// counts 10.
        /// </summary>
        private void LoadMasks()
        {
            int len;
            MaskDesc masked;
            // Clearing first keeps repeated loads from adding duplicate entries.
            m_masks.Clear();

            PhoneManager.MaskCollection masks = this.ACTAPP.ActFramework.PhoneManager.GetActiveMasks();

            Log("Mask Count = " + StringType.FromInteger(masks.Count));
            if (masks.Count > 0)
            {
                foreach (Mask mask in masks)
                {
                    len = 0;
                    int i;
                    for (i = 0; i <= mask.MaskText.Length - 1; i++)
                    {
                        if (mask.MaskText[i].ToString() == "%")
                        {
                            len += 1;
                        }
                    }
                    Log("Mask: " + mask.MaskText + " has " + StringType.FromInteger(len) + " digits");
                    masked.Count = len;
                    masked.Mask = mask;
                    m_masks.Add(masked);
                }
            }
        }

    }

}
