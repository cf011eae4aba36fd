/*
 * Exposes the functions of m_cygCmn_interface and m_tellaViaBasic_interface as public methods on a
 * MarshalByRefObject, so a client in another process can call them through remoting. It also runs
 * a watcher thread that ends this server process once the client process is gone. Every Core
 * method follows one pattern. It casts a call-sequence enum value to int to pick its own slot in a
 * per-method state table, then asks StartMethodExclusion for that slot. On refusal it returns
 * S_REMOTING_EXCLUSION with every output zeroed or emptied; otherwise it forwards the arguments,
 * copies the callee's return code into rvResult and calls EndMethodExclusion on the same slot.
 * Results travel back only through out parameters, never through a return value.
 */
using System;

namespace RemoteObject
{
    public partial class RemoteObjectClass : System.MarshalByRefObject
    {
        /// <summary>
        /// Gives each of the four CygLicense slots, indices 0 to 3, its own two-element int array,
        /// zero-filled by the language. StartMethodExclusion and EndMethodExclusion receive exactly
        /// these arrays, so this must run before any wrapper uses the table. The table needs at
        /// least four entries, or the last assignment throws IndexOutOfRangeException. A new
        /// CygLicense call needs a matching line here.
        /// </summary>
        private void InitializeMethodExclusionCygLicense()
        {
            methodsIsStateCygLicense[0] = new int[2];
            methodsIsStateCygLicense[1] = new int[2];
            methodsIsStateCygLicense[2] = new int[2];
            methodsIsStateCygLicense[3] = new int[2];
        }
        /// <summary>
        /// Same job as the CygLicense initializer, but for thirteen slots, indices 0 through 12.
        /// Each slot gets a separate array, so state written into one slot is never seen through
        /// another method's slot. A DataConference method added later needs its own line here;
        /// otherwise its slot gets no array from this method.
        /// </summary>
        private void InitializeMethodExclusionCygDataConference()
        {
            methodsIsStateCygDataConference[0] = new int[2];
            methodsIsStateCygDataConference[1] = new int[2];
            methodsIsStateCygDataConference[2] = new int[2];
            methodsIsStateCygDataConference[3] = new int[2];
            methodsIsStateCygDataConference[4] = new int[2];
            methodsIsStateCygDataConference[5] = new int[2];
            methodsIsStateCygDataConference[6] = new int[2];
            methodsIsStateCygDataConference[7] = new int[2];
            methodsIsStateCygDataConference[8] = new int[2];
            methodsIsStateCygDataConference[9] = new int[2];
            methodsIsStateCygDataConference[10] = new int[2];
            methodsIsStateCygDataConference[11] = new int[2];
            methodsIsStateCygDataConference[12] = new int[2];
        }

        /// <summary>
        /// Thread body started by CoreStartKeepAlive. It reads m_clientProcessId once, polls every
        /// 500 ms until that process reports it has exited, and then terminates the current
        /// process. The empty catch treats any failure to find or query the client as the client
        /// being gone. For example, GetProcessById throws ArgumentException when no process has
        /// that id, so an already-dead client leads straight to the kill.
        /// </summary>
        private void KeepAliveThread()
        {
            System.Diagnostics.Process curProcess;
            try
            {
                // Wait until the client process has exited
                curProcess = System.Diagnostics.Process.GetProcessById(m_clientProcessId);
                // Mono's WaitForExit returns at once for a process this one did not start.
                while (!curProcess.HasExited) System.Threading.Thread.Sleep(500);
            }
            catch
            {
            }

            // A fixed 100 ms pause between seeing the client's end and the kill; no other
            // condition is checked during it.
            System.Threading.Thread.Sleep(100);/*Time delay*/

            // Own process end
            System.Diagnostics.Process myProcess = System.Diagnostics.Process.GetCurrentProcess();
            // Kill terminates this whole server process, including the thread running this line.
            // Finally blocks and the Shutdown wrappers below are not run on this path, and no code
            // after this point executes.
            myProcess.Kill();
        }

        /// <summary>
        /// Stores the client id in the shared m_clientProcessId field, then starts KeepAliveThread,
        /// which reads that field. The field is written before Start so the new thread sees the id.
        /// Every call starts one more watcher, and a later call overwrites the field, so a watcher
        /// that has not read it yet would follow the newer id. The thread is created with default
        /// settings, which makes it a foreground thread.
        /// </summary>
        public void CoreStartKeepAlive(int clientProcessId)
        {
            m_clientProcessId = clientProcessId;
            System.Threading.Thread th = new System.Threading.Thread(KeepAliveThread);
            th.Start();
        }

        /// <summary>
        /// Guarded pass-through to Initialize. When StartMethodExclusion refuses the Initialize
        /// slot, rvResult becomes S_REMOTING_EXCLUSION and the interface is never called. Otherwise
        /// rvResult is whatever Initialize(mode) returns, and the slot is handed to
        /// EndMethodExclusion. mode is passed on unchanged. EndMethodExclusion is reached only when
        /// the forwarded call returns normally.
        /// </summary>
        public void CoreCygCmnInitialize(int mode, out int rvResult)
        {
            // StartMethodExclusion is handed only this method's slot, chosen by casting
            // CygCmnCallSeq.Initialize to int. Using the wrong enum member here would make this
            // method share another method's slot.
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.Initialize]);
            if (isMethodExclusion == false)
            {
                // This early return skips EndMethodExclusion, so End is called only after a Start
                // that returned true.
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.Initialize(mode);

            // Must stay after the forwarded call, so the slot stays held for the whole time the
            // interface method runs.
            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.Initialize]);
        }

        /// <summary>
        /// Forwards Shutdown, which takes no arguments, under the Shutdown slot. The wrapper itself
        /// makes no check that Initialize ran first.
        /// </summary>
        public void CoreCygCmnShutdown(out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.Shutdown]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.Shutdown();

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.Shutdown]);
        }

        /// <summary>
        /// useNatIs is passed on as-is; this wrapper does no range check, so any int reaches
        /// SetNatUse.
        /// </summary>
        public void CoreCygCmnSetNatUse(int useNatIs, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetNatUse]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.SetNatUse(useNatIs);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetNatUse]);
        }

        /// <summary>
        /// phoneUiType is forwarded without being inspected, so null or an empty string reaches
        /// SetPhoneUiSpec unchanged.
        /// </summary>
        public void CoreCygCmnSetPhoneUiSpec(String phoneUiType, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetPhoneUiSpec]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.SetPhoneUiSpec(phoneUiType);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetPhoneUiSpec]);
        }

        /// <summary>
        /// systemMode is forwarded unchanged under the SetSystemMode slot. This slot is separate
        /// from the one used by the matching getter below.
        /// </summary>
        public void CoreCygCmnSetSystemMode(int systemMode, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetSystemMode]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.SetSystemMode(systemMode);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetSystemMode]);
        }

        /// <summary>
        /// On refusal, systemMode is set to 0 because C# requires every out parameter to be
        /// assigned before the method returns. That 0 does not come from GetSystemMode, so callers
        /// must check rvResult before trusting it.
        /// </summary>
        public void CoreCygCmnGetSystemMode(out int systemMode, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetSystemMode]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                systemMode = 0;
                return;
            }

            // On the allowed path, the interface fills systemMode directly through the out
            // argument.
            rvResult = m_cygCmn_interface.GetSystemMode(out systemMode);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetSystemMode]);
        }

        /// <summary>
        /// localIpAddress is forwarded as a plain string; it is not parsed or validated in this
        /// layer.
        /// </summary>
        public void CoreCygCmnSetLocalIpAddress(String localIpAddress, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetLocalIpAddress]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.SetLocalIpAddress(localIpAddress);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetLocalIpAddress]);
        }
        /// <summary>
        /// The address and both port numbers go in one forwarded call. The ports are ints with no
        /// range check here, so values outside 0 to 65535 are passed through unchanged.
        /// </summary>
        public void CoreCygCmnSetServerInfo(String ipAddress, int sipPortNumber, int ctiPortNumber, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetServerInfo]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.SetServerInfo(ipAddress, sipPortNumber, ctiPortNumber);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetServerInfo]);
        }

        /// <summary>
        /// Refusal yields an empty address and two zero ports. Only rvResult tells these apart from
        /// values really returned by GetServerInfo.
        /// </summary>
        public void CoreCygCmnGetServerInfo(out String ipAddress, out int sipPortNumber, out int ctiPortNumber, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetServerInfo]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                ipAddress = "";
                sipPortNumber = 0;
                ctiPortNumber = 0;
                return;
            }

            rvResult = m_cygCmn_interface.GetServerInfo(out ipAddress, out sipPortNumber, out ctiPortNumber);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetServerInfo]);
        }

        /// <summary>
        /// The argument order differs from SetServerInfo: the CTI port comes second and
        /// termLicensePortNumber third. Swapping the two ints still compiles but sends each value
        /// in the other's place.
        /// </summary>
        public void CoreCygCmnSetServerInfoOnlyTapi(String ipAddress, int ctiPortNumber, int termLicensePortNumber, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetServerInfoOnlyTapi]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.SetServerInfoOnlyTapi(ipAddress, ctiPortNumber, termLicensePortNumber);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetServerInfoOnlyTapi]);
        }

        /// <summary>
        /// Same fallback as GetServerInfo: an empty address and zero ports when the
        /// GetServerInfoOnlyTapi slot is refused.
        /// </summary>
        public void CoreCygCmnGetServerInfoOnlyTapi(out String ipAddress, out int ctiPortNumber, out int termLicensePortNumber, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetServerInfoOnlyTapi]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                ipAddress = "";
                ctiPortNumber = 0;
                termLicensePortNumber = 0;
                return;
            }

            rvResult = m_cygCmn_interface.GetServerInfoOnlyTapi(out ipAddress, out ctiPortNumber, out termLicensePortNumber);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetServerInfoOnlyTapi]);
        }
        /// <summary>
        /// Both wording strings are forwarded together in one call under a single slot, so they are
        /// never sent separately by this wrapper.
        /// </summary>
        public void CoreCygCmnSetE911DialogWording(String mainDialogString, String moreInfoDialogString, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetE911DialogWording]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.SetE911DialogWording(mainDialogString, moreInfoDialogString);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetE911DialogWording]);
        }

        /// <summary>
        /// Refusal returns two empty strings, not null, so callers may use them without a null
        /// check.
        /// </summary>
        public void CoreCygCmnGetE911DialogWording(out String mainDialogString, out String moreInfoDialogString, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetE911DialogWording]);
            if (isMethodExclusion == false)
            {
                mainDialogString = "";
                moreInfoDialogString = "";
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.GetE911DialogWording(out mainDialogString, out moreInfoDialogString);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetE911DialogWording]);
        }

        /// <summary>
        /// Refusal returns an empty string for localIpAddress; only rvResult separates this from an
        /// empty value reported by the interface.
        /// </summary>
        public void CoreCygCmnGetLocalIpAddress(out String localIpAddress, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetLocalIpAddress]);
            if (isMethodExclusion == false)
            {
                localIpAddress = "";
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.GetLocalIpAddress(out localIpAddress);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetLocalIpAddress]);
        }

        /// <summary>
        /// path is forwarded unchanged; the wrapper does not check that the path exists or is well
        /// formed.
        /// </summary>
        public void CoreCygCmnSetWaveFilePath(String path, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetWaveFilePath]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.SetWaveFilePath(path);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetWaveFilePath]);
        }

        /// <summary>
        /// Uses the SetIniFilePath slot, which is separate from SetWaveFilePath's, even though both
        /// forward a single path string.
        /// </summary>
        public void CoreCygCmnSetIniFilePath(String path, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetIniFilePath]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.SetIniFilePath(path);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetIniFilePath]);
        }

        /// <summary>
        /// Refusal sets path to an empty string so the out parameter is always assigned.
        /// </summary>
        public void CoreCygCmnGetWaveFilePath(out String path, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetWaveFilePath]);
            if (isMethodExclusion == false)
            {
                path = "";
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.GetWaveFilePath(out path);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetWaveFilePath]);
        }

        /// <summary>
        /// Mirrors the wave-path getter but uses the GetIniFilePath slot and interface method.
        /// </summary>
        public void CoreCygCmnGetIniFilePath(out String path, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetIniFilePath]);
            if (isMethodExclusion == false)
            {
                path = "";
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.GetIniFilePath(out path);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetIniFilePath]);
        }

        /// <summary>
        /// useLicenseFree and password are handed straight to the interface; this wrapper neither
        /// stores nor checks them.
        /// </summary>
        public void CoreCygCmnSetLicenseFree(int useLicenseFree, String password, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetLicenseFree]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.SetLicenseFree(useLicenseFree, password);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetLicenseFree]);
        }
        /// <summary>
        /// minport and maxport are forwarded without any check that minport is at most maxport. For
        /// example, (6000, 5000) reaches SetLocalSipRecvPort unchanged, and any ordering rule is
        /// left to that method.
        /// </summary>
        public void CoreCygCmnSetLocalSipRecvPort(int minport, int maxport, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetLocalSipRecvPort]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.SetLocalSipRecvPort(minport, maxport);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetLocalSipRecvPort]);
        }

        /// <summary>
        /// Refusal reports the range as 0 to 0 alongside S_REMOTING_EXCLUSION.
        /// </summary>
        public void CoreCygCmnGetLocalSipRecvPort(out int minport, out int maxport, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetLocalSipRecvPort]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                minport = 0;
                maxport = 0;
                return;
            }

            rvResult = m_cygCmn_interface.GetLocalSipRecvPort(out minport, out maxport);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetLocalSipRecvPort]);
        }

        /// <summary>
        /// Same shape as the SIP range setter but for the RTP range, under its own
        /// SetLocalRtpRecvPort slot; the two ranges are not compared here.
        /// </summary>
        public void CoreCygCmnSetLocalRtpRecvPort(int minport, int maxport, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetLocalRtpRecvPort]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.SetLocalRtpRecvPort(minport, maxport);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetLocalRtpRecvPort]);
        }

        /// <summary>
        /// Refusal reports the RTP range as 0 to 0.
        /// </summary>
        public void CoreCygCmnGetLocalRtpRecvPort(out int minport, out int maxport, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetLocalRtpRecvPort]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                minport = 0;
                maxport = 0;
                return;
            }

            rvResult = m_cygCmn_interface.GetLocalRtpRecvPort(out minport, out maxport);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetLocalRtpRecvPort]);
        }

        /// <summary>
        /// audioOption is forwarded unchanged; any int value is accepted by this wrapper.
        /// </summary>
        public void CoreCygCmnSetAudioOption(int audioOption, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetAudioOption]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_cygCmn_interface.SetAudioOption(audioOption);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.SetAudioOption]);
        }

        /// <summary>
        /// Refusal sets audioOption to 0 so the out parameter is assigned before the early return.
        /// </summary>
        public void CoreCygCmnGetAudioOption(out int audioOption, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetAudioOption]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                audioOption = 0;
                return;
            }

            rvResult = m_cygCmn_interface.GetAudioOption(out audioOption);

            EndMethodExclusion(methodsIsStateCygCmn[(int)CygCmnCallSeq.GetAudioOption]);
        }
        /// <summary>
        /// From here on the wrappers use the second table, methodsIsStateTellaViaBasic, indexed by
        /// TellaViaBasicCallSeq, together with m_tellaViaBasic_interface. These slots are separate
        /// from the CygCmn table even where enum member names match; Initialize exists in both, and
        /// the two calls do not share a slot.
        /// </summary>
        public void CoreTellaViaBasicInitialize(int showWarningE911, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Initialize]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_tellaViaBasic_interface.Initialize(showWarningE911);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Initialize]);
        }
        /// <summary>
        /// All four strings are forwarded in the order received: id, password, extensionNumber,
        /// macAddress.
        /// </summary>
        public void CoreTellaViaBasicLoginBySoftPhone(String id, String password, String extensionNumber, String macAddress
            , out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.LoginBySoftPhone]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_tellaViaBasic_interface.LoginBySoftPhone(id, password, extensionNumber, macAddress);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.LoginBySoftPhone]);
        }
        /// <summary>
        /// deviceName comes first here, unlike the soft-phone login, so reordering arguments
        /// between the two login wrappers shifts every value.
        /// </summary>
        public void CoreTellaViaBasicLoginByCti(String deviceName, String id, String password, String macAddress
            , out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.LoginByCti]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_tellaViaBasic_interface.LoginByCti(deviceName, id, password, macAddress);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.LoginByCti]);
        }
        /// <summary>
        /// overrideType is forwarded unchanged under the LoginOverride slot.
        /// </summary>
        public void CoreTellaViaBasicLoginOverride(int overrideType, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.LoginOverride]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_tellaViaBasic_interface.LoginOverride(overrideType);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.LoginOverride]);
        }
        /// <summary>
        /// Logout takes no input; only the return code comes back.
        /// </summary>
        public void CoreTellaViaBasicLogout(out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Logout]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_tellaViaBasic_interface.Logout();

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Logout]);
        }
        /// <summary>
        /// requestId is whatever MakeCall reports. On refusal it is 0, so a 0 cannot be read as a
        /// request id without checking rvResult first.
        /// </summary>
        public void CoreTellaViaBasicMakeCall(String dialNumber, int keyNumber, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.MakeCall]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.MakeCall(dialNumber, keyNumber, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.MakeCall]);
        }
        /// <summary>
        /// Same shape as MakeCall but without a keyNumber; only dialNumber is forwarded.
        /// </summary>
        public void CoreTellaViaBasicDial(String dialNumber, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Dial]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.Dial(dialNumber, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Dial]);
        }
        /// <summary>
        /// keyNumber is forwarded as received; this wrapper does not check it against the key
        /// counts reported by GetDeviceInfo.
        /// </summary>
        public void CoreTellaViaBasicDrop(int keyNumber, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Drop]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.Drop(keyNumber, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Drop]);
        }
        /// <summary>
        /// Takes no key number; only the request id and return code come back.
        /// </summary>
        public void CoreTellaViaBasicHold(out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Hold]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.Hold(out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Hold]);
        }
        /// <summary>
        /// keyNumber goes to Unhold unchanged, and on refusal requestId is 0.
        /// </summary>
        public void CoreTellaViaBasicUnhold(int keyNumber, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Unhold]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.Unhold(keyNumber, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Unhold]);
        }
        /// <summary>
        /// keyNumber goes to Answer unchanged under the Answer slot.
        /// </summary>
        public void CoreTellaViaBasicAnswer(int keyNumber, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Answer]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.Answer(keyNumber, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Answer]);
        }
        /// <summary>
        /// SetupTransfer and CompleteTransfer use different slots, so this wrapper does not hold
        /// anything between the two steps.
        /// </summary>
        public void CoreTellaViaBasicSetupTransfer(int keyNumber, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.SetupTransfer]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.SetupTransfer(keyNumber, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.SetupTransfer]);
        }
        /// <summary>
        /// transferMode is forwarded as an int without validation.
        /// </summary>
        public void CoreTellaViaBasicCompleteTransfer(int transferMode, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.CompleteTransfer]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.CompleteTransfer(transferMode, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.CompleteTransfer]);
        }
        /// <summary>
        /// Passes a target number plus transferMode; on refusal requestId is 0.
        /// </summary>
        public void CoreTellaViaBasicRedirect(String number, int transferMode, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Redirect]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.Redirect(number, transferMode, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Redirect]);
        }
        /// <summary>
        /// Takes no input; only the request id and return code come back.
        /// </summary>
        public void CoreTellaViaBasicSwapHold(out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.SwapHold]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.SwapHold(out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.SwapHold]);
        }
        /// <summary>
        /// PrepareAddToConference and AddToConference are guarded by separate slots, so this
        /// wrapper does not tie the two calls together.
        /// </summary>
        public void CoreTellaViaBasicPrepareAddToConference(int keyNumber, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.PrepareAddToConference]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.PrepareAddToConference(keyNumber, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.PrepareAddToConference]);
        }
        /// <summary>
        /// Takes no key number; only the request id and return code come back.
        /// </summary>
        public void CoreTellaViaBasicAddToConference(out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.AddToConference]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.AddToConference(out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.AddToConference]);
        }
        /// <summary>
        /// keyNumber goes to SetupConference unchanged.
        /// </summary>
        public void CoreTellaViaBasicSetupConference(int keyNumber, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.SetupConference]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.SetupConference(keyNumber, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.SetupConference]);
        }
        /// <summary>
        /// number is forwarded unchanged; on refusal requestId is 0.
        /// </summary>
        public void CoreTellaViaBasicBlindTransfer(String number, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.BlindTransfer]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.BlindTransfer(number, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.BlindTransfer]);
        }
        /// <summary>
        /// forwardMode, setMode and destNumber are typed Object and passed through unconverted, so
        /// whatever the remoting client sent reaches Forward as-is. numEntries is not compared with
        /// those objects in this wrapper.
        /// </summary>
        public void CoreTellaViaBasicForward(int numEntries, Object forwardMode, Object setMode, Object destNumber, int numRingsNoAnswer, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Forward]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.Forward(numEntries, forwardMode, setMode, destNumber, numRingsNoAnswer, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Forward]);
        }
        /// <summary>
        /// parkNumber is an int forwarded unchanged; Park and Unpark use different slots.
        /// </summary>
        public void CoreTellaViaBasicPark(int parkNumber, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Park]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.Park(parkNumber, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Park]);
        }
        /// <summary>
        /// Mirrors Park under the Unpark slot.
        /// </summary>
        public void CoreTellaViaBasicUnpark(int parkNumber, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Unpark]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.Unpark(parkNumber, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Unpark]);
        }
        /// <summary>
        /// Both number and groupNumber are forwarded as strings; either may be empty or null, since
        /// this wrapper does not inspect them.
        /// </summary>
        public void CoreTellaViaBasicPickup(String number, String groupNumber, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Pickup]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.Pickup(number, groupNumber, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.Pickup]);
        }
        /// <summary>
        /// Takes no input; only the request id and return code come back.
        /// </summary>
        public void CoreTellaViaBasicSecureCall(out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.SecureCall]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.SecureCall(out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.SecureCall]);
        }
        /// <summary>
        /// Two values come back, and on refusal both completionId and requestId are 0. The
        /// completionId returned here is the value UncompleteCall takes.
        /// </summary>
        public void CoreTellaViaBasicCompleteCall(int completionMode, out int completionId, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.CompleteCall]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                completionId = 0;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.CompleteCall(completionMode, out completionId, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.CompleteCall]);
        }
        /// <summary>
        /// completionId is forwarded as given; nothing here checks that it came from an earlier
        /// CompleteCall.
        /// </summary>
        public void CoreTellaViaBasicUncompleteCall(int completionId, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.UncompleteCall]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.UncompleteCall(completionId, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.UncompleteCall]);
        }
        /// <summary>
        /// Seven outputs come back from one interface call. On refusal both names are empty strings
        /// and all five counts and codes are 0, so every out parameter is assigned before the early
        /// return.
        /// </summary>
        public void CoreTellaViaBasicGetDeviceInfo(out String deviceName, out String deviceExtName
            , out int phoneModel, out int phoneUiSpec, out int totalPkey, out int totalLineKey, out int totalDssKey
            , out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetDeviceInfo]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                deviceName = "";
                deviceExtName = "";
                phoneModel = 0;
                phoneUiSpec = 0;
                totalPkey = 0;
                totalLineKey = 0;
                totalDssKey = 0;
                return;

            }
            rvResult = m_tellaViaBasic_interface.GetDeviceInfo(out deviceName, out deviceExtName
                , out phoneModel, out phoneUiSpec, out totalPkey, out totalLineKey, out totalDssKey);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetDeviceInfo]);
        }
        /// <summary>
        /// Unlike the other getters, refusal writes S_REMOTING_EXCLUSION into callState as well as
        /// rvResult. A caller that reads only callState still sees the exclusion code rather than a
        /// 0 that could pass for a real state.
        /// </summary>
        public void CoreTellaViaBasicGetCallState(int keyNumber, int callKind, out int callState, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallState]);
            if (isMethodExclusion == false)
            {
                callState = S_REMOTING_EXCLUSION;
                rvResult = S_REMOTING_EXCLUSION;
                return;
            }

            rvResult = m_tellaViaBasic_interface.GetCallState(keyNumber, callKind, out callState);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallState]);
        }
        /// <summary>
        /// keyNumber and callKind are forwarded as a pair to pick the call; refusal gives
        /// bearerMode 0.
        /// </summary>
        public void CoreTellaViaBasicGetCallInfoStateBearerMode(int keyNumber, int callKind, out int bearerMode, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateBearerMode]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                bearerMode = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.GetCallInfoStateBearerMode(keyNumber, callKind, out bearerMode);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateBearerMode]);
        }
        /// <summary>
        /// Refusal returns empty strings for calledId and calledName and 0 for calledIdFlags.
        /// </summary>
        public void CoreTellaViaBasicGetCallInfoStateCalledId(int keyNumber, int callKind
            , out String calledId, out int calledIdFlags, out String calledName
            , out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateCalledId]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                calledId = "";
                calledIdFlags = 0;
                calledName = "";
                return;
            }

            rvResult = m_tellaViaBasic_interface.GetCallInfoStateCalledId(keyNumber, callKind, out calledId, out calledIdFlags, out calledName);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateCalledId]);
        }
        /// <summary>
        /// Same shape as the called-id getter, but for the caller fields under their own slot.
        /// </summary>
        public void CoreTellaViaBasicGetCallInfoStateCallerId(int keyNumber, int callKind
            , out String callerId, out int callerIdFlags, out String callerName
            , out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateCallerId]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                callerId = "";
                callerIdFlags = 0;
                callerName = "";
                return;
            }

            rvResult = m_tellaViaBasic_interface.GetCallInfoStateCallerId(keyNumber, callKind, out callerId, out callerIdFlags, out callerName);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateCallerId]);
        }
        /// <summary>
        /// Same fallback as the other id getters: empty strings and a zero flags value on refusal.
        /// </summary>
        public void CoreTellaViaBasicGetCallInfoStateRedirectingId(int keyNumber, int callKind
           , out String redirectingId, out int redirectingIdFlags, out String redirectingName
           , out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateRedirectingId]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                redirectingId = "";
                redirectingIdFlags = 0;
                redirectingName = "";
                return;
            }

            rvResult = m_tellaViaBasic_interface.GetCallInfoStateRedirectingId(keyNumber, callKind, out redirectingId, out redirectingIdFlags, out redirectingName);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateRedirectingId]);
        }
        /// <summary>
        /// origin is 0 on refusal; keyNumber and callKind are forwarded unchanged.
        /// </summary>
        public void CoreTellaViaBasicGetCallInfoStateOrigin(int keyNumber, int callKind, out int origin, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateOrigin]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                origin = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.GetCallInfoStateOrigin(keyNumber, callKind, out origin);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateOrigin]);
        }
        /// <summary>
        /// reason is 0 on refusal; keyNumber and callKind are forwarded unchanged.
        /// </summary>
        public void CoreTellaViaBasicGetCallInfoStateReason(int keyNumber, int callKind, out int reason, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateReason]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                reason = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.GetCallInfoStateReason(keyNumber, callKind, out reason);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateReason]);
        }
        /// <summary>
        /// Returns the connected party's id, flags and name; on refusal these are empty, 0 and
        /// empty.
        /// </summary>
        public void CoreTellaViaBasicGetCallInfoStateConnectedId(int keyNumber, int callKind
            , out String connectedId, out int connectedIdFlags, out String connectedName
            , out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateConnectedId]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                connectedId = "";
                connectedIdFlags = 0;
                connectedName = "";
                return;
            }

            rvResult = m_tellaViaBasic_interface.GetCallInfoStateConnectedId(keyNumber, callKind, out connectedId, out connectedIdFlags, out connectedName);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateConnectedId]);
        }
        /// <summary>
        /// trunkNo is 0 on refusal, which only rvResult separates from a real trunk number of 0.
        /// </summary>
        public void CoreTellaViaBasicGetCallInfoStateTrunk(int keyNumber, int callKind, out int trunkNo, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateTrunk]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                trunkNo = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.GetCallInfoStateTrunk(keyNumber, callKind, out trunkNo);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.GetCallInfoStateTrunk]);
        }
        /// <summary>
        /// number, type and keyNumber are forwarded in that order; on refusal requestId is 0.
        /// </summary>
        public void CoreTellaViaBasicBreakIn(String number, int type, int keyNumber, out int requestId, out int rvResult)
        {
            bool isMethodExclusion = StartMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.BreakIn]);
            if (isMethodExclusion == false)
            {
                rvResult = S_REMOTING_EXCLUSION;
                requestId = 0;
                return;
            }

            rvResult = m_tellaViaBasic_interface.BreakIn(number, type, keyNumber, out requestId);

            EndMethodExclusion(methodsIsStateTellaViaBasic[(int)TellaViaBasicCallSeq.BreakIn]);
        }
    }

}
