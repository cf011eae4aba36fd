/*
 * Exceptions from opening a session: RciSession.Open rethrows VmConnectionException and its
 * credential and server subtypes unwrapped.
 */
namespace BELNETIA.Network.Repartee.VMInterface
{
	public class VmConnectionException : VmException
	{
		public VmConnectionException (string message) : base(message)
		{
		}
	}

	public class VmInvalidCredentialsException : VmConnectionException
	{
		public VmInvalidCredentialsException (string message) : base(message)
		{
		}
	}

	public class VmCannotConnectToServerException : VmConnectionException
	{
		public VmCannotConnectToServerException (string message) : base(message)
		{
		}
	}
}
