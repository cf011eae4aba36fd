/*
 * Relays notifications to subscribers through a single publisher class whose members come in
 * groups of four: a delegate type that fixes the argument list, a public event that holds the
 * subscribers, a public trigger method, and a protected virtual method that raises the event.
 * Control passes from whoever holds an instance into the trigger method. The trigger forwards its
 * arguments unchanged to the protected virtual method, which invokes the subscribers synchronously
 * on the calling thread in the order they were added, or does nothing when none are attached. The
 * event fields are the only state, and they are independent of one another, so no call order is
 * enforced between notifications and no argument is checked, converted or stored. A derived class
 * can override any protected method to filter, log or suppress one kind of notification before
 * subscribers see it.
 */
namespace ClientDomain
{
	//--------------------------------------------------------------------------------
	/// <summary>
	/// publisher 之役割を行う
	/// </summary>
	//--------------------------------------------------------------------------------
	public class EventSource
	{
		//--------------------------------------------------------------
#region	サーバ提供イベント定義
		//--------------------------------------------------------------

		// サンプルイベント
		public delegate void OnNotifyLongValueEventHandler(int value);
		/// <summary>
		/// Subscribers receive the raw value given to NotifyLongValue. The delegate declares it as
		/// a 32-bit int, so a caller holding a wider value must narrow it before calling.
		/// </summary>
		public event OnNotifyLongValueEventHandler OnNotifyLongValueEvent;
		/// <summary>
		/// This public entry point has no Do prefix and adds nothing of its own. It hands the value
		/// straight to the virtual raiser, so an override of OnNotifyLongValue sees every call made
		/// here.
		/// </summary>
		public void NotifyLongValue(int value) {this.OnNotifyLongValue(value);}
		/// <summary>
		/// This is the override point. An override that does not call base keeps subscribers from
		/// hearing this event, because the invocation below is the only place in this class that
		/// raises it.
		/// </summary>
		protected virtual void OnNotifyLongValue(int value)
		{
			// The null test matters because a field-like event with no subscribers is null, and
			// invoking it would throw NullReferenceException. With two subscribers both run in the
			// order they were added; if the first throws, the exception propagates to the caller
			// and the second does not run.
			if(this.OnNotifyLongValueEvent != null) OnNotifyLongValueEvent(value);
		}

		//--------------------------------Ver.6.1_V001.006---------------------------------
		// サンプルイベント

		// OnTestA
		public delegate void OnTestAEventHandler(int value);

		// OnTestA
		public event OnTestAEventHandler OnTestAEvent;

		// TestA
		public void TestA(int value) {this.OnTestA(value);}

		// OnTestA
		protected virtual void OnTestA(int value)
		{
			//Invoke
			if(this.OnTestAEvent != null) OnTestAEvent(value);
		}
		//--------------------------------------------------------------

		// ソフトフォン取り外し時にログイン処理が終了
		public delegate void TellaViaBasicOnLoginCompleteBySoftPhoneEventHandler(string extensionNumber);
		/// <summary>
		/// Raised when login completes on the soft-phone path. Subscribers get the extension number
		/// string exactly as passed, including null or empty, because nothing here inspects it.
		/// </summary>
		public event TellaViaBasicOnLoginCompleteBySoftPhoneEventHandler TellaViaBasicOnLoginCompleteBySoftPhoneEvent;
		/// <summary>
		/// The Do prefix separates this public trigger from the protected raiser of almost the same
		/// name. A derived class overrides the raiser, not this method, to intercept the
		/// notification.
		/// </summary>
		public void TellaViaBasicDoOnLoginCompleteBySoftPhone(string extensionNumber) { this.TellaViaBasicOnLoginCompleteBySoftPhone(extensionNumber);}
		protected virtual void TellaViaBasicOnLoginCompleteBySoftPhone(string extensionNumber)
		{
			// When nothing has subscribed yet, the notification is dropped rather than queued. A
			// handler attached after the trigger call never learns of that earlier login.
			if (this.TellaViaBasicOnLoginCompleteBySoftPhoneEvent != null)
			TellaViaBasicOnLoginCompleteBySoftPhoneEvent(extensionNumber);
		}

		// CTIサーバ接続時にログイン処理が終了
		public delegate void TellaViaBasicOnLoginCompleteByCtiEventHandler(string extensionNumber);
		/// <summary>
		/// This is the CTI server counterpart of the soft-phone completion event. The two are
		/// separate events, so code that wants to hear any successful login must attach to both.
		/// </summary>
		public event TellaViaBasicOnLoginCompleteByCtiEventHandler TellaViaBasicOnLoginCompleteByCtiEvent;
		public void TellaViaBasicDoOnLoginCompleteByCti(string extensionNumber) { this.TellaViaBasicOnLoginCompleteByCti(extensionNumber);}
		protected virtual void TellaViaBasicOnLoginCompleteByCti(string extensionNumber)
		{
			// Handlers run on the thread that called TellaViaBasicDoOnLoginCompleteByCti, and that
			// call does not return until every handler has finished. A slow handler therefore
			// delays the caller.
			if (this.TellaViaBasicOnLoginCompleteByCtiEvent != null)
				TellaViaBasicOnLoginCompleteByCtiEvent(extensionNumber);
		}

		// ソフトフォン取り外し時にログインに失敗
		public delegate void TellaViaBasicOnLoginErrorBySoftphoneEventHandler(int errorCode);
		/// <summary>
		/// Carries only an integer error code for a failed soft-phone login. The code is not
		/// interpreted here, so zero, negative or unknown values reach subscribers like any other.
		/// </summary>
		public event TellaViaBasicOnLoginErrorBySoftphoneEventHandler TellaViaBasicOnLoginErrorBySoftphoneEvent;
		public void TellaViaBasicDoOnLoginErrorBySoftphone(int errorCode) { this.TellaViaBasicOnLoginErrorBySoftphone(errorCode);}
		protected virtual void TellaViaBasicOnLoginErrorBySoftphone(int errorCode)
		{
			// With no subscriber the error code is discarded silently. No default handling or
			// logging happens in this class when nobody listens.
			if (this.TellaViaBasicOnLoginErrorBySoftphoneEvent != null)
			TellaViaBasicOnLoginErrorBySoftphoneEvent(errorCode);
		}

		// CTIサーバ接続時にログインに失敗
		public delegate void TellaViaBasicOnLoginErrorByCtiEventHandler(int errorCode);
		/// <summary>
		/// Reports a failed login on the CTI path. Two failures in a row reach subscribers twice,
		/// because this class does no de-duplication and remembers no previous code.
		/// </summary>
		public event TellaViaBasicOnLoginErrorByCtiEventHandler TellaViaBasicOnLoginErrorByCtiEvent;
		public void TellaViaBasicDoOnLoginErrorByCti(int errorCode) { this.TellaViaBasicOnLoginErrorByCti(errorCode);}
		protected virtual void TellaViaBasicOnLoginErrorByCti(int errorCode)
		{
			// An exception thrown by a handler here is not caught. It unwinds through
			// TellaViaBasicDoOnLoginErrorByCti to whoever reported the failure.
			if (this.TellaViaBasicOnLoginErrorByCtiEvent != null)
				TellaViaBasicOnLoginErrorByCtiEvent(errorCode);
		}

		// ログインが上書きされ、切断される
		public delegate void TellaViaBasicOnLoginOverrideEventHandler();
		/// <summary>
		/// Parameterless notice that this login was overridden and cut off, as the comment above
		/// describes. Subscribers learn only that it happened, so any cause or new owner must come
		/// from other state.
		/// </summary>
		public event TellaViaBasicOnLoginOverrideEventHandler TellaViaBasicOnLoginOverrideEvent;
		public void TellaViaBasicDoOnLoginOverride() { this.TellaViaBasicOnLoginOverride();}
		/// <summary>
		/// A derived class could override this to run its own teardown before or instead of
		/// notifying subscribers. Omitting the base call suppresses the public event entirely.
		/// </summary>
		protected virtual void TellaViaBasicOnLoginOverride()
		{
			if (this.TellaViaBasicOnLoginOverrideEvent != null)
				TellaViaBasicOnLoginOverrideEvent();
		}

		// アイドル状態になる
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallStateIdleEventHandler(int keyNumber , int callKind);
		/// <summary>
		/// Reports the idle state for one key. Per the parameter doc, keyNumber 0 is the shared
		/// extension and 1 to 30 are personal keys, but there is no range check, so 31 or -1 reach
		/// subscribers unchanged.
		/// </summary>
		public event TellaViaBasicOnCallStateIdleEventHandler TellaViaBasicOnCallStateIdleEvent;
		/// <summary>
		/// Both arguments are int and are forwarded in the same order, keyNumber then callKind.
		/// Swapping them at a call site still compiles, so the order has to be checked by eye.
		/// </summary>
		public void TellaViaBasicDoOnCallStateIdle(int keyNumber , int callKind) { this.TellaViaBasicOnCallStateIdle(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallStateIdle(int keyNumber , int callKind)
		{
			// No state machine sits here. An idle notice for a key is raised even if that key was
			// already reported idle, so handlers that count transitions must tolerate repeats.
			if (this.TellaViaBasicOnCallStateIdleEvent != null)
				TellaViaBasicOnCallStateIdleEvent(keyNumber,callKind);
		}

		// ダイヤルトーンが要求される
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallStateDialToneEventHandler(int keyNumber , int callKind);
		/// <summary>
		/// Reports a dial-tone request for a key. callKind is meant to hold one of the
		/// EPT_TELIFPARAM_CALLEDKIND_ constants named in the doc; those constants are not
		/// referenced in this class, so any int is accepted.
		/// </summary>
		public event TellaViaBasicOnCallStateDialToneEventHandler TellaViaBasicOnCallStateDialToneEvent;
		public void TellaViaBasicDoOnCallStateDialTone(int keyNumber , int callKind) { this.TellaViaBasicOnCallStateDialTone(keyNumber,callKind);}
		/// <summary>
		/// Overriding this lets a derived class react to dial-tone requests ahead of public
		/// subscribers. The base call, when kept, is what reaches them.
		/// </summary>
		protected virtual void TellaViaBasicOnCallStateDialTone(int keyNumber , int callKind)
		{
			if (this.TellaViaBasicOnCallStateDialToneEvent != null)
				TellaViaBasicOnCallStateDialToneEvent(keyNumber,callKind);
		}

		// ダイヤル中
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallStateDialingEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Raised while digits are being dialed on a key. Each call state has its own event, so a
		/// handler that tracks per-key state must subscribe to every state event it needs.
		/// </summary>
		public event TellaViaBasicOnCallStateDialingEventHandler TellaViaBasicOnCallStateDialingEvent;
		public void TellaViaBasicDoOnCallStateDialing(int keyNumber , int callKind) { this.TellaViaBasicOnCallStateDialing(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallStateDialing(int keyNumber, int callKind)
		{
			// If no handler is attached, the dialing notice is lost. A later subscriber cannot ask
			// this class for the current state, because none is stored.
			if (this.TellaViaBasicOnCallStateDialingEvent != null)
				TellaViaBasicOnCallStateDialingEvent(keyNumber,callKind);
		}

		// リングバック中
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallStateRingBackEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Reports ring-back on a key. The event carries no timestamp or duration; handlers that
		/// measure ringing time must record their own clock when it fires.
		/// </summary>
		public event TellaViaBasicOnCallStateRingBackEventHandler TellaViaBasicOnCallStateRingBackEvent;
		public void TellaViaBasicDoOnCallStateRingBack(int keyNumber , int callKind) { this.TellaViaBasicOnCallStateRingBack(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallStateRingBack(int keyNumber, int callKind)
		{
			// Invocation is synchronous, so by the time TellaViaBasicDoOnCallStateRingBack
			// returns, every handler has completed or one has thrown.
			if (this.TellaViaBasicOnCallStateRingBackEvent != null)
				TellaViaBasicOnCallStateRingBackEvent(keyNumber,callKind);
		}

		// ビジートーンを受信中
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallStateBusyEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Reports that a busy tone is being received on a key. Busy and Disconnected are separate
		/// events, and raising one never raises the other.
		/// </summary>
		public event TellaViaBasicOnCallStateBusyEventHandler TellaViaBasicOnCallStateBusyEvent;
		public void TellaViaBasicDoOnCallStateBusy(int keyNumber, int callKind) { this.TellaViaBasicOnCallStateBusy(keyNumber,callKind);}
		/// <summary>
		/// An override can translate busy into another application-level signal. Calling base
		/// afterwards keeps the public event working as before.
		/// </summary>
		protected virtual void TellaViaBasicOnCallStateBusy(int keyNumber, int callKind)
		{
			if (this.TellaViaBasicOnCallStateBusyEvent != null)
				TellaViaBasicOnCallStateBusyEvent(keyNumber,callKind);
		}

		// 通話中
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallStateConnectedEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Reports that a call on a key is connected. Nothing checks for a prior Dialing or
		/// Offering notice for the same key, so a Connected notice for key 3 is forwarded even when
		/// it arrives first.
		/// </summary>
		public event TellaViaBasicOnCallStateConnectedEventHandler TellaViaBasicOnCallStateConnectedEvent;
		public void TellaViaBasicDoOnCallStateConnected(int keyNumber, int callKind) { this.TellaViaBasicOnCallStateConnected(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallStateConnected(int keyNumber, int callKind)
		{
			// Multiple subscribers are supported because C# events combine delegates. Adding the
			// same handler twice makes it run twice per notification, and removing it once leaves
			// one copy attached.
			if (this.TellaViaBasicOnCallStateConnectedEvent != null)
				TellaViaBasicOnCallStateConnectedEvent(keyNumber,callKind);
		}

		// プロシーディング中
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallStateProceedingEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Reports the proceeding state on a key. The signature matches the other call-state
		/// events, but each uses its own delegate type, so a delegate instance built for one cannot
		/// be assigned to another's event.
		/// </summary>
		public event TellaViaBasicOnCallStateProceedingEventHandler TellaViaBasicOnCallStateProceedingEvent;
		public void TellaViaBasicDoOnCallStateProceeding(int keyNumber , int callKind) { this.TellaViaBasicOnCallStateProceeding(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallStateProceeding(int keyNumber, int callKind)
		{
			// Like the other raisers, this passes keyNumber and callKind through without copying
			// or clamping. Ints need no copying, and no arithmetic is done, so no overflow can
			// arise here.
			if (this.TellaViaBasicOnCallStateProceedingEvent != null)
				TellaViaBasicOnCallStateProceedingEvent(keyNumber,callKind);
		}

		// 宅内保留中
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallStateOnHoldEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Reports that the call on a key is on local hold. Unhold is reported separately, through
		/// the unhold result and later state events, not through this event.
		/// </summary>
		public event TellaViaBasicOnCallStateOnHoldEventHandler TellaViaBasicOnCallStateOnHoldEvent;
		public void TellaViaBasicDoOnCallStateOnHold(int keyNumber, int callKind) { this.TellaViaBasicOnCallStateOnHold(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallStateOnHold(int keyNumber , int callKind)
		{
			// An exception from an on-hold handler propagates to the caller of
			// TellaViaBasicDoOnCallStateOnHold. Subscribers added after the throwing one are
			// skipped for that notification.
			if (this.TellaViaBasicOnCallStateOnHoldEvent != null)
				TellaViaBasicOnCallStateOnHoldEvent(keyNumber,callKind);
		}

		// 宅内保留ペンディング中
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallStateOnHoldPendingTransferEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Reports hold pending a transfer on a key. This is a distinct state from plain on-hold;
		/// handlers that treat both alike must attach to both events.
		/// </summary>
		public event TellaViaBasicOnCallStateOnHoldPendingTransferEventHandler TellaViaBasicOnCallStateOnHoldPendingTransferEvent;
		public void TellaViaBasicDoOnCallStateOnHoldPendingTransfer(int keyNumber, int callKind) { this.TellaViaBasicOnCallStateOnHoldPendingTransfer(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallStateOnHoldPendingTransfer(int keyNumber, int callKind)
		{
			// The raise is skipped when nobody listens. A transfer flow that depends on this
			// notice must make sure its subscriber is attached before the transfer begins.
			if (this.TellaViaBasicOnCallStateOnHoldPendingTransferEvent != null)
				TellaViaBasicOnCallStateOnHoldPendingTransferEvent(keyNumber,callKind);
		}

		// 不明状態
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallStateUnknownEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Reports that a key's call state is unknown. The same two ints are forwarded as for the
		/// known states, so handlers can still tell which key lost track.
		/// </summary>
		public event TellaViaBasicOnCallStateUnknownEventHandler TellaViaBasicOnCallStateUnknownEvent;
		public void TellaViaBasicDoOnCallStateUnknown(int keyNumber , int callKind) { this.TellaViaBasicOnCallStateUnknown(keyNumber,callKind);}
		/// <summary>
		/// A derived class may override this to map unknown states onto a fallback before
		/// subscribers see them. Without the base call, the public event stays silent.
		/// </summary>
		protected virtual void TellaViaBasicOnCallStateUnknown(int keyNumber, int callKind)
		{
			if (this.TellaViaBasicOnCallStateUnknownEvent != null)
				TellaViaBasicOnCallStateUnknownEvent(keyNumber,callKind);
		}

		// 着信中
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		/// <param name="callFeature">着信種別</param>
		public delegate void TellaViaBasicOnCallStateOfferingEventHandler(int keyNumber, int callKind, int callFeature);
		/// <summary>
		/// Incoming-call (offering) state. This is the only call-state event with a third argument,
		/// callFeature, whose values are not interpreted here. All three ints are forwarded in
		/// declaration order.
		/// </summary>
		public event TellaViaBasicOnCallStateOfferingEventHandler TellaViaBasicOnCallStateOfferingEvent;
		/// <summary>
		/// Arguments go in the same order they are declared: keyNumber, callKind, callFeature. Any
		/// caller change must keep that order, because all three are int and a swap would compile
		/// silently.
		/// </summary>
		public void TellaViaBasicDoOnCallStateOffering(int keyNumber , int callKind, int callFeature) { this.TellaViaBasicOnCallStateOffering(keyNumber,callKind,callFeature);}
		protected virtual void TellaViaBasicOnCallStateOffering(int keyNumber, int callKind, int callFeature)
		{
			// No offering handler means the incoming call is not surfaced by this class at all.
			// The notification is not stored for later retrieval.
			if (this.TellaViaBasicOnCallStateOfferingEvent != null)
				TellaViaBasicOnCallStateOfferingEvent(keyNumber,callKind,callFeature);
		}

		// 会議中
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallStateConferencedEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Reports that the call on a key is in a conference. Conference setup results come through
		/// separate result events, so this state notice does not say which request led to it.
		/// </summary>
		public event TellaViaBasicOnCallStateConferencedEventHandler TellaViaBasicOnCallStateConferencedEvent;
		public void TellaViaBasicDoOnCallStateConferenced(int keyNumber, int callKind) { this.TellaViaBasicOnCallStateConferenced(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallStateConferenced(int keyNumber, int callKind)
		{
			// Handlers run one after another on the raising thread. A handler that blocks, for
			// example on a dialog, holds up every later subscriber and the caller.
			if (this.TellaViaBasicOnCallStateConferencedEvent != null)
				TellaViaBasicOnCallStateConferencedEvent(keyNumber,callKind);
		}

		// 会議保留ペンディング中
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallStateOnHoldPendConfEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Reports a hold pending conference on a key. It sits alongside the pending-transfer state
		/// as its own event, and a handler for one does not receive the other.
		/// </summary>
		public event TellaViaBasicOnCallStateOnHoldPendConfEventHandler TellaViaBasicOnCallStateOnHoldPendConfEvent;
		public void TellaViaBasicDoOnCallStateOnHoldPendConf(int keyNumber, int callKind) { this.TellaViaBasicOnCallStateOnHoldPendConf(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallStateOnHoldPendConf(int keyNumber, int callKind)
		{
			// The null check makes raising this safe to call before any UI has wired up its
			// handlers. In that case the call returns immediately.
			if (this.TellaViaBasicOnCallStateOnHoldPendConfEvent != null)
				TellaViaBasicOnCallStateOnHoldPendConfEvent(keyNumber,callKind);
		}

		// 切断
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallStateDisconnectedEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Reports that the call on a key was disconnected. The class keeps no call table to clear,
		/// so any per-key cleanup is up to subscribers.
		/// </summary>
		public event TellaViaBasicOnCallStateDisconnectedEventHandler TellaViaBasicOnCallStateDisconnectedEvent;
		public void TellaViaBasicDoOnCallStateDisconnected(int keyNumber, int callKind) { this.TellaViaBasicOnCallStateDisconnected(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallStateDisconnected(int keyNumber, int callKind)
		{
			// If one disconnect handler throws, later handlers do not run for this notice. Cleanup
			// split across several subscribers can then be left half done.
			if (this.TellaViaBasicOnCallStateDisconnectedEvent != null)
				TellaViaBasicOnCallStateDisconnectedEvent(keyNumber,callKind);
		}

		// スペシャルインフォメーションを受信中
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallStateSpecialInfoEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Reports that special information tones are being received on a key. Like the other
		/// states, it carries only key and call kind, not the tone details.
		/// </summary>
		public event TellaViaBasicOnCallStateSpecialInfoEventHandler TellaViaBasicOnCallStateSpecialInfoEvent;
		public void TellaViaBasicDoOnCallStateSpecialInfo(int keyNumber, int callKind) { this.TellaViaBasicOnCallStateSpecialInfo(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallStateSpecialInfo(int keyNumber, int callKind)
		{
			// The raise happens in the same call as TellaViaBasicDoOnCallStateSpecialInfo. No
			// buffering or thread hop occurs in between.
			if (this.TellaViaBasicOnCallStateSpecialInfoEvent != null)
				TellaViaBasicOnCallStateSpecialInfoEvent(keyNumber,callKind);
		}

		// BC情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallInfoStateBearerModeEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Signals that bearer capability information arrived for a key. The information itself is
		/// not an argument; only the key and call kind arrive, so a handler has to obtain the
		/// content elsewhere.
		/// </summary>
		public event TellaViaBasicOnCallInfoStateBearerModeEventHandler TellaViaBasicOnCallInfoStateBearerModeEvent;
		public void TellaViaBasicDoOnCallInfoStateBearerMode(int keyNumber, int callKind) { this.TellaViaBasicOnCallInfoStateBearerMode(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallInfoStateBearerMode(int keyNumber, int callKind)
		{
			// No subscriber means the arrival of bearer information goes unnoticed. Nothing
			// records that it came.
			if (this.TellaViaBasicOnCallInfoStateBearerModeEvent != null)
				TellaViaBasicOnCallInfoStateBearerModeEvent(keyNumber,callKind);
		}

		// CallerID番号情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallInfoStateCallerIdEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Signals that caller ID information arrived for a key. The number is not passed here,
		/// unlike the incoming-call event further down, which carries callerId as a string.
		/// </summary>
		public event TellaViaBasicOnCallInfoStateCallerIdEventHandler TellaViaBasicOnCallInfoStateCallerIdEvent;
		public void TellaViaBasicDoOnCallInfoStateCallerId(int keyNumber , int callKind) { this.TellaViaBasicOnCallInfoStateCallerId(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallInfoStateCallerId(int keyNumber, int callKind)
		{
			// Handlers run in the order they were added. A handler that needs the caller ID before
			// another runs must be subscribed first.
			if (this.TellaViaBasicOnCallInfoStateCallerIdEvent != null)
				TellaViaBasicOnCallInfoStateCallerIdEvent(keyNumber,callKind);
		}

		// CalledID番号情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallInfoStateCalledIdEventHandler(int keyNumber , int callKind);
		/// <summary>
		/// Signals that called ID information arrived for a key. Only the key and call kind are
		/// forwarded.
		/// </summary>
		public event TellaViaBasicOnCallInfoStateCalledIdEventHandler TellaViaBasicOnCallInfoStateCalledIdEvent;
		/// <summary>
		/// This is a straight pass-through of the two ints. The extra spaces around the comma make
		/// no difference to the call.
		/// </summary>
		public void TellaViaBasicDoOnCallInfoStateCalledId(int keyNumber , int callKind) { this.TellaViaBasicOnCallInfoStateCalledId(keyNumber , callKind);}
		protected virtual void TellaViaBasicOnCallInfoStateCalledId(int keyNumber, int callKind)
		{
			// When no subscriber is attached, the called ID notice is dropped without any trace.
			if (this.TellaViaBasicOnCallInfoStateCalledIdEvent != null)
				TellaViaBasicOnCallInfoStateCalledIdEvent(keyNumber,callKind);
		}

		// RedirectionID番号情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallInfoStateRedirectingIdEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Signals that redirecting ID information arrived for a key. It is a different event from
		/// the RedirectionId event defined further down, and raising one never raises the other.
		/// </summary>
		public event TellaViaBasicOnCallInfoStateRedirectingIdEventHandler TellaViaBasicOnCallInfoStateRedirectingIdEvent;
		public void TellaViaBasicDoOnCallInfoStateRedirectingId(int keyNumber, int callKind) { this.TellaViaBasicOnCallInfoStateRedirectingId(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallInfoStateRedirectingId(int keyNumber, int callKind)
		{
			// An override of this raiser would affect only redirecting ID notices, not the
			// RedirectionId notices, which have their own protected method.
			if (this.TellaViaBasicOnCallInfoStateRedirectingIdEvent != null)
				TellaViaBasicOnCallInfoStateRedirectingIdEvent(keyNumber,callKind);
		}

		// ConnectedID番号情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallInfoStateConnectedIdEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Signals that connected ID information arrived for a key. As with the other info events,
		/// the identifier itself is not part of the arguments.
		/// </summary>
		public event TellaViaBasicOnCallInfoStateConnectedIdEventHandler TellaViaBasicOnCallInfoStateConnectedIdEvent;
		public void TellaViaBasicDoOnCallInfoStateConnectedId(int keyNumber, int callKind) { this.TellaViaBasicOnCallInfoStateConnectedId(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallInfoStateConnectedId(int keyNumber, int callKind)
		{
			// The handler list is invoked synchronously. Any delay in a handler delays whatever
			// component delivered the connected ID notice.
			if (this.TellaViaBasicOnCallInfoStateConnectedIdEvent != null)
				TellaViaBasicOnCallInfoStateConnectedIdEvent(keyNumber,callKind);
		}

		// Origin番号情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallInfoStateOriginEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Signals that origin information arrived for a key. Whether the call is internal or
		/// external is not passed here; the incoming-call event carries an origin value instead.
		/// </summary>
		public event TellaViaBasicOnCallInfoStateOriginEventHandler TellaViaBasicOnCallInfoStateOriginEvent;
		public void TellaViaBasicDoOnCallInfoStateOrigin(int keyNumber, int callKind) { this.TellaViaBasicOnCallInfoStateOrigin(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallInfoStateOrigin(int keyNumber, int callKind)
		{
			// If nobody subscribed, the origin notice is discarded. No fallback is attempted.
			if (this.TellaViaBasicOnCallInfoStateOriginEvent != null)
				TellaViaBasicOnCallInfoStateOriginEvent(keyNumber,callKind);
		}

		// Reason番号情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallInfoStateReasonEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Signals that reason information arrived for a key. The reason value is not an argument,
		/// so handlers only learn that new reason data exists.
		/// </summary>
		public event TellaViaBasicOnCallInfoStateReasonEventHandler TellaViaBasicOnCallInfoStateReasonEvent;
		public void TellaViaBasicDoOnCallInfoStateReason(int keyNumber, int callKind) { this.TellaViaBasicOnCallInfoStateReason(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallInfoStateReason(int keyNumber, int callKind)
		{
			// An exception thrown by a reason handler is not caught here. It reaches the caller of
			// TellaViaBasicDoOnCallInfoStateReason.
			if (this.TellaViaBasicOnCallInfoStateReasonEvent != null)
				TellaViaBasicOnCallInfoStateReasonEvent(keyNumber,callKind);
		}

		// Trunk番号情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallInfoStateTrunkEventHandler(int keyNumber, int callKind);
		/// <summary>
		/// Signals that trunk information arrived for a key. The trunk number itself is not passed;
		/// the incoming-call event carries trunkNo.
		/// </summary>
		public event TellaViaBasicOnCallInfoStateTrunkEventHandler TellaViaBasicOnCallInfoStateTrunkEvent;
		public void TellaViaBasicDoOnCallInfoStateTrunk(int keyNumber , int callKind) { this.TellaViaBasicOnCallInfoStateTrunk(keyNumber,callKind);}
		protected virtual void TellaViaBasicOnCallInfoStateTrunk(int keyNumber, int callKind)
		{
			// Subscribers run in subscription order. Adding a handler while a raise is in progress
			// does not affect that raise, because C# delegates are immutable and the invocation
			// list in use does not change.
			if (this.TellaViaBasicOnCallInfoStateTrunkEvent != null)
				TellaViaBasicOnCallInfoStateTrunkEvent(keyNumber,callKind);
		}

		// ディスプレイ表示情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="dispChar">表示文字列</param>
		/// <param name="detailStatus">バイナリパターンで表記する</param>
		/// <param name="timeDisp">一時表示の表示する時間(単位は1／2Second)</param>
		/// <param name="doubleTargetArea">ダブルターゲット表示情報 0:未処理 1:ダブルターゲット描画位置情報の先頭行から1行目を表示する 2:ダブルターゲット描画位置情報の先頭行から2行目を表示する 3:ダブルターゲット描画位置情報の先頭行から3行目を表示する</param>
		/// <param name="cursorFlashLine">文字列カーソルの点滅行</param>
		/// <param name="cursorFlashFigure">文字列カーソルの点滅桁</param>
		public delegate void TellaViaBasicOnPhoneShowDisplayEventHandler(
			string dispChar,                    string detailStatus, 
			int timeDisp,                       int doubleTargetArea,
			int cursorFlashLine, int cursorFlashFigure);
		/// <summary>
		/// Delivers text for the phone display. Per the doc, timeDisp counts half-seconds, so 6
		/// means 3 seconds. doubleTargetArea is 0 for none or 1 to 3 for the line to show. None of
		/// these values is validated here.
		/// </summary>
		public event TellaViaBasicOnPhoneShowDisplayEventHandler TellaViaBasicOnPhoneShowDisplayEvent;
		/// <summary>
		/// All six arguments are forwarded positionally. The two strings come first, then four
		/// ints, so a call site that reorders any of the ints compiles and passes wrong values.
		/// </summary>
		public void TellaViaBasicDoOnPhoneShowDisplay(
			string dispChar,                    string detailStatus, 
			int timeDisp,                       int doubleTargetArea,
			int cursorFlashLine, int cursorFlashFigure)
		{
			// Delegates to the virtual raiser with the same six values. Nothing is trimmed, padded
			// or decoded, including the bit-pattern string in detailStatus.
			this.TellaViaBasicOnPhoneShowDisplay(
				dispChar,                        detailStatus,
				timeDisp,                        doubleTargetArea,
				cursorFlashLine,  cursorFlashFigure);
		}
		/// <summary>
		/// Override point for display text. A derived class can rewrite dispChar or drop the update
		/// by not calling base.
		/// </summary>
		protected virtual void TellaViaBasicOnPhoneShowDisplay(
			string dispChar,                    string detailStatus, 
			int timeDisp,                       int doubleTargetArea,
			int cursorFlashLine, int cursorFlashFigure)
		{
			// When a display handler is attached, it gets the strings as given, so a null dispChar
			// reaches it as null. With no handler, the text update is discarded.
			if (this.TellaViaBasicOnPhoneShowDisplayEvent != null)
				TellaViaBasicOnPhoneShowDisplayEvent(
					dispChar,                        detailStatus,
					timeDisp,                        doubleTargetArea,
					cursorFlashLine,  cursorFlashFigure);
		}
		
		// ディスプレイ表示を消去
		public delegate void TellaViaBasicOnPhoneClearDisplayEventHandler();
		/// <summary>
		/// Asks subscribers to clear the display; it carries no arguments. A clear followed by a
		/// show arrives as two separate raises, in the order the triggers were called.
		/// </summary>
		public event TellaViaBasicOnPhoneClearDisplayEventHandler TellaViaBasicOnPhoneClearDisplayEvent;
		public void TellaViaBasicDoOnPhoneClearDisplay() { this.TellaViaBasicOnPhoneClearDisplay();}
		protected virtual void TellaViaBasicOnPhoneClearDisplay()
		{
			// The null check avoids NullReferenceException when no display is listening. The clear
			// request is then simply lost.
			if (this.TellaViaBasicOnPhoneClearDisplayEvent != null)
				TellaViaBasicOnPhoneClearDisplayEvent();
		}

		// Ver.4.1_V001.006
		// Ver.4.1
		// 親機キーランプ状態情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyKind">キー種別　1= FT,2= FS,3= FC</param>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）)</param>
		/// <param name="keyLampStatus">ランプ表示状態</param>
		/// <param name="keyLampColor">ランプの色</param>
		public delegate void TellaViaBasicOnPhoneStatusKeyLampEventHandler(object keyKind,object keyNumber,object keyLampStatus ,object keyLampColor);	
		/// <summary>
		/// Parent-unit key lamp state, delivered as four object-typed values. A boxed int must be
		/// unboxed as int; a handler that casts it to long throws InvalidCastException.
		/// </summary>
		public event TellaViaBasicOnPhoneStatusKeyLampEventHandler TellaViaBasicOnPhoneStatusKeyLampEvent;
		/// <summary>
		/// The boxed values are forwarded as the same references. This class neither unboxes nor
		/// type-checks them, so any type the caller chooses reaches subscribers.
		/// </summary>
		public void TellaViaBasicDoOnPhoneStatusKeyLamp(object keyKind,object keyNumber,object keyLampStatus ,object keyLampColor) { this.TellaViaBasicOnPhoneStatusKeyLamp(keyKind,keyNumber, keyLampStatus ,keyLampColor);}
		protected virtual void TellaViaBasicOnPhoneStatusKeyLamp(object keyKind,object keyNumber,object keyLampStatus ,object keyLampColor)
		{
			// With no subscriber, the key lamp update is dropped. Later subscribers cannot recover
			// the last lamp state from this class.
			if (this.TellaViaBasicOnPhoneStatusKeyLampEvent != null)
				TellaViaBasicOnPhoneStatusKeyLampEvent(keyKind,keyNumber, keyLampStatus ,keyLampColor);
		}


		// Ver.4.1
		// リモート親機キーランプ状態情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="lampStatus">ランプ表示状態</param>
		/// <param name="lampColor">ランプの色</param>
		public delegate void TellaViaBasicOnPhoneStatusLampEventHandler(int lampStatus ,int lampColor);
		/// <summary>
		/// Remote parent-unit lamp state as two plain ints, unlike the key lamp event, which uses
		/// objects. Handlers here need no casting.
		/// </summary>
		public event TellaViaBasicOnPhoneStatusLampEventHandler TellaViaBasicOnPhoneStatusLampEvent;
		public void TellaViaBasicDoOnPhoneStatusLamp(int lampStatus ,int lampColor) { this.TellaViaBasicOnPhoneStatusLamp(lampStatus , lampColor);}
		protected virtual void TellaViaBasicOnPhoneStatusLamp(int lampStatus ,int lampColor)
		{
			// Status and color are forwarded in that order. Both are int, so reversing them at a
			// call site would not be caught by the compiler.
			if (this.TellaViaBasicOnPhoneStatusLampEvent != null)
				TellaViaBasicOnPhoneStatusLampEvent(lampStatus , lampColor);
		}



		// ディスプレイ通話時間を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="dispMode">通話時間表示モード</param>
		/// <param name="dispTime">通話時間表示時間</param>
		/// <param name="hour">通話時間の表示する時の情報を、半角:2文字で表示する</param>
		/// <param name="min">通話時間の表示する分の情報を、半角:2文字で表示する</param>
		/// <param name="sec">通話時間の表示する秒の情報を、半角:2文字で表示する</param>
		/// <param name="countSet">表示/非表示の数</param>
		/// <param name="row">表示する行の位置</param>
		/// <param name="column">表示する列の位置</param>
		public delegate void TellaViaBasicOnPhoneShowTalkTimeEventHandler(int dispMode, int dispTime, 
			string hour, string min, string sec, int countSet, 
			int row, int column);
		/// <summary>
		/// Delivers talk-time display data. Per the doc, hour, minute and second are two-character
		/// strings, so 1 h 5 min 9 s would arrive as "01", "05", "09". No padding or parsing
		/// happens in this class.
		/// </summary>
		public event TellaViaBasicOnPhoneShowTalkTimeEventHandler TellaViaBasicOnPhoneShowTalkTimeEvent;
		/// <summary>
		/// Eight arguments pass straight through in declaration order: two ints, three strings,
		/// then three ints.
		/// </summary>
		public void TellaViaBasicDoOnPhoneShowTalkTime(int dispMode, int dispTime, 
			string hour, string min, string sec, int countSet, 
			int row, int column) { this.TellaViaBasicOnPhoneShowTalkTime(dispMode, dispTime, 
														hour,min,sec,countSet, 
														row,column );}
		protected virtual void TellaViaBasicOnPhoneShowTalkTime(int dispMode, int dispTime, 
			string hour, string min, string sec, int countSet, 
			int row, int column)
		{
			// If no one listens, the talk-time update is discarded; no timer here keeps counting
			// on its own.
			if (this.TellaViaBasicOnPhoneShowTalkTimeEvent != null)
				TellaViaBasicOnPhoneShowTalkTimeEvent(dispMode, dispTime, 
				hour, min, sec, countSet, 
				row, column);
		}

		// 日付情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="timeKind">時間区別</param>
		/// <param name="year">年</param>
		/// <param name="month">月</param>
		/// <param name="day">日</param>
		/// <param name="hour">時</param>
		/// <param name="min">分</param>
		/// <param name="sec">秒</param>
		/// <param name="week">週</param>
		public delegate void TellaViaBasicOnPhoneDateTimeEventHandler(int timeKind, int year, int month, int day,
			int hour,int min,int sec,int week);
		/// <summary>
		/// Delivers a date and time as separate ints. No calendar check is done, so month 13 or day
		/// 0 reaches subscribers unchanged, and constructing a DateTime from such values in a
		/// handler would throw.
		/// </summary>
		public event TellaViaBasicOnPhoneDateTimeEventHandler TellaViaBasicOnPhoneDateTimeEvent;
		/// <summary>
		/// All eight ints are forwarded positionally. hour, min, sec and week follow the date parts
		/// in the same order as the delegate.
		/// </summary>
		public void TellaViaBasicDoOnPhoneDateTime(int timeKind, int year, int month, int day,
			int hour,int min,int sec,int week) { this.TellaViaBasicOnPhoneDateTime(timeKind, year, month, day,
																									hour,min,sec,week);		}
		protected virtual void TellaViaBasicOnPhoneDateTime(int timeKind, int year, int month, int day,
			int hour,int min,int sec,int week)
		{
			// Handlers run synchronously. A handler that updates a clock display does so before
			// this call returns to the sender.
			if (this.TellaViaBasicOnPhoneDateTimeEvent != null)
				TellaViaBasicOnPhoneDateTimeEvent(timeKind, year, month, day,
				hour, min, sec, week);
		}

		// 時間の表示の行の設定を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="dispLine">ダイヤルされた番号、日付時刻、第2表示の何れかを設定</param>
		public delegate void TellaViaBasicOnTimeFormatEventHandler(int dispLine);
		/// <summary>
		/// Reports which display line is used for the time. Per the doc it is one of dialed number,
		/// date/time or secondary display, but the int is not mapped or checked here.
		/// </summary>
		public event TellaViaBasicOnTimeFormatEventHandler TellaViaBasicOnTimeFormatEvent;
		public void TellaViaBasicDoOnTimeFormat(int dispLine) { this.TellaViaBasicOnTimeFormat(dispLine);}
		protected virtual void TellaViaBasicOnTimeFormat(int dispLine)
		{
			// The null check keeps an unsubscribed time-format notice from throwing.
			if (this.TellaViaBasicOnTimeFormatEvent != null)
				TellaViaBasicOnTimeFormatEvent(dispLine);
		}

		// ログオフ要因発生
		/// <summary>
		/// 
		/// </summary>
		/// <param name="reason">ログオフ要因</param>
		public delegate void TellaViaBasicOnLogoutEventHandler(int reason);
		/// <summary>
		/// Reports that a logoff cause occurred, carrying the reason as an int. The session is not
		/// cleared here; any logout handling belongs to subscribers.
		/// </summary>
		public event TellaViaBasicOnLogoutEventHandler TellaViaBasicOnLogoutEvent;
		public void TellaViaBasicDoOnLogout(int reason) { this.TellaViaBasicOnLogout(reason);}
		protected virtual void TellaViaBasicOnLogout(int reason)
		{
			// If a logout handler throws, later logout handlers are skipped for this notice.
			// Teardown spread over several subscribers may then stop partway.
			if (this.TellaViaBasicOnLogoutEvent != null)
				TellaViaBasicOnLogoutEvent(reason);
		}

		// ダイヤル要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		/// <param name="keyNumber">要求を行ったキー番号</param>
		public delegate void TellaViaBasicOnMakeCallResultEventHandler(int requestId, int result, int keyNumber);
		/// <summary>
		/// Result of a make-call request. requestId lets a handler match it to the request that
		/// caused it, but this class keeps no table of pending requests, so unmatched or duplicate
		/// ids reach subscribers unchanged.
		/// </summary>
		public event TellaViaBasicOnMakeCallResultEventHandler TellaViaBasicOnMakeCallResultEvent;
		/// <summary>
		/// The result int is forwarded without interpretation. Success and failure are told apart
		/// only by subscribers.
		/// </summary>
		public void TellaViaBasicDoOnMakeCallResult(int requestId, int result, int keyNumber) { this.TellaViaBasicOnMakeCallResult(requestId, result, keyNumber);}
		protected virtual void TellaViaBasicOnMakeCallResult(int requestId, int result, int keyNumber)
		{
			if (this.TellaViaBasicOnMakeCallResultEvent != null)
				TellaViaBasicOnMakeCallResultEvent(requestId, result, keyNumber);
		}

		// ダイヤル要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		/// <param name="keyNumber">要求を行ったキー番号</param>
		public delegate void TellaViaBasicOnDialResultEventHandler(int requestId, int result, int keyNumber);
		/// <summary>
		/// Result of a dial request, with the same three-int shape as the make-call result. A
		/// handler method with that signature can be attached to both events, but a delegate
		/// instance of one type cannot be assigned to the other's event.
		/// </summary>
		public event TellaViaBasicOnDialResultEventHandler TellaViaBasicOnDialResultEvent;
		public void TellaViaBasicDoOnDialResult(int requestId, int result, int keyNumber) { this.TellaViaBasicOnDialResult(requestId, result, keyNumber);}
		protected virtual void TellaViaBasicOnDialResult(int requestId, int result, int keyNumber)
		{
			// If no dial-result handler is attached, the outcome is lost and nothing here times
			// out the request.
			if (this.TellaViaBasicOnDialResultEvent != null)
				TellaViaBasicOnDialResultEvent(requestId, result, keyNumber);
		}

		// 保留要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		/// <param name="holdType">宅内１次保留／宅内２次保留／会議保留／主保留の通知</param>
		public delegate void TellaViaBasicOnHoldResultEventHandler(int requestId, int result, int holdType);
		/// <summary>
		/// Result of a hold request. The third value is holdType, not keyNumber; per the doc it
		/// tells which kind of hold was applied, and it is forwarded without checking.
		/// </summary>
		public event TellaViaBasicOnHoldResultEventHandler TellaViaBasicOnHoldResultEvent;
		public void TellaViaBasicDoOnHoldResult(int requestId, int result, int holdType) { this.TellaViaBasicOnHoldResult(requestId, result, holdType);}
		protected virtual void TellaViaBasicOnHoldResult(int requestId, int result, int holdType)
		{
			// Subscribers see results in the order the triggers are called. No reordering by
			// requestId happens here.
			if (this.TellaViaBasicOnHoldResultEvent != null)
				TellaViaBasicOnHoldResultEvent(requestId, result, holdType);
		}

		// 応答要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		/// <param name="keyNumber">要求を行ったキー番号</param>
		public delegate void TellaViaBasicOnAnswerResultEventHandler(int requestId, int result, int keyNumber);
		/// <summary>
		/// Result of an answer request, carrying the key that made the request. This confirms the
		/// request, which may be raised separately from the Connected state notice.
		/// </summary>
		public event TellaViaBasicOnAnswerResultEventHandler TellaViaBasicOnAnswerResultEvent;
		public void TellaViaBasicDoOnAnswerResult(int requestId, int result, int keyNumber) { this.TellaViaBasicOnAnswerResult(requestId, result, keyNumber);}
		protected virtual void TellaViaBasicOnAnswerResult(int requestId, int result, int keyNumber)
		{
			// An exception in an answer-result handler propagates to the caller of
			// TellaViaBasicDoOnAnswerResult.
			if (this.TellaViaBasicOnAnswerResultEvent != null)
				TellaViaBasicOnAnswerResultEvent(requestId, result, keyNumber);
		}

		// 会議準備要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		/// <param name="keyNumber">要求を行ったキー番号</param>
		public delegate void TellaViaBasicOnPrepareAddToConferenceResultEventHandler(int requestId, int result, int keyNumber);
		/// <summary>
		/// Result of the request that prepares adding a party to a conference. It precedes, but is
		/// separate from, the add-to-conference result further down.
		/// </summary>
		public event TellaViaBasicOnPrepareAddToConferenceResultEventHandler TellaViaBasicOnPrepareAddToConferenceResultEvent;
		public void TellaViaBasicDoOnPrepareAddToConferenceResult(int requestId, int result, int keyNumber) { this.TellaViaBasicOnPrepareAddToConferenceResult(requestId, result, keyNumber);}
		protected virtual void TellaViaBasicOnPrepareAddToConferenceResult(int requestId, int result, int keyNumber)
		{
			// With no subscriber the preparation result is dropped. A flow waiting on it would not
			// be told.
			if (this.TellaViaBasicOnPrepareAddToConferenceResultEvent != null)
				TellaViaBasicOnPrepareAddToConferenceResultEvent(requestId, result, keyNumber);
		}

		// 会議要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		/// <param name="keyNumber">要求を行ったキー番号</param>
		public delegate void TellaViaBasicOnSetupConferenceResultEventHandler(int requestId, int result, int keyNumber);
		/// <summary>
		/// Result of a conference setup request, with the requesting key as the third value.
		/// </summary>
		public event TellaViaBasicOnSetupConferenceResultEventHandler TellaViaBasicOnSetupConferenceResultEvent;
		public void TellaViaBasicDoOnSetupConferenceResult(int requestId, int result, int keyNumber) { this.TellaViaBasicOnSetupConferenceResult(requestId, result, keyNumber);}
		protected virtual void TellaViaBasicOnSetupConferenceResult(int requestId, int result, int keyNumber)
		{
			// Handlers are invoked in subscription order on the raising thread.
			if (this.TellaViaBasicOnSetupConferenceResultEvent != null)
				TellaViaBasicOnSetupConferenceResultEvent(requestId, result, keyNumber);
		}

		// 転送要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		/// <param name="forwardMode">転送方法</param>
		/// <param name="setMode">設定／解除の区別</param>
		/// <param name="destNumber">転送先番号</param>
		/// <param name="numRingsNoAnswer">無応答鳴動回数</param>
		public delegate void TellaViaBasicOnForwardResultEventHandler(int requestId, int result, 
			object forwardMode, object setMode, object destNumber, int numRingsNoAnswer);
		
		/// <summary>
		/// Result of a forwarding request. Mode, set/clear flag and destination arrive as objects,
		/// and the ring count for no-answer as an int. A handler must cast the objects to whatever
		/// type the caller supplied.
		/// </summary>
		public event TellaViaBasicOnForwardResultEventHandler TellaViaBasicOnForwardResultEvent;
		/// <summary>
		/// All six values are forwarded as given. Boxed values and references are passed through,
		/// not copied or converted.
		/// </summary>
		public void TellaViaBasicDoOnForwardResult(int requestId, int result, 
			object forwardMode, object setMode, object destNumber, int numRingsNoAnswer) 
		{ this.TellaViaBasicOnForwardResult(requestId, result, 
											forwardMode, setMode, destNumber, numRingsNoAnswer);}
		
		protected virtual void TellaViaBasicOnForwardResult(int requestId, int result, 
			object forwardMode, object setMode, object destNumber, int numRingsNoAnswer)
		{
			// If no forward-result handler is attached, the outcome and the destination it names
			// are discarded.
			if (this.TellaViaBasicOnForwardResultEvent != null)
				TellaViaBasicOnForwardResultEvent(requestId, result, 
				forwardMode, setMode, destNumber, numRingsNoAnswer);
		}

		// 駐機要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		/// <param name="parkNumber">駐機番号</param>
		public delegate void TellaViaBasicOnParkResultEventHandler(int requestId, int result, int parkNumber);
		/// <summary>
		/// Result of a park request. The third value is the park number assigned, not a key number,
		/// so a handler that later unparks must keep it.
		/// </summary>
		public event TellaViaBasicOnParkResultEventHandler TellaViaBasicOnParkResultEvent;
		public void TellaViaBasicDoOnParkResult(int requestId, int result, int parkNumber) { this.TellaViaBasicOnParkResult(requestId, result, parkNumber);}
		protected virtual void TellaViaBasicOnParkResult(int requestId, int result, int parkNumber)
		{
			// This class does not store the park number; once handlers have run, it is gone unless
			// a subscriber recorded it.
			if (this.TellaViaBasicOnParkResultEvent != null)
				TellaViaBasicOnParkResultEvent(requestId, result, parkNumber);
		}

		// 駐機解除要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		/// <param name="keyNumber">要求を行ったキー番号</param>
		public delegate void TellaViaBasicOnUnparkResultEventHandler(int requestId, int result, int keyNumber);
		/// <summary>
		/// Result of an unpark request, carrying the key that made the request instead of a park
		/// number.
		/// </summary>
		public event TellaViaBasicOnUnparkResultEventHandler TellaViaBasicOnUnparkResultEvent;
		public void TellaViaBasicDoOnUnparkResult(int requestId, int result, int keyNumber) { this.TellaViaBasicOnUnparkResult(requestId, result, keyNumber);}
		protected virtual void TellaViaBasicOnUnparkResult(int requestId, int result, int keyNumber)
		{
			// The null check lets this be raised safely before any handler exists.
			if (this.TellaViaBasicOnUnparkResultEvent != null)
				TellaViaBasicOnUnparkResultEvent(requestId, result, keyNumber);
		}

		// ピックアップ要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		/// <param name="keyNumber">要求を行ったキー番号</param>
		public delegate void TellaViaBasicOnPickupResultEventHandler(int requestId, int result, int keyNumber);
		/// <summary>
		/// Result of a pickup request, carrying the requesting key.
		/// </summary>
		public event TellaViaBasicOnPickupResultEventHandler TellaViaBasicOnPickupResultEvent;
		public void TellaViaBasicDoOnPickupResult(int requestId, int result, int keyNumber) { this.TellaViaBasicOnPickupResult(requestId, result, keyNumber);}
		protected virtual void TellaViaBasicOnPickupResult(int requestId, int result, int keyNumber)
		{
			// Handlers run synchronously, so a pickup handler that updates UI does so on whatever
			// thread raised the result.
			if (this.TellaViaBasicOnPickupResultEvent != null)
				TellaViaBasicOnPickupResultEvent(requestId, result, keyNumber);
		}

		// 切断要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaBasicOnDropResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of a drop request. It carries only requestId and result, with no key, so a
		/// handler has to map the id back to a key itself.
		/// </summary>
		public event TellaViaBasicOnDropResultEventHandler TellaViaBasicOnDropResultEvent;
		public void TellaViaBasicDoOnDropResult(int requestId, int result) { this.TellaViaBasicOnDropResult(requestId, result);}
		protected virtual void TellaViaBasicOnDropResult(int requestId, int result)
		{
			// If no one listens, the drop result vanishes. The call may already have reached a
			// disconnected state that is reported separately.
			if (this.TellaViaBasicOnDropResultEvent != null)
				TellaViaBasicOnDropResultEvent(requestId, result);
		}

		// 保留解除要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaBasicOnUnholdResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of an unhold request, again only requestId and result.
		/// </summary>
		public event TellaViaBasicOnUnholdResultEventHandler TellaViaBasicOnUnholdResultEvent;
		public void TellaViaBasicDoOnUnholdResult(int requestId, int result) { this.TellaViaBasicOnUnholdResult(requestId, result);}
		protected virtual void TellaViaBasicOnUnholdResult(int requestId, int result)
		{
			// An exception in an unhold-result handler is not caught and reaches the caller.
			if (this.TellaViaBasicOnUnholdResultEvent != null)
				TellaViaBasicOnUnholdResultEvent(requestId, result);
		}

		// 切替準備要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaBasicOnSetupTransferResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of the setup step of a transfer. The completion result arrives later through its
		/// own event, and this class does not tie the two together.
		/// </summary>
		public event TellaViaBasicOnSetupTransferResultEventHandler TellaViaBasicOnSetupTransferResultEvent;
		public void TellaViaBasicDoOnSetupTransferResult(int requestId, int result) { this.TellaViaBasicOnSetupTransferResult(requestId, result);}
		protected virtual void TellaViaBasicOnSetupTransferResult(int requestId, int result)
		{
			// The two values are forwarded in order, requestId first. Both are int, so a swap at a
			// call site compiles.
			if (this.TellaViaBasicOnSetupTransferResultEvent != null)
				TellaViaBasicOnSetupTransferResultEvent(requestId, result);
		}

		// 切替依頼要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaBasicOnCompleteTransferResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of completing a transfer set up earlier. Matching it to the setup request depends
		/// on the requestId values the caller supplies.
		/// </summary>
		public event TellaViaBasicOnCompleteTransferResultEventHandler TellaViaBasicOnCompleteTransferResultEvent;
		public void TellaViaBasicDoOnCompleteTransferResult(int requestId, int result) { this.TellaViaBasicOnCompleteTransferResult(requestId, result);}
		protected virtual void TellaViaBasicOnCompleteTransferResult(int requestId, int result)
		{
			// When no handler is attached, the completion result is dropped.
			if (this.TellaViaBasicOnCompleteTransferResultEvent != null)
				TellaViaBasicOnCompleteTransferResultEvent(requestId, result);
		}

		// 直接転送要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaBasicOnBlindTransferResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of a blind transfer request, which uses one step rather than the setup and
		/// complete pair above.
		/// </summary>
		public event TellaViaBasicOnBlindTransferResultEventHandler TellaViaBasicOnBlindTransferResultEvent;
		public void TellaViaBasicDoOnBlindTransferResult(int requestId, int result) { this.TellaViaBasicOnBlindTransferResult(requestId, result);}
		protected virtual void TellaViaBasicOnBlindTransferResult(int requestId, int result)
		{
			// Subscribers are called in the order they subscribed.
			if (this.TellaViaBasicOnBlindTransferResultEvent != null)
				TellaViaBasicOnBlindTransferResultEvent(requestId, result);
		}

		// 転送依頼要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaBasicOnRedirectResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of a redirect request, with only requestId and result.
		/// </summary>
		public event TellaViaBasicOnRedirectResultEventHandler TellaViaBasicOnRedirectResultEvent;
		public void TellaViaBasicDoOnRedirectResult(int requestId, int result) { this.TellaViaBasicOnRedirectResult(requestId, result);}
		protected virtual void TellaViaBasicOnRedirectResult(int requestId, int result)
		{
			// The null check avoids throwing when nothing handles redirect results.
			if (this.TellaViaBasicOnRedirectResultEvent != null)
				TellaViaBasicOnRedirectResultEvent(requestId, result);
		}

		// 保留交互要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaBasicOnSwapHoldResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of a request to swap between held and active calls.
		/// </summary>
		public event TellaViaBasicOnSwapHoldResultEventHandler TellaViaBasicOnSwapHoldResultEvent;
		public void TellaViaBasicDoOnSwapHoldResult(int requestId, int result) { this.TellaViaBasicOnSwapHoldResult(requestId, result);}
		protected virtual void TellaViaBasicOnSwapHoldResult(int requestId, int result)
		{
			// A swap-hold handler runs before this call returns. Per-key state should be updated
			// from the state events that follow, not assumed from this result.
			if (this.TellaViaBasicOnSwapHoldResultEvent != null)
				TellaViaBasicOnSwapHoldResultEvent(requestId, result);
		}

		// 会議参加要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaBasicOnAddToConferenceResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of adding a party to a conference, the step after the preparation result above.
		/// </summary>
		public event TellaViaBasicOnAddToConferenceResultEventHandler TellaViaBasicOnAddToConferenceResultEvent;
		public void TellaViaBasicDoOnAddToConferenceResult(int requestId, int result) { this.TellaViaBasicOnAddToConferenceResult(requestId, result);}
		protected virtual void TellaViaBasicOnAddToConferenceResult(int requestId, int result)
		{
			// If a handler throws, the remaining add-to-conference handlers are skipped for this
			// result.
			if (this.TellaViaBasicOnAddToConferenceResultEvent != null)
				TellaViaBasicOnAddToConferenceResultEvent(requestId, result);
		}

		// 暗号化通話要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaBasicOnSecureCallResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of a secure call request, with no key or detail beyond the result code.
		/// </summary>
		public event TellaViaBasicOnSecureCallResultEventHandler TellaViaBasicOnSecureCallResultEvent;
		public void TellaViaBasicDoOnSecureCallResult(int requestId, int result) { this.TellaViaBasicOnSecureCallResult(requestId, result);}
		protected virtual void TellaViaBasicOnSecureCallResult(int requestId, int result)
		{
			// An unsubscribed secure-call result is discarded silently.
			if (this.TellaViaBasicOnSecureCallResultEvent != null)
				TellaViaBasicOnSecureCallResultEvent(requestId, result);
		}

		// CompleteCallパイロットランプ指定要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaBasicOnCompleteCallResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of setting the CompleteCall pilot lamp, as the comment above names it.
		/// </summary>
		public event TellaViaBasicOnCompleteCallResultEventHandler TellaViaBasicOnCompleteCallResultEvent;
		public void TellaViaBasicDoOnCompleteCallResult(int requestId, int result) { this.TellaViaBasicOnCompleteCallResult(requestId, result);}
		protected virtual void TellaViaBasicOnCompleteCallResult(int requestId, int result)
		{
			// Handlers run synchronously, in subscription order.
			if (this.TellaViaBasicOnCompleteCallResultEvent != null)
				TellaViaBasicOnCompleteCallResultEvent(requestId, result);
		}

		// UnCompleteCallパイロットランプ指定要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaBasicOnUncompleteCallResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of the UnCompleteCall pilot lamp request, which pairs with the CompleteCall
		/// result above as a separate event.
		/// </summary>
		public event TellaViaBasicOnUncompleteCallResultEventHandler TellaViaBasicOnUncompleteCallResultEvent;
		public void TellaViaBasicDoOnUncompleteCallResult(int requestId, int result) { this.TellaViaBasicOnUncompleteCallResult(requestId, result);}
		protected virtual void TellaViaBasicOnUncompleteCallResult(int requestId, int result)
		{
			// The null check guards against no subscribers. The result is dropped in that case.
			if (this.TellaViaBasicOnUncompleteCallResultEvent != null)
				TellaViaBasicOnUncompleteCallResultEvent(requestId, result);
		}

		// BreakIn要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaBasicOnBreakInResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of a break-in request, with requestId and result only.
		/// </summary>
		public event TellaViaBasicOnBreakInResultEventHandler TellaViaBasicOnBreakInResultEvent;
		public void TellaViaBasicDoOnBreakInResult(int requestId, int result) { this.TellaViaBasicOnBreakInResult(requestId, result);}
		protected virtual void TellaViaBasicOnBreakInResult(int requestId, int result)
		{
			// An exception from a break-in handler propagates out of
			// TellaViaBasicDoOnBreakInResult.
			if (this.TellaViaBasicOnBreakInResultEvent != null)
				TellaViaBasicOnBreakInResultEvent(requestId, result);
		}

		// 再転送情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="callKind">発着信区別 EPT_TELIFPARAM_CALLEDKIND_XXX</param>
		public delegate void TellaViaBasicOnCallInfoStateRedirectionIdEventHandler(int keyNumber , int callKind);
		/// <summary>
		/// Re-forward information notice for a key. It has the same signature as the RedirectingId
		/// event above but is a separate event, so each needs its own subscription.
		/// </summary>
		public event TellaViaBasicOnCallInfoStateRedirectionIdEventHandler TellaViaBasicOnCallInfoStateRedirectionIdEvent;
		/// <summary>
		/// Both ints pass through in the order keyNumber, callKind.
		/// </summary>
		public void TellaViaBasicDoOnCallInfoStateRedirectionId(int keyNumber , int callKind) { this.TellaViaBasicOnCallInfoStateRedirectionId(keyNumber , callKind);}
		protected virtual void TellaViaBasicOnCallInfoStateRedirectionId(int keyNumber , int callKind)
		{
			// No subscriber means the redirection notice is lost.
			if (this.TellaViaBasicOnCallInfoStateRedirectionIdEvent != null)
				TellaViaBasicOnCallInfoStateRedirectionIdEvent(keyNumber , callKind);
		}

		// Ver.5.1,Ver.5.1_V001.006
		// キーアイコン状態情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyKind">キー種別　1= FT/2= FS/3= FC</param>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="iconNumber">キーアイコン番号</param>
		/// <param name="dispFigure">アイコンの桁位置</param>
		/// <param name="keyIconStatus">アイコン表示状態</param>
		/// <param name="keyIconColor">アイコンの色</param>
		public delegate void TellaViaBasicOnPhoneStatusKeyIconEventHandler(int keyKind,int keyNumber,int iconNumber,int dispFigure ,int keyIconStatus ,int keyIconColor);
		/// <summary>
		/// Key icon state for one key, as six ints. Per the doc, keyKind 1 to 3 names the key
		/// family and dispFigure the icon's column. None of this is range-checked here.
		/// </summary>
		public event TellaViaBasicOnPhoneStatusKeyIconEventHandler TellaViaBasicOnPhoneStatusKeyIconEvent;
		/// <summary>
		/// The six values are forwarded in declaration order. Because all are int, a reordered call
		/// site compiles and silently misroutes values.
		/// </summary>
		public void TellaViaBasicDoOnPhoneStatusKeyIcon(int keyKind,int keyNumber,int iconNumber,int dispFigure ,int keyIconStatus ,int keyIconColor)
		{
			// The body only delegates to the virtual raiser, so overriding the raiser covers every
			// path into this event.
			this.TellaViaBasicOnPhoneStatusKeyIcon(keyKind,keyNumber,iconNumber,dispFigure,keyIconStatus ,keyIconColor);
		}
		protected virtual void TellaViaBasicOnPhoneStatusKeyIcon(int keyKind,int keyNumber,int iconNumber,int dispFigure,int keyIconStatus ,int keyIconColor)
		{
			// If no handler is attached, the icon update is dropped and not remembered.
			if (this.TellaViaBasicOnPhoneStatusKeyIconEvent != null)
				TellaViaBasicOnPhoneStatusKeyIconEvent(keyKind,keyNumber,iconNumber ,dispFigure,keyIconStatus ,keyIconColor);
		}

		// キーディスプレイ表示情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyKind">キー種別　1= FT/2= FS/3= FC</param>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="keyDispChar">表示文字列</param>
		/// <param name="keyDetailStatus">文字列カーソル表示状態。maximum15Byte. </param>
		public delegate void TellaViaBasicOnPhoneStatusKeyDisplayEventHandler(int keyKind,int keyNumber,string keyDispChar,string keyDetailStatus);
		/// <summary>
		/// Key display text for one key. Per the doc, keyDetailStatus is at most 15 bytes, but no
		/// length check is made here, so longer strings reach subscribers unchanged.
		/// </summary>
		public event TellaViaBasicOnPhoneStatusKeyDisplayEventHandler TellaViaBasicOnPhoneStatusKeyDisplayEvent;
		/// <summary>
		/// The two strings are forwarded as the same references; a null for either reaches
		/// subscribers as null.
		/// </summary>
		public void TellaViaBasicDoOnPhoneStatusKeyDisplay(int keyKind,int keyNumber,string keyDispChar,string keyDetailStatus)
		{
			this.TellaViaBasicOnPhoneStatusKeyDisplay(keyKind,keyNumber,keyDispChar,keyDetailStatus);
		}
		protected virtual void TellaViaBasicOnPhoneStatusKeyDisplay(int keyKind,int keyNumber,string keyDispChar,string keyDetailStatus)
		{
			// Handlers run on the raising thread. A display handler that touches UI objects must
			// deal with that thread itself.
			if (this.TellaViaBasicOnPhoneStatusKeyDisplayEvent != null)
				TellaViaBasicOnPhoneStatusKeyDisplayEvent(keyKind,keyNumber,keyDispChar,keyDetailStatus);
		}

		// ディスプレイ表示確定情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="pageNumber">ページ番号</param>
		public delegate void TellaViaBasicOnDisplayPageDesilessEventHandler(int pageNumber);
		/// <summary>
		/// Notice that a display page is fixed, carrying the page number as an int.
		/// </summary>
		public event TellaViaBasicOnDisplayPageDesilessEventHandler TellaViaBasicOnDisplayPageDesilessEvent;
		/// <summary>
		/// This is a direct pass-through of the page number to the virtual raiser.
		/// </summary>
		public void	TellaViaBasicDoOnDisplayPageDesiless(int pageNumber){this.TellaViaBasicOnDisplayPageDesiless(pageNumber);}
		protected virtual void TellaViaBasicOnDisplayPageDesiless(int pageNumber)
		{
			// When nobody listens, the page confirmation is discarded.
			if (this.TellaViaBasicOnDisplayPageDesilessEvent != null)
				TellaViaBasicOnDisplayPageDesilessEvent(pageNumber);
		}

		//転送先情報変更通知
		public delegate void TellaViaBasicOnForwardInfoEventHandler();
		/// <summary>
		/// Parameterless notice that forwarding destination settings changed. Subscribers must
		/// fetch the new settings themselves, because none are passed.
		/// </summary>
		public event TellaViaBasicOnForwardInfoEventHandler TellaViaBasicOnForwardInfoEvent;
		/// <summary>
		/// Calling this twice in a row raises the event twice; no coalescing happens here.
		/// </summary>
		public void	TellaViaBasicDoOnForwardInfo(){this.TellaViaBasicOnForwardInfo();}
		protected virtual void TellaViaBasicOnForwardInfo()
		{
			// The null check keeps a change notice from throwing when no handler exists.
			if (this.TellaViaBasicOnForwardInfoEvent != null)
				TellaViaBasicOnForwardInfoEvent();
		}

		// 着信情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="state">着信端末の状態 0：特に状態の変更はない 1：着信中 2：通話中 3：保留中１次 4：保留中２次 5：転送呼出し中 6：会議中 7：不明状態</param>
		/// <param name="origin">発着信種別  0：内線 1：外線 255：不明</param>
		/// <param name="trunkNo">外線状態は、外線番号　１〜９９９９８ 内線状態は、０ ７桁局数字の場合：不可視 ユニバーサルサーバ時：0 不明時：255</param>
		/// <param name="callerId">相手先電話番号を通知</param>
		public delegate void TellaViaBasicOnIncomingCallEventHandler(int state,int origin,int trunkNo,string callerId);
		/// <summary>
		/// Incoming call details. Per the doc, state runs 0 to 7 and origin is 0 internal, 1
		/// external or 255 unknown, so origin 255 arrives just like 0 or 1. callerId is a string
		/// forwarded as given, including null.
		/// </summary>
		public event TellaViaBasicOnIncomingCallEventHandler TellaViaBasicOnIncomingCallEvent;
		/// <summary>
		/// The four values go through in declaration order. Only callerId differs in type, so
		/// swapping any two of the three ints would still compile.
		/// </summary>
		public void TellaViaBasicDoOnIncomingCall(int state,int origin,int trunkNo,string callerId) 	{this.TellaViaBasicOnIncomingCall(state,  origin,  trunkNo,   callerId);}
		protected virtual void TellaViaBasicOnIncomingCall(int state,int origin,int trunkNo,string callerId)
		{
			// With no incoming-call subscriber, the caller details are lost for good, because this
			// class keeps none of them.
			if (this.TellaViaBasicOnIncomingCallEvent != null)
				TellaViaBasicOnIncomingCallEvent(state,  origin,  trunkNo,   callerId);
		}

		// ディスプレイ表示情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="data"> Ver.1.1 2Line対応</param>
		public delegate void TellaViaExpandOnPhoneStateDisplayEventHandler(string data);
		/// <summary>
		/// Display text delivered as a single data string, which per the doc covers two-line
		/// displays. Splitting it into lines is left to subscribers.
		/// </summary>
		public event TellaViaExpandOnPhoneStateDisplayEventHandler TellaViaExpandOnPhoneStateDisplayEvent;
		public void TellaViaExpandDoOnPhoneStateDisplay(string data) { this.TellaViaExpandOnPhoneStateDisplay(data);}
		protected virtual void TellaViaExpandOnPhoneStateDisplay(string data)
		{
			// The string is forwarded unchanged, so line breaks or padding the sender included
			// reach handlers as they are.
			if (this.TellaViaExpandOnPhoneStateDisplayEvent != null)
				TellaViaExpandOnPhoneStateDisplayEvent(data);
		}

		// LAN接続モードでのソフトフォン接続完了
		public delegate void TellaViaExpandOnPhoneStateConnectedEventHandler();
		/// <summary>
		/// Parameterless notice that the soft phone connected in LAN mode. It pairs with the
		/// disconnected event below, but no connected flag is kept here.
		/// </summary>
		public event TellaViaExpandOnPhoneStateConnectedEventHandler TellaViaExpandOnPhoneStateConnectedEvent;
		public void TellaViaExpandDoOnPhoneStateConnected() { this.TellaViaExpandOnPhoneStateConnected();}
		protected virtual void TellaViaExpandOnPhoneStateConnected()
		{
			// Handlers run immediately on the raising thread, in subscription order.
			if (this.TellaViaExpandOnPhoneStateConnectedEvent != null)
				TellaViaExpandOnPhoneStateConnectedEvent();
		}

		// LAN接続モードでのソフトフォン接続切断
		public delegate void TellaViaExpandOnPhoneStateDisConnectedEventHandler();
		/// <summary>
		/// Parameterless notice that the soft phone disconnected in LAN mode. Note the capital C in
		/// DisConnected, which every subscriber and caller must spell the same way.
		/// </summary>
		public event TellaViaExpandOnPhoneStateDisConnectedEventHandler TellaViaExpandOnPhoneStateDisConnectedEvent;
		public void TellaViaExpandDoOnPhoneStateDisConnected() { this.TellaViaExpandOnPhoneStateDisConnected();}
		protected virtual void TellaViaExpandOnPhoneStateDisConnected()
		{
			// If no handler is attached, the disconnect notice is dropped, and nothing here marks
			// the phone as offline.
			if (this.TellaViaExpandOnPhoneStateDisConnectedEvent != null)
				TellaViaExpandOnPhoneStateDisConnectedEvent();
		}

		// ボタン種別情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="functionNumber">機能番号</param>
		/// <param name="exData">拡張データ</param>
		public delegate void TellaViaExpandOnPhoneButtonInfoEventHandler(int keyNumber ,string functionNumber,string exData);
		/// <summary>
		/// Button type information for a key. The function number and extension data arrive as
		/// strings, so numeric function codes must be parsed by subscribers.
		/// </summary>
		public event TellaViaExpandOnPhoneButtonInfoEventHandler TellaViaExpandOnPhoneButtonInfoEvent;
		public void TellaViaExpandDoOnPhoneButtonInfo(int keyNumber ,string functionNumber,string exData) { this.TellaViaExpandOnPhoneButtonInfo(keyNumber, functionNumber, exData);}
		protected virtual void TellaViaExpandOnPhoneButtonInfo(int keyNumber ,string functionNumber,string exData)
		{
			// Null strings are forwarded as null. No default values are supplied.
			if (this.TellaViaExpandOnPhoneButtonInfoEvent != null)
				TellaViaExpandOnPhoneButtonInfoEvent(keyNumber, functionNumber, exData);
		}

		// ボタン状態情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="buttonState">ボタン状態</param>
		public delegate void TellaViaExpandOnPhoneButtonStateEventHandler(int keyNumber ,int buttonState);
		/// <summary>
		/// Button state for a key, as two ints that are not interpreted here.
		/// </summary>
		public event TellaViaExpandOnPhoneButtonStateEventHandler TellaViaExpandOnPhoneButtonStateEvent;
		public void TellaViaExpandDoOnPhoneButtonState(int keyNumber ,int buttonState) { this.TellaViaExpandOnPhoneButtonState(keyNumber, buttonState);}
		protected virtual void TellaViaExpandOnPhoneButtonState(int keyNumber ,int buttonState)
		{
			// An exception from a button-state handler stops later handlers and reaches the
			// caller.
			if (this.TellaViaExpandOnPhoneButtonStateEvent != null)
				TellaViaExpandOnPhoneButtonStateEvent(keyNumber, buttonState);
		}

		// ハンドセットフック状態情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="hookSwitchMode">フック状態</param>
		public delegate void TellaViaExpandOnPhoneStateHandsetHookSwitchEventHandler(int hookSwitchMode);
		/// <summary>
		/// Handset hook state as an int mode. Handset, headset and speaker each have their own hook
		/// event, so a handler that watches all three must attach three times.
		/// </summary>
		public event TellaViaExpandOnPhoneStateHandsetHookSwitchEventHandler TellaViaExpandOnPhoneStateHandsetHookSwitchEvent;
		public void TellaViaExpandDoOnPhoneStateHandsetHookSwitch(int hookSwitchMode) { this.TellaViaExpandOnPhoneStateHandsetHookSwitch( hookSwitchMode);}
		protected virtual void TellaViaExpandOnPhoneStateHandsetHookSwitch(int hookSwitchMode)
		{
			// When nobody listens, the handset hook change is discarded.
			if (this.TellaViaExpandOnPhoneStateHandsetHookSwitchEvent != null)
				TellaViaExpandOnPhoneStateHandsetHookSwitchEvent( hookSwitchMode);
		}


		// ハンドセット音量状態情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="volume">音量レベル</param>
		public delegate void TellaViaExpandOnPhoneStateHandsetVolumeEventHandler(int volume);
		/// <summary>
		/// Handset volume level as an int. No range is enforced, so out-of-range levels reach
		/// subscribers.
		/// </summary>
		public event TellaViaExpandOnPhoneStateHandsetVolumeEventHandler TellaViaExpandOnPhoneStateHandsetVolumeEvent;
		public void TellaViaExpandDoOnPhoneStateHandsetVolume(int volume) { this.TellaViaExpandOnPhoneStateHandsetVolume( volume);}
		protected virtual void TellaViaExpandOnPhoneStateHandsetVolume(int volume)
		{
			// Subscribers run synchronously; a volume slider updated here reflects the value
			// before this call returns.
			if (this.TellaViaExpandOnPhoneStateHandsetVolumeEvent != null)
				TellaViaExpandOnPhoneStateHandsetVolumeEvent( volume);
		}


		// ヘッドセットフック状態情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="hookSwitchMode">フック状態</param>
		public delegate void TellaViaExpandOnPhoneStateHeadsetHookSwitchEventHandler(int hookSwitchMode);
		/// <summary>
		/// Headset hook state, kept separate from the handset and speaker hook events.
		/// </summary>
		public event TellaViaExpandOnPhoneStateHeadsetHookSwitchEventHandler TellaViaExpandOnPhoneStateHeadsetHookSwitchEvent;
		public void TellaViaExpandDoOnPhoneStateHeadsetHookSwitch(int hookSwitchMode) { this.TellaViaExpandOnPhoneStateHeadsetHookSwitch( hookSwitchMode);}
		protected virtual void TellaViaExpandOnPhoneStateHeadsetHookSwitch(int hookSwitchMode)
		{
			// The null check prevents a throw when no headset handler is attached.
			if (this.TellaViaExpandOnPhoneStateHeadsetHookSwitchEvent != null)
				TellaViaExpandOnPhoneStateHeadsetHookSwitchEvent( hookSwitchMode);
		}

		// ヘッドセット音量状態情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="volume">音量レベル</param>
		public delegate void TellaViaExpandOnPhoneStateHeadsetVolumeEventHandler(int volume);
		/// <summary>
		/// Headset volume level, forwarded as an unchecked int.
		/// </summary>
		public event TellaViaExpandOnPhoneStateHeadsetVolumeEventHandler TellaViaExpandOnPhoneStateHeadsetVolumeEvent;
		public void TellaViaExpandDoOnPhoneStateHeadsetVolume(int volume) { this.TellaViaExpandOnPhoneStateHeadsetVolume( volume);}
		protected virtual void TellaViaExpandOnPhoneStateHeadsetVolume(int volume)
		{
			// Handlers are called in the order they subscribed.
			if (this.TellaViaExpandOnPhoneStateHeadsetVolumeEvent != null)
				TellaViaExpandOnPhoneStateHeadsetVolumeEvent( volume);
		}

		// スピーカーフック状態情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="hookSwitchMode">フック状態</param>
		public delegate void TellaViaExpandOnPhoneStateSpeakerHookSwitchEventHandler(int hookSwitchMode);
		/// <summary>
		/// Speaker hook state as an int mode.
		/// </summary>
		public event TellaViaExpandOnPhoneStateSpeakerHookSwitchEventHandler TellaViaExpandOnPhoneStateSpeakerHookSwitchEvent;
		public void TellaViaExpandDoOnPhoneStateSpeakerHookSwitch(int hookSwitchMode) { this.TellaViaExpandOnPhoneStateSpeakerHookSwitch( hookSwitchMode);}
		protected virtual void TellaViaExpandOnPhoneStateSpeakerHookSwitch(int hookSwitchMode)
		{
			// If no one listens, the speaker hook change is lost.
			if (this.TellaViaExpandOnPhoneStateSpeakerHookSwitchEvent != null)
				TellaViaExpandOnPhoneStateSpeakerHookSwitchEvent( hookSwitchMode);
		}

		// スピーカー音量状態情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="volume">音量レベル</param>
		public delegate void TellaViaExpandOnPhoneStateSpeakerVolumeEventHandler(int volume);
		/// <summary>
		/// Speaker volume level, forwarded unchecked.
		/// </summary>
		public event TellaViaExpandOnPhoneStateSpeakerVolumeEventHandler TellaViaExpandOnPhoneStateSpeakerVolumeEvent;
		public void TellaViaExpandDoOnPhoneStateSpeakerVolume(int volume) { this.TellaViaExpandOnPhoneStateSpeakerVolume( volume);}
		protected virtual void TellaViaExpandOnPhoneStateSpeakerVolume(int volume)
		{
			// An exception in a speaker-volume handler propagates to the caller of
			// TellaViaExpandDoOnPhoneStateSpeakerVolume.
			if (this.TellaViaExpandOnPhoneStateSpeakerVolumeEvent != null)
				TellaViaExpandOnPhoneStateSpeakerVolumeEvent( volume);
		}

		// ランプ動作情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="keyNumber">キー番号（0（共用内線）、1～30の数値（パーソナルキー）</param>
		/// <param name="lightPattern">発光パターン</param>
		/// <param name="color">色</param>
		public delegate void TellaViaExpandOnPhoneStateLampEventHandler(int keyNumber ,int lightPattern,int color);
		/// <summary>
		/// Lamp behavior for a key: light pattern and color as ints. This differs from the basic
		/// key lamp event, which passes objects.
		/// </summary>
		public event TellaViaExpandOnPhoneStateLampEventHandler TellaViaExpandOnPhoneStateLampEvent;
		public void TellaViaExpandDoOnPhoneStateLamp(int keyNumber ,int lightPattern,int color) { this.TellaViaExpandOnPhoneStateLamp( keyNumber, lightPattern, color);}
		protected virtual void TellaViaExpandOnPhoneStateLamp(int keyNumber ,int lightPattern,int color)
		{
			// The three ints go through in the order keyNumber, lightPattern, color.
			if (this.TellaViaExpandOnPhoneStateLampEvent != null)
				TellaViaExpandOnPhoneStateLampEvent( keyNumber, lightPattern, color);
		}

		// 着信音情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="ringMode">0 ～ 1 </param>
		/// <param name="ringVolume">0 ～ 3 ringModeが１の時のみ有効</param>
		/// <param name="ringType">０～９,超高音 ringModeが１の時のみ有効</param>
		public delegate void  TellaViaExpandOnPhoneStateRingEventHandler(int ringMode ,int ringVolume, int ringType);
		/// <summary>
		/// Ringer state. Per the doc, ringMode is 0 or 1, and ringVolume (0 to 3) and ringType
		/// apply only when ringMode is 1. The class does not clear them when ringMode is 0, so
		/// handlers must ignore them in that case themselves.
		/// </summary>
		public event TellaViaExpandOnPhoneStateRingEventHandler TellaViaExpandOnPhoneStateRingEvent;
		public void TellaViaExpandDoOnPhoneStateRing(int ringMode ,int ringVolume, int ringType) { this.TellaViaExpandOnPhoneStateRing( ringMode, ringVolume ,ringType);}
		protected virtual void TellaViaExpandOnPhoneStateRing(int ringMode ,int ringVolume, int ringType)
		{
			// When no handler is attached, the ringer change is discarded.
			if (this.TellaViaExpandOnPhoneStateRingEvent != null)
				TellaViaExpandOnPhoneStateRingEvent( ringMode, ringVolume ,ringType);
		}

		// FTP状態情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="ftpStatus">FTP動作状態</param>
		public delegate void TellaViaExpandOnFtpEventEventHandler(int ftpStatus);
		/// <summary>
		/// FTP operation status as an int, forwarded without mapping.
		/// </summary>
		public event TellaViaExpandOnFtpEventEventHandler TellaViaExpandOnFtpEventEvent;
		public void TellaViaExpandDoOnFtpEvent(int ftpStatus) { this.TellaViaExpandOnFtpEvent( ftpStatus);}
		protected virtual void TellaViaExpandOnFtpEvent(int ftpStatus)
		{
			// Handlers run on the raising thread, one after another.
			if (this.TellaViaExpandOnFtpEventEvent != null)
				TellaViaExpandOnFtpEventEvent( ftpStatus);
		}

		// 本体リストを受信（別張り着信情報の通知）
		/// <summary>
		/// 
		/// </summary>
		/// <param name="otherParties">この着信の他に着信している本体数</param>
		/// <param name="termKind">本体種別（OGP,TCP-IP接続,Others）</param>
		/// <param name="nickName">呼出し側のニックネーム</param>
		/// <param name="partyNumber">携帯端末の電話番号</param>
		/// <param name="name">本人確認名称</param>
		/// <param name="jpnSyllabary">日本語音節名称</param>
		public delegate void TellaViaExpandOnCallingPartyListEventHandler(int otherParties, object termKind, object nickName, object partyNumber, object name, object jpnSyllabary);
		/// <summary>
		/// Calling-party list for a call offered to other units. otherParties is an int count, and
		/// the five details come as objects, so any correspondence between the count and the object
		/// contents is not checked here.
		/// </summary>
		public event TellaViaExpandOnCallingPartyListEventHandler TellaViaExpandOnCallingPartyListEvent;
		/// <summary>
		/// The object arguments are passed as the same references. A handler that mutates an array
		/// it receives changes what later handlers see.
		/// </summary>
		public void TellaViaExpandDoOnCallingPartyList(int otherParties, object termKind, object nickName, object partyNumber, object name, object jpnSyllabary) { this.TellaViaExpandOnCallingPartyList( otherParties, termKind ,nickName,partyNumber,name, jpnSyllabary);}
		protected virtual void TellaViaExpandOnCallingPartyList(int otherParties, object termKind, object nickName, object partyNumber, object name, object jpnSyllabary)
		{
			// If no one listens, the party list is dropped.
			if (this.TellaViaExpandOnCallingPartyListEvent != null)
				TellaViaExpandOnCallingPartyListEvent( otherParties, termKind ,nickName,partyNumber,name, jpnSyllabary);
		}

		// 本体リスト変更通知 Ver5.2
		/// <summary>
		/// 
		/// </summary>
		/// <param name="nickName">リストを解決するための本体のニックネーム</param>
		/// <param name="loginTerminals">ログイン中の本体数</param>
		/// <param name="extensionNumber">内線番号</param>
		/// <param name="termKind">本体種別（IP-PT, ソフトフォン）</param>
		/// <param name="ipAddress">IPアドレス</param>
		/// <param name="videoSignalingPortNumber">ビデオ通話時の相手の信号ポート番号</param>
		/// <param name="myIpAddress">この本体（呼出し側）のipアドレス</param>
		/// <param name="myVideoSignalingPortNumber">この本体（呼出し側）の信号ポート番号</param>
		public delegate void TellaViaExpandOnTermInfoListEventHandler(string nickName, int loginTerminals, object extensionNumber, object termKind, object ipAddress, object videoSignalingPortNumber, object myIpAddress, object myVideoSignalingPortNumber);
		/// <summary>
		/// Terminal list change notice. Most details come as objects while nickName is a string and
		/// loginTerminals an int. The class does not verify that the objects hold loginTerminals
		/// entries.
		/// </summary>
		public event TellaViaExpandOnTermInfoListEventHandler TellaViaExpandOnTermInfoListEvent;
		/// <summary>
		/// Eight arguments are forwarded positionally. The pair ipAddress and
		/// videoSignalingPortNumber precedes the pair myIpAddress and myVideoSignalingPortNumber,
		/// and mixing them up would swap remote and local values.
		/// </summary>
		public void TellaViaExpandDoOnTermInfoList(string nickName, int loginTerminals, object extensionNumber, object termKind, object ipAddress, object videoSignalingPortNumber, object myIpAddress, object myVideoSignalingPortNumber) { this.TellaViaExpandOnTermInfoList( nickName, loginTerminals,  extensionNumber, termKind,  ipAddress,  videoSignalingPortNumber,  myIpAddress,  myVideoSignalingPortNumber);}
		protected virtual void TellaViaExpandOnTermInfoList(string nickName, int loginTerminals, object extensionNumber, object termKind, object ipAddress, object videoSignalingPortNumber, object myIpAddress, object myVideoSignalingPortNumber)
		{
			// With no subscriber, the terminal list is lost and not cached.
			if (this.TellaViaExpandOnTermInfoListEvent != null)
				TellaViaExpandOnTermInfoListEvent( nickName, loginTerminals,  extensionNumber, termKind,  ipAddress,  videoSignalingPortNumber,  myIpAddress,  myVideoSignalingPortNumber);
		}

		// 本体情報を受信 
		/// <summary>
		/// 
		/// </summary>
		/// <param name="extensionNumber">内線番号</param>
		/// <param name="termKind">本体種別（IP-PT, ソフトフォン）</param>
		/// <param name="ipAddress">IPアドレス</param>
		/// <param name="videoSignalingPortNumber">ビデオ通話時の相手の信号ポート番号</param>
		/// <param name="myIpAddress">この本体（呼出し側）のipアドレス</param>
		/// <param name="myVideoSignalingPortNumber">この本体（呼出し側）の信号ポート番号</param>
		public delegate void TellaViaExpandOnTermInfoEventHandler(string extensionNumber ,int termKind,string ipAddress ,
			int videoSignalingPortNumber, string myIpAddress, int myVideoSignalingPortNumber);
		/// <summary>
		/// Single terminal information with typed arguments: strings for extension and addresses,
		/// ints for kind and ports. Port values are not range-checked, so a value outside 0 to
		/// 65535 is passed on.
		/// </summary>
		public event TellaViaExpandOnTermInfoEventHandler TellaViaExpandOnTermInfoEvent;
		/// <summary>
		/// The remote address and port come before the local ones, in the same order as the
		/// delegate.
		/// </summary>
		public void TellaViaExpandDoOnTermInfo(string extensionNumber ,int termKind,string ipAddress , 
			int videoSignalingPortNumber, string myIpAddress, int myVideoSignalingPortNumber) { this.TellaViaExpandOnTermInfo(extensionNumber ,termKind, ipAddress ,
			videoSignalingPortNumber, myIpAddress, myVideoSignalingPortNumber);}
		protected virtual void TellaViaExpandOnTermInfo(string extensionNumber ,int termKind,string ipAddress , 
			int videoSignalingPortNumber, string myIpAddress, int myVideoSignalingPortNumber)
		{
			// Handlers are invoked in subscription order when at least one is attached.
			if (this.TellaViaExpandOnTermInfoEvent != null)
				TellaViaExpandOnTermInfoEvent(extensionNumber ,termKind, ipAddress ,
				videoSignalingPortNumber, myIpAddress, myVideoSignalingPortNumber);
		}

		// MWL点灯状態情報を受信
		public delegate void TellaViaExpandOnMessageWaitingEventHandler();
		/// <summary>
		/// Parameterless notice of the message waiting lamp state. The lamp state itself is not
		/// passed, so subscribers must look it up.
		/// </summary>
		public event TellaViaExpandOnMessageWaitingEventHandler TellaViaExpandOnMessageWaitingEvent;
		public void TellaViaExpandDoOnMessageWaiting() { this.TellaViaExpandOnMessageWaiting();}
		protected virtual void TellaViaExpandOnMessageWaiting()
		{
			// The null check makes the notice a no-op when nothing subscribed.
			if (this.TellaViaExpandOnMessageWaitingEvent != null)
				TellaViaExpandOnMessageWaitingEvent();
		}

		// ボタン制御の結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaExpandOnPhoneButtonControlResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of a button control request, requestId and result only.
		/// </summary>
		public event TellaViaExpandOnPhoneButtonControlResultEventHandler TellaViaExpandOnPhoneButtonControlResultEvent;
		public void TellaViaExpandDoOnPhoneButtonControlResult(int requestId, int result) { this.TellaViaExpandOnPhoneButtonControlResult(requestId, result);}
		protected virtual void TellaViaExpandOnPhoneButtonControlResult(int requestId, int result)
		{
			// An exception in a handler stops the rest and returns to the caller.
			if (this.TellaViaExpandOnPhoneButtonControlResultEvent != null)
				TellaViaExpandOnPhoneButtonControlResultEvent(requestId, result);
		}

		// ディスプレイ表示制御の結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaExpandOnPhoneSetDisplayResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of a display set request. Other display control results use the separate event
		/// further down.
		/// </summary>
		public event TellaViaExpandOnPhoneSetDisplayResultEventHandler TellaViaExpandOnPhoneSetDisplayResultEvent;
		public void TellaViaExpandDoOnPhoneSetDisplayResult(int requestId, int result) { this.TellaViaExpandOnPhoneSetDisplayResult(requestId, result);}
		protected virtual void TellaViaExpandOnPhoneSetDisplayResult(int requestId, int result)
		{
			// With no subscriber the display result is discarded.
			if (this.TellaViaExpandOnPhoneSetDisplayResultEvent != null)
				TellaViaExpandOnPhoneSetDisplayResultEvent(requestId, result);
		}

		// ボタン情報制御の結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaExpandOnPhoneSetButtonInfoResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of a button information set request.
		/// </summary>
		public event TellaViaExpandOnPhoneSetButtonInfoResultEventHandler TellaViaExpandOnPhoneSetButtonInfoResultEvent;
		public void TellaViaExpandDoOnPhoneSetButtonInfoResult(int requestId, int result) { this.TellaViaExpandOnPhoneSetButtonInfoResult(requestId, result);}
		protected virtual void TellaViaExpandOnPhoneSetButtonInfoResult(int requestId, int result)
		{
			// Handlers run synchronously on the raising thread.
			if (this.TellaViaExpandOnPhoneSetButtonInfoResultEvent != null)
				TellaViaExpandOnPhoneSetButtonInfoResultEvent(requestId, result);
		}

		// ハンドセット動作制御の結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaExpandOnPhoneSetHookSwitchResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of a hook switch control request. Hook state changes themselves come through the
		/// hook events above.
		/// </summary>
		public event TellaViaExpandOnPhoneSetHookSwitchResultEventHandler TellaViaExpandOnPhoneSetHookSwitchResultEvent;
		public void TellaViaExpandDoOnPhoneSetHookSwitchResult(int requestId, int result) { this.TellaViaExpandOnPhoneSetHookSwitchResult(requestId, result);}
		protected virtual void TellaViaExpandOnPhoneSetHookSwitchResult(int requestId, int result)
		{
			// If nobody listens, the hook switch result is dropped.
			if (this.TellaViaExpandOnPhoneSetHookSwitchResultEvent != null)
				TellaViaExpandOnPhoneSetHookSwitchResultEvent(requestId, result);
		}

		// ランプ動作の結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaExpandOnPhoneSetLampResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of a lamp set request.
		/// </summary>
		public event TellaViaExpandOnPhoneSetLampResultEventHandler TellaViaExpandOnPhoneSetLampResultEvent;
		public void TellaViaExpandDoOnPhoneSetLampResult(int requestId, int result) { this.TellaViaExpandOnPhoneSetLampResult(requestId, result);}
		protected virtual void TellaViaExpandOnPhoneSetLampResult(int requestId, int result)
		{
			// Subscribers are called in the order they were added.
			if (this.TellaViaExpandOnPhoneSetLampResultEvent != null)
				TellaViaExpandOnPhoneSetLampResultEvent(requestId, result);
		}

		// 着信音制御の結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaExpandOnPhoneSetRingResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of a ringer control request.
		/// </summary>
		public event TellaViaExpandOnPhoneSetRingResultEventHandler TellaViaExpandOnPhoneSetRingResultEvent;
		public void TellaViaExpandDoOnPhoneSetRingResult(int requestId, int result) { this.TellaViaExpandOnPhoneSetRingResult(requestId, result);}
		protected virtual void TellaViaExpandOnPhoneSetRingResult(int requestId, int result)
		{
			// The null check avoids a throw when no ring-result handler exists.
			if (this.TellaViaExpandOnPhoneSetRingResultEvent != null)
				TellaViaExpandOnPhoneSetRingResultEvent(requestId, result);
		}

		// 音量制御の結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaExpandOnPhoneSetVolumeResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of a volume control request. The new volume arrives, if at all, through the
		/// volume state events.
		/// </summary>
		public event TellaViaExpandOnPhoneSetVolumeResultEventHandler TellaViaExpandOnPhoneSetVolumeResultEvent;
		public void TellaViaExpandDoOnPhoneSetVolumeResult(int requestId, int result) { this.TellaViaExpandOnPhoneSetVolumeResult(requestId, result);}
		protected virtual void TellaViaExpandOnPhoneSetVolumeResult(int requestId, int result)
		{
			// An exception thrown by a handler propagates to the caller.
			if (this.TellaViaExpandOnPhoneSetVolumeResultEvent != null)
				TellaViaExpandOnPhoneSetVolumeResultEvent(requestId, result);
		}

		// MWIメッセージ制御の結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaExpandOnPhoneSetStatusMessagesResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of an MWI status message control request.
		/// </summary>
		public event TellaViaExpandOnPhoneSetStatusMessagesResultEventHandler TellaViaExpandOnPhoneSetStatusMessagesResultEvent;
		public void TellaViaExpandDoOnPhoneSetStatusMessagesResult(int requestId, int result) { this.TellaViaExpandOnPhoneSetStatusMessagesResult(requestId, result);}
		protected virtual void TellaViaExpandOnPhoneSetStatusMessagesResult(int requestId, int result)
		{
			// No subscriber means this result is lost.
			if (this.TellaViaExpandOnPhoneSetStatusMessagesResultEvent != null)
				TellaViaExpandOnPhoneSetStatusMessagesResultEvent(requestId, result);
		}

		// ディスプレイ表示制御（SetDisplay以外）の結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaExpandOnPhoneDisplayControlResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of display control requests other than SetDisplay, which has its own result event
		/// above.
		/// </summary>
		public event TellaViaExpandOnPhoneDisplayControlResultEventHandler TellaViaExpandOnPhoneDisplayControlResultEvent;
		public void TellaViaExpandDoOnPhoneDisplayControlResult(int requestId, int result) { this.TellaViaExpandOnPhoneDisplayControlResult(requestId, result);}
		protected virtual void TellaViaExpandOnPhoneDisplayControlResult(int requestId, int result)
		{
			// Handlers run in subscription order.
			if (this.TellaViaExpandOnPhoneDisplayControlResultEvent != null)
				TellaViaExpandOnPhoneDisplayControlResultEvent(requestId, result);
		}

		// リモート親機ランプ制御の結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaExpandOnPhoneLampControlResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of a remote parent-unit lamp control request.
		/// </summary>
		public event TellaViaExpandOnPhoneLampControlResultEventHandler TellaViaExpandOnPhoneLampControlResultEvent;
		public void TellaViaExpandDoOnPhoneLampControlResult(int requestId, int result) { this.TellaViaExpandOnPhoneLampControlResult(requestId, result);}
		protected virtual void TellaViaExpandOnPhoneLampControlResult(int requestId, int result)
		{
			// The null check keeps an unhandled result from throwing.
			if (this.TellaViaExpandOnPhoneLampControlResultEvent != null)
				TellaViaExpandOnPhoneLampControlResultEvent(requestId, result);
		}

		// RTP暗号化設定結果送信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="status">RTP暗号化の開始／終了を通知</param>
		public delegate void TellaViaExpandOnRtpEncryptionStatusEventHandler(int status);
		/// <summary>
		/// RTP encryption start or stop status as an int, forwarded without mapping.
		/// </summary>
		public event TellaViaExpandOnRtpEncryptionStatusEventHandler TellaViaExpandOnRtpEncryptionStatusEvent;
		public void TellaViaExpandDoOnRtpEncryptionStatus(int status) { this.TellaViaExpandOnRtpEncryptionStatus(status);}
		protected virtual void TellaViaExpandOnRtpEncryptionStatus(int status)
		{
			// If no handler is attached, the encryption status change goes unreported.
			if (this.TellaViaExpandOnRtpEncryptionStatusEvent != null)
				TellaViaExpandOnRtpEncryptionStatusEvent(status);
		}

		// 端末初期化依頼要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaExpandOnResetTerminalResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of a terminal reset request.
		/// </summary>
		public event TellaViaExpandOnResetTerminalResultEventHandler TellaViaExpandOnResetTerminalResultEvent;
		public void TellaViaExpandDoOnResetTerminalResult(int requestId, int result) { this.TellaViaExpandOnResetTerminalResult(requestId, result);}
		protected virtual void TellaViaExpandOnResetTerminalResult(int requestId, int result)
		{
			// An exception from a reset-result handler reaches the caller of
			// TellaViaExpandDoOnResetTerminalResult.
			if (this.TellaViaExpandOnResetTerminalResultEvent != null)
				TellaViaExpandOnResetTerminalResultEvent(requestId, result);
		}

		// システム時刻通知情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="year">年</param>
		/// <param name="month">月</param>
		/// <param name="day">日</param>
		/// <param name="week">曜日</param>
		/// <param name="hour">時</param>
		/// <param name="min">分</param>
		/// <param name="sec">秒</param>
		public delegate void TellaViaExpandOnSystemDateTimeEventHandler(string year, string month, string day, string week, string hour, string min, string sec);
		/// <summary>
		/// System date and time as seven strings, unlike the basic date-time event, which uses
		/// ints. Parsing, including handling empty strings, is left to subscribers.
		/// </summary>
		public event TellaViaExpandOnSystemDateTimeEventHandler TellaViaExpandOnSystemDateTimeEvent;
		/// <summary>
		/// Arguments go through in year, month, day, week, hour, min, sec order. week sits between
		/// day and hour here, which differs from the int-based event, where week comes last.
		/// </summary>
		public void TellaViaExpandDoOnSystemDateTime(string year, string month, string day, string week, string hour, string min, string sec) { this.TellaViaExpandOnSystemDateTime(year, month, day, week, hour, min, sec);}
		protected virtual void TellaViaExpandOnSystemDateTime(string year, string month, string day, string week, string hour, string min, string sec)
		{
			// When nobody listens, the time update is dropped.
			if (this.TellaViaExpandOnSystemDateTimeEvent != null)
				TellaViaExpandOnSystemDateTimeEvent(year, month, day, week, hour, min, sec);
		}

		// ショートカットアイコン情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="iconType">アイコン種別</param>
		/// <param name="iconIndicate">アイコン表示状態</param>
		public delegate void TellaViaExpandOnShortcutIconUpdateEventHandler(int iconType ,int iconIndicate);
		/// <summary>
		/// Shortcut icon update: icon type and display state as ints.
		/// </summary>
		public event TellaViaExpandOnShortcutIconUpdateEventHandler TellaViaExpandOnShortcutIconUpdateEvent;
		public void TellaViaExpandDoOnShortcutIconUpdate(int iconType ,int iconIndicate) { this.TellaViaExpandOnShortcutIconUpdate( iconType , iconIndicate);}
		protected virtual void TellaViaExpandOnShortcutIconUpdate(int iconType ,int iconIndicate)
		{
			// Handlers run synchronously in subscription order.
			if (this.TellaViaExpandOnShortcutIconUpdateEvent != null)
				TellaViaExpandOnShortcutIconUpdateEvent( iconType , iconIndicate);
		}

		// ハンドセットオフフック要求情報を受信(V4.1)
		public delegate void TellaViaExpandOnPhoneStateOffhookRequestEventHandler();
		/// <summary>
		/// Parameterless request for the handset to go off-hook. This class only announces it;
		/// acting on it is up to subscribers.
		/// </summary>
		public event TellaViaExpandOnPhoneStateOffhookRequestEventHandler TellaViaExpandOnPhoneStateOffhookRequestEvent;
		public void TellaViaExpandDoOnPhoneStateOffhookRequest() { this.TellaViaExpandOnPhoneStateOffhookRequest();}
		protected virtual void TellaViaExpandOnPhoneStateOffhookRequest()
		{
			// With no subscriber the request is silently ignored.
			if (this.TellaViaExpandOnPhoneStateOffhookRequestEvent != null)
				TellaViaExpandOnPhoneStateOffhookRequestEvent();
		}
		//================================================================================
		//================================================================================
		// システムボイスメール機能
		//================================================================================
		//================================================================================
		// 留守番メッセージ再生終了通知
		public delegate void TellaViaExpSystemVmOnFinishPlayingVmMessageEventHandler();
		/// <summary>
		/// Parameterless notice that voice-mail playback finished.
		/// </summary>
		public event TellaViaExpSystemVmOnFinishPlayingVmMessageEventHandler TellaViaExpSystemVmOnFinishPlayingVmMessageEvent;
		public void TellaViaExpSystemVmDoOnFinishPlayingVmMessage() { this.TellaViaExpSystemVmOnFinishPlayingVmMessage();}
		protected virtual void TellaViaExpSystemVmOnFinishPlayingVmMessage()
		{
			// The null check lets playback end quietly when no player UI is subscribed.
			if (this.TellaViaExpSystemVmOnFinishPlayingVmMessageEvent != null)
				TellaViaExpSystemVmOnFinishPlayingVmMessageEvent();
		}

		// 留守番メッセージ録音終了通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="state">留守番メッセージ録音終了後の処理モード</param>
		/// <param name="boxNo">ボックス番号</param>
		/// <param name="messageNo">メッセージ番号</param>
		/// <param name="dateTime">録音した日時</param>
		/// <param name="information">録音メッセージ付加情報</param>
		public delegate void TellaViaExpSystemVmOnFinishRecordingVmEventHandler(int state, 
			string boxNo, int messageNo, string dateTime, string information);
		/// <summary>
		/// Voice-mail recording finished, with the post-recording mode, box and message numbers,
		/// recording time and extra information. boxNo is a string while messageNo is an int.
		/// </summary>
		public event TellaViaExpSystemVmOnFinishRecordingVmEventHandler TellaViaExpSystemVmOnFinishRecordingVmEvent;
		/// <summary>
		/// The five values are forwarded in declaration order; the strings boxNo, dateTime and
		/// information pass as given, including null.
		/// </summary>
		public void TellaViaExpSystemVmDoOnFinishRecordingVm(int state, 
			string boxNo, int messageNo, string dateTime, string information) { this.TellaViaExpSystemVmOnFinishRecordingVm(state , 
			boxNo,  messageNo,  dateTime,  information);}
		protected virtual void TellaViaExpSystemVmOnFinishRecordingVm(int state , 
			string boxNo, int messageNo, string dateTime, string information)
		{
			// If no handler is attached, the details of the new recording are not kept anywhere
			// here.
			if (this.TellaViaExpSystemVmOnFinishRecordingVmEvent != null)
				TellaViaExpSystemVmOnFinishRecordingVmEvent(state , 
				boxNo,  messageNo,  dateTime,  information);
		}

		// 留守番メッセージ情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="count">返却情報数（指定された個数：受信カウンタ以下になる）</param>
		/// <param name="messageNos">メッセージ番号</param>
		/// <param name="dateTimes">日時情報</param>
		/// <param name="informations">留守番メッセージ付加情報</param>
		/// <param name="callerName1">発信者情報1（名称）返却情報数が1以上の場合に展開される</param>
		/// <param name="callerNumber1">発信者情報1（リモートアクセス番号等）返却情報数が1以上の場合に展開される</param>
		/// <param name="length1">再生時間（秒）返却情報数が1以上の場合に展開される</param>
		/// <param name="dateTimes2">グリーティング日時情報（yy/mm/dd/hh/mm/ss)</param>
		/// <param name="callerName2">発信者情報（名称）返却情報数が2以上の場合に展開される</param>
		/// <param name="callerNumber2">発信者情報（リモートアクセス番号等）返却情報数が2以上の場合に展開される</param>
		/// <param name="length2">再生時間（秒）返却情報数が2以上の場合に展開される</param>
		public delegate void TellaViaExpSystemVmOnVmMessageInfoEventHandler(int count, 
			object messageNos, object dateTimes,object informations,
			object callerName1, object callerNumber1, object length1,
			object dateTimes2, object callerName2, object callerNumber2, object length2);
		/// <summary>
		/// Voice-mail message details. count is an int, and the other ten values are objects. Per
		/// the doc, the name, number and length values apply when count is at least 1 or 2, but the
		/// class does not null them out for smaller counts.
		/// </summary>
		public event TellaViaExpSystemVmOnVmMessageInfoEventHandler TellaViaExpSystemVmOnVmMessageInfoEvent;
		/// <summary>
		/// Eleven arguments are forwarded positionally. The first-caller triple comes before
		/// dateTimes2 and the second-caller triple.
		/// </summary>
		public void TellaViaExpSystemVmDoOnVmMessageInfo(int count, 
			object messageNos, object dateTimes,object informations,
			object callerName1, object callerNumber1, object length1,
			object dateTimes2, object callerName2, object callerNumber2, object length2) { this.TellaViaExpSystemVmOnVmMessageInfo(count , 
			messageNos,  dateTimes,  informations,
			callerName1, callerNumber1, length1,
			dateTimes2, callerName2, callerNumber2, length2);}
		protected virtual void TellaViaExpSystemVmOnVmMessageInfo(int count , 
			object messageNos, object dateTimes,object informations,
			object callerName1, object callerNumber1, object length1,
			object dateTimes2, object callerName2, object callerNumber2, object length2)
		{
			// Handlers receive the same object references the caller passed, so a handler must
			// cast each one to the type that caller actually used.
			if (this.TellaViaExpSystemVmOnVmMessageInfoEvent != null)
				TellaViaExpSystemVmOnVmMessageInfoEvent(count , 
				messageNos,  dateTimes,  informations,
				callerName1, callerNumber1, length1,
				dateTimes2, callerName2, callerNumber2, length2);
		}

		// 留守番ボックス情報の業務要求に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="count">返却情報数（指定された個数：受信カウンタ以下になる）</param>
		/// <param name="boxNos">ボックス番号</param>
		/// <param name="informations">ボイスメール付加情報</param>
		public delegate void TellaViaExpSystemVmOnVmBoxInfoEventHandler(int count,
			object boxNos, object informations);
		/// <summary>
		/// Voice-mail box information: a count plus box numbers and extra information as objects.
		/// No check ties the count to the objects' contents.
		/// </summary>
		public event TellaViaExpSystemVmOnVmBoxInfoEventHandler TellaViaExpSystemVmOnVmBoxInfoEvent;
		public void TellaViaExpSystemVmDoOnVmBoxInfo(int count,
			object boxNos, object informations) { this.TellaViaExpSystemVmOnVmBoxInfo(count , 
			boxNos, informations);}
		/// <summary>
		/// Override point for box information; an override can filter boxes before calling base.
		/// </summary>
		protected virtual void TellaViaExpSystemVmOnVmBoxInfo(int count , 
			object boxNos, object informations)
		{
			// When nobody listens, the box list is dropped.
			if (this.TellaViaExpSystemVmOnVmBoxInfoEvent != null)
				TellaViaExpSystemVmOnVmBoxInfoEvent(count , 
				boxNos, informations);
		}

		// 留守番メッセージの捕捉に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaExpSystemVmOnResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of capturing a voice-mail message, requestId and result only.
		/// </summary>
		public event TellaViaExpSystemVmOnResultEventHandler TellaViaExpSystemVmOnResultEvent;
		public void TellaViaExpSystemVmDoOnResult(int requestId, int result) { this.TellaViaExpSystemVmOnResult(requestId, result);}
		protected virtual void TellaViaExpSystemVmOnResult(int requestId, int result)
		{
			// An exception in a handler propagates to the caller.
			if (this.TellaViaExpSystemVmOnResultEvent != null)
				TellaViaExpSystemVmOnResultEvent(requestId, result);
		}

		// 留守番ハザード状態通知
		public delegate void TellaViaExpSystemVmOnVmHazardEventHandler();
		/// <summary>
		/// Parameterless voice-mail hazard notice. No detail is carried, so subscribers cannot tell
		/// the kind of hazard from this event alone.
		/// </summary>
		public event TellaViaExpSystemVmOnVmHazardEventHandler TellaViaExpSystemVmOnVmHazardEvent;
		public void TellaViaExpSystemVmDoOnVmHazard() { this.TellaViaExpSystemVmOnVmHazard();}
		protected virtual void TellaViaExpSystemVmOnVmHazard()
		{
			// The null check means the hazard is ignored when no handler exists.
			if (this.TellaViaExpSystemVmOnVmHazardEvent != null)
				TellaViaExpSystemVmOnVmHazardEvent();
		}

		// Ver. 5.2 Boxカウンタ情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="count">現在確保しているボックスの数</param>
		public delegate void TellaViaExpSystemVmOnVmBoxCountsEventHandler(int count);
		/// <summary>
		/// Number of boxes currently held, as an int. Zero is forwarded like any other value.
		/// </summary>
		public event TellaViaExpSystemVmOnVmBoxCountsEventHandler TellaViaExpSystemVmOnVmBoxCountsEvent;
		public void TellaViaExpSystemVmDoOnVmBoxCounts(int count) { this.TellaViaExpSystemVmOnVmBoxCounts( count);}
		protected virtual void TellaViaExpSystemVmOnVmBoxCounts(int count)
		{
			// Handlers run synchronously in subscription order.
			if (this.TellaViaExpSystemVmOnVmBoxCountsEvent != null)
				TellaViaExpSystemVmOnVmBoxCountsEvent( count);
		}

		// Ver. 5.2 MessageCounte情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="count">監視対象のMessageのNo.（0の場合，未確保）</param>
		/// <param name="archive">着信media.（0:notstored 1:voice 2:fax）</param>
		/// <param name="ogmbitmask">件名(bit mask）</param>
		/// <param name="status">アドレス付voice/fax（bit mask） 上位：bit5 = stored 4 = paging utility 3 = external fax document，下位：bit2 = urgent 1 = confidential 0 = private</param>
		/// <param name="selectGreetingNo">現在選択されているgreeting message No（1～31:指定のグリーティングを選択，なし:選択されるべきグリーティングが抹消されたとき）.</param>
		public delegate void TellaViaExpSystemVmOnVmMessageCountsEventHandler(int count, 
			int archive, int  ogmbitmask, int status,int selectGreetingNo);
		/// <summary>
		/// Message counter information. Per the doc, count 0 means not held, archive is 0 to 2, and
		/// ogmbitmask and status are bit masks. The class forwards them as plain ints without
		/// testing any bit.
		/// </summary>
		public event TellaViaExpSystemVmOnVmMessageCountsEventHandler TellaViaExpSystemVmOnVmMessageCountsEvent;
		/// <summary>
		/// The five ints are forwarded positionally, so swapping status and ogmbitmask at a call
		/// site would compile unnoticed.
		/// </summary>
		public void TellaViaExpSystemVmDoOnVmMessageCounts(int count, 
			int archive, int  ogmbitmask, int status,int selectGreetingNo) { this.TellaViaExpSystemVmOnVmMessageCounts(count , 
			archive,   ogmbitmask,  status, selectGreetingNo);}
		protected virtual void TellaViaExpSystemVmOnVmMessageCounts(int count , 
			int archive, int  ogmbitmask, int status,int selectGreetingNo)
		{
			// If no subscriber is present, the counter update is lost.
			if (this.TellaViaExpSystemVmOnVmMessageCountsEvent != null)
				TellaViaExpSystemVmOnVmMessageCountsEvent(count , 
				archive,   ogmbitmask,  status, selectGreetingNo);
		}

		// 留守番メッセージ抹消通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="boxNo">ボックス番号</param>
		/// <param name="messageNo">メッセージ番号</param>
		/// <param name="dateTime">最初に録音した日時 (yy/mm/dd/hh/mm/ss)</param>
		public delegate void TellaViaExpSystemVmOnDeleteVmMessageEventHandler(string boxNo, int messageNo, string dateTime);
		/// <summary>
		/// A single voice-mail message was deleted: box as a string, message number as an int, and
		/// the first recording time as a string.
		/// </summary>
		public event TellaViaExpSystemVmOnDeleteVmMessageEventHandler TellaViaExpSystemVmOnDeleteVmMessageEvent;
		public void TellaViaExpSystemVmDoOnDeleteVmMessage(string boxNo, int messageNo, string dateTime) { this.TellaViaExpSystemVmOnDeleteVmMessage(boxNo, messageNo, dateTime);}
		protected virtual void TellaViaExpSystemVmOnDeleteVmMessage(string boxNo, int messageNo, string dateTime)
		{
			// Handlers receive the strings unchanged, including null or empty values.
			if (this.TellaViaExpSystemVmOnDeleteVmMessageEvent != null)
				TellaViaExpSystemVmOnDeleteVmMessageEvent(boxNo, messageNo, dateTime);
		}

		// 留守ボックス抹消通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="boxNo">ボックス番号</param>
		public delegate void TellaViaExpSystemVmOnDeleteVmMessageAllEventHandler(string boxNo);
		/// <summary>
		/// Every message in a box was deleted; only the box number string is passed.
		/// </summary>
		public event TellaViaExpSystemVmOnDeleteVmMessageAllEventHandler TellaViaExpSystemVmOnDeleteVmMessageAllEvent;
		public void TellaViaExpSystemVmDoOnDeleteVmMessageAll(string boxNo) { this.TellaViaExpSystemVmOnDeleteVmMessageAll(boxNo);}
		protected virtual void TellaViaExpSystemVmOnDeleteVmMessageAll(string boxNo)
		{
			// An exception from a delete-all handler is not caught here.
			if (this.TellaViaExpSystemVmOnDeleteVmMessageAllEvent != null)
				TellaViaExpSystemVmOnDeleteVmMessageAllEvent(boxNo);
		}

		// 留守メッセージ保存通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="boxNo">ボックス番号</param>
		/// <param name="messageNo">メッセージ番号</param>
		public delegate void TellaViaExpSystemVmOnSaveVmMessageEventHandler(string boxNo, int messageNo);
		/// <summary>
		/// A single voice-mail message was saved, identified by box and message number.
		/// </summary>
		public event TellaViaExpSystemVmOnSaveVmMessageEventHandler TellaViaExpSystemVmOnSaveVmMessageEvent;
		public void TellaViaExpSystemVmDoOnSaveVmMessage(string boxNo, int messageNo) { this.TellaViaExpSystemVmOnSaveVmMessage(boxNo, messageNo);}
		protected virtual void TellaViaExpSystemVmOnSaveVmMessage(string boxNo, int messageNo)
		{
			// When no handler listens, the save notice is dropped.
			if (this.TellaViaExpSystemVmOnSaveVmMessageEvent != null)
				TellaViaExpSystemVmOnSaveVmMessageEvent(boxNo, messageNo);
		}

		// 留守ボックス保存通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="boxNo">ボックス番号</param>
		public delegate void TellaViaExpSystemVmOnSaveVmMessageAllEventHandler(string boxNo);
		/// <summary>
		/// Every message in a box was saved; only the box number is carried.
		/// </summary>
		public event TellaViaExpSystemVmOnSaveVmMessageAllEventHandler TellaViaExpSystemVmOnSaveVmMessageAllEvent;
		public void TellaViaExpSystemVmDoOnSaveVmMessageAll(string boxNo) { this.TellaViaExpSystemVmOnSaveVmMessageAll(boxNo);}
		protected virtual void TellaViaExpSystemVmOnSaveVmMessageAll(string boxNo)
		{
			// Handlers run in subscription order on the raising thread.
			if (this.TellaViaExpSystemVmOnSaveVmMessageAllEvent != null)
				TellaViaExpSystemVmOnSaveVmMessageAllEvent(boxNo);
		}

		// 留守新規メッセージ通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="boxNo">ボックス番号</param>
		/// <param name="messageNo">メッセージ番号</param>
		public delegate void TellaViaExpSystemVmOnNewVmMessageEventHandler(string boxNo, int messageNo);
		/// <summary>
		/// A new voice-mail message arrived in a box. Two arrivals raise two separate notices; no
		/// count is kept here.
		/// </summary>
		public event TellaViaExpSystemVmOnNewVmMessageEventHandler TellaViaExpSystemVmOnNewVmMessageEvent;
		public void TellaViaExpSystemVmDoOnNewVmMessage(string boxNo, int messageNo) { this.TellaViaExpSystemVmOnNewVmMessage(boxNo, messageNo);}
		protected virtual void TellaViaExpSystemVmOnNewVmMessage(string boxNo, int messageNo)
		{
			// The null check prevents a throw when no handler is attached.
			if (this.TellaViaExpSystemVmOnNewVmMessageEvent != null)
				TellaViaExpSystemVmOnNewVmMessageEvent(boxNo, messageNo);
		}

		// 留守ボックスの未聴新メッセージ通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="boxNo">ボックス番号</param>
		public delegate void TellaViaExpSystemVmOnNewVmMessageAllEventHandler(string boxNo);
		/// <summary>
		/// Notice of unheard new messages for a whole box, carrying only the box number.
		/// </summary>
		public event TellaViaExpSystemVmOnNewVmMessageAllEventHandler TellaViaExpSystemVmOnNewVmMessageAllEvent;
		public void TellaViaExpSystemVmDoOnNewVmMessageAll(string boxNo) { this.TellaViaExpSystemVmOnNewVmMessageAll(boxNo);}
		protected virtual void TellaViaExpSystemVmOnNewVmMessageAll(string boxNo)
		{
			// If no one subscribed, this notice is lost.
			if (this.TellaViaExpSystemVmOnNewVmMessageAllEvent != null)
				TellaViaExpSystemVmOnNewVmMessageAllEvent(boxNo);
		}

		// 留守ボックスのボックス状況変化通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="boxNo">ボックス番号</param>
		public delegate void TellaViaExpSystemVmOnVmBoxStatusChangeEventHandler(string boxNo);
		/// <summary>
		/// A box's status changed, identified by box number only. The new status is not passed.
		/// </summary>
		public event TellaViaExpSystemVmOnVmBoxStatusChangeEventHandler TellaViaExpSystemVmOnVmBoxStatusChangeEvent;
		public void TellaViaExpSystemVmDoOnVmBoxStatusChange(string boxNo) { this.TellaViaExpSystemVmOnVmBoxStatusChange(boxNo);}
		protected virtual void TellaViaExpSystemVmOnVmBoxStatusChange(string boxNo)
		{
			// An exception from a status-change handler stops the remaining handlers.
			if (this.TellaViaExpSystemVmOnVmBoxStatusChangeEvent != null)
				TellaViaExpSystemVmOnVmBoxStatusChangeEvent(boxNo);
		}

		// 留守ボックスのグリーティングの選択通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="boxNo">ボックス番号</param>
		/// <param name="greetingNo">グリーティング番号</param>
		public delegate void TellaViaExpSystemVmOnSetActiveGreetingVmEventHandler(string boxNo, int greetingNo);
		/// <summary>
		/// A greeting was selected for a box. greetingNo is forwarded without range checks.
		/// </summary>
		public event TellaViaExpSystemVmOnSetActiveGreetingVmEventHandler TellaViaExpSystemVmOnSetActiveGreetingVmEvent;
		public void TellaViaExpSystemVmDoOnSetActiveGreetingVm(string boxNo, int greetingNo) { this.TellaViaExpSystemVmOnSetActiveGreetingVm(boxNo, greetingNo);}
		protected virtual void TellaViaExpSystemVmOnSetActiveGreetingVm(string boxNo, int greetingNo)
		{
			// Handlers run synchronously; the selection is not recorded by this class.
			if (this.TellaViaExpSystemVmOnSetActiveGreetingVmEvent != null)
				TellaViaExpSystemVmOnSetActiveGreetingVmEvent(boxNo, greetingNo);
		}

		//================================================================================
		//================================================================================
		//================================================================================
		// ACD機能
		//================================================================================
		//================================================================================
		// エージェント状態変化情報を受信（ログアウト状態）
		/// <summary>
		/// 
		/// </summary>
		/// <param name="acdGroup">ACD群番号</param>
		public delegate void TellaViaExpAcdOnAgentStateLoggedOffEventHandler(int acdGroup);
		/// <summary>
		/// The agent's state in an ACD group became logged off. The group number is passed, so a
		/// handler can track state per group.
		/// </summary>
		public event TellaViaExpAcdOnAgentStateLoggedOffEventHandler TellaViaExpAcdOnAgentStateLoggedOffEvent;
		/// <summary>
		/// This forwards the group number straight to the virtual raiser.
		/// </summary>
		public void TellaViaExpAcdDoOnAgentStateLoggedOff(int acdGroup) { this.TellaViaExpAcdOnAgentStateLoggedOff(acdGroup);}
		//----------
		protected virtual void TellaViaExpAcdOnAgentStateLoggedOff(int acdGroup)
		{
			// If nothing listens, the logged-off state change is dropped.
			if (this.TellaViaExpAcdOnAgentStateLoggedOffEvent != null)
				TellaViaExpAcdOnAgentStateLoggedOffEvent(acdGroup);
		}

		// エージェント状態変化情報を受信（ACD着信の受付不可）
		/// <summary>
		/// 
		/// </summary>
		/// <param name="acdGroup">ACD群番号</param>
		public delegate void TellaViaExpAcdOnAgentStateBusyAcdEventHandler(int acdGroup);
		/// <summary>
		/// The agent cannot accept ACD calls for the given group.
		/// </summary>
		public event TellaViaExpAcdOnAgentStateBusyAcdEventHandler TellaViaExpAcdOnAgentStateBusyAcdEvent;
		public void TellaViaExpAcdDoOnAgentStateBusyAcd(int acdGroup) { this.TellaViaExpAcdOnAgentStateBusyAcd(acdGroup);}
		//----------
		protected virtual void TellaViaExpAcdOnAgentStateBusyAcd(int acdGroup)
		{
			// Handlers run in subscription order for this state.
			if (this.TellaViaExpAcdOnAgentStateBusyAcdEvent != null)
				TellaViaExpAcdOnAgentStateBusyAcdEvent(acdGroup);
		}

		// エージェント状態変化情報を受信（ACD着信の受付可能）
		/// <summary>
		/// 
		/// </summary>
		/// <param name="acdGroup">ACD群番号</param>
		public delegate void TellaViaExpAcdOnAgentStateReadyEventHandler(int acdGroup);
		/// <summary>
		/// The agent can accept ACD calls for the given group.
		/// </summary>
		public event TellaViaExpAcdOnAgentStateReadyEventHandler TellaViaExpAcdOnAgentStateReadyEvent;
		public void TellaViaExpAcdDoOnAgentStateReady(int acdGroup) { this.TellaViaExpAcdOnAgentStateReady(acdGroup);}
		//----------
		protected virtual void TellaViaExpAcdOnAgentStateReady(int acdGroup)
		{
			// The null check avoids a throw when no ready-state handler exists.
			if (this.TellaViaExpAcdOnAgentStateReadyEvent != null)
				TellaViaExpAcdOnAgentStateReadyEvent(acdGroup);
		}

		// エージェント状態変化情報を受信（その他の状態）
		/// <summary>
		/// 
		/// </summary>
		/// <param name="acdGroup">ACD群番号</param>
		public delegate void TellaViaExpAcdOnAgentStateNotReadyEventHandler(int acdGroup);
		/// <summary>
		/// Other agent state for the group, as the comment above says. It is a separate event from
		/// busy and unknown.
		/// </summary>
		public event TellaViaExpAcdOnAgentStateNotReadyEventHandler TellaViaExpAcdOnAgentStateNotReadyEvent;
		public void TellaViaExpAcdDoOnAgentStateNotReady(int acdGroup) { this.TellaViaExpAcdOnAgentStateNotReady(acdGroup);}
		//----------
		protected virtual void TellaViaExpAcdOnAgentStateNotReady(int acdGroup)
		{
			// An exception in a not-ready handler propagates to the caller.
			if (this.TellaViaExpAcdOnAgentStateNotReadyEvent != null)
				TellaViaExpAcdOnAgentStateNotReadyEvent(acdGroup);
		}

		// エージェント状態変化情報を受信（不明状態）
		/// <summary>
		/// 
		/// </summary>
		/// <param name="acdGroup">ACD群番号</param>
		public delegate void TellaViaExpAcdOnAgentStateUnknownEventHandler(int acdGroup);
		/// <summary>
		/// The agent state for the group is unknown.
		/// </summary>
		public event TellaViaExpAcdOnAgentStateUnknownEventHandler TellaViaExpAcdOnAgentStateUnknownEvent;
		public void TellaViaExpAcdDoOnAgentStateUnknown(int acdGroup) { this.TellaViaExpAcdOnAgentStateUnknown(acdGroup);}
		//----------
		protected virtual void TellaViaExpAcdOnAgentStateUnknown(int acdGroup)
		{
			// With no subscriber, the unknown-state notice is lost.
			if (this.TellaViaExpAcdOnAgentStateUnknownEvent != null)
				TellaViaExpAcdOnAgentStateUnknownEvent(acdGroup);
		}

		// エージェント状態変化情報を受信(後処理中)
		/// <summary>
		/// 
		/// </summary>
		/// <param name="acdGroup">ACD群番号</param>
		public delegate void TellaViaExpAcdOnAgentStateWorkingAfterCallEventHandler(int acdGroup);
		/// <summary>
		/// The agent is in after-call work for the group.
		/// </summary>
		public event TellaViaExpAcdOnAgentStateWorkingAfterCallEventHandler TellaViaExpAcdOnAgentStateWorkingAfterCallEvent;
		public void TellaViaExpAcdDoOnAgentStateWorkingAfterCall(int acdGroup) { this.TellaViaExpAcdOnAgentStateWorkingAfterCall(acdGroup);}
		//----------
		protected virtual void TellaViaExpAcdOnAgentStateWorkingAfterCall(int acdGroup)
		{
			// Handlers run synchronously on the raising thread.
			if (this.TellaViaExpAcdOnAgentStateWorkingAfterCallEvent != null)
				TellaViaExpAcdOnAgentStateWorkingAfterCallEvent(acdGroup);
		}

		// ACDログイン／ログアウト要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="requestId">要求番号</param>
		/// <param name="result">成功／失敗を通知</param>
		public delegate void TellaViaExpAcdOnResultEventHandler(int requestId, int result);
		/// <summary>
		/// Result of an ACD login or logout request, requestId and result only.
		/// </summary>
		public event TellaViaExpAcdOnResultEventHandler TellaViaExpAcdOnResultEvent;
		public void TellaViaExpAcdDoOnResult(int requestId, int result) { this.TellaViaExpAcdOnResult(requestId, result);}
		protected virtual void TellaViaExpAcdOnResult(int requestId, int result)
		{
			// If nobody listens, the ACD login or logout result is dropped.
			if (this.TellaViaExpAcdOnResultEvent != null)
				TellaViaExpAcdOnResultEvent(requestId, result);
		}

		// 緊急ACD着信情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="acdGroup">ACD群番号</param>
		/// <param name="keyNumber">キー番号</param>
		/// <param name="callKind">EPT_TELIFPARAM_TELKIND_XX　通話種別</param>
		/// <param name="information"></param>
		public delegate void TellaViaExpAcdOnAcdEmergencyOfferingEventHandler(int acdGroup, int keyNumber, int callKind, string information);
		/// <summary>
		/// Emergency ACD incoming call with group, key, call kind and an information string. None
		/// of the values is validated, and a null information string is passed through.
		/// </summary>
		public event TellaViaExpAcdOnAcdEmergencyOfferingEventHandler TellaViaExpAcdOnAcdEmergencyOfferingEvent;
		/// <summary>
		/// Four values are forwarded in declaration order. The three ints come first, so a swap
		/// among them compiles silently.
		/// </summary>
		public void TellaViaExpAcdDoOnAcdEmergencyOffering(int acdGroup, int keyNumber, int callKind, string information) { this.TellaViaExpAcdOnAcdEmergencyOffering(acdGroup, keyNumber, callKind, information);}
		protected virtual void TellaViaExpAcdOnAcdEmergencyOffering(int acdGroup, int keyNumber, int callKind, string information)
		{
			// An unhandled emergency notice is dropped like any other. Nothing here escalates it.
			if (this.TellaViaExpAcdOnAcdEmergencyOfferingEvent != null)
				TellaViaExpAcdOnAcdEmergencyOfferingEvent(acdGroup, keyNumber, callKind, information);
		}

		//==========================================================
		// ビデオ会議
		//==========================================================
		//==========================================================
		// サーバからクライアント・クライアントから他クライアントへ送信される
		//==========================================================
		// TELI/F制御ビデオ通信セッション終了要求情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="conferenceHandle">会議通話通話ハンドル</param>
		public delegate void CygVideoOnEndVideoSessionEventHandler(string conferenceHandle);
		/// <summary>
		/// Request to end a video session, identified by a conference handle string.
		/// </summary>
		public event CygVideoOnEndVideoSessionEventHandler CygVideoOnEndVideoSessionEvent;
		public void CygVideoDoOnEndVideoSession(string conferenceHandle) { this.CygVideoOnEndVideoSession(conferenceHandle);}
		protected virtual void CygVideoOnEndVideoSession(string conferenceHandle)
		{
			// With no handler, the end request is ignored and the session state here is unchanged,
			// since none is kept.
			if (this.CygVideoOnEndVideoSessionEvent != null)
				CygVideoOnEndVideoSessionEvent(conferenceHandle);
		}

		// TELI/F制御ビデオ通信開始要求情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="conferenceHandle">会議通話通話ハンドル</param>
		/// <param name="requestNickname">要求元の本体毎割り当てニックネーム</param>
		/// <param name="repuestTerminal">要求元の端末種別</param>
		/// <param name="requestExtension">要求元のソフトフォン内線番号</param>
		/// <param name="requestIpAddress">要求元のＩＰアドレス</param>
		public delegate void CygVideoOnStartVideoSessionRequestEventHandler(string conferenceHandle, string requestNickname, int repuestTerminal, string requestExtension, string requestIpAddress);
		/// <summary>
		/// Request to start a video session. The requester's nickname, terminal kind, extension and
		/// IP address are passed as given; the int parameter is spelled repuestTerminal and is
		/// forwarded like the rest.
		/// </summary>
		public event CygVideoOnStartVideoSessionRequestEventHandler CygVideoOnStartVideoSessionRequestEvent;
		/// <summary>
		/// The five values go through in declaration order. Only the terminal kind is an int, so
		/// string arguments swapped with each other would compile.
		/// </summary>
		public void CygVideoDoOnStartVideoSessionRequest(string conferenceHandle, string requestNickname, int repuestTerminal, string requestExtension, string requestIpAddress) { this.CygVideoOnStartVideoSessionRequest(conferenceHandle, requestNickname, repuestTerminal, requestExtension, requestIpAddress);}
		protected virtual void CygVideoOnStartVideoSessionRequest(string conferenceHandle, string requestNickname, int repuestTerminal, string requestExtension, string requestIpAddress)
		{
			// Handlers run synchronously; a handler that prompts the user blocks the caller until
			// it returns.
			if (this.CygVideoOnStartVideoSessionRequestEvent != null)
				CygVideoOnStartVideoSessionRequestEvent(conferenceHandle, requestNickname, repuestTerminal, requestExtension, requestIpAddress);
		}

		// TELI/F制御ビデオ通信開始回答情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="conferenceHandle">会議通話通話ハンドル</param>
		/// <param name="answerCode">ビデオ通信セッションの通信状態（1：OK、2：NG）</param>
		/// <param name="windowsSystemErrorCode">Windowsのシステムエラーコード</param>
		public delegate void CygVideoOnStartVideoSessionAnswerEventHandler(string conferenceHandle, int answerCode, int windowsSystemErrorCode);
		/// <summary>
		/// Answer to a video start request. Per the doc, answerCode is 1 for OK and 2 for NG, with
		/// a Windows system error code alongside; both are forwarded unchecked.
		/// </summary>
		public event CygVideoOnStartVideoSessionAnswerEventHandler CygVideoOnStartVideoSessionAnswerEvent;
		public void CygVideoDoOnStartVideoSessionAnswer(string conferenceHandle, int answerCode, int windowsSystemErrorCode) { this.CygVideoOnStartVideoSessionAnswer(conferenceHandle, answerCode, windowsSystemErrorCode);}
		protected virtual void CygVideoOnStartVideoSessionAnswer(string conferenceHandle, int answerCode, int windowsSystemErrorCode)
		{
			// If no one listens, the answer is dropped and the requester is not told by this
			// class.
			if (this.CygVideoOnStartVideoSessionAnswerEvent != null)
				CygVideoOnStartVideoSessionAnswerEvent(conferenceHandle, answerCode, windowsSystemErrorCode);
		}

		// TELI/F制御ビデオ通信エラー通知情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="videoErrorCode">ビデオ通信エラーコード</param>
		/// <param name="makeErrorHandle">エラーを起こした時の相手の会議通話ハンドル（指定できない場合は空白）</param>
		/// <param name="windowsSystemErrorCode">Windowsのシステムエラーコード</param>
		public delegate void CygVideoOnErrorVideoEventHandler(int videoErrorCode, string makeErrorHandle, int windowsSystemErrorCode);
		/// <summary>
		/// Video error with an error code, the peer's handle (blank when not known, per the doc)
		/// and a Windows system error code.
		/// </summary>
		public event CygVideoOnErrorVideoEventHandler CygVideoOnErrorVideoEvent;
		public void CygVideoDoOnErrorVideo(int videoErrorCode, string makeErrorHandle, int windowsSystemErrorCode) { this.CygVideoOnErrorVideo(videoErrorCode, makeErrorHandle, windowsSystemErrorCode);}
		protected virtual void CygVideoOnErrorVideo(int videoErrorCode, string makeErrorHandle, int windowsSystemErrorCode)
		{
			// An exception from an error handler propagates out to the caller.
			if (this.CygVideoOnErrorVideoEvent != null)
				CygVideoOnErrorVideoEvent(videoErrorCode, makeErrorHandle, windowsSystemErrorCode);
		}

		// ビデオライセンスアクティベートイベント
		/// <summary>
		/// 
		/// </summary>
		/// <param name="result">ライセンスアクティベート結果</param>
		public delegate void CygVideoOnLicenseActivateEventEventHandler(int result);
		/// <summary>
		/// Video license activation result as an int.
		/// </summary>
		public event CygVideoOnLicenseActivateEventEventHandler CygVideoOnLicenseActivateEventEvent;
		/// <summary>
		/// Forwards the result straight to the raiser, whose name ends in Event like the public
		/// event's name minus the final Event.
		/// </summary>
		public void CygVideoDoOnLicenseActivateEvent(int result) { this.CygVideoOnLicenseActivateEvent(result);}
		protected virtual void CygVideoOnLicenseActivateEvent(int result)
		{
			// With no subscriber, the activation result is lost.
			if (this.CygVideoOnLicenseActivateEventEvent != null)
				CygVideoOnLicenseActivateEventEvent(result);
		}

		// ビデオライセンスディアクティベートイベント
		/// <summary>
		/// 
		/// </summary>
		/// <param name="result">ライセンスディアクティベート結果</param>
		public delegate void CygVideoOnLicenseDeActivateEventEventHandler(int result);
		/// <summary>
		/// Video license deactivation result as an int.
		/// </summary>
		public event CygVideoOnLicenseDeActivateEventEventHandler CygVideoOnLicenseDeActivateEventEvent;
		public void CygVideoDoOnLicenseDeActivateEvent(int result) { this.CygVideoOnLicenseDeActivateEvent(result);}
		protected virtual void CygVideoOnLicenseDeActivateEvent(int result)
		{
			// Handlers run in subscription order.
			if (this.CygVideoOnLicenseDeActivateEventEvent != null)
				CygVideoOnLicenseDeActivateEventEvent(result);
		}

		// 間接 TCP-IP ビデオメンバリストを受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="updateType">0:追加、1:削除，39:タイムアウト</param>
		/// <param name="videoClientHandle">本体毎のビデオ会議クライアントハンドル</param>
		/// <param name="nickname">本体毎割り当てニックネーム</param>
		/// <param name="terminal">Cdef_Video_Member_Kind_XX 端末種別</param>
		/// <param name="extension">ソフトフォン内線番号</param>
		/// <param name="ipAddress">IPアドレス</param>
		/// <param name="signalingPortNumber">信号ポート番号</param>
		public delegate void CygVideoOnUpdateIndirectVideoMemberListEventHandler(int updateType, string videoClientHandle, string nickname, int terminal, string extension, string ipAddress, int signalingPortNumber);
		/// <summary>
		/// Indirect video member list update. Per the doc, updateType is 0 add, 1 delete or 39
		/// timeout; the value is not checked, so other numbers reach subscribers as well.
		/// </summary>
		public event CygVideoOnUpdateIndirectVideoMemberListEventHandler CygVideoOnUpdateIndirectVideoMemberListEvent;
		/// <summary>
		/// Seven arguments are forwarded positionally. nickname and extension are both strings and
		/// would swap silently if reordered.
		/// </summary>
		public void CygVideoDoOnUpdateIndirectVideoMemberList(int updateType, string videoClientHandle, string nickname, int terminal, string extension, string ipAddress, int signalingPortNumber) { this.CygVideoOnUpdateIndirectVideoMemberList(updateType, videoClientHandle, nickname, terminal, extension, ipAddress, signalingPortNumber);}
		protected virtual void CygVideoOnUpdateIndirectVideoMemberList(int updateType, string videoClientHandle, string nickname, int terminal, string extension, string ipAddress, int signalingPortNumber)
		{
			// If nobody listens, the member update is lost and no member list is kept here.
			if (this.CygVideoOnUpdateIndirectVideoMemberListEvent != null)
				CygVideoOnUpdateIndirectVideoMemberListEvent(updateType, videoClientHandle, nickname, terminal, extension, ipAddress, signalingPortNumber);
		}



		//==================================================================================================
		// ライセンスイベント
		/// <summary>
		/// 
		/// </summary>
		/// <param name="result">ライセンス取得確認結果</param>
		/// <param name="reason">ライセンス取得確認結果の要因（0:初期状態、1: License.iniからの合法的な取得確認、2: ライセンス確認ルーチンのウォッチドックタイマ監視にてタイマ異常を検出した。 3:ライセンス確認ルーチンにて、ライセンス確認までの実行時間に異常発生した）</param>
		/// <param name="activateLicenses">配列：Size=3  CTI Cli自クライアント系のIpPhone台数、 CT1台数、自CT1台数</param>
		//==================================================================================================
		public delegate void CygLicenseOnLicenseInfoEventEventHandler(int result, int reason, object activateLicenses);
		/// <summary>
		/// License information with result, reason and activateLicenses. Per the doc,
		/// activateLicenses is a three-element array, but it is typed object and its size is not
		/// checked.
		/// </summary>
		public event CygLicenseOnLicenseInfoEventEventHandler CygLicenseOnLicenseInfoEventEvent;
		/// <summary>
		/// The activateLicenses reference is passed as is, so every handler sees the same array
		/// instance.
		/// </summary>
		public void CygLicenseDoOnLicenseInfoEvent(int result, int reason, object activateLicenses) { this.CygLicenseOnLicenseInfoEvent(result, reason, activateLicenses);}
		protected virtual void CygLicenseOnLicenseInfoEvent(int result, int reason, object activateLicenses)
		{
			// Without a subscriber, the license information is dropped.
			if (this.CygLicenseOnLicenseInfoEventEvent != null)
				CygLicenseOnLicenseInfoEventEvent(result, reason, activateLicenses);
		}

		// ライセンスアクティベートイベント
		/// <summary>
		/// 
		/// </summary>
		/// <param name="result">ライセンスアクティベート結果</param>
		/// <param name="reason">ライセンスアクティベート結果の要因（0:初期状態、1: IPアドレスの不一致の為にアクティベートに失敗した。 2: TCP通信異常でアクティベートに失敗した）</param>
		/// <param name="error">リモートライセンスマネージャからチェック結果</param>
		/// <param name="number">リモートライセンスマネージャが配布したライセンス数</param>
		public delegate void CygLicenseOnLicenseActivateEventEventHandler(int result, int reason, int error, int number);
		/// <summary>
		/// License activation result with reason, the check result from the remote license manager,
		/// and the number of licenses it handed out.
		/// </summary>
		public event CygLicenseOnLicenseActivateEventEventHandler CygLicenseOnLicenseActivateEventEvent;
		public void CygLicenseDoOnLicenseActivateEvent(int result, int reason, int error, int number) { this.CygLicenseOnLicenseActivateEvent(result, reason, error, number);}
		protected virtual void CygLicenseOnLicenseActivateEvent(int result, int reason, int error, int number)
		{
			// Handlers receive all four ints unchanged, in declaration order.
			if (this.CygLicenseOnLicenseActivateEventEvent != null)
				CygLicenseOnLicenseActivateEventEvent(result, reason, error, number);
		}

		// ライセンスディアクティベートイベント
		/// <summary>
		/// 
		/// </summary>
		/// <param name="result">ライセンスディアクティベート結果</param>
		/// <param name="reason">ライセンスディアクティベート結果の要因（0:初期状態、1: IPアドレスの不一致の為にアクティベートに失敗した。 2: TCP通信異常でアクティベートに失敗した）</param>
		/// <param name="error">リモートライセンスマネージャからチェック結果</param>
		/// <param name="number">リモートライセンスマネージャが配布したライセンス数</param>
		public delegate void CygLicenseOnLicenseDeActivateEventEventHandler(int result, int reason, int error, int number);
		/// <summary>
		/// License deactivation result, with the same four-int shape as activation but a separate
		/// delegate type.
		/// </summary>
		public event CygLicenseOnLicenseDeActivateEventEventHandler CygLicenseOnLicenseDeActivateEventEvent;
		public void CygLicenseDoOnLicenseDeActivateEvent(int result, int reason, int error, int number) { this.CygLicenseOnLicenseDeActivateEvent(result, reason, error, number);}
		protected virtual void CygLicenseOnLicenseDeActivateEvent(int result, int reason, int error, int number)
		{
			// An exception in a deactivation handler is not caught here.
			if (this.CygLicenseOnLicenseDeActivateEventEvent != null)
				CygLicenseOnLicenseDeActivateEventEvent(result, reason, error, number);
		}

		// ライセンス強制ディアクティベートイベント
		public delegate void CygLicenseOnLicenseForcedDeActivateEventEventHandler();
		/// <summary>
		/// Parameterless notice of forced license deactivation. No reason or count is passed.
		/// </summary>
		public event CygLicenseOnLicenseForcedDeActivateEventEventHandler CygLicenseOnLicenseForcedDeActivateEventEvent;
		public void CygLicenseDoOnLicenseForcedDeActivateEvent() { this.CygLicenseOnLicenseForcedDeActivateEvent();}
		protected virtual void CygLicenseOnLicenseForcedDeActivateEvent()
		{
			// If no one listens, the forced deactivation goes unannounced by this class.
			if (this.CygLicenseOnLicenseForcedDeActivateEventEvent != null)
				CygLicenseOnLicenseForcedDeActivateEventEvent();
		}

		//==========================================================
		// USB制御
		//==========================================================
		//==========================================================
		// USBメモリの接続／未接続の情報通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="eventId">USBメモリが未接続状態になったらデバイス削除要求（３）を、１回目にUSBメモリが接続状態になったらデバイス追加要求（１）を、そして２回目以降にUSBメモリが接続状態になったらデバイス再接続要求（２）を通知する</param>
		public delegate void CygUsbDevCtrlOnDeviceEventEventHandler(int eventId);
		/// <summary>
		/// USB memory connection notice. Per the doc, eventId is 1 on the first connection, 2 on
		/// later reconnections and 3 on removal; the caller must choose between 1 and 2, because no
		/// connection history is kept here.
		/// </summary>
		public event CygUsbDevCtrlOnDeviceEventEventHandler CygUsbDevCtrlOnDeviceEventEvent;
		/// <summary>
		/// This calls CygUsbDevCtrlOnDevice, whose name lacks the Event suffix, so a derived class
		/// must override that method to intercept this notification.
		/// </summary>
		public void CygUsbDevCtrlDoOnDeviceEvent(int eventId) { this.CygUsbDevCtrlOnDevice(eventId);}
		protected virtual void CygUsbDevCtrlOnDevice(int eventId)
		{
			// Handlers run synchronously; with none attached, the USB change is dropped.
			if (this.CygUsbDevCtrlOnDeviceEventEvent != null)
				CygUsbDevCtrlOnDeviceEventEvent(eventId);
		}

        #region   Ver.6.1_No.3       ----->
		//==========================================================
		// 録音
		//==========================================================
		//==========================================================
		//[サーバ受信用]ファイルメイクイベント
		/// <summary>
		/// 
		/// </summary>
		/// <param name="result">録音処理の結果</param>
		/// <param name="recordingTrack">録音トラック</param>
		/// <param name="fileName">録音データ</param>
		public delegate void CygRecordOnFileMakedEventEventHandler(int result, int recordingTrack ,string fileName);
		/// <summary>
		/// Recording file created, with the result, recording track and the file name string. The
		/// file is not opened or checked here.
		/// </summary>
		public event CygRecordOnFileMakedEventEventHandler CygRecordOnFileMakedEventEvent;
		/// <summary>
		/// Forwards to CygRecordOnFileMaked, which is the override target, not a method named with
		/// Event.
		/// </summary>
		public void CygRecordDoOnFileMakedEvent(int result, int recordingTrack ,string fileName) { this.CygRecordOnFileMaked(result, recordingTrack , fileName);}
		protected virtual void CygRecordOnFileMaked(int result, int recordingTrack ,string fileName)
		{
			// If no handler is attached, the file name is lost and the file is not tracked by this
			// class.
			if (this.CygRecordOnFileMakedEventEvent != null)
				CygRecordOnFileMakedEventEvent(result, recordingTrack , fileName);
		}

		//[サーバ受信用]録音イベント
		/// <summary>
		/// 
		/// </summary>
		/// <param name="result">録音処理の結果</param>
		public delegate void CygRecordOnMessageEventEventHandler(int result);
		/// <summary>
		/// Recording event result as an int.
		/// </summary>
		public event CygRecordOnMessageEventEventHandler CygRecordOnMessageEventEvent;
		/// <summary>
		/// The raiser called here is CygRecordOnMessage; overriding it is how a derived class
		/// intercepts this event.
		/// </summary>
		public void CygRecordDoOnMessageEvent(int result) { this.CygRecordOnMessage(result);}
		protected virtual void CygRecordOnMessage(int result)
		{
			// Handlers run in subscription order.
			if (this.CygRecordOnMessageEventEvent != null)
				CygRecordOnMessageEventEvent(result);
		}

		//[サーバ受信用]ライセンスアクティベートイベント
		/// <summary>
		/// 
		/// </summary>
		/// <param name="result">ライセンスアクティベートイベント</param>
		public delegate void CygRecordOnLicenseActivateEventEventHandler(int result);
		/// <summary>
		/// Recording license activation result as an int.
		/// </summary>
		public event CygRecordOnLicenseActivateEventEventHandler CygRecordOnLicenseActivateEventEvent;
		/// <summary>
		/// Delegates to CygRecordOnLicenseActivate, a name distinct from the video and data
		/// conference activation raisers.
		/// </summary>
		public void CygRecordDoOnLicenseActivateEvent(int result) { this.CygRecordOnLicenseActivate(result);}
		protected virtual void CygRecordOnLicenseActivate(int result)
		{
			// With no handler, the activation result is lost.
			if (this.CygRecordOnLicenseActivateEventEvent != null)
				CygRecordOnLicenseActivateEventEvent(result);
		}

		//[サーバ受信用]ライセンスディアクティベートイベント
		/// <summary>
		/// 
		/// </summary>
		/// <param name="result">ライセンスディアクティベートイベント</param>
		public delegate void CygRecordOnLicenseDeActivateEventEventHandler(int result);
		/// <summary>
		/// Recording license deactivation result as an int.
		/// </summary>
		public event CygRecordOnLicenseDeActivateEventEventHandler CygRecordOnLicenseDeActivateEventEvent;
		/// <summary>
		/// Delegates to CygRecordOnLicenseDeActivate for raising.
		/// </summary>
		public void CygRecordDoOnLicenseDeActivateEvent(int result) { this.CygRecordOnLicenseDeActivate(result);}
		protected virtual void CygRecordOnLicenseDeActivate(int result)
		{
			// An exception in a handler reaches the caller of CygRecordDoOnLicenseDeActivateEvent.
			if (this.CygRecordOnLicenseDeActivateEventEvent != null)
				CygRecordOnLicenseDeActivateEventEvent(result);
		}

        #endregion <---- Ver.6.1_No.3 

		//==========================================================
		// LCS協創機能
		//==========================================================
		//==========================================================
		// OfficeスマートタグST900メニュー名称通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="menuInfo">起動メニューの情報</param>
		public delegate void CygLcsCollaboOnSelectOfficeSmartTagInfoEventHandler(string menuInfo);
		/// <summary>
		/// Smart tag menu name notice; menuInfo is forwarded as the same string, with no parsing
		/// here.
		/// </summary>
		public event CygLcsCollaboOnSelectOfficeSmartTagInfoEventHandler CygLcsCollaboOnSelectOfficeSmartTagInfoEvent;
		public void CygLcsCollaboDoOnSelectOfficeSmartTagInfo(string menuInfo) { this.CygLcsCollaboOnSelectOfficeSmartTagInfo(menuInfo);}
		protected virtual void CygLcsCollaboOnSelectOfficeSmartTagInfo(string menuInfo)
		{
			// If nobody listens, the menu selection is dropped.
			if (this.CygLcsCollaboOnSelectOfficeSmartTagInfoEvent != null)
				CygLcsCollaboOnSelectOfficeSmartTagInfoEvent(menuInfo);
		}

		// Lssサインイン状態通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="signinStatus">サインイン／サインオフを通知　1:登録した　0:登録を解除した</param>
		public delegate void CygLcsCollaboOnLcsSigninStatusChangeEventHandler(int signinStatus);
		/// <summary>
		/// Sign-in status change. Per the doc, 1 means registered and 0 means unregistered, but any
		/// int is forwarded.
		/// </summary>
		public event CygLcsCollaboOnLcsSigninStatusChangeEventHandler CygLcsCollaboOnLcsSigninStatusChangeEvent;
		public void CygLcsCollaboDoOnLcsSigninStatusChange(int signinStatus) { this.CygLcsCollaboOnLcsSigninStatusChange(signinStatus);}
		protected virtual void CygLcsCollaboOnLcsSigninStatusChange(int signinStatus)
		{
			// Handlers run synchronously in subscription order.
			if (this.CygLcsCollaboOnLcsSigninStatusChangeEvent != null)
				CygLcsCollaboOnLcsSigninStatusChangeEvent(signinStatus);
		}

		// 相手の接続状態通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="buddyName">Ovcネーム中央の英語名称</param>
		/// <param name="buddySipUri">SIPアドレス</param>
		/// <param name="buddyStatus">EPT_LCSCollabo_buddy_status_XX 接続状態</param>
		public delegate void CygLcsCollaboOnUpdateLcsPresenceEventHandler(string buddyName, string buddySipUri, int buddyStatus);
		/// <summary>
		/// A contact's connection state, with name, SIP URI and a status int meant to hold one of
		/// the EPT_LCSCollabo_buddy_status_ constants named in the doc.
		/// </summary>
		public event CygLcsCollaboOnUpdateLcsPresenceEventHandler CygLcsCollaboOnUpdateLcsPresenceEvent;
		public void CygLcsCollaboDoOnUpdateLcsPresence(string buddyName, string buddySipUri, int buddyStatus) { this.CygLcsCollaboOnUpdateLcsPresence(buddyName, buddySipUri, buddyStatus);}
		protected virtual void CygLcsCollaboOnUpdateLcsPresence(string buddyName, string buddySipUri, int buddyStatus)
		{
			// If nobody is subscribed, the presence update is lost; no buddy list is kept here.
			if (this.CygLcsCollaboOnUpdateLcsPresenceEvent != null)
				CygLcsCollaboOnUpdateLcsPresenceEvent(buddyName, buddySipUri, buddyStatus);
		}

		// 相手の削除通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="buddySipUri">SIPアドレス</param>
		public delegate void CygLcsCollaboOnDeleteLcsPresenceBuddyEventHandler(string buddySipUri);
		/// <summary>
		/// A contact was removed, identified only by SIP URI.
		/// </summary>
		public event CygLcsCollaboOnDeleteLcsPresenceBuddyEventHandler CygLcsCollaboOnDeleteLcsPresenceBuddyEvent;
		public void CygLcsCollaboDoOnDeleteLcsPresenceBuddy(string buddySipUri) { this.CygLcsCollaboOnDeleteLcsPresenceBuddy(buddySipUri);}
		protected virtual void CygLcsCollaboOnDeleteLcsPresenceBuddy(string buddySipUri)
		{
			// The URI string reaches handlers unchanged, including null.
			if (this.CygLcsCollaboOnDeleteLcsPresenceBuddyEvent != null)
				CygLcsCollaboOnDeleteLcsPresenceBuddyEvent(buddySipUri);
		}

		// 相手のプレゼンスを受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="watcherName">Ovcのディスプレイ表示情報</param>
		/// <param name="watcherSipUri">SIPアドレス</param>
		public delegate void CygLcsCollaboOnLcsPresenceWatcherOfferEventHandler(string watcherName, string watcherSipUri);
		/// <summary>
		/// Presence watcher offer: the watcher's display name and SIP URI, both strings.
		/// </summary>
		public event CygLcsCollaboOnLcsPresenceWatcherOfferEventHandler CygLcsCollaboOnLcsPresenceWatcherOfferEvent;
		public void CygLcsCollaboDoOnLcsPresenceWatcherOffer(string watcherName, string watcherSipUri) { this.CygLcsCollaboOnLcsPresenceWatcherOffer(watcherName, watcherSipUri);}
		protected virtual void CygLcsCollaboOnLcsPresenceWatcherOffer(string watcherName, string watcherSipUri)
		{
			// An exception from an offer handler stops later handlers and reaches the caller.
			if (this.CygLcsCollaboOnLcsPresenceWatcherOfferEvent != null)
				CygLcsCollaboOnLcsPresenceWatcherOfferEvent(watcherName, watcherSipUri);
		}

		// 相手からのプレゼンス購読要求に対する接続要求通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="watcherSipUri">SIPアドレス</param>
		/// <param name="permission">EPT_LCS_WATCHer_PERMISSIONXX 起動権限</param>
		public delegate void CygLcsCollaboOnUpdateLcsPresenceWatcherEventHandler(string watcherSipUri, int permission);
		/// <summary>
		/// Watcher subscription update with SIP URI and a permission int meant to hold one of the
		/// constants named in the doc.
		/// </summary>
		public event CygLcsCollaboOnUpdateLcsPresenceWatcherEventHandler CygLcsCollaboOnUpdateLcsPresenceWatcherEvent;
		public void CygLcsCollaboDoOnUpdateLcsPresenceWatcher(string watcherSipUri, int permission) { this.CygLcsCollaboOnUpdateLcsPresenceWatcher(watcherSipUri, permission);}
		protected virtual void CygLcsCollaboOnUpdateLcsPresenceWatcher(string watcherSipUri, int permission)
		{
			// With no handler, the permission update is dropped.
			if (this.CygLcsCollaboOnUpdateLcsPresenceWatcherEvent != null)
				CygLcsCollaboOnUpdateLcsPresenceWatcherEvent(watcherSipUri, permission);
		}

		// 相手からのプレゼンス購読要求に対する削除要求通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="watcherSipUri">SIPアドレス</param>
		public delegate void CygLcsCollaboOnDeleteLcsPresenceWatcherEventHandler(string watcherSipUri);
		/// <summary>
		/// Watcher removal request, identified by SIP URI.
		/// </summary>
		public event CygLcsCollaboOnDeleteLcsPresenceWatcherEventHandler CygLcsCollaboOnDeleteLcsPresenceWatcherEvent;
		public void CygLcsCollaboDoOnDeleteLcsPresenceWatcher(string watcherSipUri) { this.CygLcsCollaboOnDeleteLcsPresenceWatcher(watcherSipUri);}
		protected virtual void CygLcsCollaboOnDeleteLcsPresenceWatcher(string watcherSipUri)
		{
			// Handlers run in subscription order.
			if (this.CygLcsCollaboOnDeleteLcsPresenceWatcherEvent != null)
				CygLcsCollaboOnDeleteLcsPresenceWatcherEvent(watcherSipUri);
		}

		// セッション接続状態通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sessionId">セッション開始を要求したユーザ側のLCSClient.exeで払いだされたアプリケーションシェアリング・ホワイトボードのセッションID</param>
		/// <param name="sessionStatus">EPT_LCSCollabo_session_status_XX 接続状態（アプリケーションシェアリング・ホワイトボードのセッションの接続状態）</param>
		/// <param name="sessionType">EPT_LCSCollabo_session_type_XX アプリケーションシェアリング／ホワイトボードの接続状態種別</param>
		public delegate void CygLcsCollaboOnUpdateSessionConnectStatusChangeEventHandler(int sessionId, int sessionStatus, int sessionType);
		/// <summary>
		/// Session connection state change for application sharing or whiteboard. All three values
		/// are ints meant to hold constants named in the doc; none is checked.
		/// </summary>
		public event CygLcsCollaboOnUpdateSessionConnectStatusChangeEventHandler CygLcsCollaboOnUpdateSessionConnectStatusChangeEvent;
		public void CygLcsCollaboDoOnUpdateSessionConnectStatusChange(int sessionId, int sessionStatus, int sessionType) { this.CygLcsCollaboOnUpdateSessionConnectStatusChange(sessionId, sessionStatus, sessionType);}
		protected virtual void CygLcsCollaboOnUpdateSessionConnectStatusChange(int sessionId, int sessionStatus, int sessionType)
		{
			// If no one listens, the session state change is lost.
			if (this.CygLcsCollaboOnUpdateSessionConnectStatusChangeEvent != null)
				CygLcsCollaboOnUpdateSessionConnectStatusChangeEvent(sessionId, sessionStatus, sessionType);
		}

		// セッション接続要求受信通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sessionId">セッション開始を要求したユーザ側のLCSClient.exeで払いだされたアプリケーションシェアリング・ホワイトボードのセッションID</param>
		/// <param name="sessionStatus">EPT_LCSCollabo_session_status_XX 接続状態（アプリケーションシェアリング・ホワイトボードのセッションの接続状態）</param>
		/// <param name="sessionType">EPT_LCSCollabo_session_type_XX アプリケーションシェアリング／ホワイトボードの接続状態種別</param>
		/// <param name="memberName">OvcネームからコロンとSIP省略形を除去した名称</param>
		/// <param name="memberInfo">OvcネームからSIP省略形とコロン区切りでSIPを除去した文字列</param>
		public delegate void CygLcsCollaboOnInviteForAppShareOrWhiteBoardEventHandler(int sessionId, int sessionStatus, int sessionType, string memberName, string memberInfo);
		/// <summary>
		/// Invitation to an application-sharing or whiteboard session, with session id, status,
		/// type, member name and member info.
		/// </summary>
		public event CygLcsCollaboOnInviteForAppShareOrWhiteBoardEventHandler CygLcsCollaboOnInviteForAppShareOrWhiteBoardEvent;
		/// <summary>
		/// The three ints come first, then the two strings; swapping memberName and memberInfo
		/// compiles silently.
		/// </summary>
		public void CygLcsCollaboDoOnInviteForAppShareOrWhiteBoard(int sessionId, int sessionStatus, int sessionType, string memberName, string memberInfo) { this.CygLcsCollaboOnInviteForAppShareOrWhiteBoard(sessionId, sessionStatus, sessionType, memberName, memberInfo);}
		protected virtual void CygLcsCollaboOnInviteForAppShareOrWhiteBoard(int sessionId, int sessionStatus, int sessionType, string memberName, string memberInfo)
		{
			// Handlers run synchronously, so a handler showing an accept prompt blocks the caller.
			if (this.CygLcsCollaboOnInviteForAppShareOrWhiteBoardEvent != null)
				CygLcsCollaboOnInviteForAppShareOrWhiteBoardEvent(sessionId, sessionStatus, sessionType, memberName, memberInfo);
		}

		// エラー通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="errKind">エラー種別</param>
		/// <param name="errInfo">エラー情報</param>
		public delegate void CygLcsCollaboOnErrorInfoEventHandler(int errKind, int errInfo);
		/// <summary>
		/// Collaboration error with kind and information as ints.
		/// </summary>
		public event CygLcsCollaboOnErrorInfoEventHandler CygLcsCollaboOnErrorInfoEvent;
		public void CygLcsCollaboDoOnErrorInfo(int errKind, int errInfo) { this.CygLcsCollaboOnErrorInfo(errKind, errInfo);}
		protected virtual void CygLcsCollaboOnErrorInfo(int errKind, int errInfo)
		{
			// An unhandled error notice is dropped; nothing here logs it.
			if (this.CygLcsCollaboOnErrorInfoEvent != null)
				CygLcsCollaboOnErrorInfoEvent(errKind, errInfo);
		}

		// メンバ毎の操作情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sessionId">セッションＩＤ</param>
		/// <param name="memberName">OvcネームからコロンとSIP省略形を除去した名称</param>
		/// <param name="memberInfo">OvcネームからSIP省略形とコロン区切りでSIPを除去した文字列</param>
		/// <param name="message">操作の際の各種情報</param>
		public delegate void CygLcsCollaboOnReceiveMessageEventHandler(int sessionId, string memberName, string memberInfo, string message);
		/// <summary>
		/// Per-member operation message for a session, with member name, member info and a message
		/// string.
		/// </summary>
		public event CygLcsCollaboOnReceiveMessageEventHandler CygLcsCollaboOnReceiveMessageEvent;
		public void CygLcsCollaboDoOnReceiveMessage(int sessionId, string memberName, string memberInfo, string message) { this.CygLcsCollaboOnReceiveMessage(sessionId, memberName, memberInfo, message);}
		protected virtual void CygLcsCollaboOnReceiveMessage(int sessionId, string memberName, string memberInfo, string message)
		{
			// Message strings are forwarded as the same references and are not parsed.
			if (this.CygLcsCollaboOnReceiveMessageEvent != null)
				CygLcsCollaboOnReceiveMessageEvent(sessionId, memberName, memberInfo, message);
		}

		// メンバ状態通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sessionId">セッションＩＤ</param>
		/// <param name="memberName">OvcネームからコロンとSIP省略形を除去した名称</param>
		/// <param name="memberInfo">OvcネームからSIP省略形とコロン区切りでSIPを除去した文字列</param>
		/// <param name="myMemberStatus">自クライアントで確保した ID End_LCSCollabo_myMemberStatus_XX クライアント状態</param>
		public delegate void CygLcsCollaboOnUpdateMemberEventHandler(int sessionId, string memberName, string memberInfo, int myMemberStatus);
		/// <summary>
		/// Member status update for a session, with the client status as an int.
		/// </summary>
		public event CygLcsCollaboOnUpdateMemberEventHandler CygLcsCollaboOnUpdateMemberEvent;
		public void CygLcsCollaboDoOnUpdateMember(int sessionId, string memberName, string memberInfo, int myMemberStatus) { this.CygLcsCollaboOnUpdateMember(sessionId, memberName, memberInfo, myMemberStatus);}
		protected virtual void CygLcsCollaboOnUpdateMember(int sessionId, string memberName, string memberInfo, int myMemberStatus)
		{
			// Handlers run in subscription order on the raising thread.
			if (this.CygLcsCollaboOnUpdateMemberEvent != null)
				CygLcsCollaboOnUpdateMemberEvent(sessionId, memberName, memberInfo, myMemberStatus);
		}

		// ライセンスアクティベートイベント
		/// <summary>
		/// 
		/// </summary>
		/// <param name="result">ライセンスアクティベート結果</param>
		public delegate void CygLcsCollaboOnLicenseActivateEventEventHandler(int result);
		/// <summary>
		/// Collaboration license activation result as an int.
		/// </summary>
		public event CygLcsCollaboOnLicenseActivateEventEventHandler CygLcsCollaboOnLicenseActivateEventEvent;
		public void CygLcsCollaboDoOnLicenseActivateEvent(int result) { this.CygLcsCollaboOnLicenseActivateEvent(result);}
		protected virtual void CygLcsCollaboOnLicenseActivateEvent(int result)
		{
			// With no handler, the activation result is lost.
			if (this.CygLcsCollaboOnLicenseActivateEventEvent != null)
				CygLcsCollaboOnLicenseActivateEventEvent(result);
		}

		// ライセンスディアクティベートイベント
		/// <summary>
		/// 
		/// </summary>
		/// <param name="result">ライセンスディアクティベート結果</param>
		public delegate void CygLcsCollaboOnLicenseDeActivateEventEventHandler(int result);
		/// <summary>
		/// Collaboration license deactivation result as an int.
		/// </summary>
		public event CygLcsCollaboOnLicenseDeActivateEventEventHandler CygLcsCollaboOnLicenseDeActivateEventEvent;
		public void CygLcsCollaboDoOnLicenseDeActivateEvent(int result) { this.CygLcsCollaboOnLicenseDeActivateEvent(result);}
		protected virtual void CygLcsCollaboOnLicenseDeActivateEvent(int result)
		{
			// An exception in a handler propagates to the caller.
			if (this.CygLcsCollaboOnLicenseDeActivateEventEvent != null)
				CygLcsCollaboOnLicenseDeActivateEventEvent(result);
		}

		//=========================================================================================
		// プレゼンス通知関連
		/// <summary>
		/// 
		/// </summary>
		/// <param name="nickName">ニックネーム</param>
		/// <param name="extensionNumber">EPT_EXTENSION_NUM_LEN_MAX 内線番号</param>
		/// <param name="terminalType">EPT_PRESENCE_TERMINAL_TYPE_XX 端末種類</param>
		/// <param name="mainStatus">EPT_PRESENCE_MAINUSERSTATUS_XX 主プレゼンス状態</param>
		/// <param name="subStatus">EPT_PRESENCE_SUBUSERSTATUS_XX 副プレゼンス状態</param>
		/// <param name="comment">EPT_PRESENCE_COMMENT_LEN_MAX コメント　32桁以下</param>
		public delegate void CygPresenceOnPresenceInformationEventEventHandler(string nickName, string extensionNumber, string terminalType, string mainStatus, string subStatus, string comment);
		/// <summary>
		/// Presence information delivered entirely as strings, including the status values whose
		/// doc names integer-style constants. Handlers must parse them before comparing with
		/// numeric constants. Per the doc, comment is 32 characters or fewer, but that is not
		/// enforced.
		/// </summary>
		public event CygPresenceOnPresenceInformationEventEventHandler CygPresenceOnPresenceInformationEventEvent;
		/// <summary>
		/// Six strings are forwarded positionally, and since all share one type, any swap at a call
		/// site compiles silently.
		/// </summary>
		public void CygPresenceDoOnPresenceInformationEvent(string nickName, string extensionNumber, string terminalType, string mainStatus, string subStatus, string comment) { this.CygPresenceOnPresenceInformationEvent(nickName, extensionNumber, terminalType, mainStatus, subStatus, comment);}
		protected virtual void CygPresenceOnPresenceInformationEvent(string nickName, string extensionNumber, string terminalType, string mainStatus, string subStatus, string comment)
		{
			// If nobody listens, the presence update is dropped.
			if (this.CygPresenceOnPresenceInformationEventEvent != null)
				CygPresenceOnPresenceInformationEventEvent(nickName, extensionNumber, terminalType, mainStatus, subStatus, comment);
		}

		// サブプレゼンスステータスリスト情報を受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="subStatusList">配列：Size=EPT_MAX_SUBSTATUS_NUM</param>
		public delegate void CygPresenceOnSubstatusInformationEventEventHandler(object subStatusList);
		/// <summary>
		/// Sub-status list as an object; per the doc it is an array of size EPT_MAX_SUBSTATUS_NUM,
		/// but neither type nor size is checked.
		/// </summary>
		public event CygPresenceOnSubstatusInformationEventEventHandler CygPresenceOnSubstatusInformationEventEvent;
		public void CygPresenceDoOnSubstatusInformationEvent(object subStatusList) { this.CygPresenceOnSubstatusInformationEvent(subStatusList);}
		protected virtual void CygPresenceOnSubstatusInformationEvent(object subStatusList)
		{
			// Handlers receive the same list reference, so changes made by one handler are visible
			// to later ones.
			if (this.CygPresenceOnSubstatusInformationEventEvent != null)
				CygPresenceOnSubstatusInformationEventEvent(subStatusList);
		}

		// プレゼンス情報変更イベント
		/// <summary>
		/// 
		/// </summary>
		/// <param name="result">プレゼンス情報変更の結果</param>
		/// <param name="cause">プレゼンス情報変更失敗時の原因</param>
		/// <param name="nickName">主プレゼンス変更時の展開先ニックネーム（変更に成功した場合のみでコンパクト）</param>
		/// <param name="extensionNumber">主プレゼンス変更時の展開先内線番号（変更に成功した場合のみでコンパクト）</param>
		public delegate void CygPresenceOnPresenceUpDateResponceEventEventHandler(int result, int cause, string nickName, string extensionNumber);
		/// <summary>
		/// Response to a presence update request with result, failure cause, and the nickname and
		/// extension that apply on success per the doc. They are forwarded even on failure.
		/// </summary>
		public event CygPresenceOnPresenceUpDateResponceEventEventHandler CygPresenceOnPresenceUpDateResponceEventEvent;
		public void CygPresenceDoOnPresenceUpDateResponceEvent(int result, int cause, string nickName, string extensionNumber) { this.CygPresenceOnPresenceUpDateResponceEvent(result, cause, nickName, extensionNumber);}
		protected virtual void CygPresenceOnPresenceUpDateResponceEvent(int result, int cause, string nickName, string extensionNumber)
		{
			// With no subscriber, the response is lost.
			if (this.CygPresenceOnPresenceUpDateResponceEventEvent != null)
				CygPresenceOnPresenceUpDateResponceEventEvent(result, cause, nickName, extensionNumber);
		}

		// プレゼンス起動イベント
		/// <summary>
		/// 
		/// </summary>
		/// <param name="result">プレゼンスサービス要求の結果</param>
		/// <param name="cause">プレゼンスサービス要求失敗時の原因</param>
		/// <param name="execId">要求実行の識別子</param>
		public delegate void CygPresenceOnPresenceResponceEventEventHandler(int result, int cause, int execId);
		/// <summary>
		/// Response to a presence service request with result, cause and an execution id for
		/// matching.
		/// </summary>
		public event CygPresenceOnPresenceResponceEventEventHandler CygPresenceOnPresenceResponceEventEvent;
		public void CygPresenceDoOnPresenceResponceEvent(int result, int cause, int execId) { this.CygPresenceOnPresenceResponceEvent(result, cause, execId);}
		protected virtual void CygPresenceOnPresenceResponceEvent(int result, int cause, int execId)
		{
			// Handlers run synchronously in subscription order.
			if (this.CygPresenceOnPresenceResponceEventEvent != null)
				CygPresenceOnPresenceResponceEventEvent(result, cause, execId);
		}

		//=========================================================================================
		// データ会議イベント
		/// <summary>
		/// 
		/// </summary>
		/// <param name="result">データ会議ライセンスアクティベートイベント結果</param>
		public delegate void CygDataConferenceOnLicenseActivateEventHandler(int result);
		/// <summary>
		/// Data conference license activation result as an int. The event name has no EventEvent
		/// suffix, unlike the video and record license events.
		/// </summary>
		public event CygDataConferenceOnLicenseActivateEventHandler CygDataConferenceOnLicenseActivateEvent;
		public void CygDataConferenceDoOnLicenseActivate(int result) { this.CygDataConferenceOnLicenseActivate(result);}
		protected virtual void CygDataConferenceOnLicenseActivate(int result)
		{
			// If no one listens, the result is dropped.
			if (this.CygDataConferenceOnLicenseActivateEvent != null)
				CygDataConferenceOnLicenseActivateEvent(result);
		}

		// データ会議ライセンスディアクティベートイベント
		/// <summary>
		/// 
		/// </summary>
		/// <param name="result">データ会議ライセンスディアクティベート結果</param>
		public delegate void CygDataConferenceOnLicenseDeActivateEventHandler(int result);
		/// <summary>
		/// Data conference license deactivation result as an int.
		/// </summary>
		public event CygDataConferenceOnLicenseDeActivateEventHandler CygDataConferenceOnLicenseDeActivateEvent;
		public void CygDataConferenceDoOnLicenseDeActivate(int result) { this.CygDataConferenceOnLicenseDeActivate(result);}
		protected virtual void CygDataConferenceOnLicenseDeActivate(int result)
		{
			// An exception in a handler reaches the caller.
			if (this.CygDataConferenceOnLicenseDeActivateEvent != null)
				CygDataConferenceOnLicenseDeActivateEvent(result);
		}

		// 会議開始要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="startCode">会議開始結果（成功／失敗要因）を通知</param>
		public delegate void CygDataConferenceOnStartEventHandler(int startCode);
		/// <summary>
		/// Result of a conference start request as a start code covering success or failure cause.
		/// </summary>
		public event CygDataConferenceOnStartEventHandler CygDataConferenceOnStartEvent;
		/// <summary>
		/// Forwards the code to the virtual raiser declared just below.
		/// </summary>
		public void CygDataConferenceDoOnStart(int startCode) { this.CygDataConferenceOnStart(startCode);}
        #region  Ver.6.1_No.12 8_1  -----<<<< 
        /// <summary>
        /// Override point for the start result. An override that skips base stops the public event
        /// from firing.
        /// </summary>
        protected virtual void CygDataConferenceOnStart(int startCode)
        {
            // With no handler, the start result is lost.
            if (this.CygDataConferenceOnStartEvent != null)
                CygDataConferenceOnStartEvent(startCode);
        }
		#endregion -----<<<<  8_1  

		// 会議依頼メッセージ受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="gId">催促メッセージから通知する</param>
		/// <param name="masterExtension"></param>
		/// <param name="masterIpAddress"></param>
		public delegate void CygDataConferenceOnInviteEventHandler(string gId, string masterExtension, string masterIpAddress);
		/// <summary>
		/// Conference invitation with a group id, plus the master's extension and IP address as
		/// strings.
		/// </summary>
		public event CygDataConferenceOnInviteEventHandler CygDataConferenceOnInviteEvent;
		public void CygDataConferenceDoOnInvite(string gId, string masterExtension, string masterIpAddress) { this.CygDataConferenceOnInvite(gId, masterExtension, masterIpAddress);}
		protected virtual void CygDataConferenceOnInvite(string gId, string masterExtension, string masterIpAddress)
		{
			// Handlers run synchronously, so a prompt shown here blocks the sender until it
			// closes.
			if (this.CygDataConferenceOnInviteEvent != null)
				CygDataConferenceOnInviteEvent(gId, masterExtension, masterIpAddress);
		}

		// 催促メッセージ受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="gId">会議依頼メッセージから通知する</param>
		/// <param name="masterExtension"></param>
		/// <param name="masterIpAddress"></param>
		public delegate void CygDataConferenceOnInviteCancelEventHandler(string gId, string masterExtension, string masterIpAddress);
		/// <summary>
		/// Invitation cancellation with the same three strings as the invitation. It is a separate
		/// delegate type, so handlers attach to it on their own.
		/// </summary>
		public event CygDataConferenceOnInviteCancelEventHandler CygDataConferenceOnInviteCancelEvent;
		public void CygDataConferenceDoOnInviteCancel(string gId, string masterExtension, string masterIpAddress) { this.CygDataConferenceOnInviteCancel(gId, masterExtension, masterIpAddress);}
		protected virtual void CygDataConferenceOnInviteCancel(string gId, string masterExtension, string masterIpAddress)
		{
			// If nobody listens, the cancellation is lost and an open invitation prompt is not
			// closed by this class.
			if (this.CygDataConferenceOnInviteCancelEvent != null)
				CygDataConferenceOnInviteCancelEvent(gId, masterExtension, masterIpAddress);
		}

		// 会議常駐メッセージ受信
		/// <summary>
		/// 
		/// </summary>
		/// <param name="answerCode">0 ～ 3</param>
		/// <param name="answerExtension"></param>
		/// <param name="answerIpAddress"></param>
		public delegate void CygDataConferenceOnReplyEventHandler(int answerCode, string answerExtension, string answerIpAddress);
		/// <summary>
		/// Reply to an invitation. Per the doc, answerCode is 0 to 3, but any int is forwarded.
		/// </summary>
		public event CygDataConferenceOnReplyEventHandler CygDataConferenceOnReplyEvent;
		public void CygDataConferenceDoOnReply(int answerCode, string answerExtension, string answerIpAddress) { this.CygDataConferenceOnReply(answerCode, answerExtension, answerIpAddress);}
		protected virtual void CygDataConferenceOnReply(int answerCode, string answerExtension, string answerIpAddress)
		{
			// The extension and IP strings are passed through unchanged, including null.
			if (this.CygDataConferenceOnReplyEvent != null)
				CygDataConferenceOnReplyEvent(answerCode, answerExtension, answerIpAddress);
		}

		// 会議常駐開始要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="replyCode">会議常駐開始結果（成功／失敗要因）を通知</param>
		public delegate void CygDataConferenceOnReplyToInviteEventHandler(int replyCode);
		/// <summary>
		/// Result of starting a reply to an invitation, as a reply code.
		/// </summary>
		public event CygDataConferenceOnReplyToInviteEventHandler CygDataConferenceOnReplyToInviteEvent;
		public void CygDataConferenceDoOnReplyToInvite(int replyCode) { this.CygDataConferenceOnReplyToInvite(replyCode);}
		protected virtual void CygDataConferenceOnReplyToInvite(int replyCode)
		{
			// Handlers run in subscription order.
			if (this.CygDataConferenceOnReplyToInviteEvent != null)
				CygDataConferenceOnReplyToInviteEvent(replyCode);
		}

		// 会議参加要因に対する結果通知
		public delegate void CygDataConferenceOnAddMemberEventHandler();
		/// <summary>
		/// Parameterless result for joining a conference. Member details come through the
		/// member-list event instead.
		/// </summary>
		public event CygDataConferenceOnAddMemberEventHandler CygDataConferenceOnAddMemberEvent;
		public void CygDataConferenceDoOnAddMember() { this.CygDataConferenceOnAddMember();}
		protected virtual void CygDataConferenceOnAddMember()
		{
			// If no one is subscribed, the join result is dropped.
			if (this.CygDataConferenceOnAddMemberEvent != null)
				CygDataConferenceOnAddMemberEvent();
		}

        // 会議強制終了要求受付
        public delegate void CygDataConferenceOnEndEventHandler();
        /// <summary>
        /// Parameterless notice that a forced conference end was accepted.
        /// </summary>
        public event CygDataConferenceOnEndEventHandler CygDataConferenceOnEndEvent;
        /// <summary>
        /// This simply calls the raiser below; its multi-line layout behaves the same as the
        /// one-line triggers elsewhere.
        /// </summary>
        public void CygDataConferenceDoOnEnd()
        {
            this.CygDataConferenceOnEnd();
        }
        /// <summary>
        /// Override point for the forced end. A derived class can clean up here before or instead
        /// of notifying subscribers.
        /// </summary>
        protected virtual void CygDataConferenceOnEnd()
        {
            // An exception in an end handler propagates to the caller.
            if (this.CygDataConferenceOnEndEvent != null)
                CygDataConferenceOnEndEvent();
        }

		// 会議脱退要因に対する結果通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="leaveExtension">脱退拒否にも反応する情報として通知する</param>
		/// <param name="leaveIpAddress">脱退拒否にも反応する情報として通知する</param>
		public delegate void CygDataConferenceOnLeaveEventHandler(string leaveExtension, string leaveIpAddress);
		/// <summary>
		/// A member left, identified by extension and IP address strings. Per the doc, the same
		/// data is also sent when a leave is refused, so this event alone does not prove the member
		/// left.
		/// </summary>
		public event CygDataConferenceOnLeaveEventHandler CygDataConferenceOnLeaveEvent;
		public void CygDataConferenceDoOnLeave(string leaveExtension, string leaveIpAddress) { this.CygDataConferenceOnLeave(leaveExtension, leaveIpAddress);}
		protected virtual void CygDataConferenceOnLeave(string leaveExtension, string leaveIpAddress)
		{
			// With no handler, the leave notice is lost.
			if (this.CygDataConferenceOnLeaveEvent != null)
				CygDataConferenceOnLeaveEvent(leaveExtension, leaveIpAddress);
		}

		// メンバ資料スタートOKの場合はメモリ内容も吐き出される
		/// <summary>
		/// 
		/// </summary>
		/// <param name="memberUserName"></param>
		/// <param name="memberIpAddress"></param>
		/// <param name="memberExtension"></param>
		/// <param name="memberParticipate"></param>
		/// <param name="memberIsMaster"></param>
		public delegate void CygDataConferenceOnMemberListEventHandler(object memberUserName, object memberIpAddress, 
			object memberExtension, object memberParticipate, object memberIsMaster);
		/// <summary>
		/// Member list event whose five values are objects. Any correspondence between them, such
		/// as equal lengths, is not checked here.
		/// </summary>
		public event CygDataConferenceOnMemberListEventHandler CygDataConferenceOnMemberListEvent;

        #region   Ver.6.1_No.12 9_3     -----<<<<
        /// <summary>
        /// The five object references are forwarded unchanged to the raiser below.
        /// </summary>
        public void CygDataConferenceDoOnMemberList(object memberUserName, object memberIpAddress,
            object memberExtension, object memberParticipate, object memberIsMaster)
		{ 
            // The call wraps across two lines but keeps the declared order: user name, IP address,
            // extension, participation flag, master flag.
            this.CygDataConferenceOnMemberList(memberUserName, memberIpAddress, memberExtension, 
                memberParticipate, memberIsMaster);
        }
		/// <summary>
		/// Override point for the member list; an override can inspect or replace the objects
		/// before calling base.
		/// </summary>
		protected virtual void CygDataConferenceOnMemberList(object memberUserName, object memberIpAddress, 
			object memberExtension, object memberParticipate, object memberIsMaster)
		{
			// Handlers share the same object references, so one handler mutating an array changes
			// what the next one sees.
			if (this.CygDataConferenceOnMemberListEvent != null)
                CygDataConferenceOnMemberListEvent(memberUserName, memberIpAddress, memberExtension,
                    memberParticipate, memberIsMaster);
        }
        #endregion -----<<<<  9_3  

		// 会議終了要求情報を受信（資料共有時は制御権復旧します）
		public delegate void CygDataConferenceOnEndRequestEventHandler();
		/// <summary>
		/// Parameterless request to end the conference.
		/// </summary>
		public event CygDataConferenceOnEndRequestEventHandler CygDataConferenceOnEndRequestEvent;
		/// <summary>
		/// This is a direct pass-through to the raiser.
		/// </summary>
		public void CygDataConferenceDoOnEndRequest() { this.CygDataConferenceOnEndRequest();}
		/// <summary>
		/// An override here could restore local state before subscribers are told.
		/// </summary>
		protected virtual void CygDataConferenceOnEndRequest()
		{
			// If nobody listens, the end request is ignored by this class.
			if (this.CygDataConferenceOnEndRequestEvent != null)
				CygDataConferenceOnEndRequestEvent();
		}

		//====================================================
		// エラー通知
		/// <summary>
		/// 
		/// </summary>
		/// <param name="errorCode">EPT_DATA_CONFERENCE_ERROR_XX エラーコード</param>
		/// <param name="gId">エラーを起こした時の相手のgId（必要としないものは０）</param>
		/// <param name="ipAddress">エラーを起こした時の相手のipAddress（必要としないものは０）</param>
		public delegate void CygDataConferenceOnErrorInfoEventHandler(int errorCode, string gId, string ipAddress);
		/// <summary>
		/// Data conference error with an error code and the peer's group id and IP address. Per the
		/// doc, unneeded values are zero, but both arrive as strings and are not checked.
		/// </summary>
		public event CygDataConferenceOnErrorInfoEventHandler CygDataConferenceOnErrorInfoEvent;
		/// <summary>
		/// The three values are forwarded in declaration order, code first.
		/// </summary>
		public void CygDataConferenceDoOnErrorInfo(int errorCode, string gId, string ipAddress) { this.CygDataConferenceOnErrorInfo(errorCode, gId, ipAddress);}
		/// <summary>
		/// This is the last raiser in the class. An override can map error codes before subscribers
		/// see them.
		/// </summary>
		protected virtual void CygDataConferenceOnErrorInfo(int errorCode, string gId, string ipAddress)
		{
			// Handlers run synchronously; with none attached, the error is dropped.
			if (this.CygDataConferenceOnErrorInfoEvent != null)
				CygDataConferenceOnErrorInfoEvent(errorCode, gId, ipAddress);
		}

		#endregion サーバ提供イベント定義
	}

}
