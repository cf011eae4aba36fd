/*
 * Declares the connection exposed through ICtiClient.AcdConnection: read-only Can* flags and state
 * queries sit beside the matching login, logout, ready, wrap-up, off-duty and emergency calls,
 * plus Start and Stop and calls to show or close monitor windows.
 */
using ElriNia;

namespace CtiClientCommon
{
    public interface IAcdConnection
    {
        bool CanEmergency { get; }
        bool CanLogin { get; }
        bool CanLogout { get; }
        bool CanReady { get; }
        bool CanRest { get; }
        bool CanWrap { get; }
        AcdAgentStates CurrentState { get; }
        bool IsLoggedIn { get; }
        bool IsAicMode { get; }
        bool IsEnabled { get; }
        bool IsConnected { get; }

        void Login();
        void Login(string id, string aic);
        void Logout();
        void SetOffDuty();
        void SetWrapUp();
        void SetReady();

        void PushEmergency();

        void Start();
        void Stop();

        void ShowAgentMonitor();
        void ShowQueueMonitor();

        void CloseMonitors();
    }
}
