/*
 * Receives COM event callbacks for license and presence notifications and relays them to managed
 * delegates. Each of the two sealed classes implements one event interface. Every interface method
 * checks its matching public delegate field and, when one is assigned, invokes it with the
 * arguments unchanged; otherwise the call is dropped with no effect. Handlers are attached by
 * assigning those fields, and each instance also carries an integer cookie field that starts at
 * zero.
 */
namespace BraraRix
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ClassInterfaceType.None exposes only the implemented event interface to COM, with no class
    /// interface, and FHidden keeps the class out of type-library browsers.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _ICygLicenseEvents_SinkHelper : _ICygLicenseEvents
    {
        
        /// <summary>
        /// Null until assigned, and while null OnLicenseInfoEvent does nothing. A delegate holding
        /// several handlers calls each in turn, and a handler's exception reaches whoever called
        /// the sink method.
        /// </summary>
        public _ICygLicenseEvents_OnLicenseInfoEventEventHandler m_OnLicenseInfoEventDelegate;
        
        public _ICygLicenseEvents_OnLicenseActivateEventEventHandler m_OnLicenseActivateEventDelegate;
        
        public _ICygLicenseEvents_OnLicenseDeActivateEventEventHandler m_OnLicenseDeActivateEventDelegate;
        
        public _ICygLicenseEvents_OnLicenseForcedDeActivateEventEventHandler m_OnLicenseForcedDeActivateEventDelegate;
        
        /// <summary>
        /// Starts at zero. By connection-point convention, such a cookie identifies one Advise
        /// connection so that it can later be passed to Unadvise.
        /// </summary>
        public int m_dwCookie;
        
        public void OnLicenseInfoEvent(int a, int b, object c)
        {
            if ((this.m_OnLicenseInfoEventDelegate != null))
            {
                this.m_OnLicenseInfoEventDelegate(a, b, c);
                return;
            }
        }
        
        public void OnLicenseActivateEvent(int a, int b, int c, int d)
        {
            if ((this.m_OnLicenseActivateEventDelegate != null))
            {
                this.m_OnLicenseActivateEventDelegate(a, b, c, d);
                return;
            }
        }
        
        public void OnLicenseDeActivateEvent(int a, int b, int c, int d)
        {
            if ((this.m_OnLicenseDeActivateEventDelegate != null))
            {
                this.m_OnLicenseDeActivateEventDelegate(a, b, c, d);
                return;
            }
        }
        
        /// <summary>
        /// This event carries no arguments, so the handler learns only that it fired.
        /// </summary>
        public void OnLicenseForcedDeActivateEvent()
        {
            if ((this.m_OnLicenseForcedDeActivateEventDelegate != null))
            {
                this.m_OnLicenseForcedDeActivateEventDelegate();
                return;
            }
        }
        
        /// <summary>
        /// Clearing every field makes a new sink inert: each incoming event is ignored until
        /// handlers are assigned. Being internal, only this assembly can create sinks.
        /// </summary>
        internal _ICygLicenseEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnLicenseInfoEventDelegate = null;
            this.m_OnLicenseActivateEventDelegate = null;
            this.m_OnLicenseDeActivateEventDelegate = null;
            this.m_OnLicenseForcedDeActivateEventDelegate = null;
        }
    }
    
    /// <summary>
    /// Mirrors the license sink for the presence event interface, with the same COM attributes and
    /// null-check forwarding.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _ICygPresenceEvents_SinkHelper : _ICygPresenceEvents
    {
        
        public _ICygPresenceEvents_OnPresenceInformationEventEventHandler m_OnPresenceInformationEventDelegate;
        
        public _ICygPresenceEvents_OnSubstatusInformationEventEventHandler m_OnSubstatusInformationEventDelegate;
        
        public _ICygPresenceEvents_OnPresenceUpDateResponceEventEventHandler m_OnPresenceUpDateResponceEventDelegate;
        
        public _ICygPresenceEvents_OnPresenceResponceEventEventHandler m_OnPresenceResponceEventDelegate;
        
        public int m_dwCookie;
        
        /// <summary>
        /// The six strings reach the handler in the same order, a through f, with no checks for
        /// null or empty values.
        /// </summary>
        public void OnPresenceInformationEvent(string a, string b, string c, string d, string e, string f)
        {
            if ((this.m_OnPresenceInformationEventDelegate != null))
            {
                this.m_OnPresenceInformationEventDelegate(a, b, c, d, e, f);
                return;
            }
        }
        
        /// <summary>
        /// The object argument is passed through as received, and its type is not inspected here.
        /// </summary>
        public void OnSubstatusInformationEvent(object a)
        {
            if ((this.m_OnSubstatusInformationEventDelegate != null))
            {
                this.m_OnSubstatusInformationEventDelegate(a);
                return;
            }
        }
        
        public void OnPresenceUpDateResponceEvent(int a, int b, string c, string d)
        {
            if ((this.m_OnPresenceUpDateResponceEventDelegate != null))
            {
                this.m_OnPresenceUpDateResponceEventDelegate(a, b, c, d);
                return;
            }
        }
        
        public void OnPresenceResponceEvent(int a, int b, int c)
        {
            if ((this.m_OnPresenceResponceEventDelegate != null))
            {
                this.m_OnPresenceResponceEventDelegate(a, b, c);
                return;
            }
        }
        
        internal _ICygPresenceEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnPresenceInformationEventDelegate = null;
            this.m_OnSubstatusInformationEventDelegate = null;
            this.m_OnPresenceUpDateResponceEventDelegate = null;
            this.m_OnPresenceResponceEventDelegate = null;
        }
    }
}
