/*
 * Holds one extension's call-handling state: a forwarding mode and a busy-forwarding mode with
 * their destinations, a follow-me flag and destination, and a do-not-disturb mode. It is a plain
 * property bag with no XML output of its own. ToString flattens all fields into one
 * semicolon-separated debug line.
 */
using System;
using System.Text;

namespace ElriNia
{
    public class UcExtStatus
    {
        private int index;
        private string extension;
        private UcForwardState forwardstate;
        private string forwarddest;
        private UcForwardState busy;
        private string busydest;
        private bool followme;		// default 0
        private string followmedest;
        private UcDndModes donotdisturb;

        #region Properties
        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }
        public string Extension
        {
            get { return this.extension; }
            set { this.extension = value; }
        }
        public UcForwardState ForwardState
        {
            get { return this.forwardstate; }
            set { this.forwardstate = value; }
        }

        public string ForwardDestination
        {
            get { return this.forwarddest; }
            set { this.forwarddest = value; }
        }
        public UcForwardState BusyForwardState
        {
            get { return this.busy; }
            set { this.busy = value; }
        }
        public string BusyDestination
        {
            get { return this.busydest; }
            set { this.busydest = value; }
        }
        public bool FollowMe
        {
            get { return this.followme; }
            set { this.followme = value; }
        }

        public string FollowMeDestination
        {
            get { return this.followmedest; }
            set { this.followmedest = value; }
        }
        public UcDndModes DoNotDisturb
        {
            get { return this.donotdisturb; }
            set { this.donotdisturb = value; }
        }
        #endregion

        #region Constructors
        public UcExtStatus() : this(0, string.Empty)
        {}
        /// <summary>
        /// Takes the port before the extension, the reverse of UcForwardSetting's constructor, so
        /// argument order needs care when switching between the two. Only Index and Extension are
        /// set here. The enum fields keep their zero value, and the destination strings and
        /// FollowMe stay null or false until assigned.
        /// </summary>
        public UcExtStatus(int port, string ext)
        {
            Index = port;
            Extension = ext;
        }
        #endregion

        #region Debug
        public override string ToString()
        {
            StringBuilder strb = new StringBuilder();
            // Null destinations print as empty text, because string formatting treats null
            // arguments as empty.
            strb.AppendFormat("Ext: {0} ForwardState={1} Dest={2}; ", Extension, ForwardState, ForwardDestination);
            strb.AppendFormat("BusyForwardState={0} Dest={1}; ", BusyForwardState, BusyDestination);
            strb.AppendFormat("FollowMe={0} Dest={1}; ", FollowMe, FollowMeDestination);
            strb.AppendFormat("DoNotDisturb={0}", DoNotDisturb);
            return strb.ToString();
        }
        #endregion
    }
}
