using System;
using PelraVio.Network.Common;

namespace PelraVio.Network.RFW.ReparteeRPC
{
    /// <summary>
	/// The <c>ReparteeRPCService</c> exception.
	/// </summary>
	public class ReparteeRPCException : AvCommsException
	{	
		#region Constructors

		/// <summary>
		///  Constructor
		/// </summary>
		/// <param name="message">message for the exception</param>
		public ReparteeRPCException( string message )
            : base(message)
		{
		}

		/// <summary>
		///  Constructor
		/// </summary>
		/// <param name="innerException">inner exception</param>
		public ReparteeRPCException( Exception innerException )
            : base(string.Empty, innerException)
		{
		}

		/// <summary>
		///  Constructor
		/// </summary>
		/// <param name="message">message for the exception</param>
		/// <param name="innerException">inner exception</param>
		public ReparteeRPCException( string message, Exception innerException )
            : base(message, innerException)
		{
		}

		#endregion

	}//End ReparteeRPCException
}//End namespace
