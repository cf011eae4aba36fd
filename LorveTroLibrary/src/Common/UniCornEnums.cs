/*
 * Byte-sized enums that give readable names to the element-type and message-type constants of
 * UniCornConst. Request code can use these names while every value stays one byte wide.
 */
namespace LorveTroLibrary.Common
{
    /// <summary>
    /// Information element IDs of the requests, from the ET_ constants in UniCornConst.
    /// </summary>
    public enum UniCornElementID : byte
    {
        /// <summary>
        /// Because these are byte enums, every constant must be a compile-time value from 0 to 255;
        /// otherwise the build fails.
        /// </summary>
        Application_Type = UniCornConst.ET_APPLICATION_TYPE,
        User_ID = UniCornConst.ET_USER_ID,
        System_ID = UniCornConst.ET_SYSTEM_ID,
        Extension_Number = UniCornConst.ET_EXTENSION_NUMBER,
        /// <summary>
        /// From here on, several names differ from their constants (ET_PASSWORD, ET_KEEP_ALIVE,
        /// ET_BUDDY_ACTION_INFORMATION for List_Entities), so look up values by constant name.
        /// </summary>
        Registration_Password = UniCornConst.ET_PASSWORD,
        KeepAlive_Timer = UniCornConst.ET_KEEP_ALIVE,
        Telephone_Presence_Notify = UniCornConst.ET_TELEPHONE_PRESENCE_NOTIFY,
        Interface_Revision = UniCornConst.ET_INTERFACE_REVISION,
        Im_Listener_Port = UniCornConst.ET_LISTENER_PORT,
        Presence_Changing = UniCornConst.ET_PRESENCE,
        Call_History_List_Request = UniCornConst.ET_CALL_HISTORY_CONTENT,
        Application_Version_Information = UniCornConst.ET_APPLICATION_VERSION_INFO,
        List_Entities = UniCornConst.ET_BUDDY_ACTION_INFORMATION
    }

    /// <summary>
    /// Message types the client sends, from the MT_ constants in UniCornConst.
    /// </summary>
    public enum UniCornMessageTypes : byte
    {
        RegistrationRequest = UniCornConst.MT_REQUEST_REGISTRATION,
        UnRegistrationRequest = UniCornConst.MT_REQUEST_UNREGISTRATION,
        BuddyListUpdatingRequest = UniCornConst.MT_REQUEST_BUDDY_LIST_UPDATE,
        GetBuddyListRequest = UniCornConst.MT_REQUEST_BUDDY_LIST_INFORMATION,
        PresenceChangingRequest = UniCornConst.MT_REQUEST_PRESENCE_CHANGE,
        GetCallHistoryListRequest = UniCornConst.MT_REQUEST_CALL_HISTORY_LIST,
        /// <summary>
        /// The only response type in this enum; the others are requests.
        /// </summary>
        KeepAliveResponse = UniCornConst.MT_RESPONSE_KEEPALIVE
    }
}
