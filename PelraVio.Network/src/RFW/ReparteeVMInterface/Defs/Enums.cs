namespace PelraVio.Network.RFW.ReparteeVMInterface.Defs
{
    /// <summary>
    /// CommandCode and CommandResultCode values are cast directly to and from the numbers on the
    /// wire, so they must not be renumbered. A command is written to the server as a UInt16 and
    /// comes back in the low byte of a result message, and a result code comes back in the high
    /// byte. Both must therefore stay between 0 and 255 to round-trip. A code outside the defined
    /// members still casts without error and reaches handlers as an undefined enum value.
    /// ConnectionEndedReason is never sent to the server. HandleServerMessage chooses it from the
    /// event code it receives, so reordering its members only changes the underlying integers that
    /// subscribers may have stored.
    /// </summary>
    public class Enums
    {
        #region Enumerations
        /// <summary>
        /// Defines the VM server command values.
        /// </summary>
        public enum CommandCode : int
        {
            /// <summary>
            /// Connects the port to the call.
            /// </summary>
            VC_CMD_TAKE_CALL = 0x0001,

            /// <summary>
            /// Places the call on hold.  For Repartee users, the call is added to the queue based on the ID chosen when the RPC session is opened.
            /// </summary>
            VC_CMD_REQ_HOLD = 0x0002,

            /// <summary>
            /// Instructs the VM server to take a message.
            /// </summary>
            VC_CMD_TAKE_MSG = 0x0003,

            /// <summary>
            /// Not used.
            /// </summary>
            VC_CMD_ASK_WHO = 0x0004,

            /// <summary>
            /// Instructs the VM server to play the recipient's name to the caller.
            /// </summary>
            VC_CMD_SAY_WHO = 0x0005,

            /// <summary>
            /// Instructs the VM server to route the call to the specified extension.
            /// </summary>
            VC_CMD_ROUTE = 0x0006
        }


        /// <summary>
        /// Defines result codes that the VM server can return for commands it receives.
        /// </summary>
        public enum CommandResultCode : int
        {
            /// <summary>
            /// The command succeeded.
            /// </summary>
            VC_SUCCESS = 0x0000,

            /// <summary>
            /// The caller refused to cooperate with the action (e.g., being placed on hold)
            /// due to being offered a message box or to being given the name of the target recipient.
            /// </summary>
            VC_CALLER_REFUSED = 0x0001,

            /// <summary>
            /// Server policy rejected the command.
            /// </summary>
            VC_REJECTED = 0x0002,

            /// <summary>
            /// No message was available to the caller.
            /// </summary>
            VC_NOMSG = 0x0003,

            /// <summary>
            /// The transfer recipient has not answered in a timely fashion.
            /// </summary>
            VC_DIDNT_ANSWER_RNA = 0x0004,

            /// <summary>
            /// The transfer recipient has gone &quot;do not disturb.&quot;
            /// </summary>
            VC_DIDNT_ANSWER_DND = 0x0005,

            /// <summary>
            /// The transfer recipient is currently busy.
            /// </summary>
            VC_DIDNT_ANSWER_BUSY = 0x0006,

            /// <summary>
            /// The command was pre-empted by another command.
            /// </summary>
            VC_SUPERSEDED = 0x0007,

            /// <summary>
            /// Policy dictates that the maximum number of recipients are on hold for this RPC session.
            /// </summary>
            VC_MAX_LINES_HOLDING = 0x0008
        }


        /// <summary>
        /// Defines the various reasons that a server connection may end prematurely.
        /// </summary>
        public enum ConnectionEndedReason
        {
            /// <summary>
            /// Indicates that the server has been stopped or restarted.
            /// </summary>
            ServerShutdown,

            /// <summary>
            /// Indicates that the server is configured to kill all RPC sessions when a new session is established.
            /// </summary>
            ReceivedKillMessage,

            /// <summary>
            /// Indicates that the communications link has gone down for some reason or the remote
            /// procedure has become unresponsive.
            /// </summary>
            TimedOut
        }


        /// <summary>
        /// Defines the state that the voice messaging will complete the makeCall function in.
        /// </summary>
        public enum MakeCallStatus
        {
            /// <summary>
            /// Indicates that a call has been placed to the subscriber and the voice messaging system is waiting for
            /// the subscriber to answer to play the call target(s) on hold.
            /// </summary>
            /// <seealso cref="ReparteeVm.MakeCallStatusDelegate"/>
            CallingSubscriber,


            /// <summary>
            /// Indicates that the subscriber has answered, and the voicemail messaging system is in the process of
            /// playing the call target(s).
            /// </summary>
            /// <seealso cref="ReparteeVm.MakeCallStatusDelegate"/>
            CallingTarget,


            /// <summary>
            /// Indicates that the messaging server has successfully made the call to all of the requested targets,
            /// according to the CallHolding policy.
            /// </summary>
            /// <seealso cref="ReparteeVm.MakeCallStatusDelegate"/>
            CompletedSuccessfully,


            /// <summary>
            /// The messaging server could not complete the makeCall function.  This should only occur if the
            /// subscriber does not answer.  Call progress failure results for the call target(s) will always produce
            /// a successful call.
            /// <para>
            /// This value could also occur if an error occurs and the messaging server is shutting down.
            /// </para>
            /// </summary>
            /// <seealso cref="ReparteeVm.MakeCallStatusDelegate"/>
            Aborted,
        }
        #endregion
    }
}
