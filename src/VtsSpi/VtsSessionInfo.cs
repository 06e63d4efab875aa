/*
 * Carries server-side session facts (server name, product and vision versions, license flag,
 * cameras and two feature flags) as serializable data. VtsSession caches one from its adapter's
 * GetSessionInfo and asks IsSettingEnabled of it.
 */
using System;

namespace VtsSpi
{
	/// <summary>
	/// Pairs a camera name with an SST number; both stay null and zero until set.
	/// </summary>
	[Serializable]
	public class VtsCamera
	{
		protected string m_strName;
		protected int m_nSST;

		public string CameraName
		{
			get { return m_strName; }
			set	{ m_strName = value; }	
		}

		public int SST
		{
			get { return m_nSST; }
			set { m_nSST = value; }
		}
	}

	[Serializable]
	public class VtsSessionInfo
	{
		protected string m_strSiplaceProServer;
		protected string m_strSiplaceProVersion;
		protected string m_strSiplaceVisionVersion;
		protected bool m_bValidLicense;
		protected bool m_bSecurityActive;
		protected bool m_bVisionDataManagerActive;
		/// <summary>
		/// Null until assigned; nothing here creates the array.
		/// </summary>
		protected VtsCamera[] m_vtsCameras;

		/// <summary>
		/// Server name.
		/// </summary>
		public string ServerName
		{
			get { return m_strSiplaceProServer; }
			set	{ m_strSiplaceProServer = value; }
		}

		/// <summary>
		/// Server side product version.
		/// </summary>
		public string ProductVersion
		{
			get { return	m_strSiplaceProVersion;	}
			set	{ m_strSiplaceProVersion = value; }
		}

		/// <summary>
		/// Server Setting: Current SiplaceVision version.
		/// </summary>
		public string SiplaceVisionVersion
		{
			get { return m_strSiplaceVisionVersion; }
			set { m_strSiplaceVisionVersion = value; }
		}

		public bool ValidLicense
		{
			get { return m_bValidLicense; }
			set { m_bValidLicense = value; }
		}

		public VtsCamera[] VtsCameras
		{
			get { return m_vtsCameras; }
			set { m_vtsCameras = value; }
		}

		/// <summary>
		/// Backs the Security case of IsSettingEnabled; when a session info exists and this is
		/// false, VtsSecurityManager grants every privilege check.
		/// </summary>
		public bool SiplaceProSecurityActive
		{
			get { return m_bSecurityActive; }
			set	{ m_bSecurityActive = value; }
		}

		public bool VisionDataManagerActive
		{
			get { return m_bVisionDataManagerActive; }
			set { m_bVisionDataManagerActive = value; }
		}

		/// <summary>
		/// Only Security and VisionDataManager map to a flag; any other setting reports false and
		/// so reads as disabled.
		/// </summary>
		public bool IsSettingEnabled(VtsServerSetting serverSetting)
		{
			switch (serverSetting)
			{
				case VtsServerSetting.Security:
					return m_bSecurityActive;
				case VtsServerSetting.VisionDataManager:
					return m_bVisionDataManagerActive;
				default:
					return false;
			}
		}
	}
}
