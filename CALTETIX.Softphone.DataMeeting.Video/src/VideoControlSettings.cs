using System;
using System.Configuration;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// The video's per-user settings (userSettings section
    /// "CALTETIX.Softphone.DataMeeting.Video.VideoControlSettings").
    /// </summary>
    public sealed class VideoControlSettings : ApplicationSettingsBase
    {
        private static VideoControlSettings defaultInstance = (VideoControlSettings)Synchronized(new VideoControlSettings());

        public static VideoControlSettings Default { get { return defaultInstance; } }

        /// <summary>1 normal, 2 beside one data tool, 3 beside two.</summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public int VideoQuality { get { return (int)this["VideoQuality"]; } set { this["VideoQuality"] = value; } }

        /// <summary>At the meeting's start: 1 send and receive, 2 receive only, 3 nothing.</summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public int AutoStart { get { return (int)this["AutoStart"]; } set { this["AutoStart"] = value; } }

        [UserScopedSetting, DefaultSettingValue("00000000-0000-0000-0000-000000000000")]
        public Guid CaptureDeviceGuid { get { return (Guid)this["CaptureDeviceGuid"]; } set { this["CaptureDeviceGuid"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string CaptureDeviceName { get { return (string)this["CaptureDeviceName"]; } set { this["CaptureDeviceName"] = value; } }

        /// <summary>How long (ms) the send/receive buttons stay locked after a press.</summary>
        [ApplicationScopedSetting, DefaultSettingValue("1000")]
        public uint ToggleButtonLockTime { get { return (uint)this["ToggleButtonLockTime"]; } }
    }
}
