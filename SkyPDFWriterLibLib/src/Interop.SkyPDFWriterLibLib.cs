/*
 * Connects .NET event handlers to the COM object's outgoing event interface through connection
 * points. The provider looks up one connection point on the object's container, and each handler
 * added to Processing or Error gets its own sink helper, which is advised separately and kept with
 * its cookie in one shared list. COM calls the sink's methods, which forward their two integers to
 * the one delegate that helper holds. Removing a handler unadvises its helper; removing the last
 * helper releases the connection point, so a later add looks it up again. Adds and removes lock on
 * the provider.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace SkyPDFWriterLibLib
{
    /// <summary>
    /// Acts as the sink COM calls back into; ClassInterfaceType.None exposes only the event
    /// interface, and each instance carries a single delegate.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IPDFPropertyEvents_SinkHelper : _IPDFPropertyEvents
    {
        public _IPDFPropertyEvents_ProcessingEventHandler m_ProcessingDelegate;

        public _IPDFPropertyEvents_ErrorEventHandler m_ErrorDelegate;

        /// <summary>
        /// Cookie returned by Advise; Unadvise needs it to disconnect this particular sink.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// A helper created for Error has no Processing delegate, so Processing calls reaching it
        /// do nothing.
        /// </summary>
        public void Processing(int a, int b)
        {
            if (this.m_ProcessingDelegate != null)
            {
                this.m_ProcessingDelegate(a, b);
                return;
            }
        }
        
        public void Error(int a, int b)
        {
            if (this.m_ErrorDelegate != null)
            {
                this.m_ErrorDelegate(a, b);
                return;
            }
        }

        internal _IPDFPropertyEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_ProcessingDelegate = null;
            this.m_ErrorDelegate = null;
        }
    }

    internal sealed partial class _IPDFPropertyEvents_EventProvider : _IPDFPropertyEvents_Event, IDisposable
    {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Runs on the first add and again after the last handler is removed; it fetches the
        /// connection point for the event GUID and starts a fresh helper list.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint cp = null;

            // This guid is the same GUID as the source interface specified in the activex COM object.
            Guid g = new Guid(new byte[] { 0xAD, 0x00, 0x66, 0x20, 0x21, 0xC7, 0x72, 0x4F, 0x86, 0x2A, 0xCF, 0x4, 0xA1, 0x29, 0xFC, 0x90 });
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out cp);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)cp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public event _IPDFPropertyEvents_ProcessingEventHandler Processing
        {
        add
        {
            // Locking on the provider keeps concurrent adds and removes from racing on the
            // connection point and the list.
            Monitor.Enter(this);
            
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                
                _IPDFPropertyEvents_SinkHelper eventSinkHelper = new _IPDFPropertyEvents_SinkHelper();
                int dwCookie = 0;
                // Each add advises a separate sink, so a handler added twice is connected twice
                // and runs twice per event.
                m_ConnectionPoint.Advise(eventSinkHelper, out dwCookie);
                eventSinkHelper.m_dwCookie = dwCookie;
                eventSinkHelper.m_ProcessingDelegate = value;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        
        remove
        {
            Monitor.Enter(this);
            
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    
                    for (int idx = 0; idx < helperCount; idx++)
                    {
                        _IPDFPropertyEvents_SinkHelper eventSinkHelper = (_IPDFPropertyEvents_SinkHelper)m_aEventSinkHelpers[idx];
                        
                        // Delegate Equals compares target and method, so an equal, separately
                        // created delegate also matches; only the first match is removed per call,
                        // and a handler never added changes nothing.
                        if (eventSinkHelper.m_ProcessingDelegate != null && eventSinkHelper.m_ProcessingDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(idx);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // helperCount was read before RemoveAt, so 1 means the list is now
                            // empty: the connection point is released and both fields are cleared.
                            // Example: with two helpers, removing one sees a count of 2 and keeps
                            // the connection.
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        }

        /// <summary>
        /// Mirrors Processing; both events share one list and one connection point, so the
        /// connection is released when the last helper in the list goes, whichever event it served.
        /// </summary>
        public event _IPDFPropertyEvents_ErrorEventHandler Error
        {
        add
        {
            Monitor.Enter(this);
            
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                
                _IPDFPropertyEvents_SinkHelper eventSinkHelper = new _IPDFPropertyEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(eventSinkHelper, out dwCookie);
                eventSinkHelper.m_dwCookie = dwCookie;
                eventSinkHelper.m_ErrorDelegate = value;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        remove
        {
            Monitor.Enter(this);
            
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    
                    for (int idx = 0; idx < helperCount; idx++)
                    {
                        _IPDFPropertyEvents_SinkHelper eventSinkHelper = (_IPDFPropertyEvents_SinkHelper)m_aEventSinkHelpers[idx];
                        
                        if (eventSinkHelper.m_ErrorDelegate != null && eventSinkHelper.m_ErrorDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(idx);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (helperCount == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        }

        /// <summary>
        /// Only stores the container; no COM call happens until the first handler is added, and the
        /// cast throws InvalidCastException if the object lacks IConnectionPointContainer.
        /// </summary>
        public _IPDFPropertyEvents_EventProvider(object objectWithConnectionPoints)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)objectWithConnectionPoints;
        }

        public void Dispose()
        {
            // Invokes Finalize through reflection, which dispatches virtually to the instance's
            // finalizer, then suppresses the collector's own finalizer call so that cleanup does
            // not run a second time.
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }
}
