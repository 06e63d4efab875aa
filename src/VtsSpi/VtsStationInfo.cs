/*
 * Describes one station of a line (names, host, IP address, type, software version, directory and
 * a liveness flag) as serializable data whose only derived value is FullPath.
 */
using System;

namespace VtsSpi
{
    /// <summary>
    /// Information about a single station of a line.
    /// </summary>
    [Serializable]
    public class VtsStationInfo
    {
        private string m_strLineName;
        private string m_strName;
        private string m_strHostName;
        private string m_strIPAddress;
        /// <summary>
        /// Exposed through the StationType property rather than under its own name.
        /// </summary>
        private string m_strStationTypeName;
        private string m_strSoftwareVersion;
        private string m_strStationDirectory;
        /// <summary>
        /// False until set; nothing here updates it.
        /// </summary>
        private bool m_bAlive;

        /// <summary>
        /// Joins line name and station name with a backslash, e.g. line "L1" and station "S2" give
        /// "L1\S2"; unset names are null and concatenate as empty, so an unset line gives "\S2".
        /// </summary>
        public string FullPath
        {
            get { return m_strLineName + @"\" + m_strName; }
        }

        public string LineName
        {
            get { return m_strLineName; }
            set { m_strLineName = value; }
        }

        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public string HostName
        {
            get { return m_strHostName; }
            set { m_strHostName = value; }
        }

        public string IPAddress
        {
            get { return m_strIPAddress; }
            set { m_strIPAddress = value; }
        }

        public string StationType
        {
            get { return m_strStationTypeName; }
            set { m_strStationTypeName = value; }
        }

        public string SoftwareVersion
        {
            get { return m_strSoftwareVersion; }
            set { m_strSoftwareVersion = value; }
        }

        public string StationDirectory
        {
            get { return m_strStationDirectory; }
            set { m_strStationDirectory = value; }
        }

        public bool IsAlive
        {
            get { return m_bAlive; }
            set { m_bAlive = value; }
        }
    }
}
