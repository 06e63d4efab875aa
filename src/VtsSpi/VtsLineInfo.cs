/*
 * Holds one production line's name, full path, directory and the info of its stations as a
 * serializable data object, with no logic beyond plain get and set.
 */
using System;
using System.Collections.Generic;

namespace VtsSpi
{
    /// <summary>
    /// This class provides method that gives all the line information
    /// </summary>
    [Serializable]
    public class VtsLineInfo
    {
        public List<VtsStationInfo> StationInfo
        {

            get { return m_lstStations; }
            set { m_lstStations = value; }
        }

        private string m_strFullPath;

        public string FullPath
        {
            get { return m_strFullPath; }
            set { m_strFullPath = value; }
        }

        private string m_strName;

        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        private string m_strLineDirectory;

        public string LineDirectory
        {
            get { return m_strLineDirectory; }
            set { m_strLineDirectory = value; }
        }

        /// <summary>
        /// Starts as an empty list, so StationInfo reads return an empty list rather than null
        /// unless a caller assigns null.
        /// </summary>
        private List<VtsStationInfo> m_lstStations = new List<VtsStationInfo>();      
    }
}
