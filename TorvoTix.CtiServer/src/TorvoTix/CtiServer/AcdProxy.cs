using System;
using System.Collections.Generic;
using System.Net;
using AcdCommon;
using ElriNia;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
    /// <summary>
    /// The CTI server's side of the ACD: CtiManager and the devices hand it trunk, conference and
    /// caller-name changes, the user list and the trunk groups, and clients reach it as
    /// IAcdFacilitor (CtiManager.GetAcdManager). The ACD server it reports to is not part of this
    /// tree, so Initialize finds none: IsAcdInstalled and IsAcdAvailable stay false, and the
    /// state handed in is only kept here (agents from the users in agent mode, groups from the
    /// trunk groups, trunk states and conference members by trunk).
    /// </summary>
    public class AcdProxy : MarshalByRefObject, IAcdFacilitor
    {
        UdpEventSender sender;
        readonly object sync = new object();
        readonly Dictionary<int, AcdCommon.CallStates> trunkStates = new Dictionary<int, AcdCommon.CallStates>();
        readonly Dictionary<int, string> callerNames = new Dictionary<int, string>();
        readonly Dictionary<int, List<string>> conferences = new Dictionary<int, List<string>>();
        List<IDNamePair> agents = new List<IDNamePair>();
        List<IDNamePair> groups = new List<IDNamePair>();

        public bool SynchronizeDevAgents { get; set; }
        public int ReportingLimit { get; set; }
        public AlertSettings Settings { get; private set; }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>Keeps the event sender for the ACD clients' surrogates; false: no ACD server.</summary>
        public bool Initialize(UdpEventSender udpSender)
        {
            sender = udpSender;
            LogUtil.Log("AcdProxy.Initialize: no ACD server is installed");
            return IsAcdAvailable;
        }

        public bool IsAcdAvailable { get { return false; } }
        public bool IsAcdInstalled { get { return false; } }
        public string AcdVersion { get { return string.Empty; } }

        public UdpEventSource AddSurrogate(Guid id, IPEndPoint ep)
        {
            if (sender == null)
                return null;
            UdpEventSource src = sender.Sources.Find(id);
            if (src == null)
            {
                src = new UdpEventSource(id, ep);
                sender.AddSource(src);
            }
            return src;
        }

        public void RemoveSurrogate(Guid id)
        {
            if (sender != null)
                sender.RemoveSource(id);
        }

        public bool SendNotify(Guid id, IPEndPoint receiver)
        {
            return sender != null && sender.SendNotify(id, receiver);
        }

        /// <summary>The abandoned-call manager lives in the ACD server.</summary>
        public MarshalByRefObject GetAbandonMgr()
        {
            return null;
        }

        public IDNamePair[] ListAgents() { lock (sync) return agents.ToArray(); }
        public IDNamePair[] ListGroups() { lock (sync) return groups.ToArray(); }

        public void UpdateSettings(AlertSettings settings)
        {
            Settings = settings;
        }

        /// <summary>The users in agent mode become the agent list (ID and desk set extension).</summary>
        public void CheckUsers(List<UcUserSetting> users)
        {
            List<IDNamePair> list = new List<IDNamePair>();
            foreach (UcUserSetting u in users)
            {
                if (u.AgentMode)
                    list.Add(new IDNamePair(u.DesksetExt, u.UserID));
            }
            lock (sync) agents = list;
        }

        public void SyncTrunkGroups(DeviceDescriptorList devices, List<UcTrunkGroup> trunkGroups)
        {
            List<IDNamePair> list = new List<IDNamePair>();
            foreach (UcTrunkGroup g in trunkGroups)
                list.Add(new IDNamePair(g.GroupNum.ToString(), g.ToString()));
            lock (sync) groups = list;
        }

        public void PushTrunkState(int trunk, AcdCommon.CallStates state, string info)
        {
            lock (sync) trunkStates[trunk] = state;
        }

        public AcdCommon.CallStates GetTrunkState(int trunk)
        {
            AcdCommon.CallStates state;
            lock (sync) return trunkStates.TryGetValue(trunk, out state) ? state : default(AcdCommon.CallStates);
        }

        /// <summary>ext is null when the name belongs to the trunk itself.</summary>
        public void SetCallerName(int trunk, string ext, string name)
        {
            lock (sync) callerNames[trunk] = name;
        }

        public void ConferenceJoin(string ext, int trunk, bool fore)
        {
            lock (sync)
            {
                List<string> members;
                if (!conferences.TryGetValue(trunk, out members))
                    conferences[trunk] = members = new List<string>();
                if (!members.Contains(ext))
                    members.Add(ext);
            }
        }

        public void ConferenceLeave(string ext, int trunk)
        {
            lock (sync)
            {
                List<string> members;
                if (conferences.TryGetValue(trunk, out members))
                    members.Remove(ext);
            }
        }

        public void ConferenceEnd(int trunk)
        {
            lock (sync) conferences.Remove(trunk);
        }
    }
}
