/*
 * Internal delegate type for handlers that take a sender and PopupClosedEventArgs.
 */
using System;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	internal delegate void PopupClosedEventHandler(Object sender, PopupClosedEventArgs e);
}
