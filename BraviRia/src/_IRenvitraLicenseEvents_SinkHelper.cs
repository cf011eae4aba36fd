namespace BraviRia {
    /// <summary>
    /// FHidden hides this type in type-library browsers, and ClassInterfaceType.None means COM
    /// callers reach it only through the _IRenvitraLicenseEvents interface it implements.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IRenvitraLicenseEvents_SinkHelper : _IRenvitraLicenseEvents {
        /// <summary>
        /// Each delegate field is public and may be null; a null field means the matching event
        /// still arrives but is dropped.
        /// </summary>
        public _IRenvitraLicenseEvents_OnLicenseInfoEventEventHandler m_OnLicenseInfoEventDelegate;

        public _IRenvitraLicenseEvents_OnLicenseActivateEventEventHandler m_OnLicenseActivateEventDelegate;

        public _IRenvitraLicenseEvents_OnLicenseDeActivateEventEventHandler m_OnLicenseDeActivateEventDelegate;

        public _IRenvitraLicenseEvents_OnLicenseForcedDeActivateEventEventHandler m_OnLicenseForcedDeActivateEventDelegate;

        /// <summary>
        /// Starts at zero; nothing in this class reads or changes it afterwards.
        /// </summary>
        public int m_dwCookie;

        public void OnLicenseInfoEvent(int a, int b, object c) {
            // The null check lets an event with no subscriber arrive without throwing; the
            // arguments are passed through unchanged.
            if ((m_OnLicenseInfoEventDelegate != null)) {
                m_OnLicenseInfoEventDelegate(a, b, c);
            }
        }

        public void OnLicenseActivateEvent(int a, int b, int c, int d) {
            if ((m_OnLicenseActivateEventDelegate != null)) {
                m_OnLicenseActivateEventDelegate(a, b, c, d);
            }
        }

        public void OnLicenseDeActivateEvent(int a, int b, int c, int d) {
            if ((m_OnLicenseDeActivateEventDelegate != null)) {
                m_OnLicenseDeActivateEventDelegate(a, b, c, d);
            }
        }

        /// <summary>
        /// This event has no arguments, so subscribers learn only that it fired.
        /// </summary>
        public void OnLicenseForcedDeActivateEvent() {
            if ((m_OnLicenseForcedDeActivateEventDelegate != null)) {
                m_OnLicenseForcedDeActivateEventDelegate();
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can create sinks.
        /// </summary>
        internal _IRenvitraLicenseEvents_SinkHelper() {
            m_dwCookie = 0;
            m_OnLicenseInfoEventDelegate = null;
            m_OnLicenseActivateEventDelegate = null;
            m_OnLicenseDeActivateEventDelegate = null;
            m_OnLicenseForcedDeActivateEventDelegate = null;
        }
    }
}
