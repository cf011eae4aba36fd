namespace PelraVio.Network.RFW.ReparteeVMInterface.Defs
{
    /// <summary>
    /// Call states that the RCI state notification reports (OnStateChange), named after what the
    /// client does with them; the values are the server's box states in Consts (BXS_*).
    /// </summary>
    public enum COMMAND_STATES : uint
    {
        DQS_PLAY_GREETING = Consts.BXS_A_GREET,
        DQS_GREETING_END = Consts.BXS_A_GREET_COPY_SCREEN,
        DQS_LEAVE_MESSAGE_START = Consts.BXS_A_RECORD_MSG,
        DQS_LEAVE_MESSAGE_END = Consts.BXS_A_MSG_LEFT,
        DQS_OFFLINE = Consts.BXS_A_CALL_ABANDONED,
        DQS_OFFERED = Consts.BXS_V_OFFER_XFER1,
        DQS_OFFERING_FORWARD = Consts.BXS_V_OFFER_ROUTE1,
        DQS_OFFERING_HOLD = Consts.BXS_V_OFFER_HOLD1,
        DQS_OFFERING_MONITOR = Consts.BXS_V_WEASEL
    }
}
