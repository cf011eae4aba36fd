/*
 * Internal delegate type for handlers that take a sender and PopupCancelEventArgs.
 */
using System;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	internal delegate void PopupCancelEventHandler(Object sender, PopupCancelEventArgs e);
}
