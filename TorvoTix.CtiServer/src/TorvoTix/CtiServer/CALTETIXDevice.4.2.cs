/*
 * Drives call-control features of one phone device through a line object (m_Line) and per-call
 * objects: cancelling a transfer, building and completing conferences, hold and unhold, blind
 * transfer, park and unpark, paging, pickup, barge-in, voice-over, camp-on and other feature-code
 * shortcuts. Most operations lock the device, send an asynchronous request whose positive result
 * is kept in replyPending, then call waitForReply or poll call state with short sleeps and a
 * bounded attempt count before going on. Many features are built by joining a feature access code
 * from CtiManager to a destination and dialing it. The fields m_ActiveCall, m_CurrentCall,
 * m_ConsultCall, m_ConfCall, parker, pageCall and voCall carry state from one operation to the
 * next. Most methods catch exceptions and log them rather than throwing.
 */
using System;

namespace TorvoTix.CtiServer
{
	/// <summary>
	/// Summary description for CaltetixDevice.
	/// </summary>
	public partial class CALTETIXDevice : MarshalByRefObject, ElriNia.SelteLioDevice, ElriNia.DeviceEventHandler, ElriNia.BlfHandler
		,MimeVio.ILineListener, MimeVio.IPhoneListener, ElriNia.IVoiceMail
	{
		#region Common Interface Methods

		/// <summary>
		/// Transfers the active call to the current consult call
		/// </summary>
		public virtual void stopTransfer()
		{
			// Locking on the instance serializes this with the other operations here that lock on
			// the device. Monitor locks are re-entrant, so the nested calls to drop and unhold can
			// lock again without blocking.
			lock( this )
			{
				try
				{
					// m_XfrCall is used if set. Otherwise the first call in m_Calls whose state is
					// CS_TRANSFERRING is taken, and if none is found nothing happens.
					MimeVio.ICall xfrCall = m_XfrCall;
					if( xfrCall == null )
					{
						for( int i = 0; i < m_Calls.Count; i++ )
						{
							MimeVio.ICall cur = m_Calls[i] as MimeVio.ICall;
							if( cur.State == ElriNia.CallStates.CS_TRANSFERRING )
							{
								xfrCall = m_Calls[i] as MimeVio.ICall;
								break;
							}
						}
					}

					if( xfrCall != null )
					{
						log( "CaltetixDevice.stopTransfer of " + xfrCall.ToString() );
						// A call on a line appearance numbered 1 to 249 is cancelled by pressing
						// its line key. For example, Address 3 maps to Feature1Key + 2.
						if( xfrCall.Address > 0 && xfrCall.Address < 250 )
						{
							ElriNia.ButtonIds id = ElriNia.ButtonIds.Feature1Key + ( xfrCall.Address - 1 );
							log( string.Format( "StopTransfer via key press of line key {0}/{1}", xfrCall.Address, id ) );
							KeyPress( id );
						}
						else
						{
							// Without a line key, the consult leg is dropped and the original call
							// is then retrieved.
							int attempts = 0;
							if( m_ConsultCall != null )
							{
								log( "StopTransfer: Drop consult call " + m_ConsultCall.ToString() );
								drop(m_ConsultCall);
							}

							// Waits for m_ConsultCall to clear. The loop breaks once attempts
							// passes 15, so there are at most 16 sleeps of 100 ms, about 1.6 s,
							// and then the method goes on whether or not the field cleared.
							while( m_ConsultCall != null )
							{
								System.Threading.Thread.Sleep( 100 );
								attempts++;
								if( attempts > 15 )
									break;
							}

							// The unhold request is skipped when the original call is already
							// connected.
							if (xfrCall.State != ElriNia.CallStates.CS_CONNECTED)
							{
								log("StopTransfer: Unhold original call " + xfrCall.ToString());
								unhold(xfrCall);
							}
						}
					}
				}
                catch ( Exception ex )
                {
                    log( "StopTransfer Error: " + ex.Message );
                }
			}
		}


		/// <summary>
		/// Dials the second call (consult call) to complete a three way conference
		/// </summary>
		public virtual ElriNia.CallDescriptor setupConference(string dest)
		{
			MimeVio.ICall consult = null;

			lock( this )
			{
				try
				{
					consult = null;
					// An active call is required. Without one the method only logs, and the final
					// return still hands back m_ConsultCall's descriptor if that field is set.
					if( m_ActiveCall != null )
					{
						// An existing conference gets prepareAddToConference. Otherwise a new
						// conference is set up from the active call, and waitForConsult marks that
						// a consult leg is expected.
						if( m_ConfCall != null )
						{
							replyPending = m_Line.prepareAddToConference( m_ConfCall );
							if( replyPending > 0 )
							{
                                log( string.Format( "PrepareAddToConference result: {0}", System.Convert.ToString( replyPending, 16 ) ) );
							}
						}
						else
						{
							waitForConsult = true;
							log( string.Format( "CaltetixDevice.SetupConference to {0}", dest ) );
							int ret = m_Line.setupConference( m_ActiveCall, 4 );
							replyPending = ret;
							// A negative result means the request failed. Returning here leaves
							// m_ConsultCall and m_ConfCall unchanged.
							if( ret < 0 )
							{
                                log( "Error setting up conference call: " + System.Convert.ToString( ret, 16 ) );
								return null;
							}
							else
							{
                                log( string.Format( "SetupConference result: {0}", System.Convert.ToString( replyPending, 16 ) ) );
							}
						}

						// After the switch replies, m_Line is polled up to 50 times at 100 ms,
						// about 5 s, for a consult call in state CS_CONFERENCED. An exception in
						// the poll is logged and the fallbacks below still run.
						waitForReply();

						{
                            // wait for the consult call
							int attempts = 0;
							try
							{
								while( attempts < 50 )
								{
									System.Threading.Thread.Sleep( 100 );
									attempts++;
									consult = m_Line.getConsultCall();
									if( consult != null && consult.State == ElriNia.CallStates.CS_CONFERENCED )
									{
										break;
									}
								}
							}
							catch( Exception ex )
							{
								log( "Conference Exception: " + ex.Message );
							}
						}

						if( m_ConfCall == null )
						{
							m_ConfCall = m_Line.getConferenceCall();
						}

						// If the line reported no consult call, the previously recorded
						// m_ConsultCall is used instead.
						if( consult == null )
							consult = m_ConsultCall;

						if( consult == null )
							return null;

						// Only a consult leg in CS_CONFERENCED is dialed. Any other state drops
						// that leg and clears m_ConsultCall, so the method returns null.
						if( consult.State == ElriNia.CallStates.CS_CONFERENCED )
						{
							consult.Descriptor.IsConsultCall = true;

							// With an empty dest the consult leg is left undialed and
							// m_ConsultCall is not set here.
							if( !string.IsNullOrEmpty(dest) )
							{
								((MimeVio.CCall)consult).forceID( getDisplayableNumber(dest, false) );
								dest = translateNumber(dest);
								log( "CaltetixDevice.SetupConference:  Dial " + dest );
								int ret = consult.dial( dest, 0 );
								// On a positive request ID the leg becomes m_ConsultCall and
								// confPending is set. ConsultWait is then queued on the thread
								// pool with the translated number, so it runs off this thread.
								if( ret > 0 )
								{
									m_ConsultCall = consult;
									confPending = true;
									waitForReply();
									System.Threading.ThreadPool.QueueUserWorkItem( new System.Threading.WaitCallback( ConsultWait ), dest);
								}
								else
								{
									// A failed dial clears waitForConsult, so no consult leg is
									// expected any more.
									waitForConsult = false;
								}

								if( m_ConfCall == null )
								{
									m_ConfCall = m_Line.getConferenceCall();
								}
							}
						}
						else
						{
							log( "CaltetixDevice.SetupConference:  Unexpected consult state " + consult.State.ToString() );
							drop( consult );
							m_ConsultCall = null;
							// The state logged here is read after drop was requested, so it can
							// differ from the state that caused the drop.
							log( "Conference Quit: Consult Call State = " + callStateToText( consult.State ) );
						}
					}
					else
					{
						log( "No active Call for Conference" );
					}
				}
                catch ( Exception ex )
                {
                    log( "SetupConference Error: " + ex.Message );
                }
			}

			// The result is read from m_ConsultCall after the lock is released.
			if( m_ConsultCall != null )
				return m_ConsultCall.Descriptor;
			return null;
		}			

		/// <summary>
		/// Dials the new consult call into an existing conference
		/// </summary>
		public virtual ElriNia.CallDescriptor extendConference(string dest)
		{
			// Shares setupConference's path. When m_ConfCall is already set, that method takes the
			// prepareAddToConference branch.
			return setupConference(dest);
		}

		/// <summary>
		/// Completes an existing conference call with the current consult call.
		/// and ends TAPI conference mode
		/// </summary>
		/// <returns></returns>
		public virtual bool addToConference()
		{
			// Returns true only when an active call and a conference call both exist and
			// addToConference returns a positive request ID.
			bool retval = false;

			lock( this )
			{
				if( m_ActiveCall != null )
				{
					if( m_ConfCall != null )
					{
						try
						{
							log( "AddToConference: " + m_ActiveCall );
							int ret = m_ConfCall.addToConference( m_ActiveCall );
							// m_ConsultCall is cleared whether or not the add succeeded, as long
							// as the call did not throw.
							m_ConsultCall = null;
							if( ret > 0 )
							{
								retval = true;
							}
							else
							{
								log( "AddToConference Error: " + System.Convert.ToString( ret, 16 ) );
							}
						}
						catch( Exception ex )
						{
							log( "AddToConference Error: " + ex.Message );
						}
					}
					else
					{
						log( "AddToConference:  No Conference Call" );
					}
				}
				else
				{
					log( "AddToConference:  No active call" );
				}
			}

			return retval;
		}

		/// <summary>
		/// Put the active call on hold
		/// </summary>
		public virtual void hold()
		{
			// Falls back to m_CurrentCall only if that call is connected. With neither, nothing is
			// held.
			if( m_ActiveCall != null )
			{
				hold( m_ActiveCall );
			}
			else
			{
				if( m_CurrentCall != null && m_CurrentCall.State == ElriNia.CallStates.CS_CONNECTED )
				{
					hold( m_CurrentCall );
				}
			}

		}
	
		public virtual void hold(int callHandle)
		{
			// A handle that matches no call is ignored without logging.
			MimeVio.ICall call = findCallByHandle(callHandle);
			if( call != null )
			{
				hold( call );
			}
		}

		/// <summary>
		/// Puts the specified call on hold
		/// </summary>
		/// <param name="call">The call to be put on hold</param>
		public virtual void hold(MimeVio.ICall call)
		{
			lock( this )
			{
				try
				{
					// When CtiManager.UseParkForHold is set, a trunk call is parked with no orbit
					// instead of held. park acts on m_ActiveCall rather than on the call passed
					// in, and an empty dest selects info = 2.
					if( call.Trunk > 0 && CtiManager.UseParkForHold )
					{
						log( "Park Hold call " + call );
						park( string.Empty );
					}
					else
					{
						log( "Holding call " + call );
						// The request ID from hold is kept in replyPending, which later operations
						// test and wait on.
						replyPending = call.hold();
					}
				}
                catch ( Exception ex )
                {
                    log( "Hold Error: " + ex.Message );
                }
			}
		}

		/// <summary>
		/// Unholds the most recently held call on the device
		/// </summary>
		public virtual void unhold()
		{
			// Only a current call that is held or in a transfer is retrieved. Otherwise the
			// request is ignored.
			if( m_CurrentCall != null && (m_CurrentCall.State == ElriNia.CallStates.CS_ONHOLD || m_CurrentCall.State == ElriNia.CallStates.CS_TRANSFERRING) )
			{
				unhold( m_CurrentCall );
			}

		}

		/// <summary>
		/// Unholds the specified call
		/// Adds the call to a conference if in conference mode
		/// </summary>
		/// <param name="callHandle"></param>
	
		public virtual void unhold(int callHandle)
		{
			MimeVio.ICall call = findCallByHandle(callHandle);
			if( call != null )
			{
				unhold( call );
			}
			else
			{
				// The handle is logged in hex. For example, 4096 is written as 1000.
				log( "CaltetixDevice.unhold:  Unable to find TAPI call for handle " + System.Convert.ToString( callHandle, 16 ) );
			}
		}

		/// <summary>
		/// Unholds the specified call
		/// Adds the call to a conference if in conference mode
		/// </summary>
		/// <param name="call">The call to unhold</param>
		public virtual void unhold(MimeVio.ICall call)
		{
			MimeVio.ICall curCall;

			lock( this )
			{
				try
				{
					// With the hold-stack feature, the current call is dropped before another call
					// is retrieved. If the target is already the active call, nothing is done.
					if ((m_FeatureMask & ElriNia.TelephonyFeatures.TF_HOLD_STACK) == ElriNia.TelephonyFeatures.TF_HOLD_STACK)
					{
						if (m_CurrentCall != null)
						{
							curCall = m_CurrentCall;

							if (m_ActiveCall == call)
							{
								log("Unhold:  call is already connected " + call);
								return;
							}

							// An outstanding request is waited on first. In that case the current
							// call is not explicitly dropped and only the wait below runs.
							if (replyPending > 0)
							{
								waitForReply();
							}
							else
							{
								log("Drop call " + curCall + " before unhold");
								drop();

								waitForReply();
							}

							// Wait for the call to be dropped.  A drop state will not be returned if the call is currently held or conferenced
							int j = 0;
							// Polls up to 20 times at 100 ms for the old current call to reach
							// CS_IDLE, then pauses another 200 ms. If m_CurrentCall is still that
							// call, a failure is logged and the unhold goes ahead anyway.
							while (curCall.State != ElriNia.CallStates.CS_IDLE && j < 20)
							{
								j++;
								try 
								{
									System.Threading.Thread.Sleep( 100 );
								}
								catch{};
							}

							System.Threading.Thread.Sleep( 200 );
							if (curCall == m_CurrentCall)
							{
								log("Unable to drop call " + curCall);
							}								
						}
					}
				
					// A call that belongs to a conference is retrieved by unholding the conference
					// call as a whole. The method then returns without touching the child call.
					if (call.ChildCall && m_ConfCall != null)
					{
						log("Unhold conference call");
						replyPending = m_ConfCall.unhold();
						if( replyPending > 0 )
						{
							// With autoHeadset and a positive headsetKey, the headset key is
							// pressed once the switch has replied, so the audio comes to the
							// headset.
							if( autoHeadset && headsetKey > 0 )
							{
								waitForReply();
								log( "unhold:  Press headset key" );
								this.keyPress( headsetKey );
							}
						}
						
						return;
					}

					// A parked call needs a ParkLocation to be retrieved. Without one, only a log
					// entry is written.
					if( call.State == ElriNia.CallStates.CS_PARKED )
					{
						if( !string.IsNullOrEmpty( call.ParkLocation ) )
						{
							// With m_IPK2 set, retrieval goes through unpark by orbit, which looks
							// the parked call up again.
							if( m_IPK2 )
							{
								unpark( call.ParkLocation );
							}
							else
							{
								// The call is marked on hold and its handle is zeroed before the
								// request. chPrev lets the new handle be compared and logged once
								// the reply arrives.
								call.State = ElriNia.CallStates.CS_ONHOLD;

								int chPrev = call.CallHandle;
								call.CallHandle = 0;
								log( "Unparking call " + call + " from " + call.ParkLocation );
								replyPending = call.unpark( call.ParkLocation );
								if( replyPending > 0 )
								{
									// On success, the park linkage is removed from the device that
									// owns the call's trunk, if there is one.
									CALTETIXDevice dev = CtiManager.FindDeviceForTrunk(call.Trunk);
									if( dev != null )
									{
										log( "CaltetixDevice.unhold:  Remove park linkage for " + call.ToString() );
										dev.RemoveParkLinkage();
									}

									// Wait for the new unpark call handle
									waitForReply();

									int ch = ((MimeVio.CCall)call).GetHCall();
									if( ch != chPrev )
									{
										log( "CaltetixDevice.unhold:  New call handle " + System.Convert.ToString( ch, 16 ) + " for call " + call );
									}
								}
								else
								{
									log("CALTETIXDevice.unhold: failed to un-park. rc = " + replyPending);
									// A failed unpark hands the call to CheckParkedTrunks.
									CheckParkedTrunks( call );
								}
							}
						}
						else
						{
                            log( "CaltetixDevice.unhold:  No park location to use for call " + call.Descriptor.ToString() );
						}
					}
					else
					{
						log( "TAPI Unhold of call " + call );
						replyPending = call.unhold();
						if( replyPending > 0 )
						{
							if( autoHeadset && headsetKey > 0 )
							{
								waitForReply();
								log( "unhold:  Press headset key" );
								this.keyPress( headsetKey );
							}
						}
					}
				}
                catch ( Exception ex )
                {
                    log( "Unhold Error: " + ex.Message );
                }
			}
		}

		/// <summary>
		/// Transfers the active call to the specified destination
		/// </summary>
		/// <param name="dest">The destination for the blind transfer</param>
		public virtual void blindTransfer(string dest)
		{
			// Translation is on by default. The other overload lets callers dial dest exactly as
			// given.
			blindTransfer( dest, true );
		}

		public virtual void blindTransfer(string dest, bool translate)
		{
			lock( this )
			{
				try
				{
					// Only a connected active call is transferred. Otherwise nothing happens and
					// no event is queued.
					if( m_ActiveCall != null
		              && ( m_ActiveCall.State == ElriNia.CallStates.CS_CONNECTED )
		              )              
					{
						int ret = 0;

						string destination = dest;
						// Only numbers no longer than CtiManager.dialPlanLen are
						// blind-transferred. For example, with dialPlanLen 4, "2001" qualifies and
						// "5551234" goes through the consult path.
						bool doBlind = (dest.Length <= CtiManager.dialPlanLen);
						bool ubt = this.UseBlindTransfer;
						if( doBlind )
						{
							// Even with UseBlindTransfer, a target with no entry in the descriptor
							// list, or one in DS_BUSY_ONCALL, is sent through the consult path
							// instead.
							if( ubt )
							{
								ElriNia.DeviceDescriptor desc = CtiManager.CurrentDescriptorList.FindByNumber(dest);
								if( desc != null )
								{
									if( desc.CurrentState == ElriNia.DeviceStates.DS_BUSY_ONCALL )
									{
										ubt = false;
										log( "BlindTransfer:  Use consult with device forward " + dest );
									}
								}
								else
								{
									log( "BlindTransfer:  Use consult with no device found for " + dest );
									ubt = false;
								}
							}
						}

						ElriNia.CallDescriptor desc1 = m_ActiveCall.Descriptor;

						// Only the dialed string is translated. The log and RedirectingID keep
						// dest as given.
						if (translate == true)
							destination = translateNumber(dest);
						log( "Blind transfer call to " + dest );

						if( ubt && doBlind != false)
						{
							ret = m_ActiveCall.blindTransfer( destination, 0 );
							m_ActiveCall.Descriptor.RedirectingID = dest;
							// A negative result queues a NoSvcFailure event carrying the call's
							// handle and the error code.
							if( ret < 0 )
							{
								log( string.Format( "BlindTransfer failed: {0}", System.Convert.ToString( ret, 16 ) ) );
								QueueEvent( new ElriNia.DevEventArgs( this, ElriNia.DevEventType.NoSvcFailure, new ElriNia.CallReplyArgs( desc1.Handle, ret ) ) );
							}
						}
						else
						{
							// TAPI won't let us use u/t with a non ICM/route. use a consult to an announcement port
							log( "blindTransfer special processing using consult" );
							// The consult path dials the target with setupTransfer. It then polls
							// every 20 ms, up to 1000 times (about 20 s), until m_CurrentCall is
							// ringing back or connected, and calls completeTransfer whether or not
							// that state was reached.
							ElriNia.CallDescriptor consult = setupTransfer( destination, false );
							if( consult != null )
							{
								try
								{
									int attempts = 0;

									while( m_CurrentCall == null || m_CurrentCall.State != ElriNia.CallStates.CS_RINGBACK && m_CurrentCall.State != ElriNia.CallStates.CS_CONNECTED )
									{
										System.Threading.Thread.Sleep( 20 );
										attempts++;
										if( attempts > 1000 )
											break;
									}
								}
								catch{}	// ignore

								log( "BlindTransfer via consult Complete Called" );
								completeTransfer();
								waitForConsult = false;

							}
							else
							{
								// ret was never assigned on this path, so the queued failure event
								// carries 0 as its code.
								log( string.Format( "BlindTransfer failed: {0}", System.Convert.ToString( ret, 16 ) ) );
								QueueEvent( new ElriNia.DevEventArgs( this, ElriNia.DevEventType.NoSvcFailure, new ElriNia.CallReplyArgs( desc1.Handle, ret ) ) );
							}
						}
					}
				}
				catch ( Exception ex )
				{
					log( "BlindTransfer Error: " + ex.Message );
				}
			}
		}

		/// <summary>
		/// Parks the active call at the specified destination.  The destination should be one or
		/// two digits of form  'NNN'.
		/// </summary>
		/// <param name="dest">The destination orbit for the parked call</param>
		public virtual void park(string dest)
		{
			lock( this )
			{
				try
				{
					if( m_ActiveCall != null )
					{
						// info is 1 when an orbit is given and 2 when none is. A single digit is
						// padded, so "5" becomes "05".
						int info = 1;

						if( dest == null || dest.Length == 0 )
							info  = 2;			// Park only
						else
						if( dest.Length == 1 )
							dest = "0" + dest;

						// parker is cleared first, so it can only be set during this call.
						parker = null;

						CALTETIXDevice parkDev = null;				// 05-18-2007, Multiple park
						MimeVio.ICall active = null;

						// Park linkage between devices is built only when CtiManager.monitorPark
						// is off and the call is on a trunk.
						if( CtiManager.monitorPark == false ) 
						{	// 05-18-2007, Multiple park
							bool skipLinkage = m_ActiveCall.Trunk > 0;
							// A trunk call on a line appearance whose lamp is a CO key gets no
							// linkage. The lamp index is Address + 27, so Address 2 checks lamp
							// 29.
							if( skipLinkage && m_ActiveCall.Address > 0 && m_ActiveCall.Address < 250 )
							{
								ElriNia.KeyLamp keyL = FindLamp( m_ActiveCall.Address + 28 - 1 );
								if( keyL != null && keyL.KeyType == ElriNia.DeviceTypes.DT_CO )
								{
									log( "CaltetixDevice.park: Don't set parker for CO key call " + m_ActiveCall.ToString() );
									skipLinkage = false;
								}
							}

							if( skipLinkage )
							{
								// Snapshots the trunk device and its active call. The linkage is
								// made only if that device's active call is still the same one
								// after the park request.
								parker = m_ActiveCall;
								parkDev = CtiManager.FindDeviceForTrunk( m_ActiveCall.Trunk );
								if( parkDev != null )
								{
									active = parkDev.m_ActiveCall;
									if( active == null )
										log( "CaltetixDevice.Park:  Unable to find active call for trunk " + parker.Trunk.ToString() );
								}
								else
								{
									log( "CaltetixDevice.Park:  Unable to find device for trunk " + parker.Trunk.ToString() );
								}
							}
						} // monitor park

						// The request ID goes into replyPending. The wait loop below stops early
						// if another path clears it.
						replyPending = m_ActiveCall.park( info, dest );
						log( string.Format( "Parking call {0} at {1} with ReplyID={2}", m_ActiveCall, dest, System.Convert.ToString( replyPending, 16 ) ) );
						if( replyPending > 0 )
						{
							// 05-18-2007, Multiple park-->
							if( parker != null )
							{
								MimeVio.ICall park = parker;
								ElriNia.CallStates state = ElriNia.CallStates.CS_UNKNOWN;
								if( parkDev != null && active != null )	// determined above
								{
									if( active == parkDev.m_ActiveCall )
									{
										if( parkDev.CreateParkLinkage( this, park ) )	// park is the call on this device
										{
											state = ElriNia.CallStates.CS_PARKED;
										}
									}
									else
									{
										log( "CaltetixDevice.Park:  Trunk has a different active call" );
									}
								}
								// 05-18-2007, Multiple park<--

								if( state == ElriNia.CallStates.CS_PARKED )
								{
									// Wait for state
									int attempts = 20;
									// Waits until the call reports CS_PARKED. attempts counts down
									// from 20 and the loop breaks below zero, giving at most 21
									// sleeps of 100 ms.
									while( park.State != ElriNia.CallStates.CS_PARKED && replyPending > 0 )
									{
										System.Threading.Thread.Sleep( 100 );
										attempts--;
										if( attempts < 0 )
											break;
									}

									waitForReply();
									parker = null;

									// If the call never reached CS_PARKED, the linkage just made
									// is removed and the call's state is refreshed from the line.
									if( park.State != ElriNia.CallStates.CS_PARKED )
									{
										state = ElriNia.CallStates.CS_DIALTONE;

										// 05-18-2007, Multiple park-->
										if( parkDev != null )
										{
											log( "CaltetixDevice.Park:  Unable to park call:  Remove park linkage" );
											parkDev.RemoveParkLinkage();				// Remove linkage if it exists
										}
										// 05-18-2007, Multiple park<--
									}

									if( state == ElriNia.CallStates.CS_PARKED )
									{
										log( "CaltetixDevice.Park:  Created park linkage for " + park.ToString() );
									}
									else
									{
										((MimeVio.CCall)park).RefreshState();		// Force refresh of state
										log( "CaltetixDevice.Park:  Unable to monitor park of call " + park.ToString() );
									}

									// The resulting state is reported with reason CR_PARKCALL
									// unless it is CS_NONE.
									if( park.State != ElriNia.CallStates.CS_NONE )
									{
										callStateChange( park, park.State, 0, (int)ElriNia.CallReason.CR_PARKCALL );
									}
								}
								else
								{
									parker = null;
								}
							}
						}
						else
						{
							log( "Park failed: " + System.Convert.ToString( replyPending, 16 ) );
							// On failure replyPending is reset to 0, so later operations do not
							// wait on a reply that will not come.
							replyPending = 0;
							parker = null;
						}
					}
				}
                catch ( Exception ex )
                {
                    log( "Park Error: " + ex.Message );
                }
			}
		}

		/// <summary>
		/// Creates a page call to the specified destination using the DSS program button
		/// </summary>
		/// <param name="dest">The group, port, or extension to be paged</param>
		/// <returns></returns>
        public virtual ElriNia.CallDescriptor page(string dest)
        {
            // Route paging is the default type.
            return page(ElriNia.PagingType.PT_ROUTE, dest);
        }

		public virtual ElriNia.CallDescriptor page(ElriNia.PagingType pageType, string dest)
		{
			try
			{
				// For route pages with more than 9 internal zones, a single-digit zone is padded,
				// so "3" becomes "03".
				if( dest.Length < 2 && CtiManager.InternalZones > 9 && pageType == ElriNia.PagingType.PT_ROUTE )
				{
					dest = "0" + dest;
				}

				ElriNia.FeatureCode code = null;
				// The paging type picks the feature code. Its access code is prefixed to dest, so
				// code AC with zone "03" dials "AC03". With no code, dest is dialed bare.
				if( pageType ==  ElriNia.PagingType.PT_ICM )
				{
					code = CtiManager.GetFeatureCode( ElriNia.FeatureCodes.FC_ICMPAGING );
				}
                else if (pageType == ElriNia.PagingType.PT_ATTENDANT)
				{
                    code = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.FC_PAGINGGROUP);
				}
				else
				{
					code = CtiManager.GetFeatureCode( ElriNia.FeatureCodes.FC_PAGINGACCESS );
				}

				if( code != null && code.AccessCode.Length > 0 )
				{
					dest = code.AccessCode + dest;
				}
	
				// The page call is stored in pageCall, and its descriptor is what this method
				// returns.
				pageCall = dial( dest, false );
			}
			catch( Exception ex )
			{
                log( "Page Error: " + ex.Message );
			}
			if( pageCall != null )
			{
				log( "CaltetixDevice.Page:  Set page call to " + pageCall.ToString() );
				return pageCall.Descriptor;
			}
			else
				return null;
		}

		/// <summary>
		/// Retrieved a parked call
		/// </summary>
		/// <param name="dest">The source parking orbit</param>
		/// <returns>The result of the unpark request</returns>
		public virtual int unpark(string dest)
		{
			int ret = 0;
			lock( this )
			{
				try
				{
					// A one-digit orbit is padded, so "7" becomes "07".
					if( dest.Length == 1 )
						dest = "0" + dest;

					MimeVio.ICall call = null;

					// Try to find the call record for the parked call (for ipk2)
					call = FindParkedCall( dest );
					if( call == null )
					{
						log( "Unpark from orbit " + dest );
						replyPending = m_Line.unpark( dest );
						ret = replyPending;
						// With autoHeadset and a positive headsetKey, the headset key is pressed
						// once the switch replies.
						if( ( replyPending  > 0 ) && ( autoHeadset == true ) && ( headsetKey > 0 ) )
						{
							waitForReply();
							log( "unpark:  Press headset key" );
							this.keyPress( headsetKey );
						}
					}
					else if( call != null )
					{
						// The record is marked on hold and its handle is zeroed, so the reply can
						// attach the new handle.
						call.State = ElriNia.CallStates.CS_ONHOLD;

						int chPrev = call.CallHandle;
 						log( "Unparking call " + call + " from " + call.ParkLocation );
						call.CallHandle = 0;
						replyPending = m_Line.unpark( call.ParkLocation );
						if( replyPending > 0 )
						{
							ret = replyPending;
							if( call.Trunk > 0 )
							{
								CALTETIXDevice dev = CtiManager.FindDeviceForTrunk(call.Trunk);
								if( dev != null )
								{
									log( "CaltetixDevice.unpark:  Remove park linkage for " + call.ToString() );
									dev.RemoveParkLinkage();
								}
							}

							// When the line takes the call for a handle update, the method waits
							// for the reply and logs any new handle.
							if( m_Line.UpdateCallHandle( call ) )
							{
								// Wait for the new unpark call handle
								waitForReply();
								int ch = ((MimeVio.CCall)call).GetHCall();
								if( ch != chPrev )
								{
									log( "CaltetixDevice.unpark:  New call handle " + System.Convert.ToString( ch, 16 ) + " for call " + call );
								}
							}

							if( ( replyPending  > 0 ) && ( autoHeadset == true ) && ( headsetKey > 0 ) )
							{
								waitForReply();
								log( "unpark:  Press headset key" );
								this.keyPress( headsetKey );
							}
							// Only this success path returns the request ID. Every other path ends
							// at the final return of 0.
							return ret;
						}

						// On failure, a trunk call is passed to CheckParkedTrunks. Any other call
						// is set idle, its park location is cleared, and the change is reported.
						if( call.Trunk > 0 )
						{
							log( "CALTETIXDevice.unpark: failed to unpark: 0x " + System.Convert.ToString( replyPending, 16 ) );
							CheckParkedTrunks( call );
						}
						else
						{
							log( "CaltetixDevice.unpark:  Unpark failed: 0x " + System.Convert.ToString( replyPending, 16 ) );
							call.State = ElriNia.CallStates.CS_IDLE;
							call.Descriptor.ParkLocation = string.Empty;
							callStateChange( call, call.State, 0, (int)ElriNia.CallReason.CR_PARKCALL );
						}
					}
				}
				catch( Exception ex )
				{
					log( "Unpark Error: " + ex.Message );
				}
			}

			return 0;
		}

		/// <summary>
		/// Issues a call pickup request
		/// </summary>
		/// <param name="code"></param>
		/// <param name="dest"></param>
		/// <returns></returns>
		public virtual int pickup( ElriNia.FeatureCodes code, string dest )
		{
			int ret = 0;
			lock( this )
			{
				try
				{
					// Nothing is dialed unless the feature code exists and has an access code.
					ElriNia.FeatureCode fc = CtiManager.GetFeatureCode( code );
					if( fc != null && fc.AccessCode.Length > 0 )
					{
						string accessCode = fc.AccessCode;
						// Group and directed pickup add dest after the code. Other pickup codes
						// are dialed alone.
						if( code == ElriNia.FeatureCodes.FC_GROUPPICKUP || code == ElriNia.FeatureCodes.FC_DIRECTEDPICKUP )
						{
							accessCode += dest;
						}

						log( "Pickup code " + code.ToString() + " for " + dest );
						MimeVio.ICall call = dial( accessCode, false );
						if( call != null )
						{
							// For group and directed pickup, the new call is labelled with dest.
							if( code == ElriNia.FeatureCodes.FC_GROUPPICKUP || code == ElriNia.FeatureCodes.FC_DIRECTEDPICKUP )
							{
								((MimeVio.CCall)call).forceID( dest );
							}
						}
					}
				}
				catch( Exception ex )
				{
					log( "Pickup Error: " + ex.Message );
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// Issues a bararge-in request
		/// </summary>
		/// <param name="dest"></param>
		/// <param name="trunk"></param>
		/// <returns></returns>
		public virtual ElriNia.CallDescriptor bargeIn( string dest, bool trunk )
		{
			MimeVio.ICall call = null;
			
			lock( this )
			{
				try
				{
					// Trunk break-in sends a device-specific string instead of dialing. For
					// example, dest "12" sends "BI:0*12". m_barging is set on a positive result,
					// but no call is returned.
					if( trunk )
					{
						string last = "BI:0";
						if( trunk ) last += "*";
						last += dest;

						log ( "Trunk BreakIn " + dest );
						int ret = m_Line.SendDevSpecific( last );
						if( ret > 0 )
						{
							m_barging = true;
						}
					}
					else
					{
						// FC_BARGEIN's code is preferred and goes before dest. The FC_ADD_ME
						// fallback's code goes after dest instead.
						ElriNia.FeatureCode fc = CtiManager.GetFeatureCode( ElriNia.FeatureCodes.FC_BARGEIN );
						if( fc == null || string.IsNullOrEmpty(fc.AccessCode) )
						{
							fc = CtiManager.GetFeatureCode( ElriNia.FeatureCodes.FC_ADD_ME );
						}
						if( fc != null && !string.IsNullOrEmpty( fc.AccessCode ) )
						{
							string accessCode = fc.AccessCode + dest;
							if( fc.Feature == ElriNia.FeatureCodes.FC_ADD_ME )
							{
								accessCode = dest + fc.AccessCode;
							}
							
							log ( "BargeIn " + dest );
							call = dial( accessCode, false );
							// The barge call is labelled with the number to display for dest.
							if( call != null )
							{
								((MimeVio.CCall)call).forceID( getDisplayableNumber(dest, false) );
							}
						}
					}

					if( call != null )
					{
						m_barging = true;
						return call.Descriptor;
					}
				}
				catch( Exception ex )
				{
					log( "BargeIn Error: " + ex.Message );

				}
			}
			
			return null;
		}

		public virtual bool SwitchVoiceSignaling( int callHandle )
		{
			bool ret = false;
			try
			{
				// The FC_ALLOCALLS access code is dialed as digits on the existing call. Returns
				// true when the request ID is positive.
				ElriNia.FeatureCode fc = CtiManager.GetFeatureCode( ElriNia.FeatureCodes.FC_ALLOCALLS );
				MimeVio.ICall call = findCallByHandle( callHandle );
				if( fc != null && call != null && !string.IsNullOrEmpty( fc.AccessCode ) )
				{
					int ops = call.dial(fc.AccessCode, 0);
					ret = ops > 0;
				}
			}
			catch( Exception ex )
			{
				log ( "CaltetixDevice.SwitchVoiceSignaling Error: " + ex.Message );
			}

			return ret;
		}

		public virtual bool VoiceOver( int callHandle )
		{
			bool ret = false;

			try
			{
				// FC_VO_WHISPER is preferred for an existing call, with FC_VOICEOVER as the
				// fallback. If no call matches the handle, the fallback is still looked up but
				// nothing is dialed.
				MimeVio.ICall call = findCallByHandle(callHandle);
				ElriNia.FeatureCode vo = null;
				if (call != null)
				{
					vo = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.FC_VO_WHISPER);
				}

				if (vo == null || string.IsNullOrEmpty(vo.AccessCode))
				{
					vo = CtiManager.GetFeatureCode(ElriNia.FeatureCodes.FC_VOICEOVER);
				}

				if( call != null && vo != null && !string.IsNullOrEmpty( vo.AccessCode ) )
				{
					log ( "Voice Over for call " + call );
					// The code is dialed as digits on the existing call.
					replyPending = call.dial(vo.AccessCode, 0);
					// On success the call is set to CS_INVALCALLSTATE and reported, and voCall
					// keeps the reference.
					if (replyPending > 0)
					{
						waitForReply();
						ret = true;
						call.State = ElriNia.CallStates.CS_INVALCALLSTATE;
						callStateChange( call, call.State, 0, 0 );
						voCall = call;						// Save reference so that we can block dials while in a voice over call
					}
				}
			}
			catch( Exception ex )
			{
				log( "VoiceOver Error: " + ex.Message );
			}

			return ret;
		}

		public virtual bool VoiceOver( string dest	)
		{
			bool ret = false;

			MimeVio.ICall xfer = null;
			try
			{
				// This overload prefers FC_VOICEOVER and falls back to FC_VO_WHISPER, the opposite
				// order from the handle overload. The code is dialed after dest.
				ElriNia.FeatureCode vo = CtiManager.GetFeatureCode( ElriNia.FeatureCodes.FC_VOICEOVER );
				if( vo == null || string.IsNullOrEmpty(vo.AccessCode) )
				{
					vo = CtiManager.GetFeatureCode( ElriNia.FeatureCodes.FC_VO_WHISPER );
				}
				if( vo != null && !string.IsNullOrEmpty( vo.AccessCode ) )
				{
					log ( "Voice Over for " + dest );
					// 01-04-2006, Voice over requires a consult call
					if( m_ActiveCall != null )
					{
						// With a connected non-trunk call, the voice-over is placed as a consult
						// leg and fakeConsult is set. A trunk call is held first, and a fresh call
						// is dialed below.
						if( m_ActiveCall.Trunk <= 0 )
						{
							fakeConsult = true;
							setupTransfer( dest + vo.AccessCode, false );
							xfer = m_ConsultCall;
						}
						else
						{
							// For CALTETIX offnet, hold the call first
							hold();
							waitForReply();
						}
					}

					// With no active call, or when setupTransfer left m_ConsultCall null, a plain
					// dial is used.
					if( xfer == null )
					{
						xfer = dial( dest + vo.AccessCode, false );
					}

					if( xfer != null )
					{
						// CalledID is set to dest without the access code.
						xfer.Descriptor.CalledID = dest;
						voCall = xfer;						// Save reference so that we can block dials while in a voice over call
						ret = true;
					}
				}
			}
			catch( Exception ex )
			{
				log( "VoiceOver Error: " + ex.Message );
			}

			return ret;
		}

		public virtual void AutoCallback(int callHandle)
		{
			try
			{
				// FC_AUTOCALLBACK is preferred and FC_AUTORECALL is the fallback. After the code
				// is accepted and a 500 ms pause, the call is dropped.
				MimeVio.ICall call = findCallByHandle(callHandle);
				if( call != null )
				{
					ElriNia.FeatureCode ac = CtiManager.GetFeatureCode( ElriNia.FeatureCodes.FC_AUTOCALLBACK );
					if( ac == null || string.IsNullOrEmpty(ac.AccessCode) )
					{
						ac = CtiManager.GetFeatureCode( ElriNia.FeatureCodes.FC_AUTORECALL );
					}
					if( ac != null && !string.IsNullOrEmpty( ac.AccessCode ) )
					{
						replyPending = call.dial( ac.AccessCode, 0 );
						if (replyPending > 0)
						{
							waitForReply();
							System.Threading.Thread.Sleep( 500 );
							drop( call );
						}
					}
				}
			}
			catch( Exception ex )
			{
				log( "AutoCallback Error: " + ex.Message );
			}
		}

		public virtual void AutoRedial(int callHandle)
		{
		}

		public virtual void CallbackRequest(int callHandle)
		{
				MimeVio.ICall call = findCallByHandle(callHandle);
		}

		public virtual void CampOn(string dest)
		{
			try
			{
				// The access code goes after dest. CalledID is set to dest alone.
				ElriNia.FeatureCode co = CtiManager.GetFeatureCode( ElriNia.FeatureCodes.FC_AUTOCALLBACK );
				if( co != null && co.AccessCode.Length > 0 )
				{
					log ( "Camp On " + dest );
					MimeVio.ICall call = dial( dest + co.AccessCode, false );
					if( call != null )
					{
						call.Descriptor.CalledID = dest;
					}
				}
			}
			catch( Exception ex )
			{
				log( "CampOn Error: " + ex.Message );
			}
		}

		public virtual void CampOn(int callHandle)
		{
			try
			{
				// Dials the FC_AUTOCALLBACK code as digits on the existing call. A handle that
				// matches no call is ignored.
				MimeVio.ICall call = findCallByHandle(callHandle);
				if( call != null )
				{
					ElriNia.FeatureCode co = CtiManager.GetFeatureCode( ElriNia.FeatureCodes.FC_AUTOCALLBACK );
					if( co != null )
					{
						log ( "Camp On " + call );
						call.dial( co.AccessCode, 0 );
					}
				}
			}
			catch( Exception ex )
			{
				log( "CampOn Error: " + ex.Message );
			}
		}

		public virtual void Redirect(int callHandle, string dest)
		{
			try
			{
				// A handle that matches no call is ignored without logging.
				MimeVio.ICall call = findCallByHandle(callHandle);
				if( call != null )
				{
					log ( "Redirect call " + call + " to " + dest );
					call.redirect( dest, 0 );
				}
			}
			catch( Exception ex )
			{
				log( "Redirect Error: " + ex.Message );
			}
		}

		public virtual void LastNumberRedial()
		{
			try
			{
				// Nothing is dialed unless the redial feature code has an access code.
				ElriNia.FeatureCode rd = CtiManager.GetFeatureCode( ElriNia.FeatureCodes.FC_LASTNUMBERREDIAL );
				if( rd != null && rd.AccessCode.Length > 0 )
				{
					log ( "LastNumberRedial" );
					dial( rd.AccessCode, false );
				}
			}
			catch( Exception ex )
			{
				log( "LastNumberRedial Error: " + ex.Message );
			}
		}
		#endregion

		#region Testing Functions
		public virtual ElriNia.CallDescriptor GetCallAt( int idx )
		{
			// An out-of-range index returns null instead of throwing.
			if( idx >= 0 && idx < m_Calls.Count )
			{
				MimeVio.ICall call = (MimeVio.ICall)m_Calls[idx];
				return call.Descriptor;
			}
			else
			{
				
				return null;
			}
		}

		#endregion

		public virtual void refreshLamps()
		{
		}
		/// <summary>
		/// Checks for voice mail on the phone set
		/// </summary>
		public virtual bool hasVoiceMail()
		{
			// Reads a CtiManager flag, not anything specific to this device.
			return CtiManager.HasVoiceMail;
		}

		public void CheckVoiceMail()
		{
			lock( this )
			{
				try
				{
					log ( "CheckVoiceMail" );
					// Dials the check-voice-mail access code as a new call. Without one, only a
					// log entry is written.
					ElriNia.FeatureCode rd = CtiManager.GetFeatureCode( ElriNia.FeatureCodes.FC_CHECKVOICEMAIL );
					if( rd != null && rd.AccessCode.Length > 0 )
					{
						dial( rd.AccessCode, false );
					}
					else
					{
						log( "CheckVoiceMail:  No local voice mail code defined" );
					}
				}
                catch ( Exception ex )
                {
                    log( "CheckVoiceMail Error: " + ex.Message );
                }
			}
		}
	}
}
