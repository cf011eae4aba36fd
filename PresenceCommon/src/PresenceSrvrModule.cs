/*
 * Defines the server's shared enumerations: presence states, call-forward modes, animation styles
 * and user privilege levels. Each member has an explicit number, so converting integers to these
 * enums keeps its meaning only while those numbers stay unchanged.
 */
using System.Windows;
using System.Runtime.CompilerServices;
using System.Windows.Forms;



namespace PresenceCommon
{
    #region Enumerations
    public enum PresenceStates
    {
        InTheOffice = 0,
        OnVacation = 1,
        BusinessTravel = 2,
        InMeeting = 3,
        OutToLunch = 4,
        Sick = 5,
        GoneForTheDay = 6,
        OutOfOffice = 7,
        Unavailable = 8,
        UserDefined1 = 9,
        UserDefined2 = 10,
        UserDefined3 = 11,
        UserDefined4 = 12,
        /// <summary>
        /// Unknown takes 13, after the four user-defined states.
        /// </summary>
        Unknown = 13,
    };

    public enum PresenceForwardMode
    {
        DoNotForward = 0,
        ForwardImmediate = 1,
        DoNotDisturb = 2,
        ForwardBothRinging = 3,
        DoNotChangeForward = 4
    };

    public enum PresenceAnimationStyles
    {
        BURST = 0,
        WIPE = 1,
    };

    public enum Privilege
    {
        ADMIN = 0,
        ATTENDANT = 1,
        NONE = 2,
        USER = 3
    };
    #endregion
}
