using System;


namespace VtsSpi
{
	public class VtsSecurityManager : MarshalByRefObject
	{
		private string m_strUser;
		private string m_strUserGroup;

		private IVtsSecurity m_vtsSecurity;

		[System.Security.SecurityCritical]
		public override object InitializeLifetimeService()
		{
			// A null lease keeps this remoted object alive for as long as its host runs.
			return null;    // keep the object alive
		}

		/// <summary>
		/// Starts a user session with the passed credentials.
		/// </summary>
		/// <param name="strAccount">User Account Id</param>
		/// <param name="strPassword">Account password</param>
		/// <param name="bAccountInvalid">Invalid Account Id</param>
		/// <param name="bPasswordInvalid">Wrong Password</param>
		/// <returns>true: Valid account and matching password Id, false: error or invalid parameter</returns>
		public bool LogonUser(string strAccount, string strPassword, out bool bAccountInvalid, out bool bPasswordInvalid)
		{
			// The outs are cleared first so they are defined even when there is no security
			// provider.
			bAccountInvalid = false;
			bPasswordInvalid = false;

			// The user and group are recorded only after a successful logon. A failed logon keeps
			// the previous values.
			if (VtsSecurity != null && VtsSecurity.LogonUser(strAccount, strPassword, out bAccountInvalid, out bPasswordInvalid))
			{
				CurrentUser = strAccount;
				CurrentUserGroup = VtsSecurity.CurrentUserGroup();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Closes the active user session.
		/// </summary>
		/// <returns>true: user session closed, false: error</returns>
		public bool LogoffUser()
		{
			if (VtsSecurity != null && VtsSecurity.LogoffUser())
			{
				CurrentUser = string.Empty;
				CurrentUserGroup = string.Empty;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks if the requested privileges are granted for the active user.
		/// </summary>
		/// <param name="privilegeType">Enum VtsPrivilegeType</param>
		/// <param name="accessRights">Enum VtsAccessRights</param>
		/// <param name="folder">Used for traversing privileges</param>
		/// <returns>true: privileges granted, false: not granted</returns>
		public bool IsPrivilegeGranted(VtsPrivilegeType privilegeType, VtsAccessRights accessRights, VtsFolder folder)
		{
			// When session info is loaded and security is off, everything is granted. Without
			// session info the provider decides, and having no provider denies.
			if (VtsSession.CurrentVtsSession.SessionInfo != null && !VtsSession.CurrentVtsSession.IsSettingEnabled(VtsServerSetting.Security))
			{
				return true;
			}

			return VtsSecurity != null && VtsSecurity.IsPrivilegeGranted(privilegeType, accessRights, folder);
		}

		/// <summary>
		/// Checks if the requested privileges are granted for the passed user.
		/// </summary>
		public bool IsPrivilegeGrantedForUser(VtsPrivilegeType nPrivilege, VtsAccessRights nAccess, VtsFolder spFolder, string bstrUserID, string bstrPassword)
		{
			// Same bypass rule as IsPrivilegeGranted.
			if (VtsSession.CurrentVtsSession.SessionInfo != null && !VtsSession.CurrentVtsSession.IsSettingEnabled(VtsServerSetting.Security))
			{
				return true;
			}

			if (VtsSecurity != null)
			{
				return VtsSecurity.IsPrivilegeGrantedForUser(nPrivilege, nAccess, spFolder, bstrUserID, bstrPassword);
			}
			return false;
		}

		public IVtsSecurity VtsSecurity
		{
			get { return m_vtsSecurity; }
			// Assigning a provider copies its current user and group. Assigning null leaves the
			// previous values.
			set
			{
				m_vtsSecurity = value;
				if (m_vtsSecurity != null)
				{
					CurrentUser			= m_vtsSecurity.CurrentUser();
					CurrentUserGroup	= m_vtsSecurity.CurrentUserGroup();
				}
			}
		}

		public string CurrentUser
		{
			get { return m_strUser; }
			set {m_strUser = value; }
		}

		public string CurrentUserGroup
		{
			get { return m_strUserGroup; }
			set { m_strUserGroup = value; }
		}
	}//public class VtsSecurityManager : MarshalByRefObject

}//namespace VtsSpi
