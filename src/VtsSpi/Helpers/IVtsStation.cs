/*
 * Declares a station with its info record and a liveness check. It can list and fetch dump files,
 * with overloads that add error text, and can register or remove a callback for dump file changes.
 */
using System.Security.Permissions;

namespace VtsSpi
{
    #region Interface IVtsStation
    public interface IVtsStation
    {
        VtsStationInfo StationInfo { get; set; }
        bool IsAlive();

        VtsFileInfo[] GetDumpFileInfos(out bool bIsConnected);
        VtsFileInfo[] GetDumpFileInfos( out bool bIsConnected, out string strErrorText);

        string GetDumpFile(VtsFileInfo fileInfo);
        string GetDumpFile(VtsFileInfo fileInfo, out string strErrorText);

        void AdviseClient(IVtsStationCallback oIVtsStationCallback);
        void UnadviseClient();
    }
    #endregion
}
