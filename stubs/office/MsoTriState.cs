// Stand-in for Office's shared type library (office.dll, namespace Microsoft.Office.Core):
// the members this project's code names. Office itself is a host program and is not part of
// this tree; see README "Stand-ins".
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
        msoCTrue = 1,
        msoTriStateToggle = -3,
        msoTriStateMixed = -2
    }
}
