/*
 * Drives the call-control features of one phone device through request calls on m_telBasic and
 * m_telExpand: blind and consult transfer, park and unpark, paging, pickup, barge-in, voice over,
 * callback and camp-on, redirect, redial, simulated key presses and lamp-based state updates for
 * monitored devices. Most requests fill replyPending through an out argument and then block in
 * waitForReply before reading m_curCall, which is how a method learns which call the switch
 * produced. Failures are logged rather than thrown, and several features also report them as
 * CallReply events through QueueEvent. Most entry points serialize on lock(this), while callback
 * and camp-on work goes to the thread pool so callers return at once; PerformCampOn,
 * VoiceOver(string), KeyPress, CheckLamps and SwitchVoiceSignaling take no lock. Camp-on stores
 * its call and completion id in campCall, and the callback procedures withdraw that camp-on before
 * making their own request.
 */
using System;
using ElriNia;
using System.Threading;
using System.Diagnostics;

namespace TorvoTix.CtiServer {
    /// <summary>
    /// Device Implementation for Cygnus-based Telephone Interface
    /// </summary>
    public partial class CygnusDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, IVideoDevice, ICollaboration, IAudioDevice, IDataConference, IVoiceMail {
        /// <summary>
        /// BlindTransfer to destination, don't translate the number
        /// </summary>
        /// <param name="dest">Destination number</param>
        public void blindTransfer( string dest ) {
            // Forwards with translate set to true, so the destination goes through translateNumber
            // and the dial-plan length check in the overload below.
            blindTransfer( dest, true );
        }
        /// <summary>
        /// BlindTransfer active call to destination.  Device will be notified if
        /// there is a failure result
        /// </summary>
        /// <param name="dest">Destination number</param>
        public void blindTransfer( string dest, bool translate ) {
            CallDescriptor call;
            string cgDest;
            bool dialable;
            int result;
            CallDescriptor consult;
            int cnt;
            try {
                lock( this ) {

                    // The active call is preferred and the current call is the fallback; if both
                    // are null the method only logs and sends nothing.
                    call = m_actCall;
                    if( m_actCall == null ) {
                        Log( "BlindTransfer:  Active call is null" );
                        call = m_curCall;
                    }

                    if( call != null ) {
                        // Without translation the number is used as given and counts as dialable.
                        // With translation, dialable compares the untranslated length: with
                        // dialPlanLen 4, dest "12345" gives false, which forces the consult path
                        // below even when UseBlindTransfer is on.
                        cgDest = dest;
                        dialable = true;
                        if( translate ) {
                            cgDest = translateNumber( dest );
                            dialable = (dest.Length <= CtiManager.dialPlanLen);
                        }
                        // The switch's own blind transfer is used only when the setting allows it
                        // and the number is dialable; otherwise the transfer is built from a
                        // consult call followed by completeTransfer.
                        if( CtiManager.TelephonySettings.UseBlindTransfer && dialable ) {
                            Log( string.Format( "BlindTransfer to {0} from original {1}", cgDest, dest ) );
                            result = m_telBasic.BlindTransfer( cgDest, out replyPending );
                            // RedirectingID is set to the caller's original number before the
                            // result is checked, so it is recorded even when the switch rejects
                            // the transfer.
                            call.RedirectingID = dest;
                            if( result != 0 ) {
                                Log( "BlindTransfer failed: {0}", Convert.ToString( result, 16 ) );
                                // A non-zero result is reported asynchronously as a CallReply
                                // event carrying the transferred call's handle; nothing is thrown
                                // to the caller.
                                QueueEvent( new DevEventArgs( this, DevEventType.CallReply, new CallReplyArgs( call.Handle, result ) ) );
                            }
                        } else {
                            // Use Consult to facilitate number translation
                            Log( "blindTransfer special processing using consult" );
                            // setupTransfer starts the consult call to the translated number; a
                            // null return means no consult was started, and the whole consult
                            // branch is then skipped.
                            consult = setupTransfer( cgDest, false );
                            if( consult != null ) {
                                try {
                                    // Wait to make sure OK response has been returned
                                    waitForReply();
                                    // Now, we need to wait for the call to be connected
                                    // so that our complete call will work
                                    cnt = 0;
                                    // Polls every 200 ms until the consult leg is Connected; cnt
                                    // breaks after the 31st sleep, so the wait is capped at about
                                    // 6.2 seconds. This loop and its sleeps run while the lock on
                                    // this is held.
                                    while( m_curCall == null || m_curCall.State != CallStates.Connected ) {
                                        Thread.Sleep( 200 );
                                        cnt++;
                                        if( cnt > 30 )
                                            break;
                                    }
                                } catch {
                                    // Ignore any error
                                }
                                Log( "BlindTransfer via consult Complete Called" );
                                // completeTransfer runs whether the wait ended by connection, by
                                // timeout or by an ignored exception, and waitForConsult is
                                // cleared afterward.
                                completeTransfer();
                                waitForConsult = false;
                            }
                        }
                    } else {
                        Log( "BlindTransfer:  No Active/Current Call" );
                    }
                }
            } catch( Exception e ) {
                // Any exception, such as one from dest.Length on a null dest when translating,
                // ends here and is only logged.
                Log( "BlindTransfer Error: {0}", e.Message );
            }
        }
        /// <summary>
        /// Park active or current call into a specific orbit
        /// </summary>
        /// <param name="dest">Orbit to place call.</param>
        public void park( string dest ) {
            CallDescriptor parkCall;
            int id, result;
            try {
                lock( this ) {
                    // As in blindTransfer, the active call comes first and the current call
                    // second. parkCall may still be null; that is only logged, and the park
                    // request is sent anyway.
                    parkCall = m_actCall;
                    if( parkCall == null ) {
                        parkCall = m_curCall;
                    }
                    Log( "Park call {0} at orbit {1}", parkCall, dest );
                    // The orbit defaults to 0. Empty input skips parsing, and int.TryParse leaves
                    // id at 0 on non-numeric text, so "abc" and "" both request a park at orbit 0.
                    id = 0;
                    if( !String.IsNullOrEmpty( dest ) ) {
                        int.TryParse( dest, out id );
                    }
                    result = m_telBasic.Park( id, out replyPending );
                    // On success the call records its orbit only for a positive id, and orbit 0
                    // stores an empty location. parker is updated even when parkCall is null.
                    if( result == 0 ) {
                        if( parkCall != null ) {
                            if( id > 0 ) {
                                parkCall.ParkLocation = dest;
                            } else {
                                parkCall.ParkLocation = string.Empty;
                            }
                        }
                        parker = parkCall;
                    } else {
                        // A park failure is only logged; unlike blindTransfer, no CallReply event
                        // is queued.
                        Log( "Park call failed: 0x{0}", Convert.ToString( result, 16 ) );
                    }
                }
            } catch( Exception e ) {
                Log( "Park Error: {0}", e.Message );
            }

        }
        /// <summary>
        /// Initiate Flexible Paging to a destination
        /// </summary>
        /// <param name="dest">Destination</param>
        public CallDescriptor page( string dest ) {
            // A plain page call defaults to internal paging.
            return this.page( PagingType.Internal, dest );
        }
        /// <summary>
        /// Initiate a page based on the paging type param
        /// </summary>
        /// <param name="pageType">Type of Page</param>
        /// <param name="dest">Destination Number</param>
        public CallDescriptor page( PagingType pageType, string dest ) {
            FeatureCode fc;
            try {
                lock( this ) {
                    // When more than nine internal zones exist, a single-character zone gets a
                    // leading zero, so zone "5" with 12 zones becomes "05". A null dest throws
                    // here and is caught below.
                    if( dest.Length < 2 && CtiManager.InternalZones > 9 && pageType == PagingType.Internal ) {
                        dest = "0" + dest;
                    }
                    fc = null;
                    // Selects the feature code by paging type; any type other than External or
                    // ExtFlex uses the internal paging code.
                    if( pageType == PagingType.External ) {
                        fc = CtiManager.GetFeatureCode( FeatureCodes.PagingExternal );
                    } else if( pageType == PagingType.ExtFlex ) {
                        fc = CtiManager.GetFeatureCode( FeatureCodes.ExternalFlexPaging );
                    } else {
                        fc = CtiManager.GetFeatureCode( FeatureCodes.PagingInternal );
                    }
                    // The access code is prepended when one is configured, so access code "7" with
                    // zone "05" dials "705". With no feature code the bare destination is dialed.
                    if( fc != null && fc.AccessCode.Length > 0 ) {
                        dest = fc.AccessCode + dest;
                    }
                    // Trick McDATA into doing a point-to-point call, rather
                    // than using calling group to dial.
                    dial( dest, false );
                    // Blocks until the dial request is answered, so m_curCall can be read below.
                    waitForReply();
                }
            } catch( Exception err ) {
                Log( "Page Error: " + err.Message );
            }
            // These assignments run after the lock is released and also after an exception.
            // pagePending is true exactly when no current call exists at this point.
            pageCall = m_curCall;
            pagePending = (pageCall == null);
            return m_curCall;
        }
        /// <summary>
        /// Initiate Unpark from specific orbit
        /// </summary>
        /// <param name="dest">Orbit containing call to unpark</param>
        public int unpark( string dest ) {
            int result = 0;
            try {
                lock( this ) {
                    // Unpark is attempted only when the device's feature mask has the Unpark bit
                    // set.
                    if( ( int )( m_FeatureMask & TelephonyFeatures.Unpark ) != 0 ) {
                        Log( string.Format( "Unpark Orbit {0}", dest ) );
                        // replyPending is set before the request and is then overwritten through
                        // the out argument of Unpark.
                        replyPending = 1;
                        // int.Parse throws on empty or non-numeric text. That exception is caught
                        // below and the method returns 0, the same value as success.
                        result = m_telBasic.Unpark( int.Parse( dest ), out replyPending );
                        if( result != 0 ) {
                            Log( "Unpark Failed: {0}", Convert.ToString( result, 16 ) );
                            // The failure event carries handle 0 rather than a call handle.
                            QueueEvent( new DevEventArgs( this, DevEventType.CallReply, new CallReplyArgs( 0, result ) ) );
                        }
                    } else {
                        Log( string.Format( "Unpark:  Unavailable with current call {0}", m_curCall.ToString() ) );
                    }
                }
            } catch( Exception e ) {
                Log( "Unpark Error: {0}", e.Message );
            }
            return result;
        }
        /// <summary>
        /// Initiate a Pickup of call, or extension
        /// </summary>
        /// <param name="dest">Call/Extension identifier for Pickup</param>
        /// <returns>Error code (non-zero is failure)</returns>
        public int pickup( FeatureCodes code, string dest ) {
            int result = 0;
            bool useCode;
            FeatureCode fc;
            string accessCode;
            try {
                lock( this ) {
                    Log( string.Format( "Pickup {0} with mode {1}", dest, code.ToString() ) );
                    // useCode decides whether to fall back to dialing the feature access code. It
                    // stays true for every code other than the two sent through the Pickup
                    // request.
                    useCode = true;
                    try {
                        if( code == FeatureCodes.GroupPickupSpecified ) {
                            Log( "TellaViaBasic.Pickup({0}, string.Empty, out req", dest );
                            // Group pickup passes the group as the first argument; directed pickup
                            // below passes the extension as the second.
                            result = m_telBasic.Pickup( dest, string.Empty, out replyPending );
                            // A non-zero result switches to the access-code fallback, but result
                            // keeps the failed code, so the method still returns non-zero even if
                            // the fallback dial works.
                            useCode = (result != 0);
                        } else if( code == FeatureCodes.DirectedCallPickup ) {
                            Log( "TellaViaBasic.Pickup(string.Empty, {0}, out req", dest );
                            result = m_telBasic.Pickup( string.Empty, dest, out replyPending );
                            useCode = (result != 0);
                        }
                    } catch( Exception err ) {
                        // An exception from the Pickup request also falls back to dialing.
                        useCode = true;
                        Log( "TellaViaBasic.Pickup Error: {0}", err.Message );
                    }
                    if( useCode ) {
                        Log( "Pickup by feature code" );
                        fc = CtiManager.GetFeatureCode( code );
                        if( fc != null && fc.AccessCode.Length > 0 ) {
                            accessCode = fc.AccessCode;
                            // Only the two destination-based pickups append dest to the access
                            // code, so code "8" with extension "201" dials "8201". Other pickup
                            // codes dial the access code alone.
                            if( code == FeatureCodes.GroupPickupSpecified || code == FeatureCodes.DirectedCallPickup ) {
                                accessCode += dest;
                            }
                            dial( accessCode, false );
                        }
                    }
                    if( result != 0 ) {
                        Log( "Pickup Error: {0}", Convert.ToString( result, 16 ) );
                    }
                }
            } catch( Exception e ) {
                Log( "Pickup Error: " + e.Message );
                Log( e.StackTrace );
            }
            // Returns 0 for codes handled only by dialing, and also when no feature code is
            // configured, so 0 does not prove that a pickup happened.
            return result;
        }
        /// <summary>
        /// Initiate a Barge-In with an extension
        /// </summary>
        /// <param name="dest">Destination Extension</param>
        /// <param name="trunk">Barge into a trunk call</param>
        /// <returns>Active Call</returns>
        public CallDescriptor bargeIn( string dest, bool trunk ) {
            CallDescriptor call = null;
            try {
                lock( this ) {
                    Log( string.Format( "Barge In {0}", dest ) );
                    // BreakIn is sent with dest and two zero arguments. On success replyPending is
                    // forced to 1 before waiting, and the call the switch then reports as current
                    // is returned. A failure or an exception returns null.
                    int result = m_telBasic.BreakIn( dest, 0, 0, out replyPending );
                    if( result == 0 ) {
                        replyPending = 1;
                        waitForReply();
                        call = m_curCall;
                    }
                }
            } catch( Exception e ) {
                Log( "BargeIn Error: " + e.Message );
            }
            return call;
        }

        /// <summary>
        /// Request Media Switch
        /// </summary>
        public virtual bool SwitchVoiceSignaling( int callHandle ) {
            bool result = false;

            try {
                // Nothing is sent unless a feature code with an access code exists and the handle
                // maps to a known call. Dial takes no call argument, so the handle only gates the
                // request.
                FeatureCode fc = CtiManager.GetFeatureCode( FeatureCodes.SwitchVoiceSignaling );
                CallDescriptor call = FindCallByHandle( callHandle );
                if( fc != null && call != null && !string.IsNullOrEmpty( fc.AccessCode ) ) {
                    Log( "SwitchVoiceSignaling for call {0}", call );
                    int ec = m_telBasic.Dial( fc.AccessCode, out replyPending );
                    // result reflects only the Dial return value, and waitForReply runs even on
                    // failure.
                    result = (ec == 0);
                    waitForReply();
                }
            } catch( Exception e ) {
                Log( "CaltetixDevice.SwitchVoiceSignaling Error: " + e.Message );
            }

            return result;
        }

        /// <summary>
        /// Looks up the call by handle, dials the voice-over feature code, using the one-digit
        /// variant when the primary code is not configured, and waits for the reply. Returns true
        /// once the code has been dialed, whatever Dial returned; returns false when the call or
        /// code is missing or an exception occurs.
        /// </summary>
        public bool VoiceOver( int callHandle ) {
            bool result = false;

            CallDescriptor call;
            FeatureCode fc;
            try {
                lock( this ) {
                    call = FindCallByHandle( callHandle );
                    if( call != null ) {
                        // Clear hold and make external call for announcement
                        fc = CtiManager.GetFeatureCode( FeatureCodes.VoiceOver );
                        if( fc == null ) {
                            fc = CtiManager.GetFeatureCode( FeatureCodes.VoiceOverOneDigit );
                        }
                        if( fc != null && !string.IsNullOrEmpty( fc.AccessCode ) ) {
                            Log( string.Format( "Voice Over for call {0}", call.ToString() ) );
                            m_telBasic.Dial( fc.AccessCode, out replyPending );
                            waitForReply();
                            // The VoiceOver state goes to whatever call is current after the
                            // reply, while voCall keeps the call that was found by handle.
                            if( m_curCall != null ) {
                                m_curCall.State = CallStates.VoiceOver;
                                voCall = call;
                            }
                            result = true;
                        }
                    }
                }
            }
            catch( Exception err ) {
                Log( "VoiceOver Error: " + err.Message );
            }
            return result;
        }
        /// <summary>
        /// VoiceOver(string) puts an active trunk call on hold only when this returns 0. It takes
        /// no lock itself and reads m_calls as it stands at that moment.
        /// </summary>
        internal int CountHold() {
            int cnt = 0;
            for( int i = 0; i < m_calls.Count; i++ ) {
                // Only non-trunk calls (Trunk <= 0) that are not hidden and are on hold are
                // counted.
                if( m_calls[i].State == CallStates.OnHold ) {
                    if( m_calls[i].Trunk <= 0 && !m_calls[i].IsHidden ) {
                        cnt++;
                    }
                }
            }
            return cnt;
        }

        /// <summary>
        /// Places a voice-over call to dest without the device lock. An active trunk call is put on
        /// hold first and any other active call refuses the request. Then dest is called, and once
        /// it is busy, connected or the wait runs out, the access code from
        /// CtiManager.VoiceOverCode is dialed. Returns true only when both MakeCall and the final
        /// Dial return 0, and nothing is attempted when VoiceOverCode or its access code is null.
        /// </summary>
        public bool VoiceOver( string dest ) {
            bool result = false;
            try {
                if( CtiManager.VoiceOverCode != null && 
                    CtiManager.VoiceOverCode.AccessCode != null ) {
                    int devResult, cnt;
                    if( m_actCall != null ) {
                        if( m_actCall.Trunk > 0 && 
                            CountHold() == 0 ) {
                            // Hold an active trunk call
                            hold();
                            waitForReply();
                            // After the hold reply, waits up to 20 x 100 ms = 2 seconds for
                            // m_actCall to clear; the method carries on even if it is still set.
                            cnt = 20;
                            while( m_actCall != null && cnt > 0 ) {
                                Thread.Sleep( 100 );
                                cnt--;
                            }
                        } else {
                            // An active non-trunk call, or a trunk call while other non-trunk
                            // calls are already held, is refused with a fixed CallReply code on
                            // that call's handle, and false is returned.
                            QueueEvent( new DevEventArgs( this, DevEventType.CallReply,
                                new CallReplyArgs( m_actCall.Handle, 262668 ) ) );
                            return false;
                        }
                    }
                    Log( "Voice Over for " + dest );
                    replyPending = 1;
                    devResult = m_telBasic.MakeCall( dest, 0, out replyPending );
                    if( devResult == 0 ) {
                        // A fixed 500 ms pause is followed by up to 10 polls of 100 ms, so the
                        // access code is dialed at most about 1.5 seconds after MakeCall. Busy
                        // counts as ready, the same as Connected.
                        Thread.Sleep( 500 );
                        cnt = 10;
                        while( cnt > 0 ) {
                            Thread.Sleep( 100 );
                            if( m_curCall != null ) {
                                if( m_curCall.State == CallStates.Busy ||
                                        m_curCall.State == CallStates.Connected ) {
                                    Log( "VoiceOver Call Ready" );
                                    break;
                                }
                            }
                            cnt--;
                        }
                        Log( "Initiate VoiceOver" );
                        // The access code is dialed on the new call. A failure at either step is
                        // reported as a CallReply event with handle 0.
                        devResult = m_telBasic.Dial( CtiManager.VoiceOverCode.AccessCode, out replyPending );
                        if( devResult == 0 ) {
                            result = true;
                        } else {
                            Log( "VoiceOver Failed: {0}", Convert.ToString( devResult, 16 ) );
                            QueueEvent( new DevEventArgs( this, DevEventType.CallReply,
                                new CallReplyArgs( 0, devResult ) ) );
                        }
                    } else {
                        Log( "VoiceOver Failed: {0}", Convert.ToString( devResult, 16 ) );
                        QueueEvent( new DevEventArgs( this, DevEventType.CallReply,
                            new CallReplyArgs( 0, devResult ) ) );
                    }
                }
            }
            catch( Exception e ) {
                Log( "VoiceOver Error: " + e.Message );
            }
            return result;
        }
        /// <summary>
        /// Initiate a Auto Callback request
        /// </summary>
        /// <param name="callHandle">Call Handle for CCR campoon</param>
        public void AutoCallback( int callHandle ) {
            // The work runs on the thread pool so the caller is not blocked. Failures come back
            // only as CallReply events.
            ThreadPool.QueueUserWorkItem( new WaitCallback( CallbackProc ), callHandle );
        }

        /// <summary>
        /// Internal Method for perform CCR Callback
        /// </summary>
        internal void CallbackProc( Object handle ) {
            int cbIdHandle, devResult, cbHandle;
            try {
                lock( this ) {
                    // handle is the boxed int that AutoCallback passed to
                    // ThreadPool.QueueUserWorkItem.
                    cbHandle = (int)handle;

                    // A pending camp-on stored in campCall for the same call is withdrawn first,
                    // using its CompletionId. campCall is cleared even if the withdraw request
                    // fails.
                    if( campCall != null && campCall.Handle == cbHandle ) {
                        Log( "AutoCallback:  Uncomplete Camp Call {0}", campCall );
                        devResult = m_telBasic.UncompleteCall( campCall.CompletionId, out replyPending );
                        if( devResult == 0 ) {
                            waitForReply();
                        }
                        campCall = null;
                    }

                    // Requests a completion of type Callback on the current line. The failure
                    // branch reports with handle 0 rather than the original call's handle.
                    devResult = m_telBasic.CompleteCall( (int)CompleteCallTypes.Callback,
                                        out cbIdHandle, out replyPending );
                    if( devResult != 0 ) {
                        Log( "AutoCallback Failed: {0}", Convert.ToString( devResult, 16 ) );
                        QueueEvent( new DevEventArgs( this, DevEventType.CallReply,
                            new CallReplyArgs( 0, devResult ) ) );
                    } else {
                        // Wait for operation complete and remove the original call
                        waitForReply();
                        cbHandle = (int)handle;
                        // The original call is dropped only after the switch accepts the callback
                        // request. On failure it stays up and a CallReply event is queued.
                        drop( cbHandle );
                    }
                }
            } catch( Exception e ) {
                Log( "AutoCallback Error: " + e.Message );
            }
        }
        public void AutoRedial( int callHandle ) {
        }

        /// <summary>
        /// Initiate a Callback request
        /// </summary>
        /// <param name="callHandle">Call Handle for Callback</param>
        public void CallbackRequest( int callHandle ) {
            // Like AutoCallback, queues the work so the caller does not block; results appear only
            // in the log or as CallReply events.
            ThreadPool.QueueUserWorkItem( new WaitCallback( CBRequestProc ), callHandle );
        }

        /// <summary>
        /// Internal proc for performing a CallbackRequest
        /// </summary>
        internal void CBRequestProc( Object handle ) {
            int cbIdHandle, devResult, cbHandle;
            try {
                lock( this ) {
                    // Follows the same sequence as CallbackProc and differs only in the completion
                    // type CallbackRequest: withdraw a matching camp-on, request the completion,
                    // then drop the original call after a successful reply.
                    cbHandle = (int)handle;
                    if( campCall != null && campCall.Handle == cbHandle ) {
                        Log( "CallbackRequest:  Uncomplete Camp Call {0}", campCall );
                        devResult = m_telBasic.UncompleteCall( campCall.CompletionId, out replyPending );
                        if( devResult == 0 ) {
                            waitForReply();
                        }
                        campCall = null;
                    }
                    devResult = m_telBasic.CompleteCall( (int)CompleteCallTypes.CallbackRequest,
                                            out cbIdHandle, out replyPending );
                    if( devResult != 0 ) {
                        Log( "CallbackRequest Failed: {0}", Convert.ToString( devResult, 16 ) );
                        QueueEvent( new DevEventArgs( this, DevEventType.CallReply,
                            new CallReplyArgs( 0, devResult ) ) );
                    } else {
                        waitForReply();
                        drop( cbHandle );
                    }
                }
            } catch( Exception e ) {
                Log( "CallbackRequest Error: " + e.Message );
            }
        }

        /// <summary>
        /// CampOn to specified destination
        /// </summary>
        /// <param name="dest">Destination</param>
        public void CampOn( string dest ) {
            // Runs PerformCampOn on the thread pool, with dest passed as the work item's state
            // object.
            System.Threading.ThreadPool.QueueUserWorkItem( new WaitCallback( PerformCampOn ), dest );
        }
        /// <summary>
        /// Perform CampOn against a Destination.
        /// </summary>
        internal void PerformCampOn( Object state ) {
            // The cast expects the string state that CampOn(string) supplies. This procedure runs
            // without the device lock.
            string dest = (string)state;
            try {
                Log( "Camp On " + dest );
                int cnt, errCode, cgHandle;
                // When a call is active, camping is replaced by a blind transfer of that call to
                // dest without translation, and nothing else in this method runs.
                if( m_actCall != null ) {
                    blindTransfer( dest, false );
                    return;
                }
                dial( dest, false );
                waitForReply();
                // Wait up to 3 seconds for call to be connected
                // before trying to camp on
                cnt = 30;
                // Each pass sleeps 100 ms first, so 30 passes make up the 3 seconds. A Busy
                // destination is accepted as well as a Connected one.
                while( cnt > 0 ) {
                    Thread.Sleep( 100 );
                    if( m_curCall != null &&
                        (m_curCall.State == CallStates.Busy ||
                         m_curCall.State == CallStates.Connected ) ) {
                        break;
                    }
                    cnt--;
                }
                if( m_curCall != null ) {
                    Log( "CampOn with Current Call {0}", m_curCall );
                } else {
                    Log( "CampOn without current call" );
                }
                Log( "CampOn CompleteCall" );
                // The camp completion is requested even when no current call appeared in time.
                errCode = m_telBasic.CompleteCall( (int)CompleteCallTypes.Camp,
                                            out cgHandle, out replyPending );
                if( errCode != 0 ) {
                    Log( "CampOn Failed: {0}", Convert.ToString( errCode, 16 ) );
                    QueueEvent( new DevEventArgs( this,
                        DevEventType.CallReply,
                        new CallReplyArgs( 0, errCode ) ) );
                } else {
                    // On success the current call becomes campCall and stores the switch's
                    // completion id. CallbackProc and CBRequestProc use that id to withdraw the
                    // camp-on before their own request.
                    campCall = m_curCall;
                    if( campCall != null ) {
                        campCall.CompletionId = cgHandle;
                    }
                }
            } catch( Exception e ) {
                Log( "CampOn Error: " + e.Message );
            }
        }
        /// <summary>
        /// Method to Initiate Camp On
        /// </summary>
        /// <param name="callHandle">CallHandle of Active Call</param>
        public void CampOn( int callHandle ) {
            CallDescriptor cd;
            int req, devResult;
            try {
                lock( this ) {
                    // Unlike the string overload, this camps on an existing call found by handle
                    // and does not set campCall, so the callback procedures will not withdraw this
                    // camp-on.
                    cd = FindCallByHandle( callHandle );
                    if( cd != null ) {
                        Log( "Camp On " + cd );
                        devResult = m_telBasic.CompleteCall( (int)CompleteCallTypes.Camp, out req, out replyPending );
                        // A failure is reported with the caller's handle. An unknown handle sends
                        // nothing and is not logged.
                        if( devResult != 0 ) {
                            QueueEvent( new DevEventArgs( this,
                                DevEventType.CallReply,
                                new CallReplyArgs( callHandle, devResult ) ) );
                        }
                    }
                }
            } catch( Exception e ) {
                Log( "CampOn Error: " + e.Message );
            }
        }
        /// <summary>
        /// Initiate a Redirect for the specified call to Destination
        /// </summary>
        public void Redirect( int callHandle, string dest ) {
            CallDescriptor cd;
            int result;
            try {
                lock( this ) {
                    cd = FindCallByHandle( callHandle );
                    if( cd != null ) {
                        Log( "Redirect call " + cd + " to " + dest );
                        // A failed redirect is only logged. Unlike blindTransfer, no
                        // CallReply event is queued.
                        result = m_telBasic.Redirect( dest, cd.Address, out replyPending );
                        if( result != 0 ) {
                            Log( "Redirect failed {0}", Convert.ToString( result, 16 ) );
                        }
                    } else {
                        Log( "CygnusDevice.Redirect:  Unable to locate call for handle {0}", 
                                Convert.ToString( callHandle, 16 ) );
                    }
                }
            } catch( Exception e ) {
                Log( "Redirect Error: " + e.Message );
            }
        }
        /// <summary>
        /// Initiate a Last Number Redial
        /// </summary>
        public void LastNumberRedial()   {
            FeatureCode fc;
            try {
                lock( this ) {
                    fc = CtiManager.GetFeatureCode( FeatureCodes.LastNumberRedial );
                    // Nothing is dialed when no LastNumberRedial feature code or access code is
                    // configured.
                    if( fc != null && fc.AccessCode.Length > 0 ) {
                        Log( "LastNumberRedial" );
                        dial( fc.AccessCode, false );
                    }
                }
            } catch( Exception e ) {
                Log( "LastNumberRedial Error: " + e.Message );
            }
        }
        /// <summary>
        /// Simulate a Button press on the Phone
        /// </summary>
        /// <param name="button">Button Index to press</param>
        public void KeyPress( ButtonIds button ) {
            // Turns a logical button into a key request without taking the device lock. In CTI
            // mode each button maps to one PhoneButtonControl code and the method waits for the
            // reply. Otherwise PhoneOperateKey or PhoneOperateHook is called with a group and an
            // index, and there is no reply wait. The ranges rely on the numeric order of
            // ButtonIds: dial-pad buttons below Key0, then keys below DN1, DN keys below Fixed1,
            // fixed keys below SoftKey1, then the rest.
            Log( string.Format( "KeyPress {0}", button ) );
            int key;
            if( m_ctiMode ) {
                replyPending = 1;
                key = 0;
                // Dial-pad buttons are sent as their enum value plus 0x10000, so button value 3
                // gives 0x10003. While the current call is Dialing the digit is also appended to
                // CalledID, but in this mode no CallInfo event follows, unlike the non-CTI branch.
                if( (int)button < (int)ButtonIds.Key0 ) {
                    key = 0x10000 + (int)button;
                    if( m_curCall != null && (
                            m_curCall.State == CallStates.Dialing ) ) {
                        if( m_curCall.CalledID == null ) {
                            m_curCall.CalledID = string.Empty;
                        }
                        m_curCall.CalledID += DIALPAD[(int)button];
                        Log( "KeyPress:  CalledId = {0}", m_curCall.CalledID );
                    }
                } else if( (int)button < (int)ButtonIds.DN1 ) {
                    if( button == ButtonIds.Drop ) {
                        // Drop sends key 0 and sets m_ignoreDrop whenever a current call exists.
                        m_ignoreDrop = (m_curCall != null);
                        key = 0;
                    } else if( button == ButtonIds.Mute ) {
                        key = 0xFA;
                    } else if( button == ButtonIds.TrunkAccess ) {
                        key = 0xFB;
                    } else if( (int)button <= (int)ButtonIds.LP20 ) {
                        // LP1 through LP20 map to consecutive codes from 0x2000C, so LP3 gives
                        // 0x2000E. The remaining buttons below DN1 count from HF1 at 0x2005E.
                        key = 0x2000C + ((int)button - (int)ButtonIds.LP1);
                    } else {
                        key = 0x2005E + ((int)button - (int)ButtonIds.HF1);
                    }
                } else if( (int)button < (int)ButtonIds.Fixed1 ) {
                    // DN keys become a 1-based index, so DN1 is 1 and DN3 is 3.
                    key = (int)button - (int)ButtonIds.DN1 + 1;
                } else if( (int)button < (int)ButtonIds.SoftKey1 ) {
                    // Fixed keys are offset by DSS_MASK, the same mask CheckLamps adds to key
                    // numbers above 40.
                    key = DSS_MASK + ((int)button - (int)ButtonIds.Fixed1) + 1;
                } else if( button == ButtonIds.Redial ) {
                    key = 0x20019;
                } else if( button == ButtonIds.SaveRepeat ) {
                    key = 0x20018;
                } else if( (int)button == 512 || (int)button == 513 || (int)button == 514 ) {
                    key = 0;
                } else {
                    // Soft Keys
                    key = 0x40000 + ((int)button - (int)ButtonIds.SoftKey1) + 1;
                }
                // Soft keys, and any other remaining button, are numbered from 0x40001 upward. The
                // method then waits for the reply to this single request.
                m_telExpand.PhoneButtonControl( key, 3, out replyPending );
                waitForReply();
            } else if( (int)button < (int)ButtonIds.Key0 ) {
                // Outside CTI mode a dial-pad button is sent as group 1 with its raw value. A
                // digit typed while Dialing is appended to CalledID and announced with a CallInfo
                // CalledId event.
                m_telBasic.PhoneOperateKey( 1, (int)button, 3 );
                if( m_curCall != null && (
                        m_curCall.State == CallStates.Dialing ) ) {
                    if( m_curCall.CalledID == null ) {
                        m_curCall.CalledID = string.Empty;
                    }
                    m_curCall.CalledID += DIALPAD[(int)button];
                    Log( "KeyPress:  CalledId = {0}", m_curCall.CalledID );
                    QueueEvent( new DevEventArgs( this, DevEventType.CallInfo,
                        new CallInfoArgs( m_curCall, 
                            CallInfoStates.CalledId ) ) );
                }
            } else {
                if( (int)button <= (int)ButtonIds.LP20 ) {
                    // LP keys are group 2 with a 1-based index, so LP1 is 1. Buttons after LP20
                    // and below DN1 are group 3, numbered from 1 after LP20.
                    key = (int)button - (int)ButtonIds.LP1 + 1;
                    m_telBasic.PhoneOperateKey( 2, key, 3 );
                } else if( (int)button < (int)ButtonIds.DN1 ) {
                    key = (int)button - (int)ButtonIds.LP20;
                    m_telBasic.PhoneOperateKey( 3, key, 3 );
                } else if( (int)button < (int)ButtonIds.SoftKey1 ) {
                    key = (int)button - (int)ButtonIds.DN1 + 1;
                    int offset = 0;
                    // DN and fixed keys share PhoneOperateKey with different first arguments: 0
                    // for DN keys below DN25, 8 from DN25 with the index restarting at 1, and 16
                    // for fixed keys. DN26, for example, is sent as (8, 2).
                    if( (int)button >= (int)ButtonIds.DN25 ) {
                        offset = 8;
                        key = (int)button - (int)ButtonIds.DN25 + 1;
                        if( (int)button >= (int)ButtonIds.Fixed1 ) {
                            key = (int)button - (int)ButtonIds.Fixed1 + 1;
                            offset = 16;
                        }
                    }
                    m_telBasic.PhoneOperateKey( offset, key, 3 );
                } else if( (int)button <= (int)ButtonIds.SaveRepeat ) {
                    // Soft keys are group 4 with a 1-based index; Redial and SaveRepeat are sent
                    // in the same group with their raw enum values.
                    if( (int)button < (int)ButtonIds.Redial ) {
                        key = (int)button - (int)ButtonIds.SoftKey1 + 1;
                    } else {
                        key = (int)button;
                    }
                    m_telBasic.PhoneOperateKey( 4, key, 3 );
                } else if( m_canHook ) {
                    if( button == ButtonIds.HookOff ) {
                        key = 1;
                    } else if( button == ButtonIds.HookOn ) {
                        m_ignoreDrop = true;
                        key = 0;
                    } else if( m_offhook ) {
                        key = 0;
                    } else {
                        key = 1;
                    }
                    m_telBasic.PhoneOperateHook( key );
                    // m_offhook follows the value that was sent, not a reported state, and
                    // UpdateDeviceState is called afterward.
                    m_offhook = (key != 0);
                    Log( "KeyPress Hookswitch Offhook {0}", m_offhook );
                    UpdateDeviceState();
                }
            }
        }

        /// <summary>
        /// Returns the call at idx in m_calls under the device lock, or null for any index outside
        /// 0..Count-1.
        /// </summary>
        public CallDescriptor GetCallAt( int idx ) {
            lock( this ) {
                if( 0 <= idx && idx < m_calls.Count ) {
                    return m_calls[idx];
                }
            }
            return null;
        }
        /// <summary>
        /// Checks all lamps at once on the calling thread, with no delay.
        /// </summary>
        public void refreshLamps() {
            CheckLamps( 0 );
        }

        /// <summary>
        /// The Object parameter matches the WaitCallback signature. A null or non-int argument
        /// fails the cast, leaves the delay at 0 and skips the sleep.
        /// </summary>
        internal void CheckLamps( Object msecDelay ) {
            int code, color, led, pat;
            int msec = 0;
            try {
                msec = (int)msecDelay;
            } catch {
            }
            if( msec > 0 ) {
                System.Threading.Thread.Sleep( msec );
            }
            // Re-reads every known lamp from the phone without the device lock. OnPhoneStateLamp
            // is called only for lamps whose pattern or color differs from the cached KeyLamp, so
            // unchanged lamps raise nothing.
            for( int i = 0; i < m_lamps.Count; i++ ) {
                code = m_lamps[i].KeyNumber;
                // Key numbers above 40 get DSS_MASK added, the same mask KeyPress uses for fixed
                // keys, and OnPhoneStateLamp receives the masked code.
                if( code > 40 ) {
                    code += DSS_MASK;
                }
                led = m_telExpand.PhoneGetLamp( code, out pat, out color );
                // A non-zero return skips that lamp, and a negative pattern is treated as 0 before
                // the comparison.
                if( led == 0 ) {
                    if( pat < 0 ) {
                        pat = 0;
                    }
                    if( color != (int)m_lamps[i].Color ||
                        pat != (int)m_lamps[i].Pattern ) {
                        OnPhoneStateLamp( code, pat, color );
                    }
                }
            }
        }

        /// <summary>
        /// Converts a monitored device's lamp into a DeviceStates value and queues a DevChange
        /// event when that value changes. Lamps for this device's own descriptor are ignored, and
        /// patterns not listed in the switch leave the state unchanged.
        /// </summary>
        internal void UpdateDeviceViaLamp( KeyLamp curLamp, DeviceDescriptor desc ) {
            if( desc.Equals( m_desc ) ) {
                Log( "OnPhoneStateLamp: Ignore lamp as device change for self" );
                return;
            }
            bool sendEvent = true;
            DeviceStates oldState = desc.CurrentState;
            switch( curLamp.Pattern ) {
            // Off, DblFlutter, Flash and SglFlash mean Idle; Flutter and InterruptedWink mean
            // Busy.
            case LampPattern.Off:
                desc.CurrentState = DeviceStates.Idle;
                break;
            case LampPattern.Flutter:
                desc.CurrentState = DeviceStates.Busy;
                break;
            case LampPattern.InterruptedWink:
                desc.CurrentState = DeviceStates.Busy;
                break;
            case LampPattern.Wink:
                desc.CurrentState = DeviceStates.Idle;
                // For an extension once CtiManager.OmInit is set, Wink is checked further by
                // CheckDndForward on the thread pool and no event is sent here, although the state
                // has already been set to Idle.
                if( desc.DeviceType == DeviceTypes.Extension && CtiManager.OmInit ) {
                    // Determine whether Call Forward or DND is activated
                    sendEvent = false;
                    ThreadPool.QueueUserWorkItem( new WaitCallback( CheckDndForward ), desc );
                }
                break;
            case LampPattern.Steady:
                // Steady amber means Busy. Steady on an extension is taken as Dnd, and after
                // OmInit CheckDnd verifies it on the thread pool instead of an event being sent
                // here. Steady on any other device type means Ringing.
                if( curLamp.Color == LampColor.Amber ) {
                    desc.CurrentState = DeviceStates.Busy;
                } else if( desc.DeviceType == DeviceTypes.Extension ) {
                    desc.CurrentState = DeviceStates.Dnd;
                    if( CtiManager.OmInit ) {
                        // It's possible that this is an error steady condition
                        sendEvent = false;
                        ThreadPool.QueueUserWorkItem( new WaitCallback( CheckDnd ), desc );
                    }
                } else {
                    desc.CurrentState = DeviceStates.Ringing;
                }
                break;
            case LampPattern.DblFlutter:
                desc.CurrentState = DeviceStates.Idle;
                break;
            case LampPattern.Flash:
                desc.CurrentState = DeviceStates.Idle;
                break;
            case LampPattern.SglFlash:
                desc.CurrentState = DeviceStates.Idle;
                break;
            }
            // An event goes out only when it was not deferred and the state actually changed, so
            // Off on a device that is already Idle sends nothing.
            if( sendEvent && oldState != desc.CurrentState ) {
                Log( "UpdateDeviceViaLamp {0} state = {1}", desc.Number, desc.CurrentState );
                QueueEvent( new DevEventArgs( this, DevEventType.DevChange,
                    new DeviceChangeArgs( desc, string.Empty ) ) );
            }
        }
        /// <summary>
        /// Voice mail is offered when CtiManager.HasVoiceMail is set and either a pilot number is
        /// configured or m_isJapan is false. With m_isJapan true and an empty pilot, the result is
        /// false.
        /// </summary>
        public bool hasVoiceMail() {
            return CtiManager.HasVoiceMail &&
                    (!string.IsNullOrEmpty( CtiManager.settings.VoiceMailPilot ) || !m_isJapan);
        }
        /// <summary>
        /// The handle is not passed on, so the transfer acts on whatever call is active through the
        /// overload below.
        /// </summary>
        public int voiceMailTransfer( int callHandle, string mailBox ) {
            return voiceMailTransfer( mailBox );
        }
        /// <summary>
        /// Returns -1 when there is no active call. Otherwise it queues VMTransferProc with the
        /// mailbox on the thread pool and returns 0, which only means the work was queued, not that
        /// the transfer succeeded.
        /// </summary>
        public int voiceMailTransfer( string mailBox ) {
            int result = -1;
            if( m_actCall != null ) {
                result = 0;
                ThreadPool.QueueUserWorkItem( new WaitCallback( VMTransferProc ), mailBox );
            }
            return result;
        }
    }
}
