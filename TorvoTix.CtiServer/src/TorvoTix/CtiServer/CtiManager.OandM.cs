/*
 * Shuts down and queries the CTI layer and drives the O&M client om. Its requests answer
 * asynchronously: a caller sets the shared static flag omPending, sends a request, then sleeps in
 * short steps until the matching result callback clears the flag or a retry count runs out. The
 * result callbacks write into shared state: descriptor states and labels in devDescriptorList,
 * OMTextMessages, feature access codes in settings, and omResult for registration. InitOM must
 * succeed before the other O&M requests are useful, and it attaches the result callbacks only on
 * success. When currentPbx is Cisco, the DND, forward and name lookups use xpWrapper and the XML
 * loaders instead of O&M.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using ElriNia;
using TorvoTix.UdpEvent;
#endregion

namespace TorvoTix.CtiServer
	{
	public partial class CtiManager : MarshalByRefObject, ICtiManager, ElriNiaManager, IPhoneMsgServer, IProfilesManager
	  {
    #region ICtiManager Members
    /// <summary>
    /// Called to shutdown CTI
    /// </summary>
    /// <param name="hard"></param>
		internal static void Shutdown(bool hard)
			{
      // Shutdown stops timers first, then closes devices, the call logger and TAPI objects, and
      // finally releases licenses and checks memory.
      log("CtiManager.Shutdown");

      // Each timer is stopped with Change(Infinite) before Dispose so no further callbacks are
      // scheduled. Each one sits in its own try so a failure on one does not stop the rest.
      if (m_tmrStatus != null)
        {
        try
          {
          m_tmrStatus.Change(Timeout.Infinite, Timeout.Infinite);
          m_tmrStatus.Dispose();
          m_tmrStatus = null;
          }
        catch { }
        }

      if (tmrParkCheck != null)
        {
        try
          {
          tmrParkCheck.Change(Timeout.Infinite, Timeout.Infinite);
          tmrParkCheck.Dispose();
          tmrParkCheck = null;
          }
        catch { }
        }

      if (tmrRingCheck != null)
        {
        try
          {
          tmrRingCheck.Change(Timeout.Infinite, Timeout.Infinite);
          tmrRingCheck.Dispose();
          tmrRingCheck = null;
          }
        catch { }
        }

      // Devices are closed according to their concrete type, and any other type is skipped. An
      // exception from one device is swallowed so the remaining devices still close.
      for (int i = 0; i < devList.Count; i++)
        {
        try
          {
          if (devList[i] is CALTETIXDevice)
            {
            CALTETIXDevice dev = (CALTETIXDevice)devList[i];

            dev.shutdown();
            }
          else if (devList[i] is CygnusDevice)
            {
            CygnusDevice dev = (CygnusDevice)devList[i];
            dev.Close();
            }
          else if (devList[i] is CiscoDevice)
            {
            CiscoDevice dev = (CiscoDevice)devList[i];
            dev.Close();
            }
          }
        catch { }
        }

      if (CallLogger != null)
        {
        CallLogger.Shutdown();
        CallLogger = null;
        }

      // Only a hard shutdown empties devList and devDescriptorList. A soft one leaves both lists
      // populated after their devices are closed.
      if (hard)
        {
        devList.Clear();
        devDescriptorList.Clear();
        }

      // Line and phone shutdown, event detaching, Cygnus or license release and CheckMemory share
      // one outer try, so an exception in an early step skips all later ones.
      try
        {
        if (tapiLine != null)
          {
          log("CtiManager.Shutdown:  Tapi Line Shutdown");
          tapiLine.shutdown();
          tapiLine = null;
          }

        if (tapiPhone != null)
          {
          log("CtiManager.Shutdown:  Tapi Phone Shutdown");
          tapiPhone.shutdown();
          tapiPhone = null;
          }

        try
          {
          // Detaching from the static TapiProvider events stops them calling these handlers after
          // shutdown; removing a handler that is not attached has no effect.
          MimeVio.TapiProvider.LineCreated -= OnLineCreated;
          MimeVio.TapiProvider.LineRemoved -= OnLineRemoved;
          MimeVio.TapiProvider.PhoneCreated -= OnPhoneCreated;
          MimeVio.TapiProvider.PhoneRemoved -= OnPhoneRemoved;
          }
        catch { }

        // Licenses are released only when there is no Cygnus common interface, the PBX is not
        // CALTETIX and the provider is not "Cygnus" (compared case-insensitively).
        if (cygnusCommon != null)
          {
          log("Shutdown Cygnus Common interface");
          cygnusCommon.Shutdown();
          log("Shutdown Cygnus Common complete");
          cygnusCommon = null;
          }
        else if ((currentPbx != PbxType.CALTETIX) && (string.Compare(currentProvider, "Cygnus", true) != 0))
          {
          ReleaseAllLicenses();
          }

        CheckMemory();
        }
      catch { }
      }

    public static string[] FetchAudioDevices()
      {
      // Starts as an empty array, so any failure returns no names rather than null.
      string[] ret = new String[0];

      try
        {
        log("CtiManager.FetchAudioDevices:  Use CygUsbDevCtrl");
        BraviRia.ICygUsbDevCtrl d = new BraviRia.CygUsbDevCtrlClass();
        object codec = null;
        object siemens = null;
        // Only the second out value, codec, is used; the first is read but ignored.
        d.GetAudioDeviceList(out siemens, out codec);
        if (codec != null)
          {
          ret = (string[])(codec);
          log("CtiManager.FetchAudioDevices:  Cygnus audio count = " + ret.Length.ToString());

          for (int i = 0; i < ret.Length; i++)
            {
            string s = ret[i];
            // Everything from the first '#' on is cut off, so "Headset#3" becomes "Headset". A
            // name with no '#', or one starting with it (n == 0), is kept as is.
            int n = s.IndexOf('#');
            if (n > 0)
              {
              ret[i] = s.Substring(0, n);
              LogUtil.Log("FetchAudioDevice: Shorten audio name from {0} to {1}", s, ret[i]);
              }
            }
          }
        else
          {
          log("CtiManager.FetchAudioDevices:  Cygnus audio list is NULL");
          }

        d = null;
        }
      catch (Exception x)
        {
        log("Error fetching Audio Devices: " + x.Message);
        }

      return ret; 
      }

    public static void FetchExtensionNames()
      {
      // On Cisco, the names come from XmlLoadExtNames on a pool thread with state false, and
      // lastNameFetch is not updated.
      if (currentPbx == PbxType.Cisco)
        {
        log("CtiManager.FetchExtensionNames");
        ThreadPool.QueueUserWorkItem(new WaitCallback(XmlLoadExtNames), false);
        return;
        }

      // lastNameFetch is stamped before the settings checks, so it changes even when the fetch is
      // then skipped.
      lastNameFetch = DateTime.Now;

      if (cygnusSettings != null)
        {
        // LoadExtNames runs on a pool thread because it can block for minutes while waiting on the
        // O&M result.
        if (!String.IsNullOrEmpty(cygnusSettings.OMUser))
          ThreadPool.QueueUserWorkItem(new WaitCallback(LoadExtNames));
        else
          log("FetchExtensionNames:  Skip fetch with null O&M User");
        }
      else
        {
        log("FetchExtensionNames:  Skip with null CygSettings");
        }
      }

    public string[] GetAudioDeviceNames()
      {
      string[] ret = new string[0];
      // Only the first device is consulted. An empty list or a first device of another type yields
      // an empty array.
      if ((devList.Count > 0) && (devList[0] is CygnusDevice))
        {
        CygnusDevice dev = (CygnusDevice)devList[0];
        ret = dev.GetAudioDeviceNames();
        }

      return ret;
      }
    public static void SetAudioDevice(string name)
      {
      // With no CygnusDevice at index 0, the name is ignored without any log.
      if ((devList.Count > 0) && (devList[0] is CygnusDevice))
        {
        CygnusDevice dev = (CygnusDevice)devList[0];
        dev.SetAudioDevice(name);
        }
      }
    public static void SetReady(bool isReady)
      {
      ready = isReady;
      LogUtil.Log("CtiManager.SetReady({0})", isReady);
      }

    public static string[] GetSpecialAudioDeviceNames()
      {
      string[] results = new string[0];

      // The two log lines tell an empty device list apart from a first device that is not Cygnus;
      // both return an empty array.
      if (devList.Count > 0)
        {
        if (devList[0] is CygnusDevice)
          {
          CygnusDevice dev = (CygnusDevice)devList[0];
          results = dev.GetSpecialAudioDevices();
          }
        else
          {
          log("CtiManager.GetSpecialAudioDeviceNames:  First CTI device is not CygnusDevice");
          }
        }
      else
        {
        log("CtiManager.GetSpecialAudioDeviceNames:  No CTI devices in list");
        }

      return results;
      }

    public static string[] GetVideoDeviceNames()
      {
      string[] results = new string[0];

      // Any first device implementing IVideoDevice qualifies, not only Cygnus ones.
      if ((devList.Count > 0) && (devList[0] is ElriNia.IVideoDevice))
        {
        ElriNia.IVideoDevice dev = (ElriNia.IVideoDevice)devList[0];
        results = dev.GetVideoCaptureDevices();
        }

      return results;
      }

    internal static void UpdateCommandMask()
      {
      // The same false argument goes to every known device type, and devices of any other type are
      // left untouched.
      for (int i = 0; i < devList.Count; i++)
        {
        if (devList[i] is CALTETIXDevice)
          {
          ((CALTETIXDevice)devList[i]).UpdateFeatureMask(false);
          }
        else if (devList[i] is CygnusDevice)
          {
          ((CygnusDevice)devList[i]).UpdateFeatureMask(false);
          }
        else if (devList[i] is CiscoDevice)
          {
          ((CiscoDevice)devList[i]).UpdateFeatureMask(false);
          }
        }
      }

    internal static void ProcessParkOrbit(CALTETIXDevice dev, int address, ParkOrbitState reason)
      {
      try
        {
        // The lock makes the check-and-store atomic across threads. A report matching the stored
        // state returns early, so only real changes for an address are broadcast.
        lock (ParkLock)
          {
          if (ParkStatus.ContainsKey(address))
            {
            if (ParkStatus[address] == reason)
              return;

            ParkStatus[address] = reason;
            }
          else
            {
            ParkStatus.Add(address, reason);
            }
          }

        // Park info is fetched and broadcast outside the lock, so device calls do not hold
        // ParkLock.
        ElriNia.ParkChangeArgs pArgs = dev.GetParkInfo(address, reason);

        if (pArgs != null)
          {
          // The same ParkChangeArgs object is queued to every open extension device.
          for (int i = 0; i < devList.Count; i++)
            {
            CALTETIXDevice n = devList[i] as CALTETIXDevice;

            if (n.IsOpen && (n.Descriptor.DeviceType == DeviceTypes.Extension))
              {
              n.QueueEvent(new DevEventArgs(n, DevEventType.ParkState, pArgs));
              }
            }
          }
        }
      catch (Exception x)
        {
        log("CtiManager.ProcessParkOrbit Error: " + x.Message);
        log(x.StackTrace);
        }
      }

    internal static bool RemoveDuplicateUsers()
      {
      bool changed = false;

      // Walking backwards keeps RemoveAt from shifting entries not yet visited. The loop stops
      // before index 0, so that entry is never removed.
      for (int i = userList.Count - 1; i > 0; i--)
        {
        CtiUser userBefore = userList[i];
        // An entry is dropped when Find for its Name returns a different object, and that object
        // supplies the other ID shown in the log.
        CtiUser user = userList.Find(userBefore.Name);
        if (user != userBefore)
          {
          LogUtil.Log("CtiManager.RemoveDuplicateUsers:  Remove {0}/{1} with duplicate ID {2}",
                                                  userBefore.Name, userBefore.UniqueID, user.UniqueID);
          userList.RemoveAt(i);
          changed = true;
          }
        }

      return changed;
      }

    internal static void LoadOMProc(object state)
      {
      try
        {
        // om is created lazily both here and in InitOM, whichever of them runs first.
        if (om == null)
          om = new OandM.OMLib();

        // Holding the om lock across InitOM and LoadOM keeps other locked O&M work from
        // interleaving. The locks taken inside them re-enter the same monitor on this thread.
        lock (om)
          {
          if (!OmInit)
            InitOM();

          if (OmInit)
            LoadOM();
          }
        }
      catch (Exception x)
        {
        LogUtil.Log("LoadOMProc Exception: " + x.Message);
        }
      }

    public static string GetSelectableTextMessage(int msgNo)
      {
      string results = null;

      // xpTextMessages wins whenever it is non-empty; otherwise the O&M array filled by
      // OnTextMsgResult is searched. The first matching number is returned, or null if none
      // matches.
      if ((xpTextMessages != null) && (xpTextMessages.Count > 0))
        {
        foreach (UcTextMsgDef msg in xpTextMessages)
          {
          if (msg.MsgNo == msgNo)
            {
            results = msg.MsgData;
            break;
            }
          }
        }
      else
        {
        // Convert.ToUInt32 throws OverflowException for a negative msgNo.
        uint msgNo32 = Convert.ToUInt32(msgNo);
        for (int i = 0; i < OMTextMessages.Length; i++)
          {
          if (OMTextMessages[i].TxtNo == msgNo32)
            {
            results = OMTextMessages[i].TxtData;
            break;
            }
          }
        }

      return results;
      }

    static bool InitOM()
      {
      // Without an O&M user, no registration is tried and false is returned, with OmInit
      // unchanged.
      if (String.IsNullOrEmpty(cygnusSettings.OMUser))
        {
        LogUtil.Log("InitOM:  No user specified");
        return false;
        }
      return InitOM(cygnusSettings.OMUser, cygnusSettings.OMPassword, cygnusSettings.OMPort);
      }
    static bool InitOM(string user, string password, int port)
      {
      int rc = 400;

      // A pending O&M request gets up to 50 × 100 ms = 5 s to finish, after which registration
      // goes ahead regardless.
      if (omPending)
        {
        for (int i = 50; (omPending && (i > 0)); i--)
          {
          Thread.Sleep(100);
          }
        }

      if (om == null)
        om = new OandM.OMLib();

      lock (om)
        {
        try
          {
          log(String.Format("CtiManager.InitOM({0}, {1}, {2})", user, "****", port));
          // When already registered, rc becomes 1 and nothing else happens, so repeat calls are
          // cheap.
          if (OmInit)
            rc = 1;
          else
            {
            // The first destination type comes from PhoneType: a value starting "AJ" gives 1, one
            // starting "B" gives 2, and anything else gives 4.
            uint type = 4;
            if (cygnusSettings.PhoneType.StartsWith("AJ"))
              type = 1;
            else if (cygnusSettings.PhoneType.StartsWith("B"))
              type = 2;

            // om_OnSetResult is the only handler attached before registering. It clears omPending
            // and stores omResult, which the waits and checks below read.
            om.OnSetResult += om_OnSetResult;
            omPending = true;
            // omResult is preset to 1. If Register returns 1 and no callback arrives within the
            // wait, the final success check still passes.
            omResult = 1;

            LogUtil.Log("InitOM Register to {0} {1}", cygnusSettings.ServerIP, port);
            LogUtil.Log("    User {0} Password {1}", user, "****");
            rc = om.Register(cygnusSettings.ServerIP, port.ToString(), false, type, user, password);
            if (rc == 1)
              {
              // Waits up to 100 × 100 ms = 10 s for om_OnSetResult.
              int count = 100;
              while (omPending && (count > 0))
                {
                count--;
                Thread.Sleep(100);
                }
              }

            // Code 205, whether from Register or from the callback, starts a scan of destination
            // types 1 through 7 that stops at the first whose callback result is 1.
            if (rc == 205 || (omResult == 205))
              {
              LogUtil.Log("CtiManager.LoadOM Invalid Destination.  Trying all destinations");
              for (type = 1; type < 8; type++)
                {
                omPending = true;
                rc = om.Register(cygnusSettings.ServerIP, port.ToString(), false, type, user, password);
                if (rc == 1)
                  {
                  int count = 100;
                  while (omPending && (count > 0))
                    {
                    count--;
                    Thread.Sleep(100);
                    }
                  if (omResult == 1)
                    {
                    LogUtil.Log("CtiManager.LoadOM Register for destination: {0}", type);
                    break;
                    }
                  // Forcing rc away from 1 means that if the scan ends on a type whose callback
                  // reported failure, the check below sees failure.
                  rc = -1; // so we don't believe 'success'
                  }
                }
              }

            // Both the call and the callback must report 1. Only then are the result callbacks
            // attached, and this happens once because later calls take the OmInit branch.
            if ((rc == 1) && (omResult == 1))
              {
              LogUtil.Log("InitOM Succeeded");
              OmInit = true;
              om.OnServiceCodeResult += new OandM.SvcCodeEvent(OnServiceCodeResult);
              om.OnDndResult += new OandM.DndEvent(OnDndResult);
              om.OnForwardResult += new OandM.ForwardEvent(OnForwardResult);
              om.OnTextMsgResult += new OandM.TextMsgEvent(OnTextMsgResult);
              om.OnExtensionNameResult += new OandM.ExtNameEvent(OnExtensionNameResult);
              om.OnAllExtensionNameResult += new OandM.AllExtNameEvent(OnAllExtensionNameResult);
              }
            else
              {
              LogUtil.Log("InitOM Failed with Code {0} and OMResult {1}", rc, omResult);
              // On failure, om_OnSetResult is detached so the next attempt, which attaches it
              // again, leaves a single subscription.
              om.OnSetResult -= new OandM.SetResultEvent(om_OnSetResult);
              }
            }
          }
        catch (Exception x)
          {
          LogUtil.Log("InitOM Error: {0}", x.Message);
          }
        }

      log("InitOM Result = " + OmInit.ToString());
      // omPending is cleared after the lock is released, on success, failure or exception alike.
      omPending = false;
      return OmInit;
      }

    static void OnAllExtensionNameResult(int ResultCode, OandM.AllExtNamesDef[] items)
      {
      // A new list is built on each call, with only Number and BlfLabel set per item, and handed
      // to OnExtensionNamesFetched listeners; devDescriptorList is not touched.
      DeviceDescriptorList desc = new DeviceDescriptorList();

      try
        {
        if (ResultCode == 1)
          {
          LogUtil.Log("OnAllExtensionNameResult Returned {0} items", items.Length);
          for (int i = 0; i < items.Length; i++)
            {
            DeviceDescriptor d = new DeviceDescriptor();
            d.Number = items[i].ExtNo;
            d.BlfLabel = items[i].Name;
            desc.Add(d);
            }

          if (OnExtensionNamesFetched != null)
            {
            LogUtil.Log("OnAllExtensionNameResult:  Raise OnExtensionNamesFetched event");
            OnExtensionNamesFetched(desc);
            }
          else
            {
            LogUtil.Log("OnAllExtensionNameResult:  No handler to raise event");
            }
          }
        else
          {
          // Non-success codes are cast to OMErrorCodes only for the log text.
          OandM.OMErrorCodes ec = (OandM.OMErrorCodes)ResultCode;
          LogUtil.Log("CtiManager.OnAllExtensionNameResult: {0}", ec);
          }
        }
      catch (Exception x)
        {
        LogUtil.Log("CtiManager.OnAllExtensionNameResult Error: {0}", x.Message);
        }
      // Clearing omPending here ends the wait of up to 600 s in LoadExtNames.
      omPending = false;
      }

    static void OnTextMsgResult(int ResultCode, OandM.TextMsgDef[] items)
      {
      try
        {
        if (ResultCode == 1)
          {
          // The whole array replaces OMTextMessages only on success; a failed result keeps the
          // previous messages.
          OMTextMessages = items;
          }
        }
      catch (Exception x)
        {
        LogUtil.Log("CtiManager.OnTextMsgResult Error: {0}", x.Message); 
        }
      omPending = false;
      }

    static void OnDndResult(int rc, string ext, OandM.OMDnDMode mode)
      {
      if (rc == 1)
        {
        DeviceDescriptor dev = devDescriptorList.FindByNumber(ext);
        if (dev != null)
          {
          LogUtil.Log("OnDndResult:  Dnd Mode {0} for {1}", mode, ext);
          // Only the Auto and All modes set Dnd. Other modes leave CurrentState as it was instead
          // of clearing it.
          if ((mode == OandM.OMDnDMode.Auto) || (mode == OandM.OMDnDMode.All))
            dev.CurrentState = DeviceStates.Dnd;
          }
        }
      else
        {
        LogUtil.Log("OnDndResult Failed: {0} for {1}", rc, ext);
        }
      // Clearing the flag ends the wait in CheckDnd.
      omPending = false;
      }

    static void OnForwardResult(int rc, string ext, OandM.ForwardDef[] fwdItems)
      {
      if (rc == 1)
        {
        DeviceDescriptor dev = devDescriptorList.FindByNumber(ext);
        if (dev != null)
          {
          for (int i = 0; i < fwdItems.Length; i++)
            {
            // Each item's Condition is read as an OMForwardMode. Only an Immediate item that is On
            // sets Forward, and nothing here resets the state.
            OandM.OMForwardMode mode = (OandM.OMForwardMode)fwdItems[i].Condition;
            LogUtil.Log("OnForwardResult:  Forward Mode {0} for {1}", mode, ext);
            if ((mode == OandM.OMForwardMode.Immediate) && fwdItems[i].On)
              dev.CurrentState = DeviceStates.Forward; 
            }
          }
        }
      else
        {
        LogUtil.Log("OnForwardResult Failed: {0} for {1}", rc, ext);
        }
      // Clearing the flag ends the wait in CheckForward.
      omPending = false;
      }
    static void LoadExtNames(object state)
      {
      try
        {
        LogUtil.Log("CtiManager.LoadExtNames with omPending = {0}", omPending);
        if ((cygnusSettings != null) && (cygnusSettings.OMUser != null))
          {
          // InitOM returns true at once when already registered, so this costs little on repeat
          // calls.
          if (InitOM())
            {
            lock (om)
              {
              if (omPending)
                {
                for (int i = 50; (omPending && (i > 0)); i--)
                  {
                  Thread.Sleep(100);
                  }
                }
              // LoadOM refreshes service codes and text messages first and clears omPending on
              // exit, so the flag is set again before the names are requested.
              LoadOM();
              omPending = true;
              int rc = om.GetAllExtensionName();
              LogUtil.Log("CtiManager.LoadExtNames returned: {0}", rc);
              if (rc == 1)
                {
                // Waits up to 6000 × 100 ms = 600 s for OnAllExtensionNameResult to clear
                // omPending.
                int count = 0;
                while (omPending)
                  {
                  Thread.Sleep(100);
                  count++;
                  if (count > 6000)
                    break;
                  }
                }
              }
            }
          else
            {
            LogUtil.Log("CtiManager.LoadExtNames:  Unable to Init O&M");
            }
          }
        }
      catch (Exception x)
        {
        LogUtil.Log("CtiManager.LoadExtNames Error: {0}", x.Message);
        }
      // The flag is cleared on every exit path, including timeout and exception.
      omPending = false;
      }
    static void OnExtensionNameResult(int ResultCode, string extNo, string name)
      {
      if (ResultCode == 1)
        {
        LogUtil.Log("CtiManager.OnExtensionNameResult Success");

        // Now find the related device
        DeviceDescriptor dev = devDescriptorList.FindByNumber(extNo);
        if (dev != null)
          {
          // The label is written only when it differs, so the update log shows real changes only.
          if (dev.BlfLabel != name)
            {
            LogUtil.Log("CtiManager.OnExtensionNameResult:  Update name {0} for {1}", name, dev.Number);
            dev.BlfLabel = name;
            }
          }
        else
          {
          LogUtil.Log("CtiManager.OnExtensionNameResult:  No device for extension {0}", extNo);
          }
        }
      else
        {
        LogUtil.Log("CtiManager.OnExtensionNameResult Returned {0}", (OandM.OMErrorCodes)ResultCode);
        }
      omPending = false;
      }

    static void om_OnSetResult(int ResultCode, int FunctionId)
      {
      // Acts as the completion signal for Register in InitOM: it releases the wait and records the
      // code that InitOM compares with 1 and 205.
      omPending = false;
      omResult = ResultCode;
      LogUtil.Log("O&M.OnSetResult {0} for function {1}", ResultCode, FunctionId);
      }
    public static bool LoadOM()
      {
      bool ret = false;

      try
        {
        // Returns false without doing anything when om has not been created yet.
        if (om != null)
          {
          // Gives a running request up to 50 × 100 ms = 5 s to finish, then proceeds anyway.
          if (omPending)
            {
            log("LoadOM: omPending...");
            for (int i = 50; (omPending && (i > 0)); i--)
              {
              Thread.Sleep(100);
              }
            }

          lock (om)
            {
            // Each step sets omPending, sends a request and polls up to 600 × 100 ms = 60 s for
            // the result callback to clear it.
            omPending = true;
            int loadResult = om.GetServiceCodes();
            log("LoadOM:  GetServiceCodes return = " + loadResult.ToString());
            if (loadResult == 1)
              {
              int count = 600;
              while (omPending && (count > 0))
                {
                Thread.Sleep(100);
                count--;
                }

              // If service codes never answer, text messages are not requested and false is
              // returned.
              if (omPending)
                {
                LogUtil.Log("CtiManager.LoadOM:  No response");
                }
              else
                {
                omPending = true;
                om.GetTextMessages();
                count = 600;
                while (omPending && (count > 0))
                  {
                  Thread.Sleep(100);
                  count--;
                  }
                // true is returned once service codes have answered, whether or not text messages
                // arrived within their wait.
                ret = true;
                }
              }
            }
          }
        }
      catch (Exception x)
        {
        LogUtil.Log("LoadO&M Error: " + x.Message);
        }

      // Cleared on every path, so a timed-out request does not block later callers' waits.
      omPending = false;
      return ret;
      }

    static void OnServiceCodeResult(int ResultCode, OandM.ServiceCodeDef[] codes)
      {
      try
        {
        if (ResultCode == 1)
          {
          //Only look for the features we want, ignoring anything 'unknown' to us
          List<FeatureCode> features = new List<FeatureCode>();
          // lookup is keyed by the integer value of each configured Feature as a string, to match
          // the ProgNo strings that come back; a Feature with value 40 gets key "40". When two
          // entries share a Feature, the first is kept.
          Dictionary<string, FeatureCode> lookup = new Dictionary<string, FeatureCode>();
          FeatureCode[] cfg = settings.AllFeatureCodes;
          bool changed = false;

          for (int i = 0; i < cfg.Length; i++)
            {
            string key = Convert.ToInt32(cfg[i].Feature).ToString();
            if (!lookup.ContainsKey(key))
              {
              lookup.Add(key, cfg[i]);
              // features starts with every distinct configured entry; matches are removed below,
              // leaving those the O&M did not return.
              features.Add(cfg[i]);
              }
            else
              {
              LogUtil.Log("Duplicate key {0} for {1} of {2}", key, cfg[i].Feature, lookup[key].Feature);
              }
            }

          // Scan the retrieved items and use them to override defaults if found in the config
          // but only add the retrieved feature code if it doesn't already exist. 
          LogUtil.Log("OnServiceCodeResult:  Process Service Codes");
          for (int i = 0; i < codes.Length; i++)
            {
            if (lookup.ContainsKey(codes[i].ProgNo))
              {
              // The compare ignores case. A differing code overwrites the configured one in place,
              // and the entry in cfg changes with it because lookup holds the same objects.
              if (string.Compare(lookup[codes[i].ProgNo].AccessCode, codes[i].ServiceCode, true) != 0)
                {
                LogUtil.Log("Update feature {0} with service code {1}", lookup[codes[i].ProgNo].Feature, codes[i].ServiceCode);
                lookup[codes[i].ProgNo].AccessCode = codes[i].ServiceCode;
                changed = true;
                }
              features.Remove(lookup[codes[i].ProgNo]);
              }
            else if (!string.IsNullOrEmpty(codes[i].ServiceCode))
              {
              int code = 0;
              FeatureCode fc = null;
              string newKey = null;
              FeatureCodes fcTemp = FeatureCodes.UnknownFeature;

              // A ProgNo that is not configured is mapped only when it parses as 111605, 111602 or
              // 111608, onto DoNotDisturb, CallForward or CustomMessage respectively. Even then it
              // fills only an empty access code.
              if (int.TryParse(codes[i].ProgNo, out code))
                {
                if (code == 111605)
                  {
                  newKey = Convert.ToInt32(FeatureCodes.DoNotDisturb).ToString();
                  fcTemp = (FeatureCodes)111605;
                  }
                else if (code == 111602)
                  {
                  newKey = Convert.ToInt32(FeatureCodes.CallForward).ToString();
                  fcTemp = (FeatureCodes)111602;
                  }
                else if (code == 111608)
                  {
                  newKey = Convert.ToInt32(FeatureCodes.CustomMessage).ToString();
                  fcTemp = (FeatureCodes)111608;
                  }

                if (!String.IsNullOrEmpty(newKey) && lookup.ContainsKey(newKey))
                  {
                  fc = lookup[newKey];
                  if ((fc != null) && String.IsNullOrEmpty(fc.AccessCode))
                    {
                    fc.AccessCode = codes[i].ServiceCode;
                    changed = true;
                    LogUtil.Log("CtiManager.OnServiceCodeResult:  Use {0} code of {1} for {2}",
                        fcTemp, fc.AccessCode, fc.Feature);
                    }
                  }
                }
              }
            }

          // Log any configured features that weren't retrieved
          if (features.Count > 0)
            {
            // Any configured feature left unmatched marks the settings as changed, so saveSettings
            // runs even when no access code was altered.
            changed = true;

            foreach (FeatureCode f in features)
              {
              LogUtil.Log("OnServiceCodeResult:  No MB found for feature {0}", f.Feature);
              }
            features.Clear();
            }

          // cfg is the array read above with its entries updated in place, assigned back before
          // the optional save.
          settings.AllFeatureCodes = cfg;

          if (changed)
            {
            LogUtil.Log("CtiManager.OnServiceCodeResult: Feature codes have changed");
            saveSettings();
            }
          else
            LogUtil.Log("CtiManager.OnServiceCodeResult: Feature codes unchanged");
          }
        else
          {
          LogUtil.Log("O&M OnServiceCodeResult: {0}", ResultCode);
          }
        }
      catch (Exception x)
        {
        LogUtil.Log("CtiManager.OnServiceCodeResult Error: " + x.Message);
        }
      // Cleared in all cases so the service-code wait in LoadOM ends.
      omPending = false;
      }

    public static void CheckDnd(DeviceDescriptor dev)
      {
      // Does nothing on Cisco or before InitOM has succeeded.
      if ((currentPbx != PbxType.Cisco) && (OmInit))
        {
        // Waits up to 40 × 50 ms = 2 s for another O&M request to finish. If one is still running,
        // the check is skipped and logged.
        int count = 40;
        while (omPending && (count > 0))
          {
          count--;
          Thread.Sleep(50);
          }

        if (!omPending)
          {
          omPending = true;
          int rc = om.GetDoNotDisturb(dev.Number);
          if (rc == 1)
            {
            // Then waits up to 400 × 10 ms = 4 s for OnDndResult, which sets dev.CurrentState; the
            // outcome is read from the descriptor, not returned.
            count = 400;
            while (omPending && (count > 0))
              {
              count--;
              Thread.Sleep(10);
              }
            }
          else
            {
            LogUtil.Log("CheckDnd of {0} failed: {1}", dev.Number, rc);
            }
          // Cleared whether or not the callback arrived within the wait.
          omPending = false;
          }
        else
          {
          LogUtil.Log("CtiManager.CheckDnd:  O&M in use");
          }
        }
      }

    public static UcExtStatus CheckForward(DeviceDescriptor dev)
      {
      UcExtStatus status = null;

      // Only the Cisco path returns a status. The O&M path returns null and reports through
      // dev.CurrentState, which OnForwardResult sets.
      if (currentPbx == PbxType.Cisco)
        {
        if (XmlProInit())
          {
          status = xpWrapper.GetExtensionStatus(dev.Number);
          // set the forward and DND right now to make sure it's tracked until BLF sees it and STATUS_EXT_CONFIG arrives
          if (status != null)
            {
            // ForwardAll is checked first, so an extension with both forward-all and DND-all is
            // marked Forward.
            if (status.ForwardState == UcForwardState.ForwardAll)
              dev.CurrentState = DeviceStates.Forward;
            else if (status.DoNotDisturb == UcDndModes.DndAll)
              dev.CurrentState = DeviceStates.Dnd;
            }
          }
        }
      else if (OmInit)
        {
        // Same pattern as CheckDnd: up to 2 s for the flag to clear, then up to 4 s for
        // OnForwardResult.
        int count = 40;
        while (omPending && (count > 0))
          {
          count--;
          Thread.Sleep(50);
          }

        if (!omPending)
          {
          omPending = true;
          int rc = om.GetCallForward(dev.Number);
          if (rc == 1)
            {
            count = 400;
            while (omPending && (count > 0))
              {
              count--;
              Thread.Sleep(10);
              }
            }
          else
            {
            LogUtil.Log("CheckForward of {0} failed: {1}", dev.Number, rc);
            }
          omPending = false;
          }
        else
          {
          LogUtil.Log("CtiManager.CheckForward:  O&M in use");
          }
        }

      return status;
      }

    internal static void CheckDndForward(object state)
      {
      try
        {
        // See if the CYGNUS is in CTI mode.   If not, we don't want to fetch anything via O&M
        if ((devList.Count == 1) && (devList[0] is CygnusDevice))
          {
          // The O&M branch registers on demand and skips all checks if registration fails.
          if (currentPbx != PbxType.Cisco)
            {
            if (!OmInit)
              InitOM();

            if (OmInit)
              {
              // for each device, process
              for (int i = 0; i < devDescriptorList.Count; i++)
                {
                // For each extension, DND is checked first and forward only when not in DND,
                // because the descriptor holds a single CurrentState.
                DeviceDescriptor d = devDescriptorList[i];
                if (d.DeviceType == DeviceTypes.Extension)
                  {
                  CheckDnd(d);
                  if (d.CurrentState != DeviceStates.Dnd)
                    {
                    CheckForward(d);
                    }

                  // A DevChange event is queued on the single device for each extension in Dnd or
                  // Forward, including ones already in that state before the checks.
                  if ((d.CurrentState == DeviceStates.Dnd) || (d.CurrentState == DeviceStates.Forward))
                    {
                    ((CygnusDevice)devList[0]).QueueEvent(new DevEventArgs(devList[0], DevEventType.DevChange, new DeviceChangeArgs(d, string.Empty)));
                    }
                  }
                }
              }
            }

          // Cisco
          else
            {
            // Only the first descriptor is checked on this path.
            DeviceDescriptor d = devDescriptorList[0];
            // don't fetch if not associated or DND
            if ((d.CurrentState != DeviceStates.Offline) && (d.CurrentState != DeviceStates.Dnd))
              {
              CheckForward(d);
              // if DND or forwarded now, send an event to clients
              if ((d.CurrentState == DeviceStates.Dnd) || (d.CurrentState == DeviceStates.Forward))
                {
                ((CygnusDevice)devList[0]).QueueEvent(new DevEventArgs(devList[0], 
                                              DevEventType.DevChange, new DeviceChangeArgs(d, string.Empty)));
                }
              }
            }
          }
        }
      catch (Exception x)
        {
        log("CtiManager.CheckDndForward Error: " + x.Message);
        }
      }

    public static void CheckForDnd()
      {
      // Acts only when devList holds exactly one device and that device is a CygnusDevice.
      if (devList.Count == 1)
        {
        if (devList[0] is CygnusDevice)
          {
          CygnusDevice cyg = (devList[0]) as CygnusDevice;

          foreach (DeviceDescriptor d in devDescriptorList)
            {
            if (d.DeviceType == DeviceTypes.Extension)
              {
                // When m_ctiMode is set, the device's own CheckDnd runs for every extension;
                // otherwise it runs only for extensions currently in Forward.
                if ((d.CurrentState == DeviceStates.Forward) || cyg.m_ctiMode)
                  cyg.CheckDnd(d);
              }
            }
          }
        }
      }

    #endregion

    /// <summary>
    /// Sub-thread to see we can retrieve the PBX settings
    /// </summary>
    /// <param name="state"></param>
    static void XmlInitProc(object state)
      {
      try
        {
        // The 5 s pause delays XmlRetrieveSettings after the thread starts. Any exception is
        // logged with its stack trace instead of escaping the pool thread.
        Thread.Sleep(5000);
        XmlRetrieveSettings();
        }
      catch (Exception ex)
        {
        LogUtil.Log("XmlInitProc Error: {0}", ex.Message);
        LogUtil.Log(ex.StackTrace);
        }
      }
    }
  }
