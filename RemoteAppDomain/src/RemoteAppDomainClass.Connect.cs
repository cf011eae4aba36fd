/*
 * Connects this process to a remoting object on the local machine and wires a long list of that
 * object's events back to handler methods of this class. A loopback TCP channel with SOAP
 * formatting is registered so the process can both call out and receive callbacks, and a proxy for
 * RemoteObjectClass is then fetched at a fixed URL. Each event is wired in two hops. The remote
 * object's event is bound to a Cascade method of an intermediary RemoteObjectEvent instance, and a
 * separately named Cascade...Received event on that same instance is bound to this class's
 * handler. The first pair doubles as a connection probe and is retried. Only after it succeeds is
 * the keep-alive started and the remaining pairs attached.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Security.Cryptography;
using System.Threading;
using Compress = System.IO.Compression;
using RemoteObject;

namespace RemoteAppDomain
{
    #region RemoteAppDomainClass 이벤트 핸들러용 클래스
    public partial class RemoteAppDomainClass : MarshalByRefObject, IRemoteAppDomainClass
    {
        /// <summary>
        /// Runs the whole connection sequence once: channel setup and proxy creation, a retried
        /// first subscription, the keep-alive start, then the bulk subscriptions. It returns early,
        /// after a message box, when setup throws or when the first subscription never succeeds,
        /// and in both cases no later step runs. As an explicit interface implementation it can be
        /// called only through an IRemoteAppDomainClass reference, not through a
        /// RemoteAppDomainClass variable. A second call in the same process would try to register
        /// another channel under the same name, which the remoting runtime rejects, so that call
        /// ends in the catch below.
        /// </summary>
        void IRemoteAppDomainClass.RemoteAppDomainClass()
        {
            // Channel setup, proxy creation and relay creation are guarded together. If any step
            // throws, m_remoteObjMethod or m_remoteObj_EventHandler may never be assigned, and the
            // method returns before either is used.
            try
            {
                // The client provider formats outgoing calls to the remote object as SOAP
                // messages. It sits on the sending side of the channel.
                SoapClientFormatterSinkProvider clientProv = new SoapClientFormatterSinkProvider();
                // The server provider handles incoming SOAP messages on this process's listening
                // side. That is the path the remote object uses to call back into this process
                // when one of its events fires.
                SoapServerFormatterSinkProvider serverProv = new SoapServerFormatterSinkProvider();
                // Low limits which types the incoming side will deserialize to the set the runtime
                // allows at that level. A callback message that carries types outside that set
                // fails deserialization instead of reaching a handler.
                serverProv.TypeFilterLevel = TypeFilterLevel.Low;
                // TcpChannel reads its settings from a Hashtable with string keys. Only the keys
                // it recognizes matter, and here those are port, name and bindTo.
                Hashtable channelProperties = new Hashtable();
                // Convert.ToString(0) yields "0". With port 0 the operating system assigns a free
                // port when the channel starts listening, so each running copy of this process
                // gets its own callback endpoint and they do not collide over a fixed number.
                channelProperties["port"] = Convert.ToString(0);
                // Port number to listen (0 is default)
                channelProperties["name"] = "CygnusClientRemoteBus";
                // Port name to use
                channelProperties["bindTo"] = "127.0.0.1";
                // Passing both providers makes one channel serve both directions: outgoing calls
                // go through clientProv and incoming callbacks through serverProv. Because bindTo
                // is the loopback address, the listening side accepts connections only from the
                // same machine. That matches the localhost server URL used below.
                TcpChannel chan = new TcpChannel(channelProperties, clientProv, serverProv);
                // Registration makes the channel usable by the remoting infrastructure across the
                // process. The false argument leaves the channel's ensureSecurity option off.
                // Registered channel names must be unique, which is why a repeat call to this
                // method fails at this line.
                ChannelServices.RegisterChannel(chan, false);
                // Activator.GetObject only builds a transparent proxy from the type and the fixed
                // URL. It does not contact the server, so a server that is not running goes
                // unnoticed here. The first call that actually crosses the channel is the event
                // subscription inside the retry loop below, and that is why that subscription is
                // the one retried.
                m_remoteObjMethod = (RemoteObjectClass)Activator.GetObject(typeof(RemoteObjectClass), "tcp://localhost:38632/CygnusClientRemoteBus");
                // Pauses the calling thread for a fixed 100 ms before any remote call is made. The
                // wait does not depend on whether the server is already up.
                System.Threading.Thread.Sleep(100);

                // core method event handler initialize
                m_remoteObj_EventHandler = new RemoteObjectEvent();
            }
            catch (Exception ex)
            {
                // MessageBox.Show is modal, so the calling thread blocks until the box is closed.
                // Only the exception's message text is shown, under a fixed caption.
                MessageBox.Show(ex.Message, "AppDomain configure fail...");
                // Returning here skips the first subscription, the keep-alive and every other
                // pair, so no events reach this instance after a setup failure.
                return;
            }

            // The flag is needed because the counter cannot tell success from exhaustion: both
            // paths leave errTry at -1 when the loop ends, as traced on the loop header.
            bool subscribed = false;
            // With 1000 tries and a 100 ms sleep after each failure, giving up costs about 100 s
            // of sleep time alone. The time each failed remote call takes before throwing comes on
            // top of that.
            int errTry = 1000;
            // Post-decrement tests the old value. With errTry = 1000 the first test is 1000 > 0
            // and errTry becomes 999, so exactly 1000 attempts can run. After the last failure
            // errTry is 0, the test 0 > 0 fails and errTry ends at -1. On success it is set to 0,
            // and the same final test also leaves it at -1.
            while (errTry-- > 0)
            {
                // This is the first call that really travels over the channel. A server that is
                // not yet listening, or a wrong URL, surfaces here as an exception.
                try
                {
                    // The remote side is wired first. Adding a handler to the proxy's event is a
                    // remote call that hands the server a delegate targeting the relay object. The
                    // server later invokes it through this process's listening channel.
                    m_remoteObjMethod.TellaViaBasicOnLoginCompleteBySoftPhoneReceived += new DelegateTellaViaBasicOnLoginCompleteBySoftPhone(m_remoteObj_EventHandler.CascadeTellaViaBasicOnLoginCompleteBySoftPhone);
                    // The local side runs in-process and links the relay's event to this
                    // instance's handler. Because it follows the remote line, a remote failure
                    // skips it and the whole pair is tried again on the next pass.
                    m_remoteObj_EventHandler.CascadeTellaViaBasicOnLoginCompleteBySoftPhoneReceived += new DelegateTellaViaBasicOnLoginCompleteBySoftPhone(this.TellaViaBasicOnLoginCompleteBySoftPhone);
                    // Set only after both lines of the pair have succeeded. The check after the
                    // loop depends on it alone.
                    subscribed = true;
                    // Setting the counter to zero makes the next loop test fail, so this works as
                    // a break after the first success.
                    errTry = 0;
                }
                catch
                {
                    // Every exception type is caught and discarded, so the cause of the last
                    // failure is never shown. The sleep spaces the attempts 100 ms apart.
                    System.Threading.Thread.Sleep(100);
                }
            }

            // Reached only when all 1000 attempts threw. The return below skips the keep-alive and
            // all of the remaining subscriptions.
            if (!subscribed)
            {
                // Shown with its own caption, separate from the setup-failure box, so a user can
                // tell which stage failed.
                MessageBox.Show("Remote event subscription failed.", "AppDomain Event fail...");
                return;
            }

            // Process.GetCurrentProcess describes the running process, and its Id is the
            // operating-system process identifier passed to the remote object next.
            Process pro = Process.GetCurrentProcess();
            // Sends this process's id to the remote object, and only once the first subscription
            // has proved the connection works. This remote call is outside any try block. An
            // exception here leaves the method and reaches the caller, and none of the
            // subscriptions below are made.
            m_remoteObjMethod.CoreStartKeepAlive(pro.Id);

            // From here on every pair follows one order. First the relay's Cascade...Received
            // event is bound to this instance's handler, then the proxy's event of the same kind
            // is bound to the relay's Cascade method. With the local end attached first, the relay
            // side is fully wired before the remote side holds a delegate it can call.
            try
            {
                // Both lines of a pair use the same delegate type, here
                // DelegateTellaViaBasicOnLoginCompleteByCti. The relay method and this class's
                // handler must both match its signature, or the line does not compile.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnLoginCompleteByCtiReceived += new DelegateTellaViaBasicOnLoginCompleteByCti(this.TellaViaBasicOnLoginCompleteByCti);
                // Every += on m_remoteObjMethod is a separate remote call, so this block makes one
                // round trip per remote subscription, in source order.
                m_remoteObjMethod.TellaViaBasicOnLoginCompleteByCtiReceived += new DelegateTellaViaBasicOnLoginCompleteByCti(m_remoteObj_EventHandler.CascadeTellaViaBasicOnLoginCompleteByCti);

                // The delegate type is spelled DelegateTellaViaBasicOnLoginErrorBySoftphone, with
                // a lowercase p, while the event, relay method and remote event use SoftPhone.
                // Identifiers are case-sensitive, so each spelling has to stay exactly where it is
                // used.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnLoginErrorBySoftPhoneReceived += new DelegateTellaViaBasicOnLoginErrorBySoftphone(this.TellaViaBasicOnLoginErrorBySoftphone);
                // If this remote call throws, the catch at the end stops the block here. The local
                // line above stays attached, but its remote source is never bound to the relay.
                m_remoteObjMethod.TellaViaBasicOnLoginErrorBySoftPhoneReceived += new DelegateTellaViaBasicOnLoginErrorBySoftphone(m_remoteObj_EventHandler.CascadeTellaViaBasicOnLoginErrorBySoftPhone);

                m_remoteObj_EventHandler.CascadeTellaViaBasicOnLoginErrorByCtiReceived += new DelegateTellaViaBasicOnLoginErrorByCti(this.TellaViaBasicOnLoginErrorByCti);
                m_remoteObjMethod.TellaViaBasicOnLoginErrorByCtiReceived += new DelegateTellaViaBasicOnLoginErrorByCti(m_remoteObj_EventHandler.CascadeTellaViaBasicOnLoginErrorByCti);

                // The override pair follows the login pairs and precedes the call state pairs.
                // Moving any pair only changes when its remote subscription is made, because no
                // pair reads state set by another.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnLoginOverrideReceived += new DelegateTellaViaBasicOnLoginOverride(this.TellaViaBasicOnLoginOverride);
                m_remoteObjMethod.TellaViaBasicOnLoginOverrideReceived += new DelegateTellaViaBasicOnLoginOverride(m_remoteObj_EventHandler.CascadeTellaViaBasicOnLoginOverride);

                // Call state events start here: fifteen pairs, from Idle through SpecialInfo, each
                // tying one remote call state event to its own handler on this instance. No shared
                // handler collapses them.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateIdleReceived += new DelegateTellaViaBasicOnCallStateIdle(this.TellaViaBasicOnCallStateIdle);
                m_remoteObjMethod.TellaViaBasicOnCallStateIdleReceived += new DelegateTellaViaBasicOnCallStateIdle(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateIdle);
                // DialTone and Dialing, the next pair, are separate events with separate delegate
                // types and handlers. Swapping a handler between them would still compile only if
                // the two delegate signatures happened to match.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateDialToneReceived += new DelegateTellaViaBasicOnCallStateDialTone(this.TellaViaBasicOnCallStateDialTone);
                m_remoteObjMethod.TellaViaBasicOnCallStateDialToneReceived += new DelegateTellaViaBasicOnCallStateDialTone(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateDialTone);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateDialingReceived += new DelegateTellaViaBasicOnCallStateDialing(this.TellaViaBasicOnCallStateDialing);
                m_remoteObjMethod.TellaViaBasicOnCallStateDialingReceived += new DelegateTellaViaBasicOnCallStateDialing(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateDialing);
                // RingBack, Busy and Connected each have their own delegate type. A handler added
                // on this class for one of them must use exactly that type.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateRingBackReceived += new DelegateTellaViaBasicOnCallStateRingBack(this.TellaViaBasicOnCallStateRingBack);
                m_remoteObjMethod.TellaViaBasicOnCallStateRingBackReceived += new DelegateTellaViaBasicOnCallStateRingBack(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateRingBack);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateBusyReceived += new DelegateTellaViaBasicOnCallStateBusy(this.TellaViaBasicOnCallStateBusy);
                m_remoteObjMethod.TellaViaBasicOnCallStateBusyReceived += new DelegateTellaViaBasicOnCallStateBusy(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateBusy);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateConnectedReceived += new DelegateTellaViaBasicOnCallStateConnected(this.TellaViaBasicOnCallStateConnected);
                m_remoteObjMethod.TellaViaBasicOnCallStateConnectedReceived += new DelegateTellaViaBasicOnCallStateConnected(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateConnected);
                // If this local line were removed, the remote Proceeding event would still reach
                // the relay, but nothing would carry it on to this instance.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateProceedingReceived += new DelegateTellaViaBasicOnCallStateProceeding(this.TellaViaBasicOnCallStateProceeding);
                m_remoteObjMethod.TellaViaBasicOnCallStateProceedingReceived += new DelegateTellaViaBasicOnCallStateProceeding(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateProceeding);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateOnHoldReceived += new DelegateTellaViaBasicOnCallStateOnHold(this.TellaViaBasicOnCallStateOnHold);
                m_remoteObjMethod.TellaViaBasicOnCallStateOnHoldReceived += new DelegateTellaViaBasicOnCallStateOnHold(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateOnHold);
                // OnHoldPendingTransfer here and OnHoldPendConf further down are two distinct
                // events with distinct handlers, not two spellings of the same one.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateOnHoldPendingTransferReceived += new DelegateTellaViaBasicOnCallStateOnHoldPendingTransfer(this.TellaViaBasicOnCallStateOnHoldPendingTransfer);
                m_remoteObjMethod.TellaViaBasicOnCallStateOnHoldPendingTransferReceived += new DelegateTellaViaBasicOnCallStateOnHoldPendingTransfer(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateOnHoldPendingTransfer);
                // The Unknown call state gets its own pair like every named state. A state the
                // remote side reports as unknown therefore still reaches a handler on this
                // instance.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateUnknownReceived += new DelegateTellaViaBasicOnCallStateUnknown(this.TellaViaBasicOnCallStateUnknown);
                m_remoteObjMethod.TellaViaBasicOnCallStateUnknownReceived += new DelegateTellaViaBasicOnCallStateUnknown(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateUnknown);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateOfferingReceived += new DelegateTellaViaBasicOnCallStateOffering(this.TellaViaBasicOnCallStateOffering);
                m_remoteObjMethod.TellaViaBasicOnCallStateOfferingReceived += new DelegateTellaViaBasicOnCallStateOffering(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateOffering);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateConferencedReceived += new DelegateTellaViaBasicOnCallStateConferenced(this.TellaViaBasicOnCallStateConferenced);
                m_remoteObjMethod.TellaViaBasicOnCallStateConferencedReceived += new DelegateTellaViaBasicOnCallStateConferenced(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateConferenced);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateOnHoldPendConfReceived += new DelegateTellaViaBasicOnCallStateOnHoldPendConf(this.TellaViaBasicOnCallStateOnHoldPendConf);
                m_remoteObjMethod.TellaViaBasicOnCallStateOnHoldPendConfReceived += new DelegateTellaViaBasicOnCallStateOnHoldPendConf(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateOnHoldPendConf);
                // Disconnected in this Basic group is separate from
                // TellaViaExpandOnPhoneStateDisConnected in the Expand group below. The two are
                // different events, delegate types and handlers.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateDisconnectedReceived += new DelegateTellaViaBasicOnCallStateDisconnected(this.TellaViaBasicOnCallStateDisconnected);
                m_remoteObjMethod.TellaViaBasicOnCallStateDisconnectedReceived += new DelegateTellaViaBasicOnCallStateDisconnected(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateDisconnected);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateSpecialInfoReceived += new DelegateTellaViaBasicOnCallStateSpecialInfo(this.TellaViaBasicOnCallStateSpecialInfo);
                m_remoteObjMethod.TellaViaBasicOnCallStateSpecialInfoReceived += new DelegateTellaViaBasicOnCallStateSpecialInfo(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallStateSpecialInfo);

                // Call info events start here: eight pairs, from BearerMode through Trunk, in the
                // same local-then-remote order.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateBearerModeReceived += new DelegateTellaViaBasicOnCallInfoStateBearerMode(this.TellaViaBasicOnCallInfoStateBearerMode);
                m_remoteObjMethod.TellaViaBasicOnCallInfoStateBearerModeReceived += new DelegateTellaViaBasicOnCallInfoStateBearerMode(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateBearerMode);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateCallerIdReceived += new DelegateTellaViaBasicOnCallInfoStateCallerId(this.TellaViaBasicOnCallInfoStateCallerId);
                m_remoteObjMethod.TellaViaBasicOnCallInfoStateCallerIdReceived += new DelegateTellaViaBasicOnCallInfoStateCallerId(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateCallerId);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateCalledIdReceived += new DelegateTellaViaBasicOnCallInfoStateCalledId(this.TellaViaBasicOnCallInfoStateCalledId);
                m_remoteObjMethod.TellaViaBasicOnCallInfoStateCalledIdReceived += new DelegateTellaViaBasicOnCallInfoStateCalledId(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateCalledId);
                // RedirectingId here and RedirectionId further down are separate events, each with
                // its own delegate type and handler.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateRedirectingIdReceived += new DelegateTellaViaBasicOnCallInfoStateRedirectingId(this.TellaViaBasicOnCallInfoStateRedirectingId);
                m_remoteObjMethod.TellaViaBasicOnCallInfoStateRedirectingIdReceived += new DelegateTellaViaBasicOnCallInfoStateRedirectingId(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateRedirectingId);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateConnectedIdReceived += new DelegateTellaViaBasicOnCallInfoStateConnectedId(this.TellaViaBasicOnCallInfoStateConnectedId);
                m_remoteObjMethod.TellaViaBasicOnCallInfoStateConnectedIdReceived += new DelegateTellaViaBasicOnCallInfoStateConnectedId(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateConnectedId);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateOriginReceived += new DelegateTellaViaBasicOnCallInfoStateOrigin(this.TellaViaBasicOnCallInfoStateOrigin);
                m_remoteObjMethod.TellaViaBasicOnCallInfoStateOriginReceived += new DelegateTellaViaBasicOnCallInfoStateOrigin(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateOrigin);
                // If the remote line of this pair were dropped, the local handler for Reason would
                // be attached to the relay but would never fire, because nothing would ever reach
                // the relay's Cascade method.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateReasonReceived += new DelegateTellaViaBasicOnCallInfoStateReason(this.TellaViaBasicOnCallInfoStateReason);
                m_remoteObjMethod.TellaViaBasicOnCallInfoStateReasonReceived += new DelegateTellaViaBasicOnCallInfoStateReason(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateReason);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateTrunkReceived += new DelegateTellaViaBasicOnCallInfoStateTrunk(this.TellaViaBasicOnCallInfoStateTrunk);
                m_remoteObjMethod.TellaViaBasicOnCallInfoStateTrunkReceived += new DelegateTellaViaBasicOnCallInfoStateTrunk(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateTrunk);


                // Phone display and status events start here: seven pairs, from ShowDisplay
                // through TimeFormat.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnPhoneShowDisplayReceived += new DelegateTellaViaBasicOnPhoneShowDisplay(this.TellaViaBasicOnPhoneShowDisplay);
                m_remoteObjMethod.TellaViaBasicOnPhoneShowDisplayReceived += new DelegateTellaViaBasicOnPhoneShowDisplay(m_remoteObj_EventHandler.CascadeTellaViaBasicOnPhoneShowDisplay);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnPhoneClearDisplayReceived += new DelegateTellaViaBasicOnPhoneClearDisplay(this.TellaViaBasicOnPhoneClearDisplay);
                m_remoteObjMethod.TellaViaBasicOnPhoneClearDisplayReceived += new DelegateTellaViaBasicOnPhoneClearDisplay(m_remoteObj_EventHandler.CascadeTellaViaBasicOnPhoneClearDisplay);
                // StatusKeyLamp and StatusLamp, the next pair, are separate events with separate
                // handlers. Further down, StatusKeyIcon and StatusKeyDisplay add two more events
                // of the same StatusKey kind.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnPhoneStatusKeyLampReceived += new DelegateTellaViaBasicOnPhoneStatusKeyLamp(this.TellaViaBasicOnPhoneStatusKeyLamp);
                m_remoteObjMethod.TellaViaBasicOnPhoneStatusKeyLampReceived += new DelegateTellaViaBasicOnPhoneStatusKeyLamp(m_remoteObj_EventHandler.CascadeTellaViaBasicOnPhoneStatusKeyLamp);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnPhoneStatusLampReceived += new DelegateTellaViaBasicOnPhoneStatusLamp(this.TellaViaBasicOnPhoneStatusLamp);
                m_remoteObjMethod.TellaViaBasicOnPhoneStatusLampReceived += new DelegateTellaViaBasicOnPhoneStatusLamp(m_remoteObj_EventHandler.CascadeTellaViaBasicOnPhoneStatusLamp);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnPhoneShowTalkTimeReceived += new DelegateTellaViaBasicOnPhoneShowTalkTime(this.TellaViaBasicOnPhoneShowTalkTime);
                m_remoteObjMethod.TellaViaBasicOnPhoneShowTalkTimeReceived += new DelegateTellaViaBasicOnPhoneShowTalkTime(m_remoteObj_EventHandler.CascadeTellaViaBasicOnPhoneShowTalkTime);
                // PhoneDateTime here, TimeFormat next, and TellaViaExpandOnSystemDateTime in the
                // Expand group are three independent events. Each has its own handler.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnPhoneDateTimeReceived += new DelegateTellaViaBasicOnPhoneDateTime(this.TellaViaBasicOnPhoneDateTime);
                m_remoteObjMethod.TellaViaBasicOnPhoneDateTimeReceived += new DelegateTellaViaBasicOnPhoneDateTime(m_remoteObj_EventHandler.CascadeTellaViaBasicOnPhoneDateTime);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnTimeFormatReceived += new DelegateTellaViaBasicOnTimeFormat(this.TellaViaBasicOnTimeFormat);
                m_remoteObjMethod.TellaViaBasicOnTimeFormatReceived += new DelegateTellaViaBasicOnTimeFormat(m_remoteObj_EventHandler.CascadeTellaViaBasicOnTimeFormat);

                // The Logout pair is followed by twenty-two ...Result pairs, from MakeCallResult
                // through BreakInResult. Each result event has its own delegate type and handler,
                // so two result events never share a handler.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnLogoutReceived += new DelegateTellaViaBasicOnLogout(this.TellaViaBasicOnLogout);
                m_remoteObjMethod.TellaViaBasicOnLogoutReceived += new DelegateTellaViaBasicOnLogout(m_remoteObj_EventHandler.CascadeTellaViaBasicOnLogout);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnMakeCallResultReceived += new DelegateTellaViaBasicOnMakeCallResult(this.TellaViaBasicOnMakeCallResult);
                m_remoteObjMethod.TellaViaBasicOnMakeCallResultReceived += new DelegateTellaViaBasicOnMakeCallResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnMakeCallResult);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnDialResultReceived += new DelegateTellaViaBasicOnDialResult(this.TellaViaBasicOnDialResult);
                m_remoteObjMethod.TellaViaBasicOnDialResultReceived += new DelegateTellaViaBasicOnDialResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnDialResult);
                // HoldResult here and UnholdResult and SwapHoldResult further down are separate
                // results. Each arrives on its own event.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnHoldResultReceived += new DelegateTellaViaBasicOnHoldResult(this.TellaViaBasicOnHoldResult);
                m_remoteObjMethod.TellaViaBasicOnHoldResultReceived += new DelegateTellaViaBasicOnHoldResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnHoldResult);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnAnswerResultReceived += new DelegateTellaViaBasicOnAnswerResult(this.TellaViaBasicOnAnswerResult);
                m_remoteObjMethod.TellaViaBasicOnAnswerResultReceived += new DelegateTellaViaBasicOnAnswerResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnAnswerResult);
                // PrepareAddToConferenceResult, SetupConferenceResult and AddToConferenceResult
                // are three separate events, spread over this block and not adjacent.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnPrepareAddToConferenceResultReceived += new DelegateTellaViaBasicOnPrepareAddToConferenceResult(this.TellaViaBasicOnPrepareAddToConferenceResult);
                m_remoteObjMethod.TellaViaBasicOnPrepareAddToConferenceResultReceived += new DelegateTellaViaBasicOnPrepareAddToConferenceResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnPrepareAddToConferenceResult);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnSetupConferenceResultReceived += new DelegateTellaViaBasicOnSetupConferenceResult(this.TellaViaBasicOnSetupConferenceResult);
                m_remoteObjMethod.TellaViaBasicOnSetupConferenceResultReceived += new DelegateTellaViaBasicOnSetupConferenceResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnSetupConferenceResult);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnForwardResultReceived += new DelegateTellaViaBasicOnForwardResult(this.TellaViaBasicOnForwardResult);
                m_remoteObjMethod.TellaViaBasicOnForwardResultReceived += new DelegateTellaViaBasicOnForwardResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnForwardResult);
                // ParkResult and UnparkResult, the next pair, are independent subscriptions.
                // Removing one leaves the other working.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnParkResultReceived += new DelegateTellaViaBasicOnParkResult(this.TellaViaBasicOnParkResult);
                m_remoteObjMethod.TellaViaBasicOnParkResultReceived += new DelegateTellaViaBasicOnParkResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnParkResult);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnUnparkResultReceived += new DelegateTellaViaBasicOnUnparkResult(this.TellaViaBasicOnUnparkResult);
                m_remoteObjMethod.TellaViaBasicOnUnparkResultReceived += new DelegateTellaViaBasicOnUnparkResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnUnparkResult);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnPickupResultReceived += new DelegateTellaViaBasicOnPickupResult(this.TellaViaBasicOnPickupResult);
                m_remoteObjMethod.TellaViaBasicOnPickupResultReceived += new DelegateTellaViaBasicOnPickupResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnPickupResult);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnDropResultReceived += new DelegateTellaViaBasicOnDropResult(this.TellaViaBasicOnDropResult);
                m_remoteObjMethod.TellaViaBasicOnDropResultReceived += new DelegateTellaViaBasicOnDropResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnDropResult);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnUnholdResultReceived += new DelegateTellaViaBasicOnUnholdResult(this.TellaViaBasicOnUnholdResult);
                m_remoteObjMethod.TellaViaBasicOnUnholdResultReceived += new DelegateTellaViaBasicOnUnholdResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnUnholdResult);
                // The three transfer results, SetupTransferResult, CompleteTransferResult and
                // BlindTransferResult, follow one another. Each has its own delegate type.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnSetupTransferResultReceived += new DelegateTellaViaBasicOnSetupTransferResult(this.TellaViaBasicOnSetupTransferResult);
                m_remoteObjMethod.TellaViaBasicOnSetupTransferResultReceived += new DelegateTellaViaBasicOnSetupTransferResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnSetupTransferResult);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCompleteTransferResultReceived += new DelegateTellaViaBasicOnCompleteTransferResult(this.TellaViaBasicOnCompleteTransferResult);
                m_remoteObjMethod.TellaViaBasicOnCompleteTransferResultReceived += new DelegateTellaViaBasicOnCompleteTransferResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCompleteTransferResult);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnBlindTransferResultReceived += new DelegateTellaViaBasicOnBlindTransferResult(this.TellaViaBasicOnBlindTransferResult);
                m_remoteObjMethod.TellaViaBasicOnBlindTransferResultReceived += new DelegateTellaViaBasicOnBlindTransferResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnBlindTransferResult);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnRedirectResultReceived += new DelegateTellaViaBasicOnRedirectResult(this.TellaViaBasicOnRedirectResult);
                m_remoteObjMethod.TellaViaBasicOnRedirectResultReceived += new DelegateTellaViaBasicOnRedirectResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnRedirectResult);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnSwapHoldResultReceived += new DelegateTellaViaBasicOnSwapHoldResult(this.TellaViaBasicOnSwapHoldResult);
                m_remoteObjMethod.TellaViaBasicOnSwapHoldResultReceived += new DelegateTellaViaBasicOnSwapHoldResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnSwapHoldResult);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnAddToConferenceResultReceived += new DelegateTellaViaBasicOnAddToConferenceResult(this.TellaViaBasicOnAddToConferenceResult);
                m_remoteObjMethod.TellaViaBasicOnAddToConferenceResultReceived += new DelegateTellaViaBasicOnAddToConferenceResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnAddToConferenceResult);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnSecureCallResultReceived += new DelegateTellaViaBasicOnSecureCallResult(this.TellaViaBasicOnSecureCallResult);
                m_remoteObjMethod.TellaViaBasicOnSecureCallResultReceived += new DelegateTellaViaBasicOnSecureCallResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnSecureCallResult);
                // CompleteCallResult and UncompleteCallResult, the next pair, are separate events,
                // as their distinct delegate types show.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCompleteCallResultReceived += new DelegateTellaViaBasicOnCompleteCallResult(this.TellaViaBasicOnCompleteCallResult);
                m_remoteObjMethod.TellaViaBasicOnCompleteCallResultReceived += new DelegateTellaViaBasicOnCompleteCallResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCompleteCallResult);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnUncompleteCallResultReceived += new DelegateTellaViaBasicOnUncompleteCallResult(this.TellaViaBasicOnUncompleteCallResult);
                m_remoteObjMethod.TellaViaBasicOnUncompleteCallResultReceived += new DelegateTellaViaBasicOnUncompleteCallResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnUncompleteCallResult);
                // BreakInResult is the last of the result pairs. Any exception from an earlier
                // line in this block means this pair is never made.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnBreakInResultReceived += new DelegateTellaViaBasicOnBreakInResult(this.TellaViaBasicOnBreakInResult);
                m_remoteObjMethod.TellaViaBasicOnBreakInResultReceived += new DelegateTellaViaBasicOnBreakInResult(m_remoteObj_EventHandler.CascadeTellaViaBasicOnBreakInResult);

                // Four more Basic pairs follow: RedirectionId, StatusKeyIcon, StatusKeyDisplay and
                // DisplayPageDesiless. DisplayPageDesiless is spelled the same way in every
                // identifier of its pair.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateRedirectionIdReceived += new DelegateTellaViaBasicOnCallInfoStateRedirectionId(this.TellaViaBasicOnCallInfoStateRedirectionId);
                m_remoteObjMethod.TellaViaBasicOnCallInfoStateRedirectionIdReceived += new DelegateTellaViaBasicOnCallInfoStateRedirectionId(m_remoteObj_EventHandler.CascadeTellaViaBasicOnCallInfoStateRedirectionId);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnPhoneStatusKeyIconReceived += new DelegateTellaViaBasicOnPhoneStatusKeyIcon(this.TellaViaBasicOnPhoneStatusKeyIcon);
                m_remoteObjMethod.TellaViaBasicOnPhoneStatusKeyIconReceived += new DelegateTellaViaBasicOnPhoneStatusKeyIcon(m_remoteObj_EventHandler.CascadeTellaViaBasicOnPhoneStatusKeyIcon);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnPhoneStatusKeyDisplayReceived += new DelegateTellaViaBasicOnPhoneStatusKeyDisplay(this.TellaViaBasicOnPhoneStatusKeyDisplay);
                m_remoteObjMethod.TellaViaBasicOnPhoneStatusKeyDisplayReceived += new DelegateTellaViaBasicOnPhoneStatusKeyDisplay(m_remoteObj_EventHandler.CascadeTellaViaBasicOnPhoneStatusKeyDisplay);
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnDisplayPageDesilessReceived += new DelegateTellaViaBasicOnDisplayPageDesiless(this.TellaViaBasicOnDisplayPageDesiless);
                m_remoteObjMethod.TellaViaBasicOnDisplayPageDesilessReceived += new DelegateTellaViaBasicOnDisplayPageDesiless(m_remoteObj_EventHandler.CascadeTellaViaBasicOnDisplayPageDesiless);

                // ForwardInfo is an event of its own, separate from ForwardResult above. Each has
                // its own delegate type and handler.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnForwardInfoReceived += new DelegateTellaViaBasicOnForwardInfo(this.TellaViaBasicOnForwardInfo);
                m_remoteObjMethod.TellaViaBasicOnForwardInfoReceived += new DelegateTellaViaBasicOnForwardInfo(m_remoteObj_EventHandler.CascadeTellaViaBasicOnForwardInfo);
                // IncomingCall is wired like every other pair. If this line were removed, incoming
                // call events from the remote side would reach the relay but not this instance.
                m_remoteObj_EventHandler.CascadeTellaViaBasicOnIncomingCallReceived += new DelegateTellaViaBasicOnIncomingCall(this.TellaViaBasicOnIncomingCall);
                m_remoteObjMethod.TellaViaBasicOnIncomingCallReceived += new DelegateTellaViaBasicOnIncomingCall(m_remoteObj_EventHandler.CascadeTellaViaBasicOnIncomingCall);

                // The Expand events start here and run through OffhookRequest. Each pair again
                // binds the relay's Cascade...Received event to this instance first and the
                // proxy's event to the relay second.
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateDisplayReceived += new DelegateTellaViaExpandOnPhoneStateDisplay(this.TellaViaExpandOnPhoneStateDisplay);
                m_remoteObjMethod.TellaViaExpandOnPhoneStateDisplayReceived += new DelegateTellaViaExpandOnPhoneStateDisplay(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateDisplay);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateConnectedReceived += new DelegateTellaViaExpandOnPhoneStateConnected(this.TellaViaExpandOnPhoneStateConnected);
                m_remoteObjMethod.TellaViaExpandOnPhoneStateConnectedReceived += new DelegateTellaViaExpandOnPhoneStateConnected(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateConnected);
                // DisConnected is spelled with a capital C in every identifier of this pair. The
                // spelling has to stay exactly as it is, because it differs from the Basic group's
                // Disconnected.
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateDisConnectedReceived += new DelegateTellaViaExpandOnPhoneStateDisConnected(this.TellaViaExpandOnPhoneStateDisConnected);
                m_remoteObjMethod.TellaViaExpandOnPhoneStateDisConnectedReceived += new DelegateTellaViaExpandOnPhoneStateDisConnected(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateDisConnected);
                // PhoneButtonInfo and PhoneButtonState, the next pair, are separate events, and
                // the results of setting them arrive on their own ...Result events further down.
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneButtonInfoReceived += new DelegateTellaViaExpandOnPhoneButtonInfo(this.TellaViaExpandOnPhoneButtonInfo);
                m_remoteObjMethod.TellaViaExpandOnPhoneButtonInfoReceived += new DelegateTellaViaExpandOnPhoneButtonInfo(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneButtonInfo);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneButtonStateReceived += new DelegateTellaViaExpandOnPhoneButtonState(this.TellaViaExpandOnPhoneButtonState);
                m_remoteObjMethod.TellaViaExpandOnPhoneButtonStateReceived += new DelegateTellaViaExpandOnPhoneButtonState(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneButtonState);
                // Handset, headset and speaker each get a HookSwitch pair and a Volume pair, six
                // separate events in all, from here through SpeakerVolume.
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateHandsetHookSwitchReceived += new DelegateTellaViaExpandOnPhoneStateHandsetHookSwitch(this.TellaViaExpandOnPhoneStateHandsetHookSwitch);
                m_remoteObjMethod.TellaViaExpandOnPhoneStateHandsetHookSwitchReceived += new DelegateTellaViaExpandOnPhoneStateHandsetHookSwitch(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateHandsetHookSwitch);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateHandsetVolumeReceived += new DelegateTellaViaExpandOnPhoneStateHandsetVolume(this.TellaViaExpandOnPhoneStateHandsetVolume);
                m_remoteObjMethod.TellaViaExpandOnPhoneStateHandsetVolumeReceived += new DelegateTellaViaExpandOnPhoneStateHandsetVolume(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateHandsetVolume);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateHeadsetHookSwitchReceived += new DelegateTellaViaExpandOnPhoneStateHeadsetHookSwitch(this.TellaViaExpandOnPhoneStateHeadsetHookSwitch);
                m_remoteObjMethod.TellaViaExpandOnPhoneStateHeadsetHookSwitchReceived += new DelegateTellaViaExpandOnPhoneStateHeadsetHookSwitch(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateHeadsetHookSwitch);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateHeadsetVolumeReceived += new DelegateTellaViaExpandOnPhoneStateHeadsetVolume(this.TellaViaExpandOnPhoneStateHeadsetVolume);
                m_remoteObjMethod.TellaViaExpandOnPhoneStateHeadsetVolumeReceived += new DelegateTellaViaExpandOnPhoneStateHeadsetVolume(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateHeadsetVolume);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateSpeakerHookSwitchReceived += new DelegateTellaViaExpandOnPhoneStateSpeakerHookSwitch(this.TellaViaExpandOnPhoneStateSpeakerHookSwitch);
                m_remoteObjMethod.TellaViaExpandOnPhoneStateSpeakerHookSwitchReceived += new DelegateTellaViaExpandOnPhoneStateSpeakerHookSwitch(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateSpeakerHookSwitch);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateSpeakerVolumeReceived += new DelegateTellaViaExpandOnPhoneStateSpeakerVolume(this.TellaViaExpandOnPhoneStateSpeakerVolume);
                m_remoteObjMethod.TellaViaExpandOnPhoneStateSpeakerVolumeReceived += new DelegateTellaViaExpandOnPhoneStateSpeakerVolume(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateSpeakerVolume);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateLampReceived += new DelegateTellaViaExpandOnPhoneStateLamp(this.TellaViaExpandOnPhoneStateLamp);
                m_remoteObjMethod.TellaViaExpandOnPhoneStateLampReceived += new DelegateTellaViaExpandOnPhoneStateLamp(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateLamp);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateRingReceived += new DelegateTellaViaExpandOnPhoneStateRing(this.TellaViaExpandOnPhoneStateRing);
                m_remoteObjMethod.TellaViaExpandOnPhoneStateRingReceived += new DelegateTellaViaExpandOnPhoneStateRing(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateRing);
                // The FtpEvent pair sits among the phone state pairs but is wired the same way and
                // does not depend on them.
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnFtpEventReceived += new DelegateTellaViaExpandOnFtpEvent(this.TellaViaExpandOnFtpEvent);
                m_remoteObjMethod.TellaViaExpandOnFtpEventReceived += new DelegateTellaViaExpandOnFtpEvent(m_remoteObj_EventHandler.CascadeTellaViaExpandOnFtpEvent);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnCallingPartyListReceived += new DelegateTellaViaExpandOnCallingPartyList(this.TellaViaExpandOnCallingPartyList);
                m_remoteObjMethod.TellaViaExpandOnCallingPartyListReceived += new DelegateTellaViaExpandOnCallingPartyList(m_remoteObj_EventHandler.CascadeTellaViaExpandOnCallingPartyList);
                // TermInfoList and TermInfo, the next pair, are separate events with separate
                // delegate types.
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnTermInfoListReceived += new DelegateTellaViaExpandOnTermInfoList(this.TellaViaExpandOnTermInfoList);
                m_remoteObjMethod.TellaViaExpandOnTermInfoListReceived += new DelegateTellaViaExpandOnTermInfoList(m_remoteObj_EventHandler.CascadeTellaViaExpandOnTermInfoList);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnTermInfoReceived += new DelegateTellaViaExpandOnTermInfo(this.TellaViaExpandOnTermInfo);
                m_remoteObjMethod.TellaViaExpandOnTermInfoReceived += new DelegateTellaViaExpandOnTermInfo(m_remoteObj_EventHandler.CascadeTellaViaExpandOnTermInfo);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnMessageWaitingReceived += new DelegateTellaViaExpandOnMessageWaiting(this.TellaViaExpandOnMessageWaiting);
                m_remoteObjMethod.TellaViaExpandOnMessageWaitingReceived += new DelegateTellaViaExpandOnMessageWaiting(m_remoteObj_EventHandler.CascadeTellaViaExpandOnMessageWaiting);
                // From PhoneButtonControlResult through PhoneLampControlResult every pair carries
                // a ...Result event. Each is independent and has its own handler on this class.
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneButtonControlResultReceived += new DelegateTellaViaExpandOnPhoneButtonControlResult(this.TellaViaExpandOnPhoneButtonControlResult);
                m_remoteObjMethod.TellaViaExpandOnPhoneButtonControlResultReceived += new DelegateTellaViaExpandOnPhoneButtonControlResult(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneButtonControlResult);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneSetDisplayResultReceived += new DelegateTellaViaExpandOnPhoneSetDisplayResult(this.TellaViaExpandOnPhoneSetDisplayResult);
                m_remoteObjMethod.TellaViaExpandOnPhoneSetDisplayResultReceived += new DelegateTellaViaExpandOnPhoneSetDisplayResult(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneSetDisplayResult);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneSetButtonInfoResultReceived += new DelegateTellaViaExpandOnPhoneSetButtonInfoResult(this.TellaViaExpandOnPhoneSetButtonInfoResult);
                m_remoteObjMethod.TellaViaExpandOnPhoneSetButtonInfoResultReceived += new DelegateTellaViaExpandOnPhoneSetButtonInfoResult(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneSetButtonInfoResult);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneSetHookSwitchResultReceived += new DelegateTellaViaExpandOnPhoneSetHookSwitchResult(this.TellaViaExpandOnPhoneSetHookSwitchResult);
                m_remoteObjMethod.TellaViaExpandOnPhoneSetHookSwitchResultReceived += new DelegateTellaViaExpandOnPhoneSetHookSwitchResult(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneSetHookSwitchResult);
                // SetLampResult here and LampControlResult further down are two different result
                // events, each with its own handler.
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneSetLampResultReceived += new DelegateTellaViaExpandOnPhoneSetLampResult(this.TellaViaExpandOnPhoneSetLampResult);
                m_remoteObjMethod.TellaViaExpandOnPhoneSetLampResultReceived += new DelegateTellaViaExpandOnPhoneSetLampResult(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneSetLampResult);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneSetRingResultReceived += new DelegateTellaViaExpandOnPhoneSetRingResult(this.TellaViaExpandOnPhoneSetRingResult);
                m_remoteObjMethod.TellaViaExpandOnPhoneSetRingResultReceived += new DelegateTellaViaExpandOnPhoneSetRingResult(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneSetRingResult);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneSetVolumeResultReceived += new DelegateTellaViaExpandOnPhoneSetVolumeResult(this.TellaViaExpandOnPhoneSetVolumeResult);
                m_remoteObjMethod.TellaViaExpandOnPhoneSetVolumeResultReceived += new DelegateTellaViaExpandOnPhoneSetVolumeResult(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneSetVolumeResult);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneSetStatusMessagesResultReceived += new DelegateTellaViaExpandOnPhoneSetStatusMessagesResult(this.TellaViaExpandOnPhoneSetStatusMessagesResult);
                m_remoteObjMethod.TellaViaExpandOnPhoneSetStatusMessagesResultReceived += new DelegateTellaViaExpandOnPhoneSetStatusMessagesResult(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneSetStatusMessagesResult);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneDisplayControlResultReceived += new DelegateTellaViaExpandOnPhoneDisplayControlResult(this.TellaViaExpandOnPhoneDisplayControlResult);
                m_remoteObjMethod.TellaViaExpandOnPhoneDisplayControlResultReceived += new DelegateTellaViaExpandOnPhoneDisplayControlResult(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneDisplayControlResult);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneLampControlResultReceived += new DelegateTellaViaExpandOnPhoneLampControlResult(this.TellaViaExpandOnPhoneLampControlResult);
                m_remoteObjMethod.TellaViaExpandOnPhoneLampControlResultReceived += new DelegateTellaViaExpandOnPhoneLampControlResult(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneLampControlResult);
                // RtpEncryptionStatus is wired the same way as the result pairs around it.
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnRtpEncryptionStatusReceived += new DelegateTellaViaExpandOnRtpEncryptionStatus(this.TellaViaExpandOnRtpEncryptionStatus);
                m_remoteObjMethod.TellaViaExpandOnRtpEncryptionStatusReceived += new DelegateTellaViaExpandOnRtpEncryptionStatus(m_remoteObj_EventHandler.CascadeTellaViaExpandOnRtpEncryptionStatus);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnResetTerminalResultReceived += new DelegateTellaViaExpandOnResetTerminalResult(this.TellaViaExpandOnResetTerminalResult);
                m_remoteObjMethod.TellaViaExpandOnResetTerminalResultReceived += new DelegateTellaViaExpandOnResetTerminalResult(m_remoteObj_EventHandler.CascadeTellaViaExpandOnResetTerminalResult);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnSystemDateTimeReceived += new DelegateTellaViaExpandOnSystemDateTime(this.TellaViaExpandOnSystemDateTime);
                m_remoteObjMethod.TellaViaExpandOnSystemDateTimeReceived += new DelegateTellaViaExpandOnSystemDateTime(m_remoteObj_EventHandler.CascadeTellaViaExpandOnSystemDateTime);
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnShortcutIconUpdateReceived += new DelegateTellaViaExpandOnShortcutIconUpdate(this.TellaViaExpandOnShortcutIconUpdate);
                m_remoteObjMethod.TellaViaExpandOnShortcutIconUpdateReceived += new DelegateTellaViaExpandOnShortcutIconUpdate(m_remoteObj_EventHandler.CascadeTellaViaExpandOnShortcutIconUpdate);
                // OffhookRequest is the last Expand pair. An exception in any earlier line of this
                // block means it is never subscribed.
                m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateOffhookRequestReceived += new DelegateTellaViaExpandOnPhoneStateOffhookRequest(this.TellaViaExpandOnPhoneStateOffhookRequest);
                m_remoteObjMethod.TellaViaExpandOnPhoneStateOffhookRequestReceived += new DelegateTellaViaExpandOnPhoneStateOffhookRequest(m_remoteObj_EventHandler.CascadeTellaViaExpandOnPhoneStateOffhookRequest);

                // The voicemail events start here: sixteen pairs, from FinishPlayingVmMessage
                // through SetActiveGreetingVm, all under the TellaViaExpSystemVm prefix.
                m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnFinishPlayingVmMessageReceived += new DelegateTellaViaExpSystemVmOnFinishPlayingVmMessage(this.TellaViaExpSystemVmOnFinishPlayingVmMessage);
                m_remoteObjMethod.TellaViaExpSystemVmOnFinishPlayingVmMessageReceived += new DelegateTellaViaExpSystemVmOnFinishPlayingVmMessage(m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnFinishPlayingVmMessage);
                m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnFinishRecordingVmReceived += new DelegateTellaViaExpSystemVmOnFinishRecordingVm(this.TellaViaExpSystemVmOnFinishRecordingVm);
                m_remoteObjMethod.TellaViaExpSystemVmOnFinishRecordingVmReceived += new DelegateTellaViaExpSystemVmOnFinishRecordingVm(m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnFinishRecordingVm);
                m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnVmMessageInfoReceived += new DelegateTellaViaExpSystemVmOnVmMessageInfo(this.TellaViaExpSystemVmOnVmMessageInfo);
                m_remoteObjMethod.TellaViaExpSystemVmOnVmMessageInfoReceived += new DelegateTellaViaExpSystemVmOnVmMessageInfo(m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnVmMessageInfo);
                m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnVmBoxInfoReceived += new DelegateTellaViaExpSystemVmOnVmBoxInfo(this.TellaViaExpSystemVmOnVmBoxInfo);
                m_remoteObjMethod.TellaViaExpSystemVmOnVmBoxInfoReceived += new DelegateTellaViaExpSystemVmOnVmBoxInfo(m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnVmBoxInfo);
                // This result event belongs to the voicemail group. It is separate from the
                // TellaViaExpAcdOnResult event further down.
                m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnResultReceived += new DelegateTellaViaExpSystemVmOnResult(this.TellaViaExpSystemVmOnResult);
                m_remoteObjMethod.TellaViaExpSystemVmOnResultReceived += new DelegateTellaViaExpSystemVmOnResult(m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnResult);
                m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnVmHazardReceived += new DelegateTellaViaExpSystemVmOnVmHazard(this.TellaViaExpSystemVmOnVmHazard);
                m_remoteObjMethod.TellaViaExpSystemVmOnVmHazardReceived += new DelegateTellaViaExpSystemVmOnVmHazard(m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnVmHazard);
                // VmBoxCounts and VmMessageCounts, the next pair, are separate events, as are
                // VmBoxInfo and VmMessageInfo above.
                m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnVmBoxCountsReceived += new DelegateTellaViaExpSystemVmOnVmBoxCounts(this.TellaViaExpSystemVmOnVmBoxCounts);
                m_remoteObjMethod.TellaViaExpSystemVmOnVmBoxCountsReceived += new DelegateTellaViaExpSystemVmOnVmBoxCounts(m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnVmBoxCounts);
                m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnVmMessageCountsReceived += new DelegateTellaViaExpSystemVmOnVmMessageCounts(this.TellaViaExpSystemVmOnVmMessageCounts);
                m_remoteObjMethod.TellaViaExpSystemVmOnVmMessageCountsReceived += new DelegateTellaViaExpSystemVmOnVmMessageCounts(m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnVmMessageCounts);
                // Each delete, save and new message event comes in two forms, a single one and an
                // ...All one. All six are separate subscriptions with their own handlers.
                m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnDeleteVmMessageReceived += new DelegateTellaViaExpSystemVmOnDeleteVmMessage(this.TellaViaExpSystemVmOnDeleteVmMessage);
                m_remoteObjMethod.TellaViaExpSystemVmOnDeleteVmMessageReceived += new DelegateTellaViaExpSystemVmOnDeleteVmMessage(m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnDeleteVmMessage);
                m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnDeleteVmMessageAllReceived += new DelegateTellaViaExpSystemVmOnDeleteVmMessageAll(this.TellaViaExpSystemVmOnDeleteVmMessageAll);
                m_remoteObjMethod.TellaViaExpSystemVmOnDeleteVmMessageAllReceived += new DelegateTellaViaExpSystemVmOnDeleteVmMessageAll(m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnDeleteVmMessageAll);
                m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnSaveVmMessageReceived += new DelegateTellaViaExpSystemVmOnSaveVmMessage(this.TellaViaExpSystemVmOnSaveVmMessage);
                m_remoteObjMethod.TellaViaExpSystemVmOnSaveVmMessageReceived += new DelegateTellaViaExpSystemVmOnSaveVmMessage(m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnSaveVmMessage);
                m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnSaveVmMessageAllReceived += new DelegateTellaViaExpSystemVmOnSaveVmMessageAll(this.TellaViaExpSystemVmOnSaveVmMessageAll);
                m_remoteObjMethod.TellaViaExpSystemVmOnSaveVmMessageAllReceived += new DelegateTellaViaExpSystemVmOnSaveVmMessageAll(m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnSaveVmMessageAll);
                m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnNewVmMessageReceived += new DelegateTellaViaExpSystemVmOnNewVmMessage(this.TellaViaExpSystemVmOnNewVmMessage);
                m_remoteObjMethod.TellaViaExpSystemVmOnNewVmMessageReceived += new DelegateTellaViaExpSystemVmOnNewVmMessage(m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnNewVmMessage);
                m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnNewVmMessageAllReceived += new DelegateTellaViaExpSystemVmOnNewVmMessageAll(this.TellaViaExpSystemVmOnNewVmMessageAll);
                m_remoteObjMethod.TellaViaExpSystemVmOnNewVmMessageAllReceived += new DelegateTellaViaExpSystemVmOnNewVmMessageAll(m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnNewVmMessageAll);
                // VmBoxStatusChange has its own pair, separate from the VmBoxInfo and VmBoxCounts
                // events.
                m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnVmBoxStatusChangeReceived += new DelegateTellaViaExpSystemVmOnVmBoxStatusChange(this.TellaViaExpSystemVmOnVmBoxStatusChange);
                m_remoteObjMethod.TellaViaExpSystemVmOnVmBoxStatusChangeReceived += new DelegateTellaViaExpSystemVmOnVmBoxStatusChange(m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnVmBoxStatusChange);
                m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnSetActiveGreetingVmReceived += new DelegateTellaViaExpSystemVmOnSetActiveGreetingVm(this.TellaViaExpSystemVmOnSetActiveGreetingVm);
                m_remoteObjMethod.TellaViaExpSystemVmOnSetActiveGreetingVmReceived += new DelegateTellaViaExpSystemVmOnSetActiveGreetingVm(m_remoteObj_EventHandler.CascadeTellaViaExpSystemVmOnSetActiveGreetingVm);

                // Agent state events start here: six state pairs, then a result pair and the
                // AcdEmergencyOffering pair, eight pairs in all under the TellaViaExpAcd prefix.
                m_remoteObj_EventHandler.CascadeTellaViaExpAcdOnAgentStateLoggedOffReceived += new DelegateTellaViaExpAcdOnAgentStateLoggedOff(this.TellaViaExpAcdOnAgentStateLoggedOff);
                m_remoteObjMethod.TellaViaExpAcdOnAgentStateLoggedOffReceived += new DelegateTellaViaExpAcdOnAgentStateLoggedOff(m_remoteObj_EventHandler.CascadeTellaViaExpAcdOnAgentStateLoggedOff);
                m_remoteObj_EventHandler.CascadeTellaViaExpAcdOnAgentStateBusyAcdReceived += new DelegateTellaViaExpAcdOnAgentStateBusyAcd(this.TellaViaExpAcdOnAgentStateBusyAcd);
                m_remoteObjMethod.TellaViaExpAcdOnAgentStateBusyAcdReceived += new DelegateTellaViaExpAcdOnAgentStateBusyAcd(m_remoteObj_EventHandler.CascadeTellaViaExpAcdOnAgentStateBusyAcd);
                m_remoteObj_EventHandler.CascadeTellaViaExpAcdOnAgentStateReadyReceived += new DelegateTellaViaExpAcdOnAgentStateReady(this.TellaViaExpAcdOnAgentStateReady);
                m_remoteObjMethod.TellaViaExpAcdOnAgentStateReadyReceived += new DelegateTellaViaExpAcdOnAgentStateReady(m_remoteObj_EventHandler.CascadeTellaViaExpAcdOnAgentStateReady);
                m_remoteObj_EventHandler.CascadeTellaViaExpAcdOnAgentStateNotReadyReceived += new DelegateTellaViaExpAcdOnAgentStateNotReady(this.TellaViaExpAcdOnAgentStateNotReady);
                m_remoteObjMethod.TellaViaExpAcdOnAgentStateNotReadyReceived += new DelegateTellaViaExpAcdOnAgentStateNotReady(m_remoteObj_EventHandler.CascadeTellaViaExpAcdOnAgentStateNotReady);
                m_remoteObj_EventHandler.CascadeTellaViaExpAcdOnAgentStateUnknownReceived += new DelegateTellaViaExpAcdOnAgentStateUnknown(this.TellaViaExpAcdOnAgentStateUnknown);
                m_remoteObjMethod.TellaViaExpAcdOnAgentStateUnknownReceived += new DelegateTellaViaExpAcdOnAgentStateUnknown(m_remoteObj_EventHandler.CascadeTellaViaExpAcdOnAgentStateUnknown);
                m_remoteObj_EventHandler.CascadeTellaViaExpAcdOnAgentStateWorkingAfterCallReceived += new DelegateTellaViaExpAcdOnAgentStateWorkingAfterCall(this.TellaViaExpAcdOnAgentStateWorkingAfterCall);
                m_remoteObjMethod.TellaViaExpAcdOnAgentStateWorkingAfterCallReceived += new DelegateTellaViaExpAcdOnAgentStateWorkingAfterCall(m_remoteObj_EventHandler.CascadeTellaViaExpAcdOnAgentStateWorkingAfterCall);
                // This result event belongs to the TellaViaExpAcd group. It is separate from the
                // voicemail result above.
                m_remoteObj_EventHandler.CascadeTellaViaExpAcdOnResultReceived += new DelegateTellaViaExpAcdOnResult(this.TellaViaExpAcdOnResult);
                m_remoteObjMethod.TellaViaExpAcdOnResultReceived += new DelegateTellaViaExpAcdOnResult(m_remoteObj_EventHandler.CascadeTellaViaExpAcdOnResult);
                // AcdEmergencyOffering is the last Tella pair. From here on the events carry the
                // Cyg prefix but are wired in exactly the same two-hop way.
                m_remoteObj_EventHandler.CascadeTellaViaExpAcdOnAcdEmergencyOfferingReceived += new DelegateTellaViaExpAcdOnAcdEmergencyOffering(this.TellaViaExpAcdOnAcdEmergencyOffering);
                m_remoteObjMethod.TellaViaExpAcdOnAcdEmergencyOfferingReceived += new DelegateTellaViaExpAcdOnAcdEmergencyOffering(m_remoteObj_EventHandler.CascadeTellaViaExpAcdOnAcdEmergencyOffering);

                // Video events start here: seven pairs, including this group's own license
                // activate and deactivate events.
                m_remoteObj_EventHandler.CascadeCygVideoOnEndVideoSessionReceived += new DelegateCygVideoOnEndVideoSession(this.CygVideoOnEndVideoSession);
                m_remoteObjMethod.CygVideoOnEndVideoSessionReceived += new DelegateCygVideoOnEndVideoSession(m_remoteObj_EventHandler.CascadeCygVideoOnEndVideoSession);
                m_remoteObj_EventHandler.CascadeCygVideoOnStartVideoSessionRequestReceived += new DelegateCygVideoOnStartVideoSessionRequest(this.CygVideoOnStartVideoSessionRequest);
                m_remoteObjMethod.CygVideoOnStartVideoSessionRequestReceived += new DelegateCygVideoOnStartVideoSessionRequest(m_remoteObj_EventHandler.CascadeCygVideoOnStartVideoSessionRequest);
                m_remoteObj_EventHandler.CascadeCygVideoOnStartVideoSessionAnswerReceived += new DelegateCygVideoOnStartVideoSessionAnswer(this.CygVideoOnStartVideoSessionAnswer);
                m_remoteObjMethod.CygVideoOnStartVideoSessionAnswerReceived += new DelegateCygVideoOnStartVideoSessionAnswer(m_remoteObj_EventHandler.CascadeCygVideoOnStartVideoSessionAnswer);
                m_remoteObj_EventHandler.CascadeCygVideoOnErrorVideoReceived += new DelegateCygVideoOnErrorVideo(this.CygVideoOnErrorVideo);
                m_remoteObjMethod.CygVideoOnErrorVideoReceived += new DelegateCygVideoOnErrorVideo(m_remoteObj_EventHandler.CascadeCygVideoOnErrorVideo);
                // Several groups each have their own license activate and deactivate events:
                // video, license, record, LcsCollabo and DataConference. They are all distinct
                // events with distinct handlers, and none stands in for another.
                m_remoteObj_EventHandler.CascadeCygVideoOnLicenseActivateEventReceived += new DelegateCygVideoOnLicenseActivateEvent(this.CygVideoOnLicenseActivateEvent);
                m_remoteObjMethod.CygVideoOnLicenseActivateEventReceived += new DelegateCygVideoOnLicenseActivateEvent(m_remoteObj_EventHandler.CascadeCygVideoOnLicenseActivateEvent);
                m_remoteObj_EventHandler.CascadeCygVideoOnLicenseDeActivateEventReceived += new DelegateCygVideoOnLicenseDeActivateEvent(this.CygVideoOnLicenseDeActivateEvent);
                m_remoteObjMethod.CygVideoOnLicenseDeActivateEventReceived += new DelegateCygVideoOnLicenseDeActivateEvent(m_remoteObj_EventHandler.CascadeCygVideoOnLicenseDeActivateEvent);
                m_remoteObj_EventHandler.CascadeCygVideoOnUpdateIndirectVideoMemberListReceived += new DelegateCygVideoOnUpdateIndirectVideoMemberList(this.CygVideoOnUpdateIndirectVideoMemberList);
                m_remoteObjMethod.CygVideoOnUpdateIndirectVideoMemberListReceived += new DelegateCygVideoOnUpdateIndirectVideoMemberList(m_remoteObj_EventHandler.CascadeCygVideoOnUpdateIndirectVideoMemberList);

                // License events start here: four pairs, including LicenseForcedDeActivateEvent,
                // which has its own handler apart from the plain deactivate event.
                m_remoteObj_EventHandler.CascadeCygLicenseOnLicenseInfoEventReceived += new DelegateCygLicenseOnLicenseInfoEvent(this.CygLicenseOnLicenseInfoEvent);
                m_remoteObjMethod.CygLicenseOnLicenseInfoEventReceived += new DelegateCygLicenseOnLicenseInfoEvent(m_remoteObj_EventHandler.CascadeCygLicenseOnLicenseInfoEvent);
                m_remoteObj_EventHandler.CascadeCygLicenseOnLicenseActivateEventReceived += new DelegateCygLicenseOnLicenseActivateEvent(this.CygLicenseOnLicenseActivateEvent);
                m_remoteObjMethod.CygLicenseOnLicenseActivateEventReceived += new DelegateCygLicenseOnLicenseActivateEvent(m_remoteObj_EventHandler.CascadeCygLicenseOnLicenseActivateEvent);
                m_remoteObj_EventHandler.CascadeCygLicenseOnLicenseDeActivateEventReceived += new DelegateCygLicenseOnLicenseDeActivateEvent(this.CygLicenseOnLicenseDeActivateEvent);
                m_remoteObjMethod.CygLicenseOnLicenseDeActivateEventReceived += new DelegateCygLicenseOnLicenseDeActivateEvent(m_remoteObj_EventHandler.CascadeCygLicenseOnLicenseDeActivateEvent);
                m_remoteObj_EventHandler.CascadeCygLicenseOnLicenseForcedDeActivateEventReceived += new DelegateCygLicenseOnLicenseForcedDeActivateEvent(this.CygLicenseOnLicenseForcedDeActivateEvent);
                m_remoteObjMethod.CygLicenseOnLicenseForcedDeActivateEventReceived += new DelegateCygLicenseOnLicenseForcedDeActivateEvent(m_remoteObj_EventHandler.CascadeCygLicenseOnLicenseForcedDeActivateEvent);

                // This single USB device pair has no partner events. Like every other pair, it is
                // wired only if every line above it succeeded.
                m_remoteObj_EventHandler.CascadeCygUsbDevCtrlOnDeviceEventReceived += new DelegateCygUsbDevCtrlOnDeviceEvent(this.CygUsbDevCtrlOnDeviceEvent);
                m_remoteObjMethod.CygUsbDevCtrlOnDeviceEventReceived += new DelegateCygUsbDevCtrlOnDeviceEvent(m_remoteObj_EventHandler.CascadeCygUsbDevCtrlOnDeviceEvent);

                // Record events start here: four pairs. FileMakedEvent is spelled the same way in
                // the event, delegate type and handler names.
                m_remoteObj_EventHandler.CascadeCygRecordOnFileMakedEventReceived += new DelegateCygRecordOnFileMakedEvent(this.CygRecordOnFileMakedEvent);
                m_remoteObjMethod.CygRecordOnFileMakedEventReceived += new DelegateCygRecordOnFileMakedEvent(m_remoteObj_EventHandler.CascadeCygRecordOnFileMakedEvent);
                m_remoteObj_EventHandler.CascadeCygRecordOnMessageEventReceived += new DelegateCygRecordOnMessageEvent(this.CygRecordOnMessageEvent);
                m_remoteObjMethod.CygRecordOnMessageEventReceived += new DelegateCygRecordOnMessageEvent(m_remoteObj_EventHandler.CascadeCygRecordOnMessageEvent);
                m_remoteObj_EventHandler.CascadeCygRecordOnLicenseActivateEventReceived += new DelegateCygRecordOnLicenseActivateEvent(this.CygRecordOnLicenseActivateEvent);
                m_remoteObjMethod.CygRecordOnLicenseActivateEventReceived += new DelegateCygRecordOnLicenseActivateEvent(m_remoteObj_EventHandler.CascadeCygRecordOnLicenseActivateEvent);
                m_remoteObj_EventHandler.CascadeCygRecordOnLicenseDeActivateEventReceived += new DelegateCygRecordOnLicenseDeActivateEvent(this.CygRecordOnLicenseDeActivateEvent);
                m_remoteObjMethod.CygRecordOnLicenseDeActivateEventReceived += new DelegateCygRecordOnLicenseDeActivateEvent(m_remoteObj_EventHandler.CascadeCygRecordOnLicenseDeActivateEvent);

                // LcsCollabo events start here: fourteen pairs, from SelectOfficeSmartTagInfo
                // through LicenseDeActivateEvent.
                m_remoteObj_EventHandler.CascadeCygLcsCollaboOnSelectOfficeSmartTagInfoReceived += new DelegateCygLcsCollaboOnSelectOfficeSmartTagInfo(this.CygLcsCollaboOnSelectOfficeSmartTagInfo);
                m_remoteObjMethod.CygLcsCollaboOnSelectOfficeSmartTagInfoReceived += new DelegateCygLcsCollaboOnSelectOfficeSmartTagInfo(m_remoteObj_EventHandler.CascadeCygLcsCollaboOnSelectOfficeSmartTagInfo);
                m_remoteObj_EventHandler.CascadeCygLcsCollaboOnLcsSigninStatusChangeReceived += new DelegateCygLcsCollaboOnLcsSigninStatusChange(this.CygLcsCollaboOnLcsSigninStatusChange);
                m_remoteObjMethod.CygLcsCollaboOnLcsSigninStatusChangeReceived += new DelegateCygLcsCollaboOnLcsSigninStatusChange(m_remoteObj_EventHandler.CascadeCygLcsCollaboOnLcsSigninStatusChange);
                // UpdateLcsPresence and DeleteLcsPresenceBuddy cover the presence entries. The
                // three watcher events that follow, Offer, Update and Delete, are separate
                // subscriptions.
                m_remoteObj_EventHandler.CascadeCygLcsCollaboOnUpdateLcsPresenceReceived += new DelegateCygLcsCollaboOnUpdateLcsPresence(this.CygLcsCollaboOnUpdateLcsPresence);
                m_remoteObjMethod.CygLcsCollaboOnUpdateLcsPresenceReceived += new DelegateCygLcsCollaboOnUpdateLcsPresence(m_remoteObj_EventHandler.CascadeCygLcsCollaboOnUpdateLcsPresence);
                m_remoteObj_EventHandler.CascadeCygLcsCollaboOnDeleteLcsPresenceBuddyReceived += new DelegateCygLcsCollaboOnDeleteLcsPresenceBuddy(this.CygLcsCollaboOnDeleteLcsPresenceBuddy);
                m_remoteObjMethod.CygLcsCollaboOnDeleteLcsPresenceBuddyReceived += new DelegateCygLcsCollaboOnDeleteLcsPresenceBuddy(m_remoteObj_EventHandler.CascadeCygLcsCollaboOnDeleteLcsPresenceBuddy);
                m_remoteObj_EventHandler.CascadeCygLcsCollaboOnLcsPresenceWatcherOfferReceived += new DelegateCygLcsCollaboOnLcsPresenceWatcherOffer(this.CygLcsCollaboOnLcsPresenceWatcherOffer);
                m_remoteObjMethod.CygLcsCollaboOnLcsPresenceWatcherOfferReceived += new DelegateCygLcsCollaboOnLcsPresenceWatcherOffer(m_remoteObj_EventHandler.CascadeCygLcsCollaboOnLcsPresenceWatcherOffer);
                m_remoteObj_EventHandler.CascadeCygLcsCollaboOnUpdateLcsPresenceWatcherReceived += new DelegateCygLcsCollaboOnUpdateLcsPresenceWatcher(this.CygLcsCollaboOnUpdateLcsPresenceWatcher);
                m_remoteObjMethod.CygLcsCollaboOnUpdateLcsPresenceWatcherReceived += new DelegateCygLcsCollaboOnUpdateLcsPresenceWatcher(m_remoteObj_EventHandler.CascadeCygLcsCollaboOnUpdateLcsPresenceWatcher);
                m_remoteObj_EventHandler.CascadeCygLcsCollaboOnDeleteLcsPresenceWatcherReceived += new DelegateCygLcsCollaboOnDeleteLcsPresenceWatcher(this.CygLcsCollaboOnDeleteLcsPresenceWatcher);
                m_remoteObjMethod.CygLcsCollaboOnDeleteLcsPresenceWatcherReceived += new DelegateCygLcsCollaboOnDeleteLcsPresenceWatcher(m_remoteObj_EventHandler.CascadeCygLcsCollaboOnDeleteLcsPresenceWatcher);
                m_remoteObj_EventHandler.CascadeCygLcsCollaboOnUpdateSessionConnectStatusChangeReceived += new DelegateCygLcsCollaboOnUpdateSessionConnectStatusChange(this.CygLcsCollaboOnUpdateSessionConnectStatusChange);
                m_remoteObjMethod.CygLcsCollaboOnUpdateSessionConnectStatusChangeReceived += new DelegateCygLcsCollaboOnUpdateSessionConnectStatusChange(m_remoteObj_EventHandler.CascadeCygLcsCollaboOnUpdateSessionConnectStatusChange);
                m_remoteObj_EventHandler.CascadeCygLcsCollaboOnInviteForAppShareOrWhiteBoardReceived += new DelegateCygLcsCollaboOnInviteForAppShareOrWhiteBoard(this.CygLcsCollaboOnInviteForAppShareOrWhiteBoard);
                m_remoteObjMethod.CygLcsCollaboOnInviteForAppShareOrWhiteBoardReceived += new DelegateCygLcsCollaboOnInviteForAppShareOrWhiteBoard(m_remoteObj_EventHandler.CascadeCygLcsCollaboOnInviteForAppShareOrWhiteBoard);
                // ErrorInfo in this group is separate from the DataConference ErrorInfo event at
                // the end of this block.
                m_remoteObj_EventHandler.CascadeCygLcsCollaboOnErrorInfoReceived += new DelegateCygLcsCollaboOnErrorInfo(this.CygLcsCollaboOnErrorInfo);
                m_remoteObjMethod.CygLcsCollaboOnErrorInfoReceived += new DelegateCygLcsCollaboOnErrorInfo(m_remoteObj_EventHandler.CascadeCygLcsCollaboOnErrorInfo);
                // ReceiveMessage carries messages for this group. If it is not wired, they reach
                // the relay and stop there.
                m_remoteObj_EventHandler.CascadeCygLcsCollaboOnReceiveMessageReceived += new DelegateCygLcsCollaboOnReceiveMessage(this.CygLcsCollaboOnReceiveMessage);
                m_remoteObjMethod.CygLcsCollaboOnReceiveMessageReceived += new DelegateCygLcsCollaboOnReceiveMessage(m_remoteObj_EventHandler.CascadeCygLcsCollaboOnReceiveMessage);
                m_remoteObj_EventHandler.CascadeCygLcsCollaboOnUpdateMemberReceived += new DelegateCygLcsCollaboOnUpdateMember(this.CygLcsCollaboOnUpdateMember);
                m_remoteObjMethod.CygLcsCollaboOnUpdateMemberReceived += new DelegateCygLcsCollaboOnUpdateMember(m_remoteObj_EventHandler.CascadeCygLcsCollaboOnUpdateMember);
                m_remoteObj_EventHandler.CascadeCygLcsCollaboOnLicenseActivateEventReceived += new DelegateCygLcsCollaboOnLicenseActivateEvent(this.CygLcsCollaboOnLicenseActivateEvent);
                m_remoteObjMethod.CygLcsCollaboOnLicenseActivateEventReceived += new DelegateCygLcsCollaboOnLicenseActivateEvent(m_remoteObj_EventHandler.CascadeCygLcsCollaboOnLicenseActivateEvent);
                m_remoteObj_EventHandler.CascadeCygLcsCollaboOnLicenseDeActivateEventReceived += new DelegateCygLcsCollaboOnLicenseDeActivateEvent(this.CygLcsCollaboOnLicenseDeActivateEvent);
                m_remoteObjMethod.CygLcsCollaboOnLicenseDeActivateEventReceived += new DelegateCygLcsCollaboOnLicenseDeActivateEvent(m_remoteObj_EventHandler.CascadeCygLcsCollaboOnLicenseDeActivateEvent);

                // In these four presence pairs the local names carry Do, as in
                // CascadeCygPresenceDoOn...Received and CygPresenceDoOn..., while the proxy event
                // and the relay method it is bound to carry no Do. The delegate type keeps Do on
                // both lines. A rename must follow each spelling exactly.
                m_remoteObj_EventHandler.CascadeCygPresenceDoOnPresenceInformationEventReceived += new DelegateCygPresenceDoOnPresenceInformationEvent(this.CygPresenceDoOnPresenceInformationEvent);
                m_remoteObjMethod.CygPresenceOnPresenceInformationEventReceived += new DelegateCygPresenceDoOnPresenceInformationEvent(m_remoteObj_EventHandler.CascadeCygPresenceOnPresenceInformationEvent);
                m_remoteObj_EventHandler.CascadeCygPresenceDoOnSubstatusInformationEventReceived += new DelegateCygPresenceDoOnSubstatusInformationEvent(this.CygPresenceDoOnSubstatusInformationEvent);
                m_remoteObjMethod.CygPresenceOnSubstatusInformationEventReceived += new DelegateCygPresenceDoOnSubstatusInformationEvent(m_remoteObj_EventHandler.CascadeCygPresenceOnSubstatusInformationEvent);
                // Responce is spelled this way in every identifier of this pair and the next. A
                // rename must change all of them together.
                m_remoteObj_EventHandler.CascadeCygPresenceDoOnPresenceUpDateResponceEventReceived += new DelegateCygPresenceDoOnPresenceUpDateResponceEvent(this.CygPresenceDoOnPresenceUpDateResponceEvent);
                m_remoteObjMethod.CygPresenceOnPresenceUpDateResponceEventReceived += new DelegateCygPresenceDoOnPresenceUpDateResponceEvent(m_remoteObj_EventHandler.CascadeCygPresenceOnPresenceUpDateResponceEvent);
                m_remoteObj_EventHandler.CascadeCygPresenceDoOnPresenceResponceEventReceived += new DelegateCygPresenceDoOnPresenceResponceEvent(this.CygPresenceDoOnPresenceResponceEvent);
                m_remoteObjMethod.CygPresenceOnPresenceResponceEventReceived += new DelegateCygPresenceDoOnPresenceResponceEvent(m_remoteObj_EventHandler.CascadeCygPresenceOnPresenceResponceEvent);

                // DataConference events start here: thirteen pairs, from LicenseActivate through
                // ErrorInfo, and they are the last pairs wired.
                m_remoteObj_EventHandler.CascadeCygDataConferenceOnLicenseActivateReceived += new DelegateCygDataConferenceOnLicenseActivate(this.CygDataConferenceOnLicenseActivate);
                m_remoteObjMethod.CygDataConferenceOnLicenseActivateReceived += new DelegateCygDataConferenceOnLicenseActivate(m_remoteObj_EventHandler.CascadeCygDataConferenceOnLicenseActivate);
                m_remoteObj_EventHandler.CascadeCygDataConferenceOnLicenseDeActivateReceived += new DelegateCygDataConferenceOnLicenseDeActivate(this.CygDataConferenceOnLicenseDeActivate);
                m_remoteObjMethod.CygDataConferenceOnLicenseDeActivateReceived += new DelegateCygDataConferenceOnLicenseDeActivate(m_remoteObj_EventHandler.CascadeCygDataConferenceOnLicenseDeActivate);
                m_remoteObj_EventHandler.CascadeCygDataConferenceOnStartReceived += new DelegateCygDataConferenceOnStart(this.CygDataConferenceOnStart);
                m_remoteObjMethod.CygDataConferenceOnStartReceived += new DelegateCygDataConferenceOnStart(m_remoteObj_EventHandler.CascadeCygDataConferenceOnStart);
                // Invite, InviteCancel, Reply and ReplyToInvite are four separate events, even
                // where the names are close.
                m_remoteObj_EventHandler.CascadeCygDataConferenceOnInviteReceived += new DelegateCygDataConferenceOnInvite(this.CygDataConferenceOnInvite);
                m_remoteObjMethod.CygDataConferenceOnInviteReceived += new DelegateCygDataConferenceOnInvite(m_remoteObj_EventHandler.CascadeCygDataConferenceOnInvite);
                m_remoteObj_EventHandler.CascadeCygDataConferenceOnInviteCancelReceived += new DelegateCygDataConferenceOnInviteCancel(this.CygDataConferenceOnInviteCancel);
                m_remoteObjMethod.CygDataConferenceOnInviteCancelReceived += new DelegateCygDataConferenceOnInviteCancel(m_remoteObj_EventHandler.CascadeCygDataConferenceOnInviteCancel);
                m_remoteObj_EventHandler.CascadeCygDataConferenceOnReplyReceived += new DelegateCygDataConferenceOnReply(this.CygDataConferenceOnReply);
                m_remoteObjMethod.CygDataConferenceOnReplyReceived += new DelegateCygDataConferenceOnReply(m_remoteObj_EventHandler.CascadeCygDataConferenceOnReply);
                m_remoteObj_EventHandler.CascadeCygDataConferenceOnReplyToInviteReceived += new DelegateCygDataConferenceOnReplyToInvite(this.CygDataConferenceOnReplyToInvite);
                m_remoteObjMethod.CygDataConferenceOnReplyToInviteReceived += new DelegateCygDataConferenceOnReplyToInvite(m_remoteObj_EventHandler.CascadeCygDataConferenceOnReplyToInvite);
                m_remoteObj_EventHandler.CascadeCygDataConferenceOnAddMemberReceived += new DelegateCygDataConferenceOnAddMember(this.CygDataConferenceOnAddMember);
                m_remoteObjMethod.CygDataConferenceOnAddMemberReceived += new DelegateCygDataConferenceOnAddMember(m_remoteObj_EventHandler.CascadeCygDataConferenceOnAddMember);
                // End, Leave and EndRequest are separate events. EndRequest arrives on its own
                // event, not as a variant of End.
                m_remoteObj_EventHandler.CascadeCygDataConferenceOnEndReceived += new DelegateCygDataConferenceOnEnd(this.CygDataConferenceOnEnd);
                m_remoteObjMethod.CygDataConferenceOnEndReceived += new DelegateCygDataConferenceOnEnd(m_remoteObj_EventHandler.CascadeCygDataConferenceOnEnd);
                m_remoteObj_EventHandler.CascadeCygDataConferenceOnLeaveReceived += new DelegateCygDataConferenceOnLeave(this.CygDataConferenceOnLeave);
                m_remoteObjMethod.CygDataConferenceOnLeaveReceived += new DelegateCygDataConferenceOnLeave(m_remoteObj_EventHandler.CascadeCygDataConferenceOnLeave);
                m_remoteObj_EventHandler.CascadeCygDataConferenceOnMemberListReceived += new DelegateCygDataConferenceOnMemberList(this.CygDataConferenceOnMemberList);
                m_remoteObjMethod.CygDataConferenceOnMemberListReceived += new DelegateCygDataConferenceOnMemberList(m_remoteObj_EventHandler.CascadeCygDataConferenceOnMemberList);
                m_remoteObj_EventHandler.CascadeCygDataConferenceOnEndRequestReceived += new DelegateCygDataConferenceOnEndRequest(this.CygDataConferenceOnEndRequest);
                m_remoteObjMethod.CygDataConferenceOnEndRequestReceived += new DelegateCygDataConferenceOnEndRequest(m_remoteObj_EventHandler.CascadeCygDataConferenceOnEndRequest);
                // This is the last pair, so it is wired only if every remote call above succeeded.
                m_remoteObj_EventHandler.CascadeCygDataConferenceOnErrorInfoReceived += new DelegateCygDataConferenceOnErrorInfo(this.CygDataConferenceOnErrorInfo);
                m_remoteObjMethod.CygDataConferenceOnErrorInfoReceived += new DelegateCygDataConferenceOnErrorInfo(m_remoteObj_EventHandler.CascadeCygDataConferenceOnErrorInfo);
            }
            catch (Exception ex)
            {
                // An exception stops the block at the line that threw. Pairs above it stay
                // attached and pairs below it are never made. The method then returns normally
                // after the message box, so the caller cannot tell partial wiring from full
                // wiring.
                MessageBox.Show(ex.Message, "AppDomain Event fail...");
            }
        }
    }
    #endregion

}
