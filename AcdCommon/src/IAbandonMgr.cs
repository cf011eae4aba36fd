/*
 * Contracts for an abandoned-call manager and the listeners it notifies. AddListener returns a
 * string id, which RemoveListener and HasListener take later. IAbandonListener has
 * CallbackStatusChanged and QueueStateChanged methods that take the same argument types as the
 * manager's two events.
 */
using System;
using System.Data;
using Vision.Data;

namespace AcdCommon
{
	public interface IAbandonListener
	{
		void Renew();
		void CallbackStatusChanged(AlertEventArgs e);
		void QueueStateChanged(QueueEventArgs e);
		string GetID();
	}

	public interface IAbandonMgr
	{
		bool EnableAlerts {get; set;}
		bool ClearOnDuplicateID {get; set;}
		TimeSpan MinWaitTime {get; set;}
		TimeSpan AutoClearTime {get; set;}

		AlertSettings GetSettings();
		void UpdateSettings(AlertSettings settings);

		AbandonedCall[] GetPendingCalls();
		/// <summary>
		/// A call ID can map to several callback records, hence the array result.
		/// </summary>
		CallbackDetails[] GetCallbackDetails(int callID);
		int AddCallbackDetails(CallbackDetails details);
		int UpdateCallbackDetails(CallbackDetails details);
		int UpdateCallbackComment(CallbackDetails details);
		/// <summary>
		/// Unlike the other updates, changing the caller ID returns the updated AbandonedCall
		/// rather than an int.
		/// </summary>
		AbandonedCall UpdateCallerID(int callID, string callerID);
		DataTable[] GetTables(string[] tableNames);
		DataMessage GetDataForMessage(DisplayMessage msg);
		MessageList GetDataForMessages(MessageList msgList);
		QCall[] GetQueuedCalls();

		event AlertEvent CallbackStatusChanged;
		event QueueEvent QueueStateChanged;
		string AddListener(IAbandonListener listener);
		bool RemoveListener(string id);
		bool HasListener(string id);
	}
}
