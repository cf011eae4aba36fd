/*
 * Runs a delegate on a thread-pool thread instead of the caller's. QueueEvent packs the delegate
 * and its arguments into a TargetInfo, and the shared callback unpacks it and invokes it
 * late-bound. Any exception from the call is caught and logged, so it never escapes onto the pool
 * thread.
 */
using System;
using System.Threading;
using TorvoTix.UdpEvent;

namespace TorvoTix.QuickMessage
{
  /// <summary>
  /// This helps to invoke events using wait callback threads.
  /// </summary>
  public class AsyncHelper
  {
    
    public static void QueueEvent( Delegate d, params object[] args )
    {
      ThreadPool.QueueUserWorkItem( dynamicInvokeShim, new TargetInfo( d, args ) );
    }

    /// <summary>
    /// One callback instance is built once and reused for every queued item.
    /// </summary>
    static WaitCallback dynamicInvokeShim = new WaitCallback( DynamicInvokeShim );

    private static void DynamicInvokeShim( object o )
    {
      TargetInfo info = (TargetInfo)o;
      try
      {
        info.Target.DynamicInvoke( info.Args );
      }
      catch( Exception x )
      {
        LogUtil.Log( "QMsgAsyncHelper Exception invoking event: " + x.Message );
      }
    }

    private class TargetInfo
    {
      internal readonly Delegate Target;
      internal readonly object[] Args;

      internal TargetInfo( Delegate d, object[] args )
      {
        Target = d;
        Args = args;
      }
    }
  }
}
