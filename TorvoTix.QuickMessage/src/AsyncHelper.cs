/*
 * Runs a delegate later on a thread-pool thread: QueueEvent packs the delegate and its arguments
 * into a TargetInfo, and one shared shim unpacks and invokes it, logging any exception so it never
 * escapes the pool thread.
 */
using System;
using System.Threading;

using TorvoTix.UdpEvent;


namespace TorvoTix.QuickMessage
{
    public class AsyncHelper
    {
        private class TargetInfo 
        {
            internal readonly Delegate Target;
            internal readonly object[] Args;

            internal TargetInfo(Delegate d, object[] args) 
            {
                Target = d;
                Args   = args;
            }
        }

        private static WaitCallback dynamicInvokeShim = new WaitCallback(DynamicInvokeShim);

        public static void QueueEvent(Delegate d, params object[] args) 
        {
            ThreadPool.QueueUserWorkItem(dynamicInvokeShim, new TargetInfo(d, args));
        }
        
        private static void DynamicInvokeShim(object o) 
        {
            TargetInfo e = (TargetInfo) o;
            try  
            {
                // DynamicInvoke binds the arguments late, so a count or type mismatch only appears
                // here, as a logged exception.
                e.Target.DynamicInvoke(e.Args);
            }
            catch(Exception ex)
            {
                LogUtil.Log("QMsgAsyncHelper Exception invoking event: " + ex.Message);
            }
        }
    }
}
