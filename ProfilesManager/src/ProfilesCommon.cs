using System;
using System.Collections;
using System.Xml.Serialization;
using PresenceCommon;

namespace ProfilesCommon
{
    /// <summary>
    /// A company's profile, shared by the profiles server and its clients: the company and the
    /// phone numbers its calls come in on.
    /// </summary>
    [Serializable]
    public class CompanyProfile : ICloneable
    {
        public string UniqueID = Guid.NewGuid().ToString();
        public string CompanyName = string.Empty;

        [XmlArray("InboundPhoneNumbers")]
        [XmlArrayItem("Number", typeof(NameAndNumber))]
        public ArrayList InboundPhoneNumbers = new ArrayList();

        public object Clone()
        {
            CompanyProfile copy = (CompanyProfile)MemberwiseClone();
            copy.InboundPhoneNumbers = new ArrayList(InboundPhoneNumbers);
            return copy;
        }

        public override string ToString()
        {
            return CompanyName;
        }
    }
}

namespace ProfilesCommon.ProfilesSrvrGlu
{
    /// <summary>
    /// Members take implicit values in declaration order; client and server must agree on them.
    /// </summary>
    public enum PROFILES_CLIENT_EVENTS
    {
        ADD_PROFILE,
        LOG,
        REMOVE_PROFILE,
        RESTART,
        UPDATE_PROFILE
    }

    public enum PROFILES_SERVER_EVENTS
    {
        LOG,
        RUN_FROM_LOG,
        SAVE_DATABASE
    }

    public delegate void ProfilesClientEventDelegate(PROFILES_CLIENT_EVENTS evt, object arg);

    public delegate void ProfilesServerEventDelegate(PROFILES_SERVER_EVENTS evt, object arg);

    /// <summary>
    /// Contract of the profiles object that clients reach by remoting.
    /// </summary>
    public interface IProfilesGlue
    {
        bool Dirty { get; }
        string logFile { get; set; }
        Hashtable ProfilesList { get; }
        bool AddProfile(CompanyProfile item);
        void no_op();
        bool RemoveProfile(CompanyProfile item);
        bool RemoveProfile(string ID);
        void RunFromLog(string fileName);
        void Shutdown();
        bool UpdateProfile(CompanyProfile item);
        event ProfilesClientEventDelegate ProfilesClientEvent;
        event ProfilesServerEventDelegate ProfilesServerEvent;
    }

    /// <summary>
    /// Passed by reference, so the server calls ProfilesClientEventHandler through a proxy and the
    /// call runs in the client's process, raising ProfilesClientEvent there.
    /// </summary>
    public class GluEventWrapper : MarshalByRefObject
    {
        public event ProfilesClientEventDelegate ProfilesClientEvent;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void ProfilesClientEventHandler(PROFILES_CLIENT_EVENTS evt, object arg)
        {
            ProfilesClientEventDelegate handler = ProfilesClientEvent;
            if (handler != null)
                handler(evt, arg);
        }
    }
}
