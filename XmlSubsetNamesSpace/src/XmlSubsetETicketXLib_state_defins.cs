namespace XmlSubsetNamesSpace
{
    /// <summary>
    /// Return and state codes of XmlSubsetClass. DONE is 0, the value DataSetClass.DeleteXml gives
    /// when it has deleted; LOCK and UNLOCK are the 81 and 80 that IsLockModeXmlFileMethod reports
    /// for a locked and an unlocked file. The rest are distinct error codes.
    /// </summary>
    public static class XmlSubsetETicketXLib_state_defins
    {
        public const long API_RETURN_CODE_DONE = 0;
        public const long API_ERR_CODE_XML_ENGINE_IS_NULL = 1;
        public const long XMLSUBSET_ETICKETXLIB_STATE_PATH = 2;
        public const long XMLSUBSET_ETICKETXLIB_STATE_NO_ORGNAL_DATA = 3;
        public const long XMLSUBSET_ETICKETXLIB_STATE_BUSY = 4;
        public const long XMLSUBSET_ETICKETXLIB_STATE_UNLOCK = 80;
        public const long XMLSUBSET_ETICKETXLIB_STATE_LOCK = 81;
        public const long XMLSUBSET_ETICKETXLIB_STATE_LOCK_PER = 82;
        public const long XMLSUBSET_ETICKETXLIB_STATE_UNLOCK_PER = 83;
    }
}
