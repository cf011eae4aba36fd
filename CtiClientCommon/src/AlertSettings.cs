/*
 * Serializable alert options: alerts start off, sound and popup default on, and the queue array
 * starts null.
 */
using System;
using ElriNia;

namespace CtiClientCommon
{
	/// <summary>
	/// QCall specific settings
	/// </summary>
	[Serializable()]
	public class AlertSettings
	{
		public bool EnableAlerts;
		public bool AlertAudible = true;
		public bool AlertPopup = true;
		public IDNamePair[] ActiveQueues;
	}
}
