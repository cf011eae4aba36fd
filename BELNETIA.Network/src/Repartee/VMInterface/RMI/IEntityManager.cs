/*
 * Declares entity lookup by ID, or by type through first-then-next calls, singly or in batches.
 */
using System.Collections.Generic;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
    public interface IEntityManager
    {
        EntityInfo GetFirstEntity(short type);
        EntityInfo GetNextEntity();
        EntityInfo GetEntity(ObjectID entityID);
        List<EntityInfo> GetFirstNEntities(short numEntitiesToRead, short type);
        /// <summary>
        /// Unlike GetFirstNEntities, this fills the caller's list and returns a short instead.
        /// </summary>
        short GetNextNEntities(List<EntityInfo> entities, short numEntitiesToRead);
    }
}
