/*
 * Declares group creation from a name and flags, plus lists of current-user groups and all groups.
 */
using System.Collections.Generic;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
    public interface IGroupManager
    {
        Group CreateGroup(string name, int flags);

        List<Group> GroupsForCurrentUser { get; }

        List<Group> AllGroups { get; }
    }
}
