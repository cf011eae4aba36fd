using System;
using BELNETIA.Network.Common;

namespace BELNETIA.Network.Repartee.RPC
{
	/// <summary>
	/// An error of the RPC layer (the 001 form of 024's ReparteeRPCException).
	/// </summary>
	public class RPCException : CommsException
	{
		public RPCException(string message) : base(message)
		{
		}

		public RPCException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
