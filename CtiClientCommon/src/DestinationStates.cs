/*
 * Enumerates the destination operations that ICtiClient.EnableDestination accepts, from NoDest
 * through PhMsg.
 */
namespace CtiClientCommon
{
    public enum DestinationStates
    {
        /// <summary>
        /// NoDest is first and has no explicit value, so it is the default of this enum; inserting
        /// a member earlier renumbers every later one.
        /// </summary>
        NoDest,
        Transfer,
        Conference,
        Park,
        Unpark,
        Dial,
        Page,
        Answer,
        Hold,
        Unhold,
        Blind,
        Forward,
        Pickup,
        Barge,
        CustMsg,
		Redirect,
		Night,
        GroupPickup,
		Dnd,
		Redial,
		QMsg,
		PhMsg
	}

}
