/*
 * ACD access contract: AddSurrogate returns a UdpEventSource for a Guid and endpoint,
 * RemoveSurrogate and SendNotify take that Guid, and the rest report availability, version, agents
 * and groups.
 */
using System;
using System.Net;
using TorvoTix.UdpEvent;

namespace ElriNia {
  public interface IAcdFacilitor {
    UdpEventSource AddSurrogate(Guid id, IPEndPoint ep);

    void RemoveSurrogate(Guid id);

    bool SendNotify(Guid id, IPEndPoint receiver);

    bool IsAcdAvailable { get; }

    bool IsAcdInstalled { get; }

    string AcdVersion { get; }

    MarshalByRefObject GetAbandonMgr();

    IDNamePair[] ListAgents();

    IDNamePair[] ListGroups();
  }
}
