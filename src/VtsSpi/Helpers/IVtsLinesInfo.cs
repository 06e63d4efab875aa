/*
 * Two interfaces expose lines and stations. One lists lines and the stations in a given line; the
 * other lists station info records and station objects directly.
 */
using System.Collections.Generic;

namespace VtsSpi
{
    #region VtsLinesInfo Interfaces
    public interface IVtsLinesInfo
    {
        List<VtsLineInfo> GetLines();
        List<IVtsStation> GetStationsInLine(VtsLineInfo lineInfo);
    }

    public interface IVtsStationsInfo
    {
        List<VtsStationInfo> GetStationsInfo();
        List<IVtsStation> GetStations();
    }
    #endregion
}
