// Stand-in for Office's shared interop assembly (Office is a host program that can't run here):
// only what the program uses.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
    }
}
