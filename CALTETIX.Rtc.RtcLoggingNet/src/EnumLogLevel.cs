namespace CALTETIX.Rtc.RtcLoggingNet
{
    /// <summary>
    /// ログレベル (the values of Constant.LOG_LEVEL_*), used by the callers' LogUtil.
    /// </summary>
    public enum EnumLogLevel
    {
        LOG_APPMCH_LVL_FATAL = Constant.LOG_LEVEL_FATAL,
        LOG_APPMCH_LVL_ERROR = Constant.LOG_LEVEL_ERROR,
        LOG_APPMCH_LVL_WARNING = Constant.LOG_LEVEL_WARNING,
        LOG_APPMCH_LVL_INFO = Constant.LOG_LEVEL_INFO,
        LOG_APPMCH_LVL_DEBUG = Constant.LOG_LEVEL_DEBUG
    }
}
