/*
 * Carries the inbound and outbound call lists that InUcLogProvider turns into call-log entries.
 */
using System.Collections.Generic;
using LorveTroLibrary.Common;

namespace TorvoTix.CtiClient {
    public class CallHistory {

        public List<HistoryInfo> InboundCalls { get; set; }

        public List<OutGoingCallHistoryInfo> OutboundCalls { get; set; }

    }
}
