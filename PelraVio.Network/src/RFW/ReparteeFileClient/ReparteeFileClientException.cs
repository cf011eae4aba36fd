using System;
using PelraVio.Network.Common;

namespace PelraVio.Network.RFW.ReparteeFileClient
{
	/// <summary>
	/// Handle all repartee specific errors in this way.
	/// </summary>
	public class ReparteeFileClientException : AvCommsException
	{
		public ReparteeFileClientException(string message) : base(message){}
		/// <summary>
		/// This goes through the two-argument base constructor, so the log shows the empty message
		/// rather than the inner one.
		/// </summary>
		public ReparteeFileClientException( Exception innerException ) : base( string.Empty, innerException ){}
		public ReparteeFileClientException(string message, Exception innerException) : base(message, innerException){}
	}
}
