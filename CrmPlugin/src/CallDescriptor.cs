/*
 * Plain data holder for one call's numbers, identifier, state, direction, trunk and timestamps.
 */
using System;
namespace CrmPlugin
{
    internal class CallDescriptor
    {
        internal string CallerID;
        internal string CalledID;
        internal string CallID;
        internal CallStates State;
        internal Direction Direct;
        internal int Trunk;
        internal DateTime CreateTime;
        internal DateTime ChangeTime;
        /// <summary>
        /// Defaults to an outgoing call with empty strings, trunk 0 and Unknown state; the two
        /// DateTime.Now reads can differ slightly.
        /// </summary>
        internal CallDescriptor()
        {
            CreateTime = DateTime.Now;
            ChangeTime = DateTime.Now;
            Trunk = 0;
            Direct = Direction.Outgoing;
            CallID = "";
            CalledID = "";
            CallerID = "";
            State = CallStates.Unknown;
        }
    }
}
