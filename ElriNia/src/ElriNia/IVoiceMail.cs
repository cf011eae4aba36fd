/*
 * Voice mail contract: VmOpen signs into a box with a password, VmClose ends the session, and the
 * Vm calls in between count, list, play, record, transfer, delete and mark messages, each
 * returning a bool. Data such as counts, box lists and message details is declared on the matching
 * events, e.g. OnVmMessageCount, OnVmBoxInfo and OnVmMessageInfo.
 */
using System.Collections.Generic;

namespace ElriNia {
  public interface IVoiceMail {
    event VmVoidEvent OnVmPlayFinished;

    event VmRecordingEvent OnVmRecordingFinished;

    event VmMessageEvent OnVmMessageInfo;

    event VmBoxInfoEvent OnVmBoxInfo;

    event VmBoxCountEvent OnVmBoxCount;

    event VmMessageCountEvent OnVmMessageCount;

    event VmResultEvent OnVmResult;

    event VmVoidEvent OnVmConnectionEnded;

    event VmStringEvent OnVmMessageBegin;

    event VmVoidEvent OnVmMessageEnd;

    event VmStringEvent OnVmWaiting;

    event VmStringEvent OnVmDoneWaiting;

    bool VmIsAvailable { get; }

    List<string> VmGreetingNames { get; }

    bool VmIsSignedIn { get; }

    bool VmOpen(string box, string password);

    bool VmClose();

    bool VmGetBoxCounts();

    bool VmGetBoxLists(bool ownBox);

    bool VmGetMessageCounts();

    bool VmGetMessageCounts(bool waitForResponse);

    /// <summary>
    /// msgNo is an int message number, the same kind VmPlayMessage, VmDeleteMessage,
    /// VmTransferMessage and the read and unread calls take.
    /// </summary>
    bool VmGetMessageInfo(int msgNo);

    bool VmGetAllMessageInfo();

    bool VmGetAllMessageInfo(bool waitForResponse);

    bool VmSetBox(string box, string password);

    bool VmSetCallRecordingBox(string box);

    bool VmStartCallRecording();

    bool VmStopCallRecording();

    bool VmStartMessageRecording(bool guidanceMsg, string box);

    bool VmStopMessageRecording();

    bool VmCancel();

    bool VmPause();

    bool VmRestart();

    bool VmDeleteMessage(int msgNo);

    bool VmPlayMessage(int msgNo);

    bool VmFastForward(SkipStep step);

    bool VmRewind(SkipStep step);

    bool VmTransferMessage(int msgNo, string box);

    bool VmSetMessageRead(int msgNo);

    bool VmSetMessageUnread(int msgNo);

    bool VmSetAllMessagesRead();

    bool VmSetAllMessagesUnread();

    /// <summary>
    /// Takes an int greeting number, the type VmGetActiveGreeting returns; VmGreetingNames lists
    /// the greetings by name.
    /// </summary>
    bool VmSetActiveGreeting(int greeting);

    int VmGetActiveGreeting();
  }
}
