// The members that the wrappers' other halves lack: releasing the native objects
// (Dispose(bool), called by their Dispose()) and registering the notify handlers, which the
// native side calls from its own threads.
using System;
using System.Runtime.InteropServices;

namespace CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper
{
    public partial class CALTETIXVideoStreamSenderWrapper
    {
        /// <summary>
        /// Holds the delegate whose function pointer the native sender keeps. A later registration
        /// replaces it, so only the newest handler stays reachable.
        /// </summary>
        private MessageNotify _messageNotify;

        /// <summary>The handler stays referenced here while the native sender may call it.</summary>
        public unsafe int AddMessageNotifyHandler(MessageNotify handler)
        {
            // Returns -1 without registering when no native object exists, which is also the case
            // after Dispose. Otherwise it returns the native call's result unchanged.
            if (_pCaltetixVideoStreamSender == null) return -1;
            // The delegate is stored before its pointer is handed over, so it is already reachable
            // by the time the native side can call it.
            _messageNotify = handler;
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamSender_SetMessageNotify(_pCaltetixVideoStreamSender, Marshal.GetFunctionPointerForDelegate(handler));
        }

        /// <summary>
        /// Runs only when Dispose was never called and releases the native object. It passes false,
        /// although Dispose(bool) does the same work whichever value it gets.
        /// </summary>
        ~CALTETIXVideoStreamSenderWrapper()
        {
            Dispose(false);
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            if (_pCaltetixVideoStreamSender != null)
            {
                CALTETIX.AVM.NativeMethods.delete_CALTETIXVideoStreamSender(_pCaltetixVideoStreamSender);
                // Clearing the pointer makes a second Dispose, or the finalizer after Dispose,
                // skip the delete, so the native object is freed once. Later handler registrations
                // then return -1.
                _pCaltetixVideoStreamSender = null;
            }
        }
    }

    public partial class CALTETIXVideoStreamReceiverWrapper
    {
        /// <summary>
        /// One field per callback kind, each keeping its delegate reachable while the native
        /// receiver may call it. Registering the same kind again replaces the stored delegate.
        /// </summary>
        private NewDecodingSessionNotify _newDecodingSessionNotify;
        private DecodingSessionTimeoutNotify _decodingSessionTimeoutNotify;
        private MessageNotify _messageNotify;

        public unsafe int AddNewDecodingSessionNotifyHandler(NewDecodingSessionNotify handler)
        {
            // All three registration methods share the same rule: -1 when the native receiver is
            // gone, and otherwise the native result as it is.
            if (_pCaltetixVideoStreamReceiver == null) return -1;
            _newDecodingSessionNotify = handler;
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamReceiver_SetNewDecodingSessionNotify(_pCaltetixVideoStreamReceiver, Marshal.GetFunctionPointerForDelegate(handler));
        }

        public unsafe int AddDecodingSessionTimeoutNotifyHandler(DecodingSessionTimeoutNotify handler)
        {
            if (_pCaltetixVideoStreamReceiver == null) return -1;
            _decodingSessionTimeoutNotify = handler;
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamReceiver_SetDecodingSessionTimeoutNotify(_pCaltetixVideoStreamReceiver, Marshal.GetFunctionPointerForDelegate(handler));
        }

        public unsafe int AddMessageNotifyHandler(MessageNotify handler)
        {
            if (_pCaltetixVideoStreamReceiver == null) return -1;
            _messageNotify = handler;
            return CALTETIX.AVM.NativeMethods.CALTETIXVideoStreamReceiver_SetMessageNotify(_pCaltetixVideoStreamReceiver, Marshal.GetFunctionPointerForDelegate(handler));
        }

        ~CALTETIXVideoStreamReceiverWrapper()
        {
            Dispose(false);
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            if (_pCaltetixVideoStreamReceiver != null)
            {
                CALTETIX.AVM.NativeMethods.delete_CALTETIXVideoStreamReceiver(_pCaltetixVideoStreamReceiver);
                _pCaltetixVideoStreamReceiver = null;
            }
        }
    }

    public partial class CALTETIXVideoEncodingSessionWrapper
    {
        /// <summary>
        /// Session wrappers register no callbacks, so releasing the native session is all that
        /// their finalizer and Dispose(bool) do.
        /// </summary>
        ~CALTETIXVideoEncodingSessionWrapper()
        {
            Dispose(false);
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            if (_pVideoEncodingSessionWrapper != null)
            {
                CALTETIX.AVM.NativeMethods.delete_CALTETIXVideoEncodingSession(_pVideoEncodingSessionWrapper);
                // Clearing the pointer after delete keeps the session from being freed a second
                // time, the same as in the stream wrappers.
                _pVideoEncodingSessionWrapper = null;
            }
        }
    }

    public partial class CALTETIXVideoDecodingSessionWrapper
    {
        ~CALTETIXVideoDecodingSessionWrapper()
        {
            Dispose(false);
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            if (_pVideoDecodingSessionWrapper != null)
            {
                CALTETIX.AVM.NativeMethods.delete_CALTETIXVideoDecodingSession(_pVideoDecodingSessionWrapper);
                _pVideoDecodingSessionWrapper = null;
            }
        }
    }
}
