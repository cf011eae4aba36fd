using System;

namespace BELNETIA.Network.XDPP
{
	/// <summary>
	///		Exception raised if an error occurs while connecting to a XDPP DataServer
	/// </summary>
	public class XDPPConnectionException : Exception
	{		
		public XDPPConnectionException( string message ) : base( message )
		{
		}

		/// <summary>
		/// Keeps the underlying cause available as InnerException.
		/// </summary>
		public XDPPConnectionException( string message, Exception innerException ) : base( message, innerException )
		{
		}
	}

	/// <summary>
	///		Exception raised if an error occurs while Serializing a data packet for submission to a XDPP DataServer,
	///		or if an error occurs while de-Serializing the result packet from a query.
	/// </summary>
	public class DataPacketSerializationException : Exception
	{
		/// <summary>
		/// The only constructor takes an inner exception, so every instance wraps the underlying
		/// serialization failure.
		/// </summary>
		public DataPacketSerializationException( string message, Exception innerException ) : base( message, innerException )
		{
		}
	}
}
