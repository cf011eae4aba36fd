namespace PelraVio.Network.RFW
{
    /// <summary>
    /// RPC packet header types (the RH_* values of 001's RPC/Defs/Consts.cs).
    /// </summary>
    public enum RpcHeaderType : short
    {
        RH_INVALID = -1,
        RH_CALL = 1,
        RH_RETURN = 2,
        RH_IDENTIFY = 3,
        RH_IDENTRESP = 4,
        RH_CALL_NORETURN = 5,
        RH_NODEADDRESS = 6
    }

    /// <summary>
    /// RCI remote function ids (FN_Rci* of 001's RPC/Defs/Consts.cs).
    /// </summary>
    public static class ReparteeFunctionId
    {
        public const ushort OpenRciSession = 200;
        public const ushort CloseRciSession = 201;
        public const ushort ServerNotify = 202;
        public const ushort OpenBoxLink = 203;
        public const ushort CloseBoxLink = 204;
        public const ushort GetUserInfo = 209;
        public const ushort SetPromptPolicies = 211;
        public const ushort GetFirstGreeting = 214;
        public const ushort GetNextGreeting = 215;
        public const ushort SetTransferDelay = 216;
    }

    /// <summary>
    /// Return code of a successful remote call.
    /// </summary>
    public static class ReparteeReturnCode
    {
        public const short Ok = 0;
    }

    /// <summary>
    /// RCI protocol versions written when a session opens.
    /// </summary>
    public enum RciVersion : short
    {
        ThirdVersion = 3,
        FourthVersion = 4
    }

    /// <summary>
    /// VM-TAPI remote function ids (FN_line* of 001's RPC/Defs/Consts.cs) and the id under which
    /// the server calls back into the client (FN_execCallback).
    /// </summary>
    public enum VmRpcId : ushort
    {
        OpenLine = 100,
        CloseLine = 101,
        EndTransfer = 102,
        StartTransfer = 103,
        Dial = 104,
        StartOutgoingCall = 105,
        DropCall = 106,
        Callback = 182
    }

    /// <summary>
    /// VOX (4-bit ADPCM, 12-bit samples) decoder constants and RCI sizes.
    /// </summary>
    public static class ReparteeConstants
    {
        public const int NumBitsMaskTwoChannels = 4;
        public const byte LowNybbleMask = 0x0F;
        public const byte SampleMask = 0x07;
        public const byte PolarityMask = 0x08;
        public const int SampleSsShiftRight = 3;
        public const int SsShiftLeft = 4;
        public const short MaxResolvedSampleValue = 2047;
        public const short MinResolvedSampleValue = -2048;
        public const short IndexNoMaxValue = 48;
        public const int LastIndexIntoReverseIndexTable = 1552;
        public const short ChokeTransferReleaseDelay = 3000;
        public const int MaxPmbNameLength = 10;
    }
}
