/*
 * Declares folder creation under a parent folder, optionally obtaining a lock.
 */
namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
    public interface IFolderManager
    {
        Folder CreateFolder(string name, bool obtainLock, Folder parentFolder);
    }
}
