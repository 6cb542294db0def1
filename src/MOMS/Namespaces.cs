// MainForm imports MOMS.Comm.Server; the order server itself is stubs/BackEnd, so the namespace holds only this marker.
namespace MOMS.Comm.Server
{
    internal static class ServerNamespace
    {
    }
}
