namespace Constants
{
    /// <summary>
    /// Values are implicit, so reordering members changes their numbers.
    /// </summary>
    public enum NotifyType : int
    {
        ABANDONED_CALL,     //0 
        MISSED_CALL,        //1
        VOICEMAIL,          //2
        AcdAlert,           //3 ACD alert (075 CtiClient)
        CallLog,            //4 call log alert (075 CtiClient, 020 CtiConsole)
    }

    public enum ServiceCommands : int
    {
         /// <summary>
         /// Windows service custom commands must be 128-255; lower values are reserved.
         /// </summary>
         BACKUP = 0x80,
    }





}
