/*
 * Serializable blf display and behavior options, with defaults set by the field initializers.
 */
using System;
using System.Collections.Specialized;
using PresenceClient;
using PresenceCommon;
using TorvoTix.Directory;

namespace CtiClientCommon
{
	// Holds the blf filter values and any other setting associated with blf.

	[Serializable()]
	public class BlfSettings
	{
		public ElLabelEx.DisplayFormats BlfView = ElLabelEx.DisplayFormats.BusyStateText;
		public BlfLabelModes DisplayMode = BlfLabelModes.Both;
		/// <summary>
		/// Starts as an empty collection rather than null, so group names can be added without
		/// creating one first.
		/// </summary>
		public StringCollection BlfGroups = new StringCollection ();
		public string PreferredGroup = string.Empty;
		public bool ShowCurrentCall = true;
		public bool ShowCallDirection = false;
		public bool LargeButtons = false;
		/// <summary>
		/// DCAction, NameMode, SortMode and PresenceAnimationStyle have no initializer, so each
		/// starts at the default value of its type.
		/// </summary>
		public DoubleClickActions DCAction;
		public bool OneTouchTransfer = false;
		public NameDisplayModes NameMode;
		public bool UsePbxNames = false;
		public BlfSortModes SortMode;
		public bool AnimatePresence = false;
		public PresenceAnimationStyles PresenceAnimationStyle;
	}// BlfSettings
}// Namespace
