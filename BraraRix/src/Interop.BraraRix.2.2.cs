/*
 * Receives callbacks from three COM event interfaces and passes each one to .NET code. Each sealed
 * class implements one interface and keeps one public delegate field per callback. Each interface
 * method checks its field and calls the delegate with the same arguments, in the same order. If
 * the field is null, the callback is dropped and nothing is reported back. The constructors are
 * internal, so only code in this assembly can create a sink. They start every delegate at null and
 * the integer cookie at zero, so no event reaches .NET until a handler is stored.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
namespace BraraRix {
/// <summary>
/// ClassInterfaceType.None means COM gets no class interface for this type and sees only the
/// interfaces it implements. The FHidden flag hides the type from type-library browsers.
/// </summary>
[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
public sealed class _ICygRecordEvents_SinkHelper : _ICygRecordEvents {
    /// <summary>
    /// There is one handler field per callback, and each is public. Setting a field replaces every
    /// handler stored there. Combining delegates with += makes each handler run in order.
    /// </summary>
    public _ICygRecordEvents_OnFileMakedEventEventHandler m_OnFileMakedEventDelegate;
    public _ICygRecordEvents_OnMessageEventEventHandler m_OnMessageEventDelegate;
    public _ICygRecordEvents_OnLicenseActivateEventEventHandler m_OnLicenseActivateEventDelegate;
    public _ICygRecordEvents_OnLicenseDeActivateEventEventHandler m_OnLicenseDeActivateEventDelegate;

    /// <summary>
    /// The constructor sets this to zero. No member of this class reads it or writes it again.
    /// </summary>
    public int m_dwCookie;

    /// <summary>
    /// Forwards the channel, result and file name unchanged. If the delegate is null, the call
    /// returns without doing anything.
    /// </summary>
    public void OnFileMakedEvent(int channel, int result, string fileName) {
        if (m_OnFileMakedEventDelegate != null) {
            m_OnFileMakedEventDelegate(channel, result, fileName);
        }

    }

    /// <summary>
    /// The integer message is passed through as is. This class gives its value no meaning.
    /// </summary>
    public void OnMessageEvent(int message) {
        if (m_OnMessageEventDelegate != null) {
            m_OnMessageEventDelegate(message);
        }

    }

    /// <summary>
    /// If no handler is set, the activation result is dropped and nothing is reported back.
    /// </summary>
    public void OnLicenseActivateEvent(int result) {
        if (m_OnLicenseActivateEventDelegate != null) {
            m_OnLicenseActivateEventDelegate(result);
        }

    }

    /// <summary>
    /// This follows the same null check and forwarding as the activation callback, but uses its own
    /// field. A handler set for activation does not receive this event.
    /// </summary>
    public void OnLicenseDeActivateEvent(int result) {
        if (m_OnLicenseDeActivateEventDelegate != null) {
            m_OnLicenseDeActivateEventDelegate(result);
        }

    }

    /// <summary>
    /// Resets every field to its default value. If a new callback field is added, it also needs a
    /// line here.
    /// </summary>
    internal _ICygRecordEvents_SinkHelper() {
        this.m_dwCookie = 0;
        this.m_OnFileMakedEventDelegate = null;
        this.m_OnMessageEventDelegate = null;
        this.m_OnLicenseActivateEventDelegate = null;
        this.m_OnLicenseDeActivateEventDelegate = null;
    }
}


/// <summary>
/// This sink has one callback. It uses the same attributes and the same pattern of a null check
/// followed by a call.
/// </summary>
[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
public sealed class _ICygUsbDevCtrlEvents_SinkHelper : _ICygUsbDevCtrlEvents {
    /// <summary>
    /// This is the only delegate this sink can call. If it is null, every device event is dropped.
    /// </summary>
    public _ICygUsbDevCtrlEvents_OnDeviceEventEventHandler m_OnDeviceEventDelegate;

    public int m_dwCookie;

    /// <summary>
    /// Passes the integer event code through as is. If a handler throws, the exception goes to the
    /// code that called this method.
    /// </summary>
    public void OnDeviceEvent(int deviceEvent) {
        if (m_OnDeviceEventDelegate != null) {
            m_OnDeviceEventDelegate(deviceEvent);
        }

    }

    /// <summary>
    /// Both fields start at their default values, so a new sink ignores device events until a
    /// handler is stored.
    /// </summary>
    internal _ICygUsbDevCtrlEvents_SinkHelper() {
        this.m_dwCookie = 0;
        this.m_OnDeviceEventDelegate = null;
    }
}


/// <summary>
/// Sink for the voicemail component, with one delegate field per callback on
/// _ITellaViaExpSystemVmEvents. Adding a callback to that interface needs both a matching method and
/// a matching field here.
/// </summary>
[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
public sealed class _ITellaViaExpSystemVmEvents_SinkHelper : _ITellaViaExpSystemVmEvents {
    /// <summary>
    /// The fields are in the same order as the methods below. The constructor clears them in that
    /// same order.
    /// </summary>
    public _ITellaViaExpSystemVmEvents_OnFinishPlayingVmMessageEventHandler m_OnFinishPlayingVmMessageDelegate;
    public _ITellaViaExpSystemVmEvents_OnFinishRecordingVmEventHandler m_OnFinishRecordingVmDelegate;
    public _ITellaViaExpSystemVmEvents_OnVmMessageInfoEventHandler m_OnVmMessageInfoDelegate;
    public _ITellaViaExpSystemVmEvents_OnVmBoxInfoEventHandler m_OnVmBoxInfoDelegate;
    public _ITellaViaExpSystemVmEvents_OnResultEventHandler m_OnResultDelegate;
    public _ITellaViaExpSystemVmEvents_OnVmHazardEventHandler m_OnVmHazardDelegate;
    public _ITellaViaExpSystemVmEvents_OnVmBoxCountsEventHandler m_OnVmBoxCountsDelegate;
    public _ITellaViaExpSystemVmEvents_OnVmMessageCountsEventHandler m_OnVmMessageCountsDelegate;
    public _ITellaViaExpSystemVmEvents_OnDeleteVmMessageEventHandler m_OnDeleteVmMessageDelegate;
    public _ITellaViaExpSystemVmEvents_OnDeleteVmMessageAllEventHandler m_OnDeleteVmMessageAllDelegate;
    public _ITellaViaExpSystemVmEvents_OnSaveVmMessageEventHandler m_OnSaveVmMessageDelegate;
    public _ITellaViaExpSystemVmEvents_OnSaveVmMessageAllEventHandler m_OnSaveVmMessageAllDelegate;
    public _ITellaViaExpSystemVmEvents_OnNewVmMessageEventHandler m_OnNewVmMessageDelegate;
    public _ITellaViaExpSystemVmEvents_OnNewVmMessageAllEventHandler m_OnNewVmMessageAllDelegate;
    public _ITellaViaExpSystemVmEvents_OnVmBoxStatusChangeEventHandler m_OnVmBoxStatusChangeDelegate;
    public _ITellaViaExpSystemVmEvents_OnSetActiveGreetingVmEventHandler m_OnSetActiveGreetingVmDelegate;

    /// <summary>
    /// Like the other sinks, this is only set to zero in the constructor.
    /// </summary>
    public int m_dwCookie;

    public void OnFinishPlayingVmMessage() {
        if (m_OnFinishPlayingVmMessageDelegate != null) {
            m_OnFinishPlayingVmMessageDelegate();
        }

    }

    /// <summary>
    /// The five arguments keep their order from the interface: status, box, index, path, text.
    /// </summary>
    public void OnFinishRecordingVm(int status, string box, int index, string path, string text) {
        if (m_OnFinishRecordingVmDelegate != null) {
            m_OnFinishRecordingVmDelegate(status, box, index, path, text);
        }

    }

    /// <summary>
    /// The index and ten untyped objects are passed on as one call. Their contents are not checked
    /// or converted here.
    /// </summary>
    public void OnVmMessageInfo(int index, object info1, object info2, object info3, object info4, object info5, object info6, object info7, object info8, object info9, object info10) {
        if (m_OnVmMessageInfoDelegate != null) {
            m_OnVmMessageInfoDelegate(index, info1, info2, info3, info4, info5, info6, info7, info8, info9, info10);
        }

    }

    /// <summary>
    /// The number and name arrive as objects and are passed on with the index, unchanged.
    /// </summary>
    public void OnVmBoxInfo(int index, object number, object name) {
        if (m_OnVmBoxInfoDelegate != null) {
            m_OnVmBoxInfoDelegate(index, number, name);
        }

    }

    /// <summary>
    /// A general callback that carries both a command and a result, so one handler can tell
    /// different operations apart.
    /// </summary>
    public void OnResult(int command, int result) {
        if (m_OnResultDelegate != null) {
            m_OnResultDelegate(command, result);
        }

    }

    public void OnVmHazard() {
        if (m_OnVmHazardDelegate != null) {
            m_OnVmHazardDelegate();
        }

    }

    public void OnVmBoxCounts(int count) {
        if (m_OnVmBoxCountsDelegate != null) {
            m_OnVmBoxCountsDelegate(count);
        }

    }

    /// <summary>
    /// The box index and four counts are passed in the same order they arrive. This code does not
    /// name what each count stands for.
    /// </summary>
    public void OnVmMessageCounts(int boxIndex, int count1, int count2, int count3, int count4) {
        if (m_OnVmMessageCountsDelegate != null) {
            m_OnVmMessageCountsDelegate(boxIndex, count1, count2, count3, count4);
        }

    }

    /// <summary>
    /// The per-message delete callback carries the box, index and message id. The all-messages
    /// variant below carries only the box.
    /// </summary>
    public void OnDeleteVmMessage(string box, int index, string messageId) {
        if (m_OnDeleteVmMessageDelegate != null) {
            m_OnDeleteVmMessageDelegate(box, index, messageId);
        }

    }

    /// <summary>
    /// Save and new-message events follow the same rule: the per-message callback adds an index,
    /// and the All callback takes just the box.
    /// </summary>
    public void OnDeleteVmMessageAll(string box) {
        if (m_OnDeleteVmMessageAllDelegate != null) {
            m_OnDeleteVmMessageAllDelegate(box);
        }

    }

    public void OnSaveVmMessage(string box, int index) {
        if (m_OnSaveVmMessageDelegate != null) {
            m_OnSaveVmMessageDelegate(box, index);
        }

    }

    public void OnSaveVmMessageAll(string box) {
        if (m_OnSaveVmMessageAllDelegate != null) {
            m_OnSaveVmMessageAllDelegate(box);
        }

    }

    public void OnNewVmMessage(string box, int index) {
        if (m_OnNewVmMessageDelegate != null) {
            m_OnNewVmMessageDelegate(box, index);
        }

    }

    public void OnNewVmMessageAll(string box) {
        if (m_OnNewVmMessageAllDelegate != null) {
            m_OnNewVmMessageAllDelegate(box);
        }

    }

    public void OnVmBoxStatusChange(string box) {
        if (m_OnVmBoxStatusChangeDelegate != null) {
            m_OnVmBoxStatusChangeDelegate(box);
        }

    }

    /// <summary>
    /// The greeting is an integer that is passed through as is, together with the box it applies
    /// to.
    /// </summary>
    public void OnSetActiveGreetingVm(string box, int greeting) {
        if (m_OnSetActiveGreetingVmDelegate != null) {
            m_OnSetActiveGreetingVmDelegate(box, greeting);
        }

    }

    /// <summary>
    /// Clears all sixteen delegate fields. Any field left out here would still start as null by
    /// default.
    /// </summary>
    internal _ITellaViaExpSystemVmEvents_SinkHelper() {
        this.m_dwCookie = 0;
        this.m_OnFinishPlayingVmMessageDelegate = null;
        this.m_OnFinishRecordingVmDelegate = null;
        this.m_OnVmMessageInfoDelegate = null;
        this.m_OnVmBoxInfoDelegate = null;
        this.m_OnResultDelegate = null;
        this.m_OnVmHazardDelegate = null;
        this.m_OnVmBoxCountsDelegate = null;
        this.m_OnVmMessageCountsDelegate = null;
        this.m_OnDeleteVmMessageDelegate = null;
        this.m_OnDeleteVmMessageAllDelegate = null;
        this.m_OnSaveVmMessageDelegate = null;
        this.m_OnSaveVmMessageAllDelegate = null;
        this.m_OnNewVmMessageDelegate = null;
        this.m_OnNewVmMessageAllDelegate = null;
        this.m_OnVmBoxStatusChangeDelegate = null;
        this.m_OnSetActiveGreetingVmDelegate = null;
    }
}


}
