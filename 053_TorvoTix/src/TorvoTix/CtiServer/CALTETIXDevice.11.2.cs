using System;
using System.Security.Principal;
using System.Runtime.CompilerServices;

using ElriNia;
using MimeVio;
using Constants;

namespace TorvoTix.CtiServer
{
    public partial class CALTETIXDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler,
        ILineListener, IPhoneListener, IVoiceMail
    {
        /// <summary>
        /// Function codes above 0x7FFFFFFF need unchecked casts to fit an int, so each value ends
        /// up negative as an int.
        /// </summary>
        internal static readonly int FUNCTION_FEATURE     = unchecked((int)0x90000011);
        internal static readonly int FUNCTION_ANSWER      = unchecked((int)0x90000012);
        internal static readonly int FUNCTION_ICM         = unchecked((int)0x90000014);
        internal static readonly int FUNCTION_MIC         = unchecked((int)0x90000015);
        internal static readonly int FUNCTION_MW          = unchecked((int)0x90000016);
        internal static readonly int FUNCTION_EXIT        = unchecked((int)0x90000018);
        internal static readonly int FUNCTION_HELP        = unchecked((int)0x90000019);
        internal static readonly int FUNCTION_SK1         = unchecked((int)0x90000048);
        internal static readonly int FUNCTION_SK2         = unchecked((int)0x90000049);
        internal static readonly int FUNCTION_SK3         = unchecked((int)0x9000004A);
        internal static readonly int FUNCTION_SK4         = unchecked((int)0x9000004B);

        /// <summary>
        /// Shared by every device instance because it is static, so work that locks on it runs one
        /// at a time across all devices.
        /// </summary>
        internal static Object TapiLock = new Object( );

        /// <summary>
        /// Four entries, in the same order as FUNCTION_SK1 through FUNCTION_SK4.
        /// </summary>
        private static int[] SoftKeys = new int[] { 253, 254, 255, 256 };

        /// <summary>
        /// Carries one reply from the phone back to a message client. Each constructor fills the
        /// client plus just one of response, error or button, and the rest keep their default
        /// values.
        /// </summary>
        internal class PhoneMsgShimArgs
        {
            internal IPhoneMsgClient Client;
            internal PhoneMsgResponse Response;
            internal PhoneKeyEventArgs Button;
            internal PhoneMsgError ReturnCode;
            internal PhoneMsgShimArgs( IPhoneMsgClient client, PhoneMsgResponse resp )
            {
                Client = client;
                Response = resp;
            }
            internal PhoneMsgShimArgs( IPhoneMsgClient client, PhoneMsgError error )
            {
                Client = client;
                ReturnCode = error;
            }
            internal PhoneMsgShimArgs( IPhoneMsgClient client, PhoneKeyEventArgs btn )
            {
                Client = client;
                Button = btn;
            }
        }

        #region Voice Mail

        /// <summary>
        /// Get the number of new, saved and total messages in the current box
        /// </summary>
        /// <returns>True if OK</returns>
        public bool VmGetMessageCounts( )
        {
            bool ret = false;
            try
            {
                // The device-specific request and the reply it waits for share instance state such
                // as replyPending, so two overlapping commands could pick up each other's reply.
                lock( VmLock ) // make sure only one thread is doing the voice mail command at a time
                {
                    log( "VmGetMessageCounts (BoxInfo)", true );
                    string cmd = "SD:AT!M=BI";
                    // A positive value is a pending request id that waitForReply tracks, and zero
                    // or a negative value is a line error code.
                    replyPending = m_Line.SendDevSpecific( cmd );
                    if( replyPending > 0 )
                    {
                        // Set before waiting so the box-info reply is recognised while it arrives,
                        // and cleared on every failed path so a later reply is not mistaken for
                        // box info.
                        m_vmInfoPending = true;
                        if( waitForReply( ) )
                        {
                            string resp = VmGetResponse( );
                            if( resp.Length > 0 )
                            {
                                // Only the "OK" prefix matters, compared without regard to case,
                                // so "ok" and "OK:..." both count as success.
                                if( resp.ToUpper( ).StartsWith( "OK" ) )
                                {
                                    ret = true;
                                    log( "VMGetMessageCounts OK", true );
                                }
                                else
                                    m_vmInfoPending = false;
                            }
                            else
                                m_vmInfoPending = false;
                        }
                        else
                        {
                            log( "VmMessageCounts Failed", true );
                            m_vmInfoPending = false;
                        }
                    }
                    else
                    {
                        // When the send fails, the return value is itself the error code, so the
                        // cast gives its symbolic name for the log.
                        LineErrReturn errcode = (LineErrReturn)replyPending;
                        log( string.Format( "VmGetMessageCounts Request Error: {0}/0x{1}", errcode,
                            Convert.ToString( replyPending, MAX_FUNC_LEDS) ) );
                    }
                }
            }
            catch( Exception ex )
            {
                log( "VmGetMessageCounts Error: " + ex.Message, true );
            }
            return ret;
        }

        /// <summary>
        /// Get information about a particular message, 1..N
        /// </summary>
        /// <param name="msgNo">message number, one based</param>
        /// <returns>True if successful</returns>
        public bool VmGetMessageInfo( int msgNo )
        {
            // Message numbers go out as three zero-padded digits, so 7 becomes "007". Values above
            // 999 produce more digits, and negative values keep their sign.
            return VmGetMessageInfo( msgNo.ToString( "000" ) );
        }

        /// <summary>
        /// Get Information about all the messages in the current box
        /// </summary>
        /// <param name="waitForResponse">Ignored</param>
        /// <returns>True if successful</returns>
        public bool VmGetAllMessageInfo( bool waitForResponse )
        {
            return VmGetAllMessageInfo( );
        }

        /// <summary>
        /// Get information about all the messages in the current box
        /// </summary>
        /// <returns>True if successful</returns>
        public bool VmGetAllMessageInfo( )
        {
            return VmGetMessageInfo( "ALL" );
        }

        /// <summary>
        /// Open/switch to the specified voice mail box
        /// </summary>
        /// <param name="box">the mailbox to use</param>
        /// <param name="password">password if required, ignored in CALTETIX device</param>
        /// <returns>True  if successful</returns>
        public bool VmSetBox( string box, string password )
        {
            // An open box is closed first, so switching boxes always reopens, even when the same
            // box is asked for.
            if( m_vmOpen )
                VmClose( );
            return VmOpen( box, password );
        }

        /// <summary>
        /// NOT SUPPORTED -- Set the voice mail box used to record call sessions for this device.
        /// </summary>
        /// <param name="box">The box to use for call recording.</param>
        /// <returns>Always false.</returns>
        public bool VmSetCallRecordingBox( string box )
        {
            return false;
        }

        /// <summary>
        /// NOT SUPPORTED -- Start a session for recording all audio for the current call of the CALTETIX device.
        /// </summary>
        /// <returns></returns>
        public bool VmStartCallRecording()
        {
            return false;
        }

        /// <summary>
        /// NOT SUPPORTED -- Stop call recording for this device.
        /// </summary>
        /// <returns></returns>
        public bool VmStopCallRecording()
        {
            return false;
        }

        /// <summary>
        /// NOT SUPPORTED -- Start recording a voice mail
        /// </summary>
        /// <param name="guidanceMsg">Ignored</param>
        /// <param name="box">Box to record (if a new box)</param>
        /// <returns>Always false</returns>
        public bool VmStartMessageRecording( bool guidanceMsg, string box)
        {
            return false;
        }

        /// <summary>
        /// NOT SUPPORTED -- Stop recording voice mail
        /// </summary>
        /// <returns>Always false</returns>
        public bool VmStopMessageRecording()
        {
            return false;
        }

        /// <summary>
        /// Cancel playing the current message by pressing the CANCEL button
        /// </summary>
        /// <returns>True if successful, false otherwise</returns>
        public bool VmCancel( )
        {
            bool ret = false;
            // The key is only sent while a message plays. The playing flag is not cleared here, so
            // the next PlayMessage or other code has to reset it.
            if( m_vmPlaying )
            {
                KeyPress( ButtonIds.VmCancel );
                ret = true;
            }
            else
                log( "VmCancel:  Ignore when not playing message", true);
            return ret;
        }

        /// <summary>
        /// Pause the message playing by pressing the PAUSE button
        /// </summary>
        /// <returns>True if command sent</returns>
        public bool VmPause( )
        {
            bool ret = false;
            // Pause and restart press the same key, so the paused flag is the only record of which
            // state the phone is in. A key press made outside these methods would put the two out
            // of step.
            if( m_vmPlaying && ! m_vmPaused )
            {
                KeyPress( ButtonIds.VmPause );
                ret = true;
                m_vmPaused = true;
            }
            else
                log( "VmPause:  Ignore when message not playing or paused", true );
            return ret;
        }

        /// <summary>
        /// Restart the message playing by pressing the PAUSE button (again)
        /// </summary>
        /// <returns>True if command sent</returns>
        public bool VmRestart( )
        {
            bool ret = false;
            if( m_vmPlaying && m_vmPaused )
            {
                KeyPress( ButtonIds.VmPause );
                ret = true;
                m_vmPaused = false;
            }
            else
                log( "VmRestart:  Ignore when message is not playing and paused", true );
            return ret;
        }

        /// <summary>
        /// Delete a given message
        /// </summary>
        /// <param name="msgNo">Message number to delete in 1..N form</param>
        /// <returns>True if successful, false otherwise</returns>
        public bool VmDeleteMessage( int msgNo )
        {
            bool ret = false;
            try
            {
                lock( VmLock ) // make sure only one thread is doing the voice mail command at a time
                {
                    // For example msgNo 12 gives "SD:AT!M=MD=012".
                    string cmd = "SD:AT!M=MD=" + msgNo.ToString( "000" );
                    log( string.Format( "VmDeleteMessage({0}) cmd = {1}", msgNo, cmd ), true );
                    replyPending = m_Line.SendDevSpecific( cmd );
                    if( replyPending > 0 )
                    {
                        if( waitForReply( ) )
                        {
                            string resp = VmGetResponse( );
                            if( resp.Length > 0 && resp.ToUpper( ).StartsWith( "OK" ) )
                            {
                                ret = true;
                                log( "VMDeleteMessage OK", true );
                            }
                        }
                        else
                            log( "VmDeleteMessage Failed", true );
                    }
                    else
                    {
                        LineErrReturn errcode = (LineErrReturn)replyPending;
                        log( string.Format( "VmDeleteMessage Request Error: {0}/0x{1}", errcode,
                            Convert.ToString( replyPending, MAX_FUNC_LEDS ) ) );
                    }
                }
            }
            catch( Exception ex )
            {
                log( "VmDeleteMessage Error: " + ex.Message, true );
            }
            return ret;
        }

        /// <summary>
        /// Starting playing a message from the start of the message
        /// </summary>
        /// <param name="msgNo">Message number in 1..N form</param>
        /// <returns>True if successful, false otherwise</returns>
        public bool VmPlayMessage( int msgNo )
        {
            bool ret = false;
            try
            {
                lock( VmLock ) // make sure only one thread is doing the voice mail command at a time
                {
                    string cmd = "SD:AT!M=PS=" + msgNo.ToString( "000" );
                    log( string.Format( "VmPlayMessage({0}) cmd = {1}", msgNo, cmd ), true );
                    replyPending = m_Line.SendDevSpecific( cmd );
                    if( replyPending > 0 )
                    {
                        if( waitForReply( ) )
                        {
                            string resp = VmGetResponse( );
                            if( resp.Length > 0 && resp.ToUpper( ).StartsWith( "OK" ) )
                            {
                                ret = true;
                                log( "VMPlayMessage OK", true );
                                // Playing state is recorded only after an OK reply, so Pause and
                                // Cancel stay ignored if playback never started.
                                m_vmPlaying = true;
                                m_vmPaused = false;
                            }
                        }
                        else
                            log( "VmPlayMessage Failed", true );
                    }
                    else
                    {
                        LineErrReturn errcode = (LineErrReturn)replyPending;
                        log( string.Format( "VmPlayMessage Request Error: {0}/0x{1}", errcode,
                            Convert.ToString( replyPending, MAX_FUNC_LEDS ) ) );
                    }
                }
            }
            catch( Exception ex )
            {
                log( "VmPlayMessage Error: " + ex.Message, true );
            }
            return ret;
        }

        /// <summary>
        /// Fast forward n steps in the message where
        /// 
        /// The mapping for the device vague controls are
        ///   fast forward ==> right
        ///   rewind ==> left 
        /// </summary>
        /// <param name="step">Number of steps to increment</param>
        /// <returns>True if command OK, otherwise false</returns>
        public bool VmFastForward( SkipStep step )
        {
            // The enum value is the number of key presses, so a step of zero or less sends none
            // and still returns true. Success is never checked.
            int repeat = (int)step;
            for (int index = 0; index < repeat; index++)
            {
                KeyPress(ButtonIds.VmForward);
            }
            return true;
        }

        /// <summary>
        /// Rewind n steps in the message where
        ///
        /// The mapping for the device vague controls are
        ///   fast forward ==> right
        ///   rewind ==> left 
        /// </summary>
        /// <param name="step">Number of steps to increment</param>
        /// <returns>True if command OK, otherwise false</returns>
        public bool VmRewind( SkipStep step )
        {
            int repeat = (int)step;
            for (int index = 0; index < repeat; index++)
            {
                KeyPress(ButtonIds.VmRewind);
            }
            return true;

        }

        /// <summary>
        /// Mark a message as read.
        /// </summary>
        /// <param name="msgNo">The message number in 1..N form</param>
        /// <returns>True if successful, false otherwise</returns>
        public bool VmSetMessageRead( int msgNo )
        {
            bool ret = false;
            try
            {
                lock( VmLock ) // make sure only one thread is doing the voice mail command at a time
                {
                    string cmd = "SD:AT!M=MS=" + msgNo.ToString("000");
                    log( string.Format( "VmSetMessageRead({0}) cmd = {1}", msgNo, cmd ), true );
                    replyPending = m_Line.SendDevSpecific( cmd );
                    if( replyPending > 0 )
                    {
                        // Marking a message as read sets the info-pending flag but never clears
                        // it, even on failure, unlike VmGetMessageCounts.
                        m_vmInfoPending = true;
                        if( waitForReply( ) )
                        {
                            string resp = VmGetResponse( );
                            if (resp.Length > 0 && resp.ToUpper().StartsWith("OK"))
                            {
                                ret = true;
                                log("VmSetMessageRead OK", true);
                            }
                        }
                        else
                            log( "VmSetMessageRead Failed", true );
                    }
                    else
                    {
                        LineErrReturn errcode = (LineErrReturn)replyPending;
                        log( string.Format("VmSetMessageRead Request Error: {0}/0x{1}", errcode,
                            Convert.ToString(replyPending, MAX_FUNC_LEDS)));
                    }
                }
            }
            catch( Exception ex )
            {
                log( "VmSetMessageRead Error: " + ex.Message, true );
            }
            return ret;
        }

        /// <summary>
        /// Mark a message as new (unread).
        /// </summary>
        /// <param name="msgNo">The message number in 1..N form</param>
        /// <returns>True if successful, false otherwise</returns>
        public bool VmSetMessageUnread( int msgNo )
        {
            bool ret = false;
            try
            {
                lock( VmLock ) // make sure only one thread is doing the voice mail command at a time
                {
                    string cmd = "SD:AT!M=MN=" + msgNo.ToString( "000" );
                    log( string.Format( "VmSetMessageUnread({0}) cmd = {1}", msgNo, cmd ), true );
                    replyPending = m_Line.SendDevSpecific( cmd );
                    if( replyPending > 0 )
                    {
                        m_vmInfoPending = true;
                        if( waitForReply( ) )
                        {
                            string resp = VmGetResponse( );
                            if( resp.Length > 0 && resp.ToUpper( ).StartsWith( "OK" ) )
                            {
                                ret = true;
                                log( "VmSetMessageUnread OK", true );
                            }
                        }
                        else
                            log( "VmSetMessageUnread Failed", true );
                    }
                    else
                    {
                        LineErrReturn errcode = (LineErrReturn)replyPending;
                        log( string.Format( "VmSetMessageUnread Request Error: {0}/0x{1}", errcode,
                            Convert.ToString( replyPending, MAX_FUNC_LEDS ) ) );
                    }
                }
            }
            catch( Exception ex )
            {
                log( "VmSetMessageUnread Error: " + ex.Message, true );
            }
            return ret;
        }

        /// <summary>
        /// NOT SUPPORTED: Set all messages in the open message box to read.
        /// </summary>
        /// <returns></returns>
        public bool VmSetAllMessagesRead()
        {
            return false;
        }

        /// <summary>
        /// NOT SUPPORTED: Set all messages in the open message box to unread.
        /// </summary>
        /// <returns></returns>
        public bool VmSetAllMessagesUnread()
        {
            return false;
        }

        /// <summary>
        /// Set the active greeting for the voice mail box
        /// </summary>
        /// <param name="greeting">1..4 to match display text, 0 to cancel and disable greetings</param>
        /// <returns>True if successful, false otherwise</returns>
        public bool VmSetActiveGreeting( int greeting )
        {
            bool ret = false;
            try
            {
                log( "VmSetActiveGreeting to " + greeting.ToString( ), true );

                // When voice mail is unavailable, nothing is sent and false comes back, with no
                // log line beyond the request.
                if ( m_vmAvail )
                {
                    lock( VmLock ) // make sure only one thread is doing the voice mail command at a time
                    {
                        // The greeting number is sent without padding or range checks, so 0 gives
                        // "SD:AT!M=AG=0".
                        string cmd = "SD:AT!M=AG=" + greeting.ToString( );
                        log("VmSetActiveGreeting send command " + cmd );
                        replyPending = m_Line.SendDevSpecific( cmd );
                        if( replyPending > 0 )
                        {
                            if( waitForReply( ) )
                            {
                                string resp = VmGetResponse( );
                                if( ! string.IsNullOrEmpty( resp ) && resp.ToUpper( ).StartsWith( "OK" ) )
                                {
                                    ret = true;
                                    log( "VMSetActiveGreeting to " + greeting.ToString( ), true );
                                }
                            }
                            else
                                log( "VmSetActiveGreetingFailed Failed", true );
                        }
                        else
                        {
                            LineErrReturn errcode = (LineErrReturn)replyPending;
                            log( string.Format( "VmSetActiveGreeting Request Error: {0}/0x{1}", errcode,
                                Convert.ToString( replyPending, MAX_FUNC_LEDS ) ) );
                        }
                    }
                }
            }
            catch( Exception ex )
            {
                log( "VmSetActiveGreeting Error: " + ex.Message, true );
            }
            return ret;
        } // VMSetActiveGreeting

        private void GetGreetings()
        {
            try
            {
                // The list is cleared first so repeated calls do not append duplicates. Index 0 is
                // the do-not-change entry, and indexes 1 through 3 match greeting numbers.
                _greetingNames.Clear();
                _greetingNames.Add(Strings.GetString("DO_NOT_CHANGE"));
                _greetingNames.Add(Strings.GetString("GREETING1"));
                _greetingNames.Add(Strings.GetString("GREETING2"));
                _greetingNames.Add(Strings.GetString("GREETING3"));
            }
            catch( Exception ex )
            {
                log( "GetGreetings: " + ex.Message );
            }
        }
        /// <summary>
        /// Get the active greeting for the voice mailbox (not supported)
        /// </summary>
        /// <returns>Always 0</returns>
        public int VmGetActiveGreeting( )
        {
            int ret = 0;
            return ret;
        }

        #endregion // Voice Mail
    }
}
