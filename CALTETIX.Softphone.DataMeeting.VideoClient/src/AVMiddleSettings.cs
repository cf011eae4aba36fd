/*
 * Exposes the video middleware's sender and receiver parameters as read-only, application-scoped
 * settings. Each property looks up its value by its own name in the settings store and casts it to
 * the declared type. When the .config gives no value, the DefaultSettingValue string is converted
 * to that type instead. All reads go through the one shared Default instance.
 */
using System.Configuration;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// The video middleware's parameters for the sender and the receiver, read from the
    /// program's .config (applicationSettings section
    /// "CALTETIX.Softphone.DataMeeting.Video.AVMiddleSettings"); the defaults are the values the
    /// parameter classes start with.
    /// </summary>
    public sealed class AVMiddleSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that reads from several threads are serialized. One
        /// instance is created when the class is first used, and every caller shares it.
        /// </summary>
        private static AVMiddleSettings defaultInstance = (AVMiddleSettings)Synchronized(new AVMiddleSettings());

        public static AVMiddleSettings Default { get { return defaultInstance; } }

        /// <summary>
        /// Application-scoped settings have no setter and can't be saved from code, so changing one
        /// means editing the .config. The string key must match a property name exactly, or the
        /// indexer throws SettingsPropertyNotFoundException.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("0")]
        public ushort Sender_EventLevel { get { return (ushort)this["Sender_EventLevel"]; } }

        /// <summary>
        /// The default of 384000 is three times Sender_BitRate_High's default of 128000. The two
        /// are read separately.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("384000")]
        public int Sender_AverageBitRate { get { return (int)this["Sender_AverageBitRate"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool Sender_DataPartitioned { get { return (bool)this["Sender_DataPartitioned"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool Sender_HeaderExtensionCode { get { return (bool)this["Sender_HeaderExtensionCode"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("1")]
        public ushort Sender_InitialSeqNo { get { return (ushort)this["Sender_InitialSeqNo"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("0")]
        public ushort Sender_InitialTimeStamp { get { return (ushort)this["Sender_InitialTimeStamp"]; } }

        /// <summary>
        /// Sender_Level and Sender_Profile are short, unlike the unsigned sender values, so a
        /// negative number in the .config converts instead of failing.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("0")]
        public short Sender_Level { get { return (short)this["Sender_Level"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("1")]
        public ushort Sender_MirrorMode { get { return (ushort)this["Sender_MirrorMode"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("15")]
        public int Sender_N { get { return (int)this["Sender_N"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("1")]
        public ushort Sender_OverlayMode { get { return (ushort)this["Sender_OverlayMode"]; } }

        /// <summary>
        /// Sender_TargetVideoPacketLength's default of 11200 is exactly 8 × 1400. The two settings
        /// are independent, so changing one leaves the other as it is.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("1400")]
        public uint Sender_PacketSize { get { return (uint)this["Sender_PacketSize"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("98")]
        public ushort Sender_PayloadType { get { return (ushort)this["Sender_PayloadType"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("0")]
        public short Sender_Profile { get { return (short)this["Sender_Profile"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("1")]
        public ushort Sender_RenderType { get { return (ushort)this["Sender_RenderType"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool Sender_ResyncMarkerDisable { get { return (bool)this["Sender_ResyncMarkerDisable"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool Sender_ReversibleVLC { get { return (bool)this["Sender_ReversibleVLC"]; } }

        /// <summary>
        /// This is an int so that the default -1 converts; a uint property could not hold it.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("-1")]
        public int Sender_SendSocketBufferSize { get { return (int)this["Sender_SendSocketBufferSize"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("11200")]
        public int Sender_TargetVideoPacketLength { get { return (int)this["Sender_TargetVideoPacketLength"]; } }

        /// <summary>
        /// The three bit-rate tiers halve at each step: 128000, 64000, 32000. The frame-rate tiers
        /// below go 30, 15, 5.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("128000")]
        public int Sender_BitRate_High { get { return (int)this["Sender_BitRate_High"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("64000")]
        public int Sender_BitRate_Normal { get { return (int)this["Sender_BitRate_Normal"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("32000")]
        public int Sender_BitRate_Low { get { return (int)this["Sender_BitRate_Low"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("30")]
        public ushort Sender_FrameRate_High { get { return (ushort)this["Sender_FrameRate_High"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("15")]
        public ushort Sender_FrameRate_Normal { get { return (ushort)this["Sender_FrameRate_Normal"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("5")]
        public ushort Sender_FrameRate_Low { get { return (ushort)this["Sender_FrameRate_Low"]; } }

        /// <summary>
        /// This defaults to 2, while Sender_EventLevel defaults to 0. Each is read on its own.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("2")]
        public ushort Receiver_EventLevel { get { return (ushort)this["Receiver_EventLevel"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("1")]
        public ushort Receiver_MirrorMode { get { return (ushort)this["Receiver_MirrorMode"]; } }

        /// <summary>
        /// This is a uint, so a negative value in the .config fails conversion instead of being
        /// read.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("5000")]
        public uint Receiver_DecodingSessionTimeout { get { return (uint)this["Receiver_DecodingSessionTimeout"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("1")]
        public ushort Receiver_OverlayMode { get { return (ushort)this["Receiver_OverlayMode"]; } }

        /// <summary>
        /// Unlike the other mode values, this one is a uint, not a ushort, so the configured value
        /// must fit that type.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("1")]
        public uint Receiver_UseRenderingMode { get { return (uint)this["Receiver_UseRenderingMode"]; } }

        /// <summary>
        /// This has the same default of 98 as Sender_PayloadType. They are separate settings, so
        /// editing only one makes them differ.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("98")]
        public ushort Receiver_PayloadType { get { return (ushort)this["Receiver_PayloadType"]; } }

        /// <summary>
        /// Like the sender's buffer size, this is an int so that the default -1 converts.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("-1")]
        public int Receiver_RecvSocketBufferSize { get { return (int)this["Receiver_RecvSocketBufferSize"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("1")]
        public ushort Receiver_RenderType { get { return (ushort)this["Receiver_RenderType"]; } }
    }
}
