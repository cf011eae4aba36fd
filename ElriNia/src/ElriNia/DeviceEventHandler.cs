/*
 * Dispatch contract extending BlfHandler with one Fire method per event kind. Each takes a single
 * object state and returns void, the WaitCallback signature, so a method can be queued on the
 * thread pool as it stands.
 */
namespace ElriNia {
  public interface DeviceEventHandler : BlfHandler {
    void FireCallInfo(object state);

    void FireCallReply(object state);

    void FireCallRemove(object state);

    void FireCallState(object state);

    void FireDisplayChange(object state);

    void FireFeatureChange(object state);

    void FireLampChange(object state);

    void FireMsgWaiting(object state);

    void FireAgentState(object state);

    void FireParkState(object state);

    void FireVmResult(object state);

    void FireVmMsgCount(object state);

    void FireVmMsgInfo(object state);

    void FireVmPlayFinished(object state);
  }
}
