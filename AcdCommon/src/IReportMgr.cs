/*
 * Contract for the reporting service. It covers dataset and table lookup, report execution,
 * per-user report definitions, monitors and archives, departments, trunk groups, agents, queues,
 * licensing and session handling.
 */
using System.Collections.Specialized;
using System.Data;
using Vision.Data;

namespace AcdCommon
{
	public interface IReportMgr
	{
		string[] GetDatasetNames();
		/// <summary>
		/// Report names are scoped to one dataset name, such as one returned by GetDatasetNames.
		/// </summary>
		string[] GetReportNames(string dsName);
		DataTable GetTable(string dsName, string tableName);
		DataTable[] GetTables(string dsName);
		DataMessage ExecuteReport(DisplayMessage rpt);
		MessageList ListDefinitions(string user);
		bool UpdateDefintion(string user, DisplayMessage report);
		bool DeleteDefinition(string user, string reportID);
		Department[] ListDepartments();
		/// <summary>
		/// Departments are found and removed by name, while add and update return the resulting
		/// Department.
		/// </summary>
		Department FindDepartment(string name);
		Department AddDepartment(Department dept);
		Department UpdateDepartment(Department dept);
		bool RemoveDepartment(string name);
		RptArchive[] ListArchives(string user);
		bool DeleteArchive(string user, string filename);
		TrunkGroup[] GetTrunkGroups();
		bool SetTrunkGroups(TrunkGroup[] groups);
		bool PushTrunkState(int trunk, CallStates state, string ext);
		bool SetCallerName(int trunk, string ext, string name);
		/// <summary>
		/// Besides the user and the stored message, a refresh takes extra parameters as name-value
		/// pairs.
		/// </summary>
		DataMessage RefreshMonitor(string user, DisplayMessage msg,
			NameValueCollection parms);
		MessageList ListMonitors(string user);
		bool UpdateMonitor(string user, DisplayMessage msg);
		bool DeleteMonitor(string user, string msgID);
		LicenseInfo GetLicenseInfo();
		/// <summary>
		/// Monitor, ACD reporting and system reporting each have a login, logoff and ping trio that
		/// returns ResponseCodes. The system reporting login takes only a user and no password.
		/// </summary>
		ResponseCodes MonitorLogin(string user, string password);
		ResponseCodes MonitorLogoff(string user);
		ResponseCodes MonitorPing(string user);
		ResponseCodes AcdReportingLogin(string user, string password);
		ResponseCodes AcdReportingLogoff(string user);
		ResponseCodes AcdReportingPing(string user);
		ResponseCodes SysReportingLogin(string user);
		ResponseCodes SysReportingLogoff(string user);
		ResponseCodes SysReportingPing(string user);
		QueueDesc[] GetQueues();
		AgentDesc[] GetAgents();
		bool RemoveAgent(string id);
		bool UpdateAgent(AgentDesc agent);
		bool UpdateQueue(QueueDesc queue);
		string[] ListUsers();
		bool ShelveUser(string user);
	}
}
