namespace Vision.Data
{
    /// <summary>
    /// Logger built on LogUtil.
    /// </summary>
    public class Logger : LogUtil
	{
	}
}
