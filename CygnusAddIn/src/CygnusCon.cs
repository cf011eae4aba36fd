/*
 * Enumerations for connection status, destination operation states and about-box targets. The
 * first two give every member an explicit integer, so adding a member never shifts the others'
 * values.
 */
using System;

namespace CygnusAddIn
{
    public enum StatusCodes
    {
        Online = 0,
        NoSettings = 1,
        ServerUnavailable = 2,
        InvalidUser = 3,
        InvalidPassword = 4,
        NoDevice = 5,
        DeviceInUse = 6,
        NoLicense = 7,
        UnknownError = 8,
        Offline = 9
    }

    /// <summary>
    ///   Destination state codes
    ///   See the Cygnus Reference Guide for interpretation and behavior
    /// </summary>
    public enum DestinationStates 
    {
        NoDest = 0,
        Transfer = 1,
        Conference = 2,
        Park = 3,
        Unpark = 4,
        Dial = 5,
        Page = 6,
        Answer = 7,
        Hold = 8,
        Unhold = 9,
        Blind = 10,
        Forward = 11,
        Pickup = 12,
        Barge = 13,
        CustMsg = 14,
        Redirect = 15,
        Night = 16,
        GroupPickup = 17,
        Dnd = 18,
        Redial = 19,
        QMsg = 20,
        PhMsg = 21
    }
    /// <summary>
    /// Only Administrator is given a value; Console and Directory follow implicitly as 1 and 2.
    /// </summary>
    public enum AboutEnum
    {
        Administrator = 0,
        Console,
        Directory
    }

} // End of namespace
