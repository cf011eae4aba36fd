/*
 * Adds voice-mail greeting control and a few shared constants to the device class.
 * VmSetActiveGreeting puts the greeting number into a command text, sends it through
 * m_Line.SendDevSpecific while holding VmLock, waits for a reply, and reports success only when
 * the reply begins with OK. GetGreetings refills the greeting name list from localized strings.
 * VmGetActiveGreeting returns 0 in every case. The nested PhoneMsgShimArgs bundles a message
 * client with a response, an error code or a key event.
 */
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
        /// These hex values exceed int.MaxValue, so unchecked casts are needed to store them, and
        /// each becomes a negative int with the same bit pattern.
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
        /// A single static lock object, shared by every device instance in the process.
        /// </summary>
        internal static Object TapiLock = new Object( );

        private static int[] SoftKeys = new int[] { 253, 254, 255, 256 };

        /// <summary>
        /// Each constructor sets Client plus one of Response, ReturnCode or Button, and the other
        /// two keep their default values.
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
        /// Set the active greeting for the voice mail box
        /// </summary>
        /// <param name="greeting">1..4 to match display text, 0 to cancel and disable greetings</param>
        /// <returns>True if successful, false otherwise</returns>
        public bool VmSetActiveGreeting( int greeting )
        {
            // Stays false unless a reply starting with OK arrives. Unavailable voice mail, a
            // failed send, a false waitForReply and any exception all return false.
            bool ret = false;
            try
            {
                log( "VmSetActiveGreeting to " + greeting.ToString( ), true );

                if ( m_vmAvail )
                {
                    // replyPending is an instance field, so holding the lock keeps another locked
                    // caller from overwriting it between this call's send and its wait and read.
                    lock( VmLock ) // make sure only one thread is doing the voice mail command at a time
                    {
                        // For greeting 2 the command ends in =2. The value is not range checked,
                        // so 0 or any other int is sent as it is.
                        string cmd = "SD:AT!M=AG=" + greeting.ToString( );
                        log("VmSetActiveGreeting send command " + cmd );
                        replyPending = m_Line.SendDevSpecific( cmd );
                        // A positive result is treated as a pending request, and zero or a
                        // negative value is treated as an error code.
                        if( replyPending > 0 )
                        {
                            if( waitForReply( ) )
                            {
                                string resp = VmGetResponse( );
                                // ToUpper makes the check case-insensitive, so ok or Ok also
                                // count. A null or empty reply leaves ret false.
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
                            // For a replyPending of -5, Convert.ToString(-5, 16) logs the two's
                            // complement text fffffffb.
                            LineErrReturn errcode = (LineErrReturn)replyPending;
                            log( string.Format( "VmSetActiveGreeting Request Error: {0}/0x{1}", errcode,
                                Convert.ToString( replyPending, 16 ) ) );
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
                // Clearing first means repeated calls rebuild the same four entries instead of
                // appending to them. Entry 0 is the do-not-change choice, followed by three
                // greetings. If a lookup throws, the list keeps only the entries added before it.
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
            return 0;
        }

        #endregion // Voice Mail
    }
}
