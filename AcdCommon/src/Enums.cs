/*
 * Defines the enumerations shared across the program, several of which line up by numeric value
 * with the text arrays in Constants.
 */
namespace AcdCommon
{
    /// <summary>
    /// Order matches Constants.RecordTypeNames, which gives each member's name as a string.
    /// </summary>
    public enum CallRecordTypes
    {
        Ringing,
        AnswerACD,
        DoneACD,
        Queued,
        Abandon,
        Login,
        AgentState,
        NonACD,
        NoAnswer,
        Night,
        Overflow,
        AutoAttendant
    }

    public enum CallbackReason
    {
        None = 0,
        CalledBack = 1,
        AutoClear = 2,
        Manual = 3
    }

    /// <summary>
    /// Values 0 through 14 index Constants.CallStateText; the members from CallProceeding on have
    /// no text there.
    /// </summary>
    public enum CallStates
    {
        CallIdle,
        CallActive,
        CallHold,
        CallRinging,
        CallQueued,
        CallOverflow,
        CallAbandoned,
        CallNoAnswer,
        CallNight,
        CallDialOut,
        CallAutoAttendant,
        CallMonitor,
        CallBreakin,
        CallSplit,
        CallEmergency,
        CallProceeding,
        CallTransferred,
        CallJoin,
        CallLeave,
        CallParked
    }

    public enum CallDirection
    {
        Inbound,
        Outbound
    }

    public enum AgentTypes
    {
        Agent,
        Supervisor
    }

    /// <summary>
    /// AllStates is set to -1 so that AgentAvailable starts at 0, and values 0 through 14 index
    /// Constants.AgentStateText.
    /// </summary>
    public enum AgentStates
    {
        AllStates = -1,
        AgentAvailable,
        AgentBreak,
        AgentBusy,
        AgentNonAcd,
        AgentOut,
        AgentRinging,
        AgentWrap,
        AgentNoAnswer,
        AgentSuperMonitor,
        AgentSuperBreakin,
        AgentSuperSplit,
        AgentWait,
        SuperMonitor,
        SuperBreakin,
        AgentEmergency,
        AgentAcdPickup
    }

    /// <summary>
    /// AlertHandler.PollWorker raises Add, Change and Delete for queue differences.
    /// </summary>
    public enum AlertTypes
    {
        Add,
        Change,
        Delete,
        Settings,
        StatusUpdate,
        CallerAdded,
        CallerRemoved,
        AlertConfigChanged
    }

    public enum CallTypes
    {
        Inbound,
        Outbound,
        Missed,
        All
    }
}
