namespace RemoteAppDomain
{
    /// <summary>
    /// Result codes the forwarders give when a call to RemoteObjectServer throws. The engine's own
    /// value for "other error" is not in the sources; it reports the same code as the class's other
    /// forwarders, S_REMOTING_NO_OBJECT.
    /// </summary>
    public enum CygErrorConst
    {
        CYG_ERR_OTHER = RemoteAppDomainClass.S_REMOTING_NO_OBJECT,
    }
}
