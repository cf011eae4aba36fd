/*
 * Defines a set of named agent states whose members take implicit integer values counting up from
 * zero.
 */
namespace AcdClient
{
    public enum AgentStates
    {
        /// <summary>
        /// Being 0, AgentAvailable is the default value of any unset AgentStates field.
        /// </summary>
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
    };
}
