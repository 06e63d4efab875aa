using System;

namespace VtsSpi
{
	/// <summary>
	/// A Object holding virtual file data.
	/// </summary>
	[Serializable]
	public class VtsFileInfo
	{
		#region private Members
		/// <summary>
		/// Only holds the values it is given and never reads the file system.
		/// </summary>
		private string m_strFullPath;
		private string m_strFileName;
		private DateTime m_dtLastWriteTime;
		#endregion
		#region ctor
		/// <summary>
		/// Standard constructor.
		/// </summary>
		/// <param name="strFullPath"></param>
		/// <param name="strFileName"></param>
		public VtsFileInfo(string strFullPath, string strFileName)
			: this(strFullPath, strFileName, DateTime.Now)
		{
		}
		/// <summary>
		/// Constructor that takes the time of the last write access to the file.
		/// </summary>
		/// <param name="strFullPath"></param>
		/// <param name="strFileName"></param>
		/// <param name="dtLastWriteTime"></param>
		public VtsFileInfo(string strFullPath, string strFileName, DateTime dtLastWriteTime)
		{
			// Values are stored unchecked, and nothing ties FullName to Name. The two-argument
			// constructor stamps DateTime.Now, the local creation time, not a time read from any
			// file.
			m_strFullPath = strFullPath;
			m_strFileName = strFileName;
			m_dtLastWriteTime = dtLastWriteTime;
		}
		#endregion
		#region public properties
		/// <summary>
		/// The full path to the file.
		/// </summary>
		public String FullName
		{ get { return m_strFullPath; } }
		/// <summary>
		/// The name of the file.
		/// </summary>
		public String Name
		{ get { return m_strFileName; } }
		/// <summary>
		/// The time of the last write access to the file.
		/// </summary>
		public DateTime LastWriteTime
		{ get { return m_dtLastWriteTime; } }
		#endregion
	}
}
