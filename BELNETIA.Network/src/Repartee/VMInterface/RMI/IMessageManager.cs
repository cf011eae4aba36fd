/*
 * Declares message creation, lookup by ID, and first/next walks one at a time or N at a time, with
 * ushort counts.
 */
using System.Collections.Generic;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
    public interface IMessageManager
    {
        Message CreateMessage();
        Message GetMessageWithID(ObjectID ID);

        Message GetFirstMessage();
        Message GetNextMessage();
        List<Message> GetFirstNMessages(ushort numMessagesToGet);
        List<Message> GetNextNMessages(ushort numMessagesToGet);

        ushort MessageCount { get; }
    }
}
