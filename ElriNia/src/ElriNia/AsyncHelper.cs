/*
 * Runs a delegate with its arguments on a thread-pool thread. QueueEvent packs the delegate and
 * its arguments into a TargetInfo and queues it with one shared WaitCallback. That callback
 * unpacks them and calls DynamicInvoke, logging any exception.
 */
using System;
using System.Threading;
using TorvoTix.UdpEvent;

namespace ElriNia
{
   /// <summary>
   /// Helper for queueing events to worker threads
   /// </summary>
   public class AsyncHelper
   {
      /// <summary>
      /// Built once in the static constructor and reused for every queued item, so no callback is
      /// allocated per event.
      /// </summary>
      private static WaitCallback dynamicInvokeShim;

      static AsyncHelper()
      {
         dynamicInvokeShim = new WaitCallback(DynamicInvokeShim);
      }

      public static void QueueEvent(Delegate d, params Object[] args)
      {
         // A null delegate is logged and dropped, so no work item is queued for it.
         if (d == null)
         {
            LogUtil.Log("QueueEvent Null delegate!!");
            return;
         }
         ThreadPool.QueueUserWorkItem(dynamicInvokeShim, new TargetInfo(d, args));
      }

      private static void DynamicInvokeShim(Object o)
      {
         TargetInfo ti = (TargetInfo)o;
         try
         {
            ti.Target.DynamicInvoke(ti.Args);
         }
         catch (Exception ex)
         {
            LogUtil.Log("Exception invoking event: " + ex.Message);
         }
      }

      private class TargetInfo
      {
         internal readonly Delegate Target;
         internal readonly Object[] Args;

         internal TargetInfo(Delegate d, Object[] args)
         {
            Target = d;
            Args = args;
         }
      }
   }
}
