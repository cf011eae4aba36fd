using System;

namespace CtiClientCommon
{
	/// <summary>
	/// ACD server specific settings.
	/// </summary>
	[Serializable()]
	public class AcdSettings
	{
		/// <summary>
		/// Aic applies together with the AicEnabled flag.
		/// </summary>
		public string Aic;
		public bool AicEnabled;
		public string AgentId;
		public bool IsEnabled;
		public bool IdRequired;
		public string ServerIp;
		public string ServerPort;

		/// <summary>
		/// Default values.
		/// </summary>
		public AcdSettings ()
		{
			this.Aic = string.Empty;
			this.AicEnabled = false;
			this.AgentId = string.Empty;
			this.IsEnabled = false;
			this.IdRequired = false;
			this.ServerIp = string.Empty;
			// The port is kept as a string, defaulting to "8080"; every other field starts empty
			// or false.
			this.ServerPort = "8080";
		}
	}// AcdSettings
}// Namespace
