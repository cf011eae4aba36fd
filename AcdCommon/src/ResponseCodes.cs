namespace AcdCommon
{
	/// <summary>
	/// Answer of the report manager's login, logoff and ping calls.
	/// </summary>
	public enum ResponseCodes
	{
		Success,
		Failure
	}
}
