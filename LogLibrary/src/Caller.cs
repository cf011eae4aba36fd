namespace LogLibrary
{
    /// <summary>
    /// For those who call the log.
    /// <remarks>
    /// CtiOcx:The log module that is used to implement CtiOcx(supplied by passive side).
    /// <para></para>
    /// License:The log module that is used to implement license interface.
    /// <para></para>
    /// ContactLibrary:The log module that is used to implement IM Presence and UCAPP.
    /// </remarks>
    /// </summary>
    public enum Caller
    {
        /// <summary>
        /// Write maps each value to its own enable flag and name. A value it does not list is
        /// written with an empty module name.
        /// </summary>
        CtiOcx,
        XmlPro,
        License,
        ContactLibrary,//for IM and App
        IMPreLibrary,
        Application,
        // used by 012 LorveTroLibrary
        UC100,
        UC600,
        Uc600PersnalDataBase,
        LogLorveTroLibrary,
    }
}
