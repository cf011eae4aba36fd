/*
 * Bundles five separate settings objects into one Serializable profile that can be stored or
 * passed around as one unit. Every section starts out null, and the properties only pass values
 * through, so a caller must assign each section before reading it.
 */
using System;
using ElriNia;
using TorvoTix.QuickMessage;

namespace CtiClientCommon
{
    [Serializable]
    public class SharedProfile
    {
        private ConfigSettings _configSettings = null;
        private CygSettings _cygSettings = null;
        private PhoneMsgTemplates _phoneMsgTemplates = null;
        private QDataMsg _qDataMsg = null;
        private UserSettings _userSettings = null;
        
        public ConfigSettings Config_Settings { get { return _configSettings; } set { _configSettings = value; } }
        public CygSettings Cyg_Settings { get { return _cygSettings; } set { _cygSettings = value; } }
        public PhoneMsgTemplates Phone_Msg_Templates { get { return _phoneMsgTemplates; } set { _phoneMsgTemplates = value; } }
        public QDataMsg Q_Data_Msg { get { return _qDataMsg; } set { _qDataMsg = value; } }
        public UserSettings User_Settings { get { return _userSettings; } set { _userSettings = value; } }
    }
}
