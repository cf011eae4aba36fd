/*
 * Declares enum codes for button images, call images and accelerator actions, with explicit values
 * given only for the image codes.
 */
namespace CtiClientCommon
{
    /// <summary>
    /// Values used for indexing normal call/button images
    /// </summary>
    public enum ButtonImages
    {
        Dial = 0,
        Drop = 1,
        Answer = 2	    
    }

    public enum CallImages
    {
        Active = 0,
        Held = 1,
        Ringing = 2,
        Parked = 3,
        Message = 4,
        /// <summary>
        /// Idle breaks the run at 10 rather than following Message at 5.
        /// </summary>
        Idle = 10	    
    };

    public enum Accelerators
    {
        Unspecified = 0,        // No action specified
        /// <summary>
        /// Each later member takes the previous value plus one, so inserting or reordering members
        /// renumbers everything after that point.
        /// </summary>
        Answer,
        Hold,
        Transfer,
        Drop,
        Dial,
        Conference,
        Message,
        Record,
        Page,
        Park,
        Unpark,
        Night,
        Forward,
        Pickup,
        GroupPickup,
        DND,
        CustomMessage,
        Barge,
        BackgroundMusic,
        VoiceOver,
        CallbackRequest,
        AutoCallback,
        AutoRedial,
        LastNumberRedial,
        Redirect,
        VoiceMail,
        GroupPickupOther,
        Note,
        PhoneMsg,
        Video,
        Whiteboard,
        Sharing,
        Chat,
        FTP,
        SwitchLogin,
        PhoneImage,
        Headset,
        CustomWindow,
        XLMeeting,
        DataConference,
        SwitchVoiceSignaling,
        IM
  };

}
