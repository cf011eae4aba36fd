namespace PelraVio.Network.XDPP
{
   using System;

   /// <summary>
   /// Exception thrown when the client attempts to set any
   /// xDPP protocol parameter to an invalid state.
   /// </summary>
   public class XDPPParameterException : Exception
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="parameter">
      /// The name of the invalid parameter.
      /// </param>
      public XDPPParameterException(string parameter)
         : base(string.Format("Parameter [{0}] is invalid", parameter))

      {
      }

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="parameter">
      /// The name of the invalid parameter.
      /// </param>
      /// <param name="innerException">
      /// The inner exception.
      /// </param>
      public XDPPParameterException(string parameter, Exception innerException)
         : base(string.Format("Parameter [{0}] is invalid", parameter), innerException)
      {
      }
   }
}
