/*
 * Wraps the TAPI line API for the application. initialize registers with TAPI in event mode and
 * starts a background thread that drains queued line messages and hands each one to lineCallback.
 * lineCallback switches on the message ID, finds the target line or call in the open-line list
 * m_Lines or the call list m_Calls, and forwards the event to that line's listener; for devices
 * that appear or leave it raises LineAdded or LineRemoved instead. lineOpen adds lines to m_Lines,
 * and lineClose and shutdown remove them; the poller runs only while m_OnLine is true, so shutdown
 * ends it. The capability, provider-list and translation queries share one pattern: allocate an
 * unmanaged buffer, call TAPI, and double the buffer until the reported needed size fits.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using TorvoTix.UdpEvent;
using ElriNia;


namespace   MimeVio
{ 
		    		public class CTapiLine:ITapiLine
		    		{
		    		    
		    			/// <summary>
		    			/// Raised from lineCallback on LINE_CREATE with the new device's ID taken
		    			/// from dwParam1; with no handler attached the message is dropped.
		    			/// </summary>
		    			internal event TapiProvider.DeviceChanged LineAdded;
		    			/// <summary>
		    			/// Raised from lineCallback on LINE_REMOVE with the removed device's ID
		    			/// from dwParam1; m_Lines is not changed by that message.
		    			/// </summary>
		    			internal event TapiProvider.DeviceChanged LineRemoved;
		    			/// <summary>
		    			/// TAPI application handle written by lineInitializeEx. It is zero until
		    			/// initialize runs, and it is passed to every later TAPI call, including
		    			/// lineGetMessage in the poller.
		    			/// </summary>
		    			protected internal uint m_Handle;
		    			/// <summary>
		    			/// Number of line devices reported by lineInitializeEx, exposed through
		    			/// NumDevices.
		    			/// </summary>
		    			protected internal int m_devCount;
		    			/// <summary>
		    			/// API version handed to lineInitializeEx by ref, so TAPI's value replaces
		    			/// it; the result is reused by the translate calls.
		    			/// </summary>
		    			protected internal int m_ver = 0x20001;
		    			/// <summary>
		    			/// Application-level listener that receives only LINE_REQUEST; initialize
		    			/// sets it and shutdown clears it.
		    			/// </summary>
		    			protected internal ILineListener m_Listener;
		    			/// <summary>
		    			/// Calls known to this object, searched by handle and by pending request
		    			/// ID. The Synchronized wrapper locks each single Add, Remove or index
		    			/// access; a whole find loop is not one locked step.
		    			/// </summary>
		    			protected internal ArrayList m_Calls;
		    			/// <summary>
		    			/// Lines opened through lineOpen, searched by line handle, by device ID and
		    			/// by pending request ID.
		    			/// </summary>
		    			protected internal ArrayList m_Lines;
		    			/// <summary>
		    			/// Most recently opened line; LINE_CALLSTATE falls back to it when no open
		    			/// line matches the callback's device ID.
		    			/// </summary>
		    			protected internal ILine m_CurLine;
		    			/// <summary>
		    			/// True after a successful lineInitializeEx and until shutdown;
		    			/// MessagePoller loops only while it is true.
		    			/// </summary>
		    			protected internal bool m_OnLine;
		    			/// <summary>
		    			/// Background thread running MessagePoller, created by initialize.
		    			/// </summary>
		    			protected internal System.Threading.Thread mt;
		    			/// <summary>
		    			/// Delegate for lineCallback handed to lineInitializeEx; keeping it in a
		    			/// field keeps it reachable for as long as this object is.
		    			/// </summary>
		    			protected internal LineCallBack m_callback;
		    			/// <summary>
		    			/// TAPI result code of the latest lineOpen, kept for LastOpenResult because
		    			/// lineOpen itself returns only null on failure.
		    			/// </summary>
		    			protected internal int m_lastOpenResult;
		    			
		    			/// <summary>
		    			/// Creates an instance with no TAPI handle; initialize fills m_Handle
		    			/// later.
		    			/// </summary>
		    			internal CTapiLine() : this(0)
		    			{
		    			}
		    			
		    			
		    			/// <summary>
		    			/// Sets up empty synchronized lists with room for ten entries each and
		    			/// binds the callback delegate; nothing talks to TAPI until initialize is
		    			/// called.
		    			/// </summary>
		    			internal CTapiLine(uint handle) 
		    			{
		    				m_Handle = handle;
		    				m_Listener = null;
		    				m_Calls = ArrayList.Synchronized(new ArrayList(10));
		    				m_Lines = ArrayList.Synchronized(new ArrayList(10));
		    				m_CurLine = null;
		    				m_OnLine = false;
		    				m_callback = new LineCallBack(lineCallback);
		    				mt = null;
		    			}
		    			
		    			
		    			/// <summary>
		    			/// Static entry point that forwards a callback to the instance held by
		    			/// TapiProvider.TapiLine; that object must be a CTapiLine, or the cast
		    			/// throws InvalidCastException.
		    			/// </summary>
		    			internal static void Callback(int hDevice, 	int msg, int cbData, int dwParam1, int dwParam2, int dwParam3)
		    			{
		    				CTapiLine tapiLine = (CTapiLine) TapiProvider.TapiLine;
		    				tapiLine.lineCallback(hDevice, msg, cbData, dwParam1, dwParam2, dwParam3);
		    			}
		    			
		    			/// <summary>
		    			/// Dispatches one TAPI line message. hDevice is a line handle or a call
		    			/// handle depending on msg, cbData is the callback instance, which lineOpen
		    			/// sets to the device ID, and the three params are message-specific.
		    			/// Messages whose handles match no known line or call are dropped, and only
		    			/// LINE_NEWCALL logs such a case; message IDs with no case are ignored.
		    			/// </summary>
		    			public virtual void lineCallback(int hDevice,  int msg, int cbData, int dwParam1, int dwParam2, int dwParam3)
		    			{
		    				ILine theLine;
		    				CCall call;
		    				
		    				switch (msg)
		    				{
		    					
		    					// For this message hDevice is a line handle, so only m_Lines is
		    					// searched.
		    					case (int) HandleMessage.LINE_ADDRESSSTATE: 
		    						theLine = findLine(hDevice);
		    						if ((theLine != null) && (theLine.Listener != null))
		    						{ 
		    								// Address State change at a given address
		    							theLine.Listener.addressStateChange(theLine, dwParam1, dwParam2, dwParam3);
		    						}
		    						break;
		    					
		    					// hDevice is the line handle and dwParam2 is the new call handle;
		    					// dwParam1 is stored as the call's address.
		    					case (int) HandleMessage.LINE_NEWCALL: 
		    						theLine = findLine(hDevice);
		    						if (theLine != null)
		    						{
		    						    // New Call State must be idle.
		                                CCall theCall = (CCall) findCall(dwParam2);
		                                // A handle already in m_Calls means this call was seen
		                                // before, so the message is logged and the whole callback
		                                // returns without notifying anyone.
		                                if (theCall != null)
		                                {
		                                    LogUtil.Log("New Call duplicate: " + theCall.ToString());
		                                    return;
		                                }
		                                // getCall on the line yields the call object for the new
		                                // handle; when it returns null nothing further happens.
		                                call = (CCall) theLine.getCall(dwParam2);
		                                if (call != null)
		    							{
		    								call.setAddress(dwParam1);
		    								if (theLine.Listener != null)
		    								{
		    									// binding call list entry to a call, with an initial call state to idle.
		    									theLine.Listener.newCall(theLine, dwParam1, call, dwParam3);
		    								}
		    							}
		    						    
		    						}
		    					else
		    					{
		    						// The handle is logged in hex; for example, 4660 logs as 1234.
		    						LogUtil.Log("New Call without Line Device: " + Convert.ToString(hDevice, 16));
		    					}
		    						break;
		    					
		    					case (int) HandleMessage.LINE_CALLINFO: 
		    						// For call messages hDevice is the call handle, and it is
		    						// looked up only among calls already in m_Calls.
		    						CCall tapiCall = (CCall)findCall(hDevice);
		    						if (tapiCall != null)
		    						{
		    						    
		    						    // dwParam1, which says what call info changed, goes to the
		    						    // call first and then to the listener.
		    						    tapiCall.checkForIDUpdate(dwParam1);
		    						    if (tapiCall.Line?.Listener != null)
		    						    {
		    						        tapiCall.Line.Listener.callInfoChange(tapiCall, dwParam1);
		    						    }
		    						}
		    						break;
		    					
		    					// Resolves the call in two steps: first m_Calls by handle, and if
		    					// that fails, the line whose device ID equals cbData (or
		    					// m_CurLine) is asked for the call.
		    					case (int) HandleMessage.LINE_CALLSTATE: 
		    					    tapiCall = (CCall) findCall(hDevice);
		    					    // cbData carries the device ID of the line the message belongs
		    					    // to, so a cached call with the same handle on another device
		    					    // is treated as stale.
		    					    if (tapiCall != null && tapiCall.Line.DeviceID != cbData)
		    					    {
		    					        LogUtil.Log("TapiLine.Callback:  Call device mismatch for handle {0} actual {1} expected: {2}", 
                                                   Convert.ToString(hDevice, 16), tapiCall.Line.DeviceID, cbData  );
                                        // Dropping the stale entry makes the lookup below rebuild
                                        // the call from the matching line.
                                        m_Calls.Remove(tapiCall);
                                        tapiCall = null;
		    					    }
		    					    
		    					    if (tapiCall == null)
		    					    {
		    						    // Example: cbData 3 with open lines for devices 1 and 3
		    						    // picks device 3's line; with no match, the latest opened
		    						    // line is used.
		    						    theLine = findLineById(cbData);
		    						    if (theLine == null)
		    						    {
		    							    theLine = m_CurLine;
		    						    }
		    						    if (theLine != null)
		    						    {
		    							    tapiCall = (CCall) theLine.getCall(hDevice);
		    						    }
		    						 }
		    					    
		    						if (tapiCall != null)
		    						{
		    						     // dwParam1 is the new call state; dwParam2 and dwParam3
		    						     // are its extra data and are passed on unchanged to
		    						     // callStateChange.
		    						     CallStates callState = (CallStates) dwParam1;
		    						     try  // Tapi Driver seem to lose their mind when notified of call changes after call has been killed.
		    						     {
		    						            // While a call is parked, only Connected or ParkIdle
		    						            // are applied. Idle and every other state are logged
		    						            // and dropped, so the stored state stays ParkHold
		    						            // and the handle is kept for a later unpark.
		    						            if ( tapiCall.State == CallStates.ParkHold && 
		    							            callState != CallStates.Connected && 
		    							            callState != CallStates.ParkIdle )
		    							        {
		    							            // Call.State == ParkHold && call.State != ParkIdle
		    								        if (callState == CallStates.Idle)
		    								        {
		    								            // This is an internal hangup so don't close the call handle or the call is lost for
		    								            // future unparking.  Instead Return.
		    								            LogUtil.Log("lineCallback:  Defer releasing CallHandle for ParkHold call " + tapiCall.ToString());
		    								        }
		    								        else
		    								        {
		    									        LogUtil.Log("Ignore call state change of " + callState.ToString() + " of ParkHold call " + tapiCall.ToString());
		    								        }
		                                        }
		              
		                                        else if (dwParam1 != (int) tapiCall.State)
		    							        {
		    							            // A state equal to the stored one skips this whole
		    							            // branch, so listeners only hear real changes;
		    							            // Accepted is never stored or reported.
		    							            if (dwParam1 == (int) CallStates.Accepted )
		                                            {
		                                                LogUtil.Log("LineCallback:  Ignore accepted call state");
		                                            }
		                                            else
		                                            {
		                                                // The state is stored before the listener runs, so
		                                                // the listener already sees the new value through
		                                                // the call.
		                                                tapiCall.setState(dwParam1);
		    								            if (tapiCall.Line?.Listener != null)
		    								            {
		    									            tapiCall.Line.Listener.callStateChange(tapiCall, callState, dwParam2, dwParam3 );
		    								            }
		                                            }
		    							        }
		                                   }
		                                   catch (Exception e)
		                                   {
		                                        // Errors from the driver or the listener are logged
		                                        // and swallowed, so the dispatch loop keeps running.
		                                        LogUtil.Log("lineCallback callStateChange Error: " + e.Message );
		                                        LogUtil.Log(e.StackTrace);
		                                        
		                                   }
		    						}
		    						break;
		    					
		    					// The line stays in m_Lines here; only the listener is told.
		    					case (int) HandleMessage.LINE_CLOSE: 
		    						theLine = findLine(hDevice);
		    						if (theLine != null)
		    						{
		    							if (theLine.Listener != null)
		    							{
		    									// Line has been closed, no clean up.
		    								theLine.Listener.lineClose(theLine);
		    							}
		    						}
		    						break;
		    					
		    					
		    					// Device arrival: dwParam1 is the new device ID, and no line
		    					// object is created here.
		    					case (int) HandleMessage.LINE_CREATE: 
		    						if (LineAdded != null)
		    						{
		    							LineAdded(dwParam1);
		    						}
		    						break;
		    					
		    					// hDevice may be a line handle or a call handle, so lines are
		    					// tried first and calls second; for a call, the line's listener
		    					// receives the raw handle, not the call object.
		    					case (int) HandleMessage.LINE_DEVSPECIFIC: 
		    						theLine = findLine(hDevice);
		    						if (theLine == null)
		    						{
		    							tapiCall = (CCall) findCall(hDevice);
		    							if (tapiCall != null)
		    							{
		    							   //  dev specific in call state
		                                    if ( tapiCall.Line?.Listener != null)
		    								{
		    									tapiCall .Line.Listener.devSpecific(hDevice, dwParam1, dwParam2, dwParam3);
		    								}
		    							}
		    						}
		    						else 
		    						{
		    							if (theLine.Listener != null)
		    							{
		    								// dev specific on line
		    								theLine.Listener.devSpecific(hDevice, dwParam1, dwParam2, dwParam3);
		    							}
		    						}
		    						break;
		    					
		    					// Uses the same line-first, call-second lookup as
		    					// LINE_DEVSPECIFIC.
		    					case (int) HandleMessage.LINE_DEVSPECIFICFEATURE: 
		    						theLine = findLine(hDevice);
		    						if (theLine == null)
		    						{
		    							call = (CCall) findCall(hDevice);
		    							if (call != null)
		    							{
		    								
		    								if (call.Line != null)
		    								{
		    									// Dev specific feature in call state
		    									if (call.Line.Listener != null)
		    									{
		    										call.Line.Listener.devSpecificFeature(hDevice, dwParam1, dwParam2, dwParam3);
		    									}
		    								}
		    							}
		    						}
		    						else
		    						{
		    							if (theLine.Listener != null)
		    							{
		    								theLine.Listener.devSpecificFeature(hDevice, dwParam1, dwParam2, dwParam3);
		    							}
		    						}
		    						break;
		    					
		    					// Digit gathering has ended for a call; dwParam1, the termination
		    					// reason, goes to the listener.
		    					case (int) HandleMessage.LINE_GATHERDIGITS: 
		    						call = (CCall) findCall(hDevice);
		    						if (call != null)
		    						{
		    							if (call.Line != null)
		    							{
		    								if (call.Line.Listener != null)
		    								{
		    									call.Line.Listener.gatherDigits(call, dwParam1);
		    								}
		    							}
		    						}
		    						break;
		    					
		    					// Tone or digit generation has ended; dwParam1 is forwarded as the
		    					// reason.
		    					case (int) HandleMessage.LINE_GENERATE: 
		    						call = (CCall) findCall(hDevice);
		    						if (call != null)
		    						{
		    							if (call.Line != null)
		    							{
		    								if (call.Line.Listener != null)
		    								{
		    									call.Line.Listener.generation(call, dwParam1);
		    								}
		    							}
		    						}
		    						break;
		    					
		    					// Line device state change; all three params go to the listener
		    					// unchanged.
		    					case (int) HandleMessage.LINE_DEVSTATE: 
		    						theLine = findLine(hDevice);
		    						if (theLine != null)
		    						{
		    							if (theLine.Listener != null)
		    							{
		    								theLine.Listener.deviceStateChange(theLine, dwParam1, dwParam2, dwParam3);
		    							}
		    						}
		    						break;
		    					
		    					
		    					// dwParam1 and dwParam2, the digit and its mode, are forwarded;
		    					// dwParam3 is dropped.
		    					case (int) HandleMessage.LINE_MONITORDIGITS: 
		    						tapiCall = (CCall) findCall(hDevice);
		    						if (tapiCall != null)
		    						{
		    							if (tapiCall.Line != null)
		    							{
		    								if (tapiCall.Line.Listener != null)
		    								{
		    									tapiCall.Line.Listener.monitorDigits(tapiCall, dwParam1, dwParam2);
		    								}
		    							}
		    						}
		    						break;
		    					
		    					// dwParam1 and dwParam3 are forwarded; dwParam2 is not.
		    					case (int) HandleMessage.LINE_MONITORMEDIA: 
		    						tapiCall = (CCall) findCall(hDevice);
		    						if (tapiCall != null)
		    						{
		    							if (tapiCall.Line != null)
		    							{
		    								if (tapiCall.Line.Listener != null)
		    								{
		    									tapiCall.Line.Listener.monitorMedia(tapiCall, dwParam1, dwParam3);
		    								}
		    							}
		    						}
		    						break;
		    					
		    					// Only dwParam1 reaches the listener.
		    					case (int) HandleMessage.LINE_MONITORTONE: 
		    						tapiCall = (CCall) findCall(hDevice);
		    						if (tapiCall != null)
		    						{
		    							if (tapiCall.Line?.Listener != null)
		    							{
		    								tapiCall .Line.Listener.monitorTone(tapiCall, dwParam1);
		    							}
		    						}
		    						break;
		    					
		    					// Device removal: handlers get the device ID from dwParam1, and
		    					// m_Lines is not touched here.
		    					case (int) HandleMessage.LINE_REMOVE: 
		    						if (LineRemoved != null)
		    						{
		    							LineRemoved(dwParam1);
		    						}
		    						break;
		    					
		    					// dwParam1 is the request ID returned by an earlier asynchronous
		    					// call and dwParam2 is its result, zero for success. Lines whose
		    					// LastRequest matches are checked before calls.
		    					case (int) HandleMessage.LINE_REPLY: 
		    						theLine = findLineForRequest(dwParam1);
		    						if (theLine == null)
		    						{
		    							tapiCall = (CCall) findCallForRequest(dwParam1);
		    							if (tapiCall != null)
		    							{
		    								// The call's pending request is cleared before its
		    								// listener is notified.
		    								tapiCall.clearLastRequest();
		    								if (tapiCall.Line != null)
		    								{
		    									if (tapiCall.Line.Listener != null)
		    									{
		    										tapiCall.Line.Listener.reply(tapiCall, dwParam2);
		    									}
		    								}
		    								// A failed request on a call that never got a handle
		    								// leaves nothing to track, so the call is dropped from
		    								// m_Calls. Example: a nonzero result with CallHandle 0
		    								// removes it, while a result of 0 keeps it.
		    								if ((dwParam2 != 0) && (tapiCall.CallHandle == 0))
		    								{
		    									removeCall(tapiCall);
		    								}
		    							}
		    						}
		    						else
		    						{
		    							((CLine) theLine).ProcessReply(dwParam1);
		    							// ProcessReply has already run for the line by the time
		    							// its listener receives the result and the request ID.
		    							if (theLine.Listener != null)
		    							{
		    								theLine.Listener.reply(theLine, dwParam2, dwParam1);
		    							}
		    						}
		    						break;
		    					
		    					// An assisted-telephony request goes to the application listener
		    					// with a zero first argument, not to a line listener.
		    					case (int) HandleMessage.LINE_REQUEST: 
		    						if (m_Listener != null)
		    						{
		    							m_Listener.newRequest(0, dwParam1, dwParam2, dwParam3);
		    						}
		    						break;
		    						
		    					
		    					
		    				}
		    			}
		    			
		    			/// <summary>
		    			/// Registers with TAPI and starts the poller. The listener is stored first,
		    			/// and the thread is started even when lineInitializeEx fails; in that case
		    			/// m_OnLine stays false, so MessagePoller logs its start and exit and ends
		    			/// at once. Returns the TAPI result code.
		    			/// </summary>
		    			public virtual int initialize(System.String appName, ILineListener listener)
		    			{
		    			    LineErrReturn err;
		    				m_Listener = listener;
		    				LineInitializeExParams lnItExParams;
		    				lnItExParams = new LineInitializeExParams();
		    				
		    				// The structure size must be filled in on the way in 
		    				// with its own size
		    				lnItExParams.dwTotalSize = Marshal.SizeOf(lnItExParams);
		    				lnItExParams.dwNeededSize = lnItExParams.dwTotalSize;
		    				lnItExParams.dwUsedSize = lnItExParams.dwNeededSize;
		    				// In event mode TAPI queues messages for lineGetMessage instead of
		    				// invoking m_callback, and MessagePoller is what drains that queue.
		    				lnItExParams.dwOptions = (int) LineInitializeOptionsMask.LINEINITIALIZEEXOPTION_USEEVENT;
		    		
		    				// Fills m_Handle, m_devCount and m_ver through out and ref; appName
		    				// identifies the application to TAPI.
		    				err = TapiProvider.lineInitializeEx(out m_Handle, IntPtr.Zero, m_callback, appName,
		    						out m_devCount, ref m_ver, ref lnItExParams);
		    			    if (err == LineErrReturn.LINEERR_OK)
		    				{
		    					m_OnLine = true;
		    				}
		    			
		    				// As a background thread, the poller does not keep the process alive
		    				// at exit.
		    				mt = new System.Threading.Thread(MessagePoller);
		    				mt.Name = "Line Event Thread";
		    				mt.IsBackground = true;
		    				mt.Start();
		    				
		    				return (int) err;
		    			}
		    			
		    			/// <summary>
		    			/// Empties both lists, ends the TAPI session if one is open, and clears the
		    			/// listener. Setting m_OnLine to false makes MessagePoller leave its loop
		    			/// at its next check; the thread is not joined, so a message already being
		    			/// dispatched may still finish after this returns.
		    			/// </summary>
		    			public virtual int shutdown()
		    			{
		    					// closes all lines currently open by the application, 
		    					// discontinues further use of TAPI for the application
		                        LineErrReturn err = LineErrReturn.LINEERR_OK;
		                        // CCall and CLine objects are only dropped from the lists; Close
		                        // is not called on them here.
		                        while (m_Calls.Count > 0)
		                        {
		                            m_Calls.RemoveAt(0);
		                        }
		                        while (m_Lines.Count > 0)
		                        {
		                            m_Lines.RemoveAt(0);
		                        }
                                if (m_OnLine)
		                        {
		                            err = TapiProvider.lineShutdown(m_Handle);
		                        }
		                        m_OnLine = false;
		                        m_Listener = null;
		    					
		    				return (int) err;
		    			}

		    			/// <summary>
		    			/// Only the version written to the out parameter is returned; the TAPI
		    			/// error code and the extension ID are discarded.
		    			/// </summary>
		    			public virtual int negotiateAPIVersion(int deviceId, int lowVersion, int highVersion)
		    			{
		    				int APIV = 0;
		    				LineExtensionId lid;
		    				TapiProvider.lineNegotiateAPIVersion(m_Handle, deviceId, lowVersion, highVersion, out APIV, out lid);
		    				return APIV;
		    			}
		    			
		    			/// <summary>
		    			/// Opens a line device and records it. deviceId is passed both as the
		    			/// device and as the callback instance, which is how LINE_CALLSTATE
		    			/// messages later carry the device ID in cbData. On success the new CLine
		    			/// becomes m_CurLine and joins m_Lines; on failure null is returned and the
		    			/// code is kept in m_lastOpenResult.
		    			/// </summary>
		    			public virtual ILine lineOpen(int deviceId, int APIVersion, int ExtVersion, int privilege)
		    			{
		    				LineCallParams cp = new LineCallParams();
		    				uint hLine = 0;
		    				LineErrReturn err = TapiProvider.lineOpen(m_Handle, deviceId, out hLine, APIVersion, ExtVersion, deviceId, (LineCallPrivilege) privilege, LineMediaMode.InterpelraVio, cp);
		    				
		    				m_lastOpenResult = (int)err;
                            if (err == LineErrReturn.LINEERR_OK)
		    				{
		    					m_CurLine = new CLine(hLine, deviceId, m_Handle);
		    					m_Lines.Add(m_CurLine);
		    				}
		    				else
		    				{
		    					return null;
		    				}
		    				return m_CurLine;
		    			}
		    			
		    			/// <summary>
		    			/// Removes the line from m_Lines before closing it, so callbacks that
		    			/// arrive during the close no longer find it, then returns TAPI's lineClose
		    			/// code. theLine must be a CLine, or the cast throws.
		    			/// </summary>
		    			public virtual int lineClose(ILine theLine)
		    			{
		    				m_Lines.Remove(theLine);
		    				// Call lines close method as well to flush 
		    				// calls and other high level stuff.
		    				((CLine) theLine).Close();
		    				return (int) TapiProvider.lineClose(theLine.Handle);
		    			}
		    			
		    			/// <summary>
		    			/// Doubling-buffer query: starting at 1024 bytes, the buffer grows while
		    			/// TAPI reports a too-small structure or a needed size above the buffer.
		    			/// Example: a needed size of 3000 gives tries at 1024, 2048 and 4096. On
		    			/// success the buffer passes to CLineCapabilities, which keeps the pointer,
		    			/// so it is not freed here; any other error returns null.
		    			/// </summary>
		    			public virtual ILineCapabilities getDeviceCapabilities(int deviceId, int APIVersion, int ExtVersion)
		    			{
		    				LineDevCaps di = new LineDevCaps();
		    				int bufSziz = 1024;
		    				int needed = bufSziz;
		    				bool again = true;
		    				IntPtr ptr;
		    				LineErrReturn res = LineErrReturn.LINEERR_STRUCTURETOOSMALL;
		    				
		    				ILineCapabilities caps = null ;
		    				while (again)
		    				{
		    					ptr = TapiProvider.AllocHGlobal(bufSziz);
		    					res = TapiProvider.lineGetDevCaps(m_Handle, deviceId, APIVersion, ExtVersion, ptr);
		    					// Copies the fixed part of the result into di to read
		    					// dwNeededSize.
		    					Marshal.PtrToStructure(ptr, di);
		    					needed = di.dwNeededSize;
		    					// perform call till we see success
		    					again = ((res == LineErrReturn.LINEERR_OK) && (needed > bufSziz)) || (res == LineErrReturn.LINEERR_STRUCTURETOOSMALL);
		    					if (again == false && res == LineErrReturn.LINEERR_OK)
		    					{
		    						caps = new CLineCapabilities(ptr);
		    					}
		    					else
		    					{
		    						TapiProvider.FreeHGlobal(ptr);
		    						bufSziz *= 2;
		    					}
		    				}
		    				return caps;
		    			}
		    			
		    			/// <summary>
		    			/// Returns the extension version TAPI writes for the device; the error code
		    			/// is not returned.
		    			/// </summary>
		    			public virtual int negotiateExtVersion(int deviceId, int APIVersion, int extLowVersion, int extHighVersion)
		    			{
		    				int ExtVer = 0;
		    				TapiProvider.lineNegotiateExtVersion(m_Handle, deviceId, APIVersion, extLowVersion, extHighVersion, out ExtVer);
		    				return ExtVer;
		    			}
		    			
		    			/// <summary>
		    			/// Passes straight to TAPI with the application handle; the result code is
		    			/// discarded.
		    			/// </summary>
		    			public virtual void  lineRegisterRequestRecipient(int registrationInstance, int requestMode, int enableReq)
		    			{
		    				TapiProvider.lineRegisterRequestRecipient(m_Handle, registrationInstance, requestMode, enableReq);
		    			}
		    			
		    			
		    			/// <summary>
		    			/// Linear search of m_Calls by each call's TAPI handle; the first match
		    			/// wins, and null means the handle is unknown. Every entry must be a CCall.
		    			/// </summary>
		    			protected internal virtual ICall findCall(int hCall)
		    			{
		    				int i;
		    				ICall call;
		    				for (i = 0; i < m_Calls.Count; i++)
		    				{
		    					call = (ICall) m_Calls[i];
		    					if (((CCall)call).GetHCall() == hCall)
		    					{
		    						return call;
		    					}
		    				}
		    				return null;
		    			}
		    			
		    			/// <summary>
		    			/// Finds the call waiting on reply req by its LastRequest; LINE_REPLY uses
		    			/// it once no line matches.
		    			/// </summary>
		    			protected internal virtual ICall findCallForRequest(int req)
		    			{
		    				int i;
		    				CCall call;
		    				for (i = 0; i < m_Calls.Count; i++)
		    				{
		    					call = (CCall) m_Calls[i];
		    					if (call.LastRequest == req)
		    					{
		    						return call;
		    					}
		    				}
		    				return null;
		    			}
		    			
		    			public virtual void removeCall(ICall theCall)
		    			{
		    				m_Calls.Remove(theCall);
		    			}
		    			
		    			/// <summary>
		    			/// Linear search of m_Lines by line handle; returns null when no open line
		    			/// matches.
		    			/// </summary>
		    			protected internal virtual ILine findLine(int hLine)
		    			{
		    				int i;
		    				ILine line;
		    				
		    				for (i = 0; i < m_Lines.Count; i++)
		    				{
		    					line = (ILine) m_Lines[i];
		    					if (line.Handle == hLine)
		    					{
		    						return line;
		    					}
		    				}
		    				return null;
		    			}
		    			
		    			/// <summary>
		    			/// Returns the first open line with the given device ID, or null.
		    			/// </summary>
		    			protected internal virtual ILine findLineById(int devID)
		    			{
		    				int i;
		    				ILine line;
		    				
		    				for (i = 0; i < m_Lines.Count; i++)
		    				{
		    					line = (ILine) m_Lines[i];
		    					if (line.DeviceID == devID)
		    					{
		    						return line;
		    					}
		    				}
		    				return null;
		    			}

                        /// <summary>
                        /// Lists provider file names. It grows the buffer in the same way as
                        /// getDeviceCapabilities, then parses the entries. Any exception is logged,
                        /// and the names filled in so far are returned, or an empty array; the
                        /// result is never null.
                        /// </summary>
                        public string[] GetProviderNames()
                        {
                            string[] providerNames = new string[0];
                            try
                            {
                                ProviderList list = new ProviderList();
                                LineErrReturn err = LineErrReturn.LINEERR_STRUCTURETOOSMALL;
                                int bufSziz = 1024;
                                int needed = bufSziz;
                                bool again = true;
                                while (again)
                                {
                                    list.dwTotalSize = bufSziz;
                                    IntPtr ptr = TapiProvider.AllocHGlobal(bufSziz);

                                    // The API version for this call is a fixed value rather than
                                    // m_ver.
                                    err = TapiProvider.lineGetProviderList(
                                        0x20000u, ptr);
                                    Marshal.PtrToStructure(ptr, list);
                                    needed = list.dwNeededSize;
                                    // perform call till we see success
                                    again = ((err == LineErrReturn.LINEERR_OK) && (needed > bufSziz)) ||
                                            (err == LineErrReturn.LINEERR_STRUCTURETOOSMALL);
                                    if (again == false)
                                    {
                                        providerNames = new string[list.dwNumProviders];

                                        // Retrieve pointer to first element 
                                        // of an array of ProviderEntry.
                                        int i = list.dwProviderListOffset;

                                        // Represents a ProviderEntry structure.
                                        ProviderEntry entry = new ProviderEntry();

                                        // Buffer that the ProviderEntry is copied to.
                                        byte[] dataArray = new byte[bufSziz];

                                        // Copies structure data to managed array
                                        Marshal.Copy(ptr, dataArray, 0, dataArray.Length);

                                        // Get each ProviderEntry and its filename
                                        for (int k = 0; k < list.dwNumProviders; k++)
                                        {
                                            // Each entry is three 4-byte integers, 12 bytes in
                                            // all, read from the copied buffer. Example: with the
                                            // list offset at 24, entry k starts at 24 + 12k.
                                            entry.dwPermanentProviderID = BitConverter.ToInt32(dataArray, i);
                                            i += 4;
                                            entry.dwProviderFilenameSize = BitConverter.ToInt32(dataArray, i);
                                            i += 4;
                                            entry.dwProviderFilenameOffset = BitConverter.ToInt32(dataArray, i);
                                            i += 4;

                                            // The name offset and size are relative to the start
                                            // of the buffer, which is also where dataArray starts.
                                            providerNames[k] = TapiProvider.GetString(dataArray, entry.dwProviderFilenameOffset, entry.dwProviderFilenameSize);
                                        }
                                        // The unmanaged buffer is freed once all names are read;
                                        // dataArray is a managed copy.
                                        TapiProvider.FreeHGlobal(ptr);

                                    }
                                    else
                                    {
                                        TapiProvider.FreeHGlobal(ptr);
                                        bufSziz *= 2;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                LogUtil.Log("CTapiLine.GetProviderNames Error: {0}", e.Message);
                            }
                            return providerNames;
                       }

		    			/// <summary>
		    			/// Reads the translate capabilities with the same doubling buffer; the
		    			/// final buffer is handed to CLineTranslateCaps, which keeps the pointer.
		    			/// </summary>
		    			public CLineTranslateCaps GetTranslateCaps()
                        {
                            CLineTranslateCaps translateCaps = null;
                            LineErrReturn err = LineErrReturn.LINEERR_STRUCTURETOOSMALL;
                            TranslateCaps caps = new TranslateCaps();
                            int bufSziz = 1024;
                            int needed = bufSziz;
                            bool again = true;
                            while (again)
                            {
                                caps.dwTotalSize = bufSziz;
                                IntPtr ptr = TapiProvider.AllocHGlobal(bufSziz);

                                // Uses m_ver as set by initialize.
                                err = TapiProvider.lineGetTranslateCaps(m_Handle, m_ver, ptr);
                                
                                Marshal.PtrToStructure(ptr, caps);
                                needed = caps.dwNeededSize;
                                // perform call till we see success
                                again = ((err == LineErrReturn.LINEERR_OK) && (needed > bufSziz)) ||
                                        (err == LineErrReturn.LINEERR_STRUCTURETOOSMALL);
                                    if (again == false)
                                    {
                                        translateCaps = new CLineTranslateCaps(ptr);

                                    }
                                    else
                                    {
                                        TapiProvider.FreeHGlobal(ptr);
                                        bufSziz *= 2;
                                    }
                            }
                            return translateCaps;
                        }

                        /// <summary>
                        /// Translates DialNumber for device devID with the doubling buffer, and
                        /// returns null on any TAPI error other than a too-small structure.
                        /// </summary>
                        internal ILineTranslateOutput GetTranslateAddress(int devID, System.String DialNumber)
                        {
                            int bufSziz = 1024;
                            TranslateOutput ci = new TranslateOutput();
                            int needed = bufSziz;
                            bool again = true;
                            LineErrReturn res = LineErrReturn.LINEERR_STRUCTURETOOSMALL;
                            // Give me a dial string putput if phone is found.
                            while (again)
                            {
                                ci.dwTotalSize = bufSziz;
                                IntPtr ptr = TapiProvider.AllocHGlobal(bufSziz);

                                res = TapiProvider.lineTranslateAddress(m_Handle, devID, m_ver, DialNumber, 0, 0, ptr);
                                Marshal.PtrToStructure(ptr, ci);
                                needed = ci.dwNeededSize;
                                // perform call till we see success
                                again = ((res == LineErrReturn.LINEERR_OK) && (needed > bufSziz)) ||
                                        (res == LineErrReturn.LINEERR_STRUCTURETOOSMALL);
                                if (again == false && res == LineErrReturn.LINEERR_OK)
                                {
                                    return new CLineTranslateOutput(ptr);
                                }
                                else
                                {
                                    TapiProvider.FreeHGlobal(ptr);
                                    bufSziz *= 2;
                                }
                            }
                            return null;
                        }

                        /// <summary>
                        /// Shows TAPI's translate dialog with no owner window; the result code is
                        /// discarded.
                        /// </summary>
                        internal void ShowTranslateDialog(int DeviceID, String number)
                        {
                            TapiProvider.lineTranslateDialog(m_Handle, DeviceID, m_ver, IntPtr.Zero, number);

                        }



                        /// <summary>
                        /// Drops a line from m_Lines without closing it in TAPI.
                        /// </summary>
                        protected internal virtual void  removeLine(ILine line)
		    			{
		    				m_Lines.Remove(line);
		    			}
		    			
		    			/// <summary>
		    			/// Returns the first open line with device ID devID, or null, using the
		    			/// same search as findLineById.
		    			/// </summary>
		    			protected internal virtual ILine findLineByID(int devID)
		    			{
		    				int i;
		    				ILine line;
		    				
		    				for (i = 0; i < m_Lines.Count; i++)
		    				{
		    					line = (ILine) m_Lines[i];
		    					if (line.DeviceID == devID)
		    					{
		    						return line;
		    					}
		    				}
		    				return null;
		    			}
		    			
		    			/// <summary>
		    			/// Finds the line whose LastRequest equals req; every entry must be a
		    			/// CLine.
		    			/// </summary>
		    			protected internal virtual ILine findLineForRequest(int req)
		    			{
		    				int i;
		    				CLine line;
		    				
		    				for (i = 0; i < m_Lines.Count; i++)
		    				{
		    					line = (CLine) m_Lines[i];
		    					if (line.LastRequest == req)
		    					{
		    						return line;
		    					}
		    				}
		    				return null;
		    			}
		    			
		    			/// <summary>
		    			/// Device count from the last initialize; it is 0 before that.
		    			/// </summary>
		    			public virtual int NumDevices
		    			{
		    				get
		    	    		{
		    	    			return m_devCount;
		    	    		}
		    				
		    			}
		    			
		    			/// <summary>
		    			/// Queries the capabilities of address addr on deviceId, growing the buffer
		    			/// by doubling like the other queries. Before each call the device ID is
		    			/// written into the structure and copied into the buffer; when the loop
		    			/// exits, the buffer is owned by the CLineAddressCaps result.
		    			/// </summary>
		    			public virtual ILineAddressCaps getAddressCaps(int deviceId, int addr, int APIVersion, int ExtVersion)
		    			{
		    				ILineAddressCaps addrCaps = null;
		    				AddressCaps aCaps = new AddressCaps();
		    				int bufSziz = 1024;
		    				aCaps.dwLineDeviceID = deviceId;

		    				// Why ever need both... but have to call twice to get structure right
		    				int needed = bufSziz;
		    				bool again = true;
		    				IntPtr ptr;
		    				
		    				LineErrReturn res = LineErrReturn.LINEERR_STRUCTURETOOSMALL;
		    				while (again)
		    				{
		    					aCaps.dwLineDeviceID = deviceId;
		    					ptr = TapiProvider.AllocHGlobal(bufSziz);
		    					bufSziz = Marshal.ReadInt32(ptr);
		    					aCaps.dwTotalSize = bufSziz;
		    					Marshal.StructureToPtr(aCaps, ptr, true);

		    					res = TapiProvider.lineGetAddressCaps(m_Handle, deviceId, addr, APIVersion, ExtVersion, ptr);
                                
                                Marshal.PtrToStructure(ptr, aCaps);
		    					needed = aCaps.dwNeededSize;
		    					// perform call till we see success
		    					again = ((res == LineErrReturn.LINEERR_OK) && (needed > bufSziz)) || (res == LineErrReturn.LINEERR_STRUCTURETOOSMALL);
		    					if (again == false)
		    					{
		    						addrCaps = new CLineAddressCaps(ptr);
		    					}
		    					else
		    					{
		    						TapiProvider.FreeHGlobal(ptr);
		    						bufSziz *= 2;
		    					}
		    				}
		    				return addrCaps;
		    			}

                        /// <summary>
                        /// Returns a new list holding the calls at this moment; changing it does
                        /// not touch m_Calls.
                        /// </summary>
                        public List<ICall> getAllCalls()
                        {
                            List<ICall> list = new List<ICall>();
                            if (m_Calls.Count > 0)
                            {
                                // ToArray with typeof(ICall) throws InvalidCastException if any
                                // entry is not an ICall.
                                ICall[] calls = (ICall[])m_Calls.ToArray(typeof(ICall));
                                list.AddRange(calls);
                            }
                            return list;
                        }

                        /// <summary>
                        /// True only after a successful initialize that created the poller thread,
                        /// and before shutdown; the thread's current state does not affect the
                        /// answer.
                        /// </summary>
                        public virtual bool Online
                        {
                            get
                            {
                                if (m_OnLine && mt != null)
                                {
                                    System.Threading.ThreadState state = mt.ThreadState;
                                    return true;

                                }
                                return false;
                            }
                        }

                        /// <summary>
                        /// The TAPI code of the latest lineOpen, whether it failed or not.
                        /// </summary>
                        public virtual int LastOpenResult
                        {
                            get
                            {
                                return m_lastOpenResult;
                            }
                        }

                        /// <summary>
                        /// The application handle cast to int; values above int.MaxValue come out
                        /// negative.
                        /// </summary>
                        public int LineHandle
                        {
                            get
                            {
                                return (int) m_Handle;
                            }
                        }

                        /// <summary>
                        /// Runs a fresh TAPI query on each read.
                        /// </summary>
                        public virtual ILineTranslateCaps TranslateCaps
                        {
                            get
                            {
                                return this.GetTranslateCaps();
                            }
                        }


                        /// <summary>
                        /// Runs on the Line Event thread while m_OnLine is true. Each pass drains
                        /// every queued message with non-waiting lineGetMessage calls, dispatches
                        /// each through lineCallback, then sleeps 10 ms. Exceptions are logged and
                        /// polling continues; the message block is freed once the loop ends.
                        /// </summary>
                        public void MessagePoller()
                        {
                            DateTime start = DateTime.Now;
                            TimeSpan dur;
                            // Slow-dispatch threshold. It rises to each logged delay, so only new
                            // worst cases are logged. Example: a 6 s delay is logged and raises
                            // the threshold to 6 s, after which a 5.5 s delay is not logged.
                            TimeSpan maxDur = TimeSpan.FromSeconds(5);

                            log(System.DateTime.Now.ToLongTimeString() + " Starting Tapi Line Message Loop");

                                        TapiMessage message = new TapiMessage();
		    								// One unmanaged block, reused for every message, holds
		    								// what lineGetMessage writes.
		    								IntPtr ptr = TapiProvider.allocBlock(Marshal.SizeOf(message));
		    								
		    								long tmp;
		    								int param1;
		    								int param2;
		    								int param3;
		    								LineErrReturn err;
		    								while (this.m_OnLine)
		    								{
		    									try
		    										{
		    												// A timeout of 0 returns at once; any result other
		    												// than OK, such as an empty queue, ends the inner
		    												// loop.
		    												err = TapiProvider.lineGetMessage(m_Handle, ptr, 0);
		    												while (err == LineErrReturn.LINEERR_OK)
		    												{
                                                                // Timing starts as each message is handled and
                                                                // covers the dispatch plus the next fetch.
                                                                start = DateTime.Now;
                                                                Marshal.PtrToStructure(ptr, message);
		    													tmp = message.dwParam1.ToInt64();
		    													// Folds a value above the signed 32-bit range into
		    													// the matching negative int. Example: 0xFFFFFFFF
		    													// gives int.MinValue + 0x7FFFFFFF = -1, and
		    													// 0x80000001 gives -2147483647.
		    													if (tmp > 0x7FFFFFFF)
		    													{
		    														param1 = (int.MinValue + Convert.ToInt32(tmp & 0x7FFFFFFF));
		    													}
		    													else
		    													{
		    														param1 = Convert.ToInt32(tmp);
		    													}
		    													
		    													// Same fold for the second parameter.
		    													tmp = message.dwParam2.ToInt64();
		    													if (tmp > 0x7FFFFFFF)
		    													{
		    														param2 = (int.MinValue + Convert.ToInt32((tmp & 0x7FFFFFFF)));
		    													}
		    													else
		    													{
		    														param2 = Convert.ToInt32(tmp);
		    													}
		    													
		    													// Same fold for the third parameter.
		    													tmp = message.dwParam3.ToInt64();
		    													if (tmp > 0x7FFFFFFF)
		    													{
		    														param3 = (int.MinValue + Convert.ToInt32((tmp & 0x7FFFFFFF)));
		    													}
		    													else
		    													{
		    														param3 = Convert.ToInt32(tmp);
		    													}
		    													
		    													// cbData is the callback instance set at lineOpen,
		    													// which is the line's device ID.
		    													lineCallback(message.hDevice, message.dwMessageID, message.dwCallbackInstance.ToInt32(), param1, param2, param3);

                                                                err = TapiProvider.lineGetMessage(m_Handle, ptr, 0);
                                                                dur = DateTime.Now.Subtract(start);
                                                                if (dur > maxDur)
                                                                {
                                                                    log("MessagePoller long processing delay of " + dur.TotalSeconds.ToString());
                                                                    maxDur = dur;
                                                                }
                                                            }
		    												// A short pause once the queue is empty keeps the
		    												// loop from spinning.
		    												System.Threading.Thread.Sleep(10);
		    										}
		    									catch (System.Exception e)
		    									{
                                                    log("TAPI Exception: " + e.Message);
                                                    log(e.StackTrace);
                                                }
		    								}
		    								TapiProvider.freeBlock(ptr);

                            log(System.DateTime.Now.ToLongTimeString() + " Exiting Tapi Line Message Loop");
                        
                        }
		    			
		    			/// <summary>
		    			/// Log hook for the poller; a subclass can override it to send these
		    			/// messages elsewhere.
		    			/// </summary>
		    			protected internal virtual void log(System.String text)
		    			{
                            TorvoTix.UdpEvent.LogUtil.Log(text);
                        }
		    		}
}
