/*
 * Declares the callback through which a station reports a changed dump file, with the kind of
 * change as a System.IO WatcherChangeTypes value.
 */
using System.IO;

namespace VtsSpi
{
    #region Interface IVtsStationCallback
    public interface IVtsStationCallback
    {
        void DumpFileChanged(VtsStationInfo oStationInfo, VtsFileInfo file, WatcherChangeTypes changeType);
    }
    #endregion
}
