/*
 * Declares creation of faxes and fax libraries and a first/next walk over libraries;
 * CloseFirstNextFaxLib takes its library by ref.
 */
using System.Collections.Generic;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
    public interface IFaxManager
    {
        FaxInfo CreateFax();
        FaxLibInfo CreateFaxLib();
        Faxes CreateFaxes(List<string> faxIDs);
        FaxLibInfo GetFirstFaxLib();
        FaxLibInfo GetNextFaxLib();
        void CloseFirstNextFaxLib(ref FaxLibInfo faxLibInfo);
    }
}
