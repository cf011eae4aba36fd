/*
 * Opens and runs a remote RCI session over an RPC connection. The constructor calls Open, which
 * sends the credentials and turns the reply code into an exception or a stored session ID. Open
 * then sets the session up in a fixed order: it fetches user info, registers for notifications,
 * opens a box link for each mailbox in the user info, and sets the prompt policies and the
 * transfer delay. Each later query builds its arguments with CreateArgsStream, calls RPCHelper and
 * checks the leading return value. _userInfo is shared state: GetUserInfo sets it, the box-link,
 * prompt, greeting and phone-number members read it, and Close and Free clear it.
 */
using System;
using System.Collections.Generic;

using NLog;

using System.Reflection;
using BELNETIA.Network.Repartee.RPC;

namespace BELNETIA.Network.Repartee.VMInterface.RCI
{	
	/// <summary>
	/// A constructed instance has already signed in on the server, because any failure during the
	/// open makes the constructor throw.
	/// </summary>
	internal class RciSession : SessionBase
	{
		private static Logger _log = LogManager.GetCurrentClassLogger();													
		
		internal RciSession (string id, string password, RpcConnection connection) : base(id, password, connection)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : RciSession.RciSession");
			}
			
			// If Open fails, it disposes this instance before it throws, so the caller never gets
			// back a half-open session.
			Open (id, password);

			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : RciSession.RciSession");
			}
		}				

		/// <summary>
		/// Disposes _userInfo only when disposedByUser is true. In both cases the reference is
		/// cleared before the base class runs its own cleanup.
		/// </summary>
		protected override void Free (bool disposedByUser)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : RciSession.Free");
			}
			
			if (disposedByUser && (_userInfo != null))
			{
				_userInfo.Dispose ();
			}							
			_userInfo = null;							
			base.Free (disposedByUser);
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : RciSession.Free");
			}
		}
		
		/// <summary>
		/// Both id and password must be non-null. Every failure after those checks disposes the
		/// session and throws, so the method either returns true or throws and never returns false.
		/// </summary>
		protected Boolean Open (string id, string password) 
		{				
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : RciSession.Open");
			}
			
			if (id == null)
			{
				throw new ArgumentNullException ();
			}			
			
			if (password == null)
			{
				throw new ArgumentNullException ();
			}						
			
			try
			{
				// Argument layout: an Int16 4, then the id and the password each written with
				// width 11, then an Int16 3, then two Int16 zeros for the screen and ring flags.
				RpcBytestream argsStream = new RpcBytestream ();
				argsStream.Write((Int16) 4);
				argsStream.Write(id, 11, true);
				argsStream.Write(password, 11, true);
				argsStream.Write((Int16) 3);
				argsStream.Write((Int16)0);   //unScreen
				argsStream.Write((Int16)0);   //unRing
				
				// open the session
				//
				RpcBytestream replyStream = RPCHelper.CallRemoteProcedure (RPC.Defs.Consts.FN_RciSesOpen, argsStream);
				// The return code is taken from the reply first, but the session ID further on is
				// read and stored before that code is examined.
				Int16 returnValue = StreamUtils.GetReturnValueFrom (replyStream);
				
				// set the reparteeSessionId
				//
				replyStream.ReadAndIgnoreBytes(6);
				Int32 reparteeSessionId;
				replyStream.Read(out reparteeSessionId);
				ReparteeSessionID = reparteeSessionId;
				
				// check the return value and handle accordingly
				//
				if (returnValue == (Int16)ReturnCodes.RS_CONNERR)
				{
					// Connection and credential codes throw VmConnectionException subtypes, and
					// the first catch passes these through unchanged after Dispose. The plain
					// VmException thrown for the other codes falls into the second catch and is
					// wrapped again, with the original kept as the inner exception.
					throw new VmCannotConnectToServerException ("No connection could be established");
				}
				else if ((returnValue == (Int16)ReturnCodes.RS_INVALID_SUB) || (returnValue == (Int16)ReturnCodes.RS_NOPASSWD))
				{
					throw new VmInvalidCredentialsException ("Invalid user credentials");
				}
				else if (returnValue == (Int16)ReturnCodes.RS_NO_MORE_SESSIONS)
				{
					throw new VmException ("No more sessions allowed");
				}
				else if (returnValue == (Int16)ReturnCodes.RS_ALREADY_SIGNED_IN)
				{
					throw new VmException ("Client with same ID already signed in");
				}
				else if (returnValue == (Int16)ReturnCodes.RS_NO_SELF_ENROLL)
				{
					throw new VmException ("New subscriber can not sign in until they go through the enrollment from their phone.");
				}
				else if (returnValue == (Int16)ReturnCodes.RS_GUEST_CANT_SIGN_IN)
				{
					throw new VmException ("Hotel guest cannot sign in");
				}
				else if (returnValue != (Int16)ReturnCodes.RS_OK)
				{
					if (_log.IsWarnEnabled)
					{
						_log.Warn ("Error opening RCI session for user ID " + id + " : " + MethodBase.GetCurrentMethod().Name);
					}
					// Only this generic-failure branch resets the stored session ID to 0 before it
					// throws.
					ReparteeSessionID = 0;
					throw new VmException ("Error opening RCI session");
				}				
		
				// get user info
				//
				GetUserInfo ();
								
				// notify the server that we want to receive RTRP_NOTIFY_MESSAGE (0x0001) notify messages
				//
				ServerNotify ();								
												
				// make the boxlink
				//
				OpenBoxlink ();
				
				// set the prompt policies
				//
				SetPromptPolicies (true, true);
				
				// change the transfer delay
				//
				SetTransferDelay(3000);					
			}
			catch (VmConnectionException e)
			{
				// if we failed to open, we should dispose of ourselves,
				// so the SessionHanlder can open a new session the next
				// time around
				//
				Dispose ();
				throw e;
			}			
			catch (Exception e)
			{
				// if we failed to open, we should dispose of ourselves,
				// so the SessionHanlder can open a new session the next
				// time around
				//
				Dispose ();
				// Also wraps the VmException thrown by any of the setup calls above, such as a
				// failed box-link open or a failed prompt-policy call.
				throw new VmException ("Error opening RCI session", e);
			}							

			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : RciSession.Open");
			}
			
			return true;
		}

		/// <summary>
		/// Does nothing unless IsOpen is true. Every failure inside is logged and never rethrown,
		/// so closing cannot throw from here.
		/// </summary>
		protected override void Close () 
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : RciSession.Close");
			}
			
			if (IsOpen)
			{		
				try
				{
	 				// close the boxlink
					//
					if (_userInfo != null)
					{
						// CloseBoxLink reads _userInfo.Pmbs, hence the null check. If it throws,
						// control jumps to the outermost catch and the remote session close below
						// is skipped.
						CloseBoxLink();
					}
					
					try {
						// Cleared before the remote close, so Free later finds it null whether or
						// not that call succeeds.
						_userInfo = null;																	
				
						try {
							// close the Session with the passed-in sessionId
							//
							RpcBytestream argsStream = CreateArgsStream();
							RpcBytestream replyStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RciSesClose, argsStream);
							// The session ID is reset as soon as the call returns, before the code
							// is checked, so a bad code is only logged.
							ReparteeSessionID = 0;				
							Int16 returnValue = StreamUtils.GetReturnValueFrom(replyStream);							
							if ((int)returnValue != (int)ReturnCodes.RS_OK)
							{
								if (_log.IsErrorEnabled)
								{
									_log.Error ("Bad result code from closing remote RCI session : " + MethodBase.GetCurrentMethod().Name);
								}
							}													
						}
						catch
						{
							if (_log.IsErrorEnabled)
							{
								_log.Error ("Error closing remote RCI session : " + MethodBase.GetCurrentMethod().Name);
							}
						}
					}
					catch
					{
						if (_log.IsErrorEnabled)
						{
							_log.Error ("Error closing remote RCI session / user info : " + MethodBase.GetCurrentMethod().Name);
						}
					}						
				}
				catch
				{
					if (_log.IsErrorEnabled)
					{
						_log.Error ("Error closing remote RCI session / boxlink close : " + MethodBase.GetCurrentMethod().Name);
					}
				}
			}
						
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : RciSession.Close");
			}
		}

		/// <summary>
		/// Must run before OpenBoxlink, SetPromptPolicies, Greetings and UserPhoneNumber, which all
		/// dereference _userInfo. A non-OK code throws and leaves _userInfo unchanged.
		/// </summary>
		private void GetUserInfo () 
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : RciSession.GetUserInfo");
			}
			
			RpcBytestream argsStream = CreateArgsStream();
			RpcBytestream replyStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RciSesUserInfo, argsStream);	
			Int16 returnValue = StreamUtils.GetReturnValueFrom(replyStream);							
			if (returnValue != (int)ReturnCodes.RS_OK)
			{	
				if (_log.IsWarnEnabled)
				{
					_log.Warn ("Unable to get user info from server : " + MethodBase.GetCurrentMethod().Name);
				}
				throw new VmException ("Error getting user info");
			}

			// UserInfo builds itself from the rest of the reply stream after the return code.
			_userInfo = new UserInfo(replyStream);					
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : RciSession.GetUserInfo");
			}
		}

		/// <summary>
		/// Sends _NotificationID, which is 1, so that the server delivers notify messages to this
		/// session. A non-OK code throws.
		/// </summary>
		private void ServerNotify () 
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : RciSession.ServerNotify");
			}
			
			RpcBytestream argsStream = CreateArgsStream();
			argsStream.Write(_NotificationID);
			RpcBytestream replyStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RciSesNotify, argsStream);
			Int16 returnValue = StreamUtils.GetReturnValueFrom(replyStream);								
			if (returnValue != (int)ReturnCodes.RS_OK)
			{				
				if (_log.IsWarnEnabled)
				{
					_log.Warn ("Unable to notify server : " + MethodBase.GetCurrentMethod().Name);
				}
				throw new VmException ("Error notifying server");
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : RciSession.ServerNotify");
			}
		}				

		/// <summary>
		/// Makes one RPC per entry in _userInfo.Pmbs. An empty list makes no calls, and the first
		/// non-OK code throws, so the remaining entries are not tried.
		/// </summary>
		private void OpenBoxlink () 
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : RciSession.OpenBoxlink");
			}
			
			List<string> pmbs = _userInfo.Pmbs;
			foreach (string pmb in pmbs)
			{
				RpcBytestream argsStream = CreateArgsStream();
				argsStream.Write(pmb, true);
				// Pads the field to 11 bytes, counting the pmb plus one byte. For example, a
				// 7-character pmb takes 8 bytes and gets 3 pad bytes.
				argsStream.WritePadBytes(11 - (pmb.Length + 1));
				argsStream.Write((Int16) 1);
				// The same notification ID that ServerNotify registered is passed with each box
				// link.
				argsStream.Write(_NotificationID);	//unNotify
				RpcBytestream replyStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RciBoxlinkOpen, argsStream);
				Int16 returnValue = StreamUtils.GetReturnValueFrom(replyStream);								
				if (returnValue != (int)ReturnCodes.RS_OK)
				{
					if (_log.IsWarnEnabled)
					{
						_log.Warn ("Unable to open boxlink : " + MethodBase.GetCurrentMethod().Name);
					}
					throw new VmException ("Error opening box link");
				}
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : RciSession.OpenBoxlink");
			}
		}

		private void CloseBoxLink () 
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : RciSession.CloseBoxLink");
			}
			
			List<string> pmbs = _userInfo.Pmbs;
			foreach (string pmb in pmbs)
			{
				RpcBytestream argsStream = CreateArgsStream();
				// Unlike the open call, the pmb is written in the width-11 form with no separate
				// padding.
				argsStream.Write(pmb, 11, true);
				RpcBytestream replyStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RciBoxlinkClose, argsStream);
				Int16 returnValue = StreamUtils.GetReturnValueFrom(replyStream);					
				if (returnValue != (int)ReturnCodes.RS_OK)
				{
					if (_log.IsWarnEnabled)
					{
						_log.Warn ("Unable to close boxlink : " + MethodBase.GetCurrentMethod().Name);
					}
					throw new VmException ("Error closing Box link");
				}
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : RciSession.CloseBoxLink");
			}
		}
		
		/// <summary>
		/// Each flag becomes an Int16 1 or 0, and one call is made per mailbox, each with a repeat
		/// count of 1. Open calls this with both flags true, and _userInfo must already be set.
		/// </summary>
		internal void SetPromptPolicies (Boolean sayNameOnRequestHold, Boolean sayNameOnTransfer) 
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : RciSession.SetPromptPolicies");
			}
			
			Int16 sayName = 0;
			if (sayNameOnRequestHold) sayName = 1;			
			Int16 sayNameTransfer = 0;
			if (sayNameOnTransfer) sayNameTransfer = 1;			
			List<string> pmbs = _userInfo.Pmbs;
			
			foreach (string pmb in pmbs)
			{
				RpcBytestream argsStream = CreateArgsStream();
				argsStream.Write(pmb, true);
				argsStream.Write(sayName);
				argsStream.Write(sayNameTransfer);
				argsStream.Write((Int16) 1); /* timesToRepeatPrompt */
				RpcBytestream replyStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RciBoxlinkSetPromptPolicies, argsStream);
				Int16 returnValue = StreamUtils.GetReturnValueFrom(replyStream);															
				if (returnValue != (int)ReturnCodes.RS_OK)
				{
					if (_log.IsWarnEnabled)
					{
						_log.Warn ("Unable to set server prompt policies : " + MethodBase.GetCurrentMethod().Name);
					}
					throw new VmException ("Error setting prompt policies");
				}
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : RciSession.SetPromptPolicies");
			}
		}

		/// <summary>
		/// The delay goes over the wire as an Int16, so it is limited to 32767. Open passes 3000.
		/// </summary>
		internal void SetTransferDelay (Int16 delayInMs) 
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : RciSession.SetTransferDelay");
			}
			
			RpcBytestream argsStream = CreateArgsStream();
			argsStream.Write(delayInMs);
			RpcBytestream replyStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RciSetTransferDelay, argsStream);
			Int16 returnValue = StreamUtils.GetReturnValueFrom(replyStream);								
			if (returnValue != (int)ReturnCodes.RS_OK)
			{
				if (_log.IsWarnEnabled)
				{
					_log.Warn ("Unable to set server transfer delay : " + MethodBase.GetCurrentMethod().Name);
				}
				throw new VmException ("Error setting transfer delay");
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : RciSession.SetTransferDelay");
			}
		}
		
		/// <summary>
		/// dateTime is updated only on an OK reply. Any other code throws, so the method never
		/// returns false.
		/// </summary>
		internal bool GetDateAndTime (ref DateTime dateTime)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : RciSession.GetDateAndTime");
			}
			
			bool success = true;
									
			RpcBytestream argsStream = CreateArgsStream();
			RpcBytestream replyStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RciDateTime, argsStream);
			Int16 returnValue = StreamUtils.GetReturnValueFrom(replyStream);								
			if (returnValue == (int)ReturnCodes.RS_OK)
			{							
				StreamUtils.ReadDateTime(replyStream, out dateTime);
			}
			else
			{
				success = false;

				if (_log.IsWarnEnabled)
				{
					_log.Warn ("Unable to get date and time : " + MethodBase.GetCurrentMethod().Name);
				}
				throw new VmException ("Unable to get date and time");
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : RciSession.GetDateAndTime");
			}
			
			return success;
		}

		/// <summary>
		/// clientVersion must be non-null, and its bytes are sent as the argument. Both OK and
		/// version-mismatch replies carry a server version that is parsed, but only OK returns
		/// true. Any other code throws and leaves serverVersion null.
		/// </summary>
		internal bool GetRciVersion (VersionInfo clientVersion, out VersionInfo serverVersion)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : RciSession.GetRciVersion");
			}
					
			if (clientVersion == null)
			{
				throw new ArgumentNullException();
			}		
			
			bool success = false;
			
			serverVersion = null;
			RpcBytestream argsStream = CreateArgsStream();
			argsStream.Write(clientVersion.Bytes);
			RpcBytestream replyStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RciVersion, argsStream);
			Int16 returnValue = StreamUtils.GetReturnValueFrom(replyStream);								
			if ((returnValue == (Int16) ReturnCodes.RS_OK) || (returnValue == (Int16) ReturnCodes.RS_VERSION_MISMATCH))
			{
				serverVersion = new VersionInfo (replyStream);
				success = (returnValue == (Int16) ReturnCodes.RS_OK);
			}
			else
			{				
				if (_log.IsWarnEnabled)
				{
					_log.Warn ("Unable to get version info : " + MethodBase.GetCurrentMethod().Name);
				}
				throw new VmException ("Unable to get version info");
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : RciSession.GetRciVersion");
			}
			
			return success;
		}

		/// <summary>
		/// On OK, the short name and then the long name are read from the reply with widths 10 and
		/// 80. Unlike the greeting helpers, a non-OK code throws instead of signalling the end.
		/// </summary>
		internal void GetFirstLanguageName (out String languageShortName, out String languageLongName)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : RciSession.GetFirstLanguageName");
			}

			languageShortName = null;
			languageLongName = null;
			RpcBytestream argsStream = CreateArgsStream();
			RpcBytestream replyStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RciLangGetFirst, argsStream);
			
			Int16 returnValue = StreamUtils.GetReturnValueFrom(replyStream);
			if (returnValue == (Int16) ReturnCodes.RS_OK)
			{
				replyStream.Read(out languageShortName, 10, true);
				replyStream.Read(out languageLongName, 80, true);						
			}
			else
			{				
				if (_log.IsWarnEnabled)
				{
					_log.Warn("Unable to get the first language name : " + MethodBase.GetCurrentMethod().Name);
				}
				throw new VmException("Unable to get the first language name");
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : RciSession.GetFirstLanguageName");
			}
		}
		
		/// <summary>
		/// Same reply layout and error handling as GetFirstLanguageName, using the next-language
		/// procedure.
		/// </summary>
		internal void GetNextLanguageName (out String languageShortName, out String languageLongName)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : RciSession.GetNextLanguageName");
			}

			languageShortName = null;
			languageLongName = null;
			RpcBytestream argsStream = CreateArgsStream();
			RpcBytestream replyStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RciLangGetNext, argsStream);
            
			Int16 returnValue = StreamUtils.GetReturnValueFrom(replyStream);
			if (returnValue == (Int16) ReturnCodes.RS_OK)
			{
				replyStream.Read(out languageShortName, 10, true);
				replyStream.Read(out languageLongName, 80, true);						
			}
			else
			{				
				if (_log.IsWarnEnabled)
				{
					_log.Warn ("Unable to get the next language name : " + MethodBase.GetCurrentMethod().Name);
				}
				throw new VmException("Unable to get the next language name");
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : RciSession.GetNextLanguageName");
			}
		}
			
		// returns a list of all greetings in either the user's current language
		// or in the user's first/preferred language
		//
		private List<GreetingInfo> GetGreetingsFor (string boxID)
		{
			// boxID must be non-null. Each stream is parsed by GreetingInfo with the flag true,
			// and an empty list is returned when the first request already fails.
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : RciSession.GetGreetingsFor");
			}
			
			if (boxID == null)
			{
				throw new ArgumentNullException();
			}					

			List<GreetingInfo> greetings = new List<GreetingInfo> ();
			// Requests the first greeting, then the next one for the same box, until a helper
			// returns null.
			for (RpcBytestream greetingStream = GetFirstGreetingStream(boxID); 
				greetingStream != null; 
				greetingStream = GetNextGreetingStream(boxID))
			{
				GreetingInfo greeting = new GreetingInfo (greetingStream, true);
				greetings.Add (greeting);
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : RciSession.GetGreetingsFor");
			}
			
			return greetings;
		}

		// returns a byte stream suitable for constructing a GreetingInfo object
		// from all greetings in either the user's current language
		// or the user's first/preferred language
		//
		private RpcBytestream GetFirstGreetingStream (String boxID)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : RciSession.GetFirstGreetingStream");
			}
			
			if (boxID == null)
			{
				throw new ArgumentNullException();
			}
	
			RpcBytestream replyStream = null;
			{
				RpcBytestream argsStream = CreateArgsStream();
				argsStream.Write(boxID, true);
				replyStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RciGreetingGetFirst, argsStream);
				Int16 returnValue = StreamUtils.GetReturnValueFrom(replyStream);												
				// Any non-OK code becomes null, which ends the loop in GetGreetingsFor. A real
				// error is therefore not told apart from the end of the list.
				if (returnValue != (int)ReturnCodes.RS_OK)
				{
					replyStream = null;
				}
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : RciSession.GetFirstGreetingStream");
			}

			return replyStream;
		}

		// returns a byte stream suitable for constructing a GreetingInfo object
		// from all greetings in either the user's current language
		// or the user's first/preferred language
		//
		private RpcBytestream GetNextGreetingStream (String boxID)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : RciSession.GetNextGreetingStream");
			}
					
			if (boxID == null)
			{
				throw new ArgumentNullException();
			}
	
			RpcBytestream replyStream = null;
			{
				RpcBytestream argsStream = CreateArgsStream();
				argsStream.Write(boxID, true);
				replyStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RciGreetingGetNext, argsStream);
				Int16 returnValue = StreamUtils.GetReturnValueFrom(replyStream);
				if (returnValue != (int)ReturnCodes.RS_OK)
				{
					// Same rule as the first-greeting request: a non-OK reply ends the
					// enumeration.
					replyStream = null;
				}
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : RciSession.GetNextGreetingStream");
			}

			return replyStream;
		}				
				
		internal List<GreetingInfo> Greetings
		{
			get 
			{ 
				// get the subscriber's greetings first, then the mailbox ones.
				//
				List<GreetingInfo> list = new List<GreetingInfo>();					
				// String.Empty is sent as the box ID for the first group. The second call uses
				// _userInfo.PmbListAsString, so _userInfo must be set.
				list.AddRange(GetGreetingsFor(String.Empty));
				list.AddRange(GetGreetingsFor(_userInfo.PmbListAsString));
				return list;
			}
		}		
		
		/// <summary>
		/// Returns the first mailbox in the user info, or null when the list is empty. It throws if
		/// user info was never loaded.
		/// </summary>
		internal String UserPhoneNumber
		{
			get 
			{				
				List<string> pmbs = _userInfo.Pmbs;
				if (pmbs.Count > 0)
				{
					return pmbs[0];
				}
				return null;
			}
		}
		
		/// <summary>
		/// Fixed value that SessionBase reads through this override.
		/// </summary>
		protected override Int16 VersionCheck 
		{
			get { return 4; }
		}				
							
		/// <summary>
		/// Stays null until GetUserInfo succeeds, and is cleared again by Close and Free.
		/// </summary>
		private UserInfo _userInfo = null;
		/// <summary>
		/// Sent both to ServerNotify and to every box-link open.
		/// </summary>
		private const ushort _NotificationID = 1;       /* messages from the server */
	}
}
