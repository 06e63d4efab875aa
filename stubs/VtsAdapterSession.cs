// STAND-IN, not the product: an in-memory replacement for the VTS adapter, the server side of VtsSpi that in
// the real product connects each VtsSession to the placement line's (Siplace Pro) object server and its
// database. That server cannot be had here. This class keeps the objects, folders, aliases, DIPF data and
// accounts in memory only, checks names and rights, and raises the update notifications, so that the library's
// own code can run. It holds no licence: ValidLicense is always false.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using VtsSpi;

namespace VtsAdapter
{
	/// <summary>
	/// In-memory stand-in for the VTS adapter session (IVtsSession and IVtsSecurity).
	/// </summary>
	public class VtsAdapterSession : VtsSession, IVtsSession, IVtsSecurity, IDisposable
	{
		#region private members
		private const string EmptyNameError = "The name must not be empty.";
		private int m_nLastOID;
		private bool m_bIsConnected = true;
		private bool m_bSecurityActive;
		private string m_strSiplaceVisionVersion = string.Empty;
		private string m_strClientVisionVersion = string.Empty;
		private string m_strCurrentUser = string.Empty;
		private CultureInfo m_cultureInfo = CultureInfo.InvariantCulture;
		private Dictionary<int, VtsIdentity> m_identities = new Dictionary<int, VtsIdentity>();
		private Dictionary<VtsFolderType, VtsFolder> m_rootFolders = new Dictionary<VtsFolderType, VtsFolder>();
		private Dictionary<string, string> m_accountPasswords = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private Dictionary<string, string> m_accountGroups = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private Dictionary<(string, VtsPrivilegeType), VtsAccessRights> m_groupRights = new Dictionary<(string, VtsPrivilegeType), VtsAccessRights>();
		private Dictionary<(int, int), string[]> m_dipfData = new Dictionary<(int, int), string[]>();
		private Dictionary<int, HashSet<string>> m_dipfStations = new Dictionary<int, HashSet<string>>();
		#endregion

		#region ctor
		/// <summary>
		/// Standard constructor: the session is its own security.
		/// </summary>
		public VtsAdapterSession()
		{
			SecurityManager.VtsSecurity = this;
		}
		#endregion

		#region settings and accounts
		/// <summary>
		/// Server setting: whether Siplace Pro security is active.
		/// </summary>
		public bool SecurityActive
		{
			get { return m_bSecurityActive; }
			set { m_bSecurityActive = value; }
		}

		/// <summary>
		/// Server setting: the current SiplaceVision version.
		/// </summary>
		public string SiplaceVisionVersion
		{
			get { return m_strSiplaceVisionVersion; }
			set { m_strSiplaceVisionVersion = value; }
		}

		/// <summary>
		/// Adds a user account to a user group.
		/// </summary>
		public void AddAccount(string strAccount, string strPassword, string strGroup)
		{
			m_accountPasswords[strAccount] = strPassword;
			m_accountGroups[strAccount] = strGroup;
		}

		/// <summary>
		/// Grants access rights of a privilege type to a user group.
		/// </summary>
		public void GrantPrivilege(string strGroup, VtsPrivilegeType privilegeType, VtsAccessRights accessRights)
		{
			VtsAccessRights granted;
			m_groupRights.TryGetValue((strGroup, privilegeType), out granted);
			m_groupRights[(strGroup, privilegeType)] = granted | accessRights;
		}
		#endregion

		#region IDisposable
		void IDisposable.Dispose()
		{
			m_bIsConnected = false;
			Dispose();
		}
		#endregion

		#region IVtsSession
		bool IVtsSession.IsConnected()
		{
			return m_bIsConnected;
		}

		void IVtsSession.SetCulture(int nLCID)
		{
			m_cultureInfo = CultureInfo.GetCultureInfo(nLCID);
		}

		public void SetClientValvirioVisionVersion(string strVisionVersion)
		{
			m_strClientVisionVersion = strVisionVersion;
		}

		public VtsSessionInfo GetSessionInfo()
		{
			VtsSessionInfo info = new VtsSessionInfo();
			info.ServerName = Environment.MachineName;
			info.ProductVersion = typeof(VtsAdapterSession).Assembly.GetName().Version.ToString();
			info.SiplaceVisionVersion = m_strSiplaceVisionVersion;
			info.SiplaceProSecurityActive = m_bSecurityActive;
			info.ValidLicense = false;
			info.VtsCameras = new VtsCamera[0];
			return info;
		}

		bool IVtsSession.LoadDipf(int nOID, int nSST, string strLine, string strStation, string strUser, string strPassword, out string strRequiredVisionVersion, out string strXml)
		{
			string[] dipf;
			if (!m_identities.ContainsKey(nOID) || !IsAccountAccepted(strUser, strPassword) || !m_dipfData.TryGetValue((nOID, nSST), out dipf))
			{
				strRequiredVisionVersion = string.Empty;
				strXml = string.Empty;
				return false;
			}
			strXml = dipf[0];
			strRequiredVisionVersion = dipf[1];
			return true;
		}

		bool IVtsSession.SaveDipf(int nOID, int nSST, string strXml, string strLine, string strStation, string strUser, string strPassword)
		{
			if (!m_identities.ContainsKey(nOID) || !IsAccountAccepted(strUser, strPassword))
			{
				return false;
			}
			m_dipfData[(nOID, nSST)] = new string[] { strXml, m_strClientVisionVersion };
			if (!m_dipfStations.ContainsKey(nOID))
			{
				m_dipfStations[nOID] = new HashSet<string>();
			}
			m_dipfStations[nOID].Add(strStation);
			return true;
		}

		VtsFolder IVtsSession.GetRootFolder(VtsFolderType folderType)
		{
			VtsFolder root;
			if (!m_rootFolders.TryGetValue(folderType, out root))
			{
				root = (VtsFolder)AddIdentity(VtsObjectServerType.Folder, string.Empty, string.Empty, null, null);
				root.TypeOfFolder = folderType;
				root.IsSystemFolder = true;
				m_rootFolders[folderType] = root;
				((VtsFolder)AddIdentity(VtsObjectServerType.Folder, "System", string.Empty, root, null)).IsSystemFolder = true;
			}
			return root;
		}

		public VtsIdentity CreateObject(VtsObjectServerType ost, string strName, VtsFolder vtsParentFolder, string strUserText, out string strError)
		{
			if (ost == VtsObjectServerType.Folder && string.IsNullOrEmpty(strName) && vtsParentFolder != null)
			{
				// the server names a new folder itself
				strName = "New Folder";
				for (int n = 2; FindName(strName, vtsParentFolder) != null; n++)
				{
					strName = "New Folder " + n;
				}
			}
			if (!CheckName(strName, vtsParentFolder, null, out strError))
			{
				return null;
			}
			VtsIdentity identity = AddIdentity(ost, strName, strUserText, vtsParentFolder, null);
			SendCreated(identity);
			return identity;
		}

		public VtsIdentity CopyObject(VtsIdentity vtsIdentity, VtsFolder vtsCopyToFolder, bool bDeep, out string strError)
		{
			if (!CheckName(vtsIdentity.Name, vtsCopyToFolder, null, out strError))
			{
				return null;
			}
			return Copy(vtsIdentity, vtsCopyToFolder, bDeep);
		}

		public VtsIdentity MoveObject(VtsIdentity vtsIdentity, VtsFolder vtsMoveToFolder, bool bDeep, out string strError)
		{
			if (!CheckMove(vtsIdentity, vtsIdentity.Name, vtsMoveToFolder, out strError))
			{
				return null;
			}
			Move(vtsIdentity, vtsMoveToFolder);
			SendChanged(vtsIdentity);
			return vtsIdentity;
		}

		public bool RenameObject(VtsIdentity vtsIdentity, int nIndex, string strNewName, out string strError)
		{
			if (vtsIdentity is VtsAlias && nIndex == 0)
			{
				// the alias object's own name: the name in its identity's folder is checked next
				strError = string.IsNullOrEmpty(strNewName) ? EmptyNameError : string.Empty;
				return strError.Length == 0;
			}
			strError = string.Empty;
			if (nIndex < 0 || nIndex >= vtsIdentity.DisplayNameCount)
			{
				strError = "The display name index " + nIndex + " is out of range.";
				return false;
			}
			VtsFolder folder = vtsIdentity.GetDisplayFolder(nIndex);
			if (!CheckName(strNewName, folder, vtsIdentity, out strError))
			{
				return false;
			}
			if (nIndex == 0)
			{
				vtsIdentity.GetVtsDisplayName(0).Name = strNewName;
				SendChanged(vtsIdentity);
			}
			else
			{
				VtsAlias alias = new VtsAlias(vtsIdentity, vtsIdentity.GetVtsDisplayName(nIndex).AliasID, strNewName, folder);
				ClientUpdateService.SendAliasRenamedEvent(this, alias, folder.TypeOfFolder);
			}
			return true;
		}

		public void UpdateObject(VtsIdentity vtsIdentity, out string strError)
		{
			strError = string.Empty;
			if (vtsIdentity.IsReadOnly)
			{
				strError = "'" + vtsIdentity.Name + "' is read-only.";
				return;
			}
			ClientUpdateService.SendObjectUpdatedEvent(this, vtsIdentity);
		}

		public void DeleteObject(VtsIdentity vtsIdentity, out string strError)
		{
			strError = string.Empty;
			VtsFolder folder = vtsIdentity as VtsFolder;
			if (vtsIdentity.IsReadOnly)
			{
				strError = "'" + vtsIdentity.Name + "' is read-only.";
			}
			else if (folder != null && folder.IsSystemFolder)
			{
				strError = "'" + folder.Name + "' is a system folder.";
			}
			else if (folder != null && folder.GetChildIdentities().Count > 0)
			{
				strError = "The folder '" + folder.Name + "' is not empty.";
			}
			else
			{
				vtsIdentity.ParentFolder.GetChildIdentities().Remove(vtsIdentity);
				m_identities.Remove(vtsIdentity.OID);
				if (folder != null)
				{
					ClientUpdateService.SendFolderDeletedEvent(this, folder);
				}
				else
				{
					ClientUpdateService.SendObjectDeletedEvent(this, vtsIdentity);
				}
			}
		}

		public VtsIdentity GetObjectByOID(int nOID)
		{
			VtsIdentity identity;
			m_identities.TryGetValue(nOID, out identity);
			return identity;
		}

		public void CreateAlias(VtsIdentity vtsIdentity, string strName, VtsFolder vtsFolder, out string strError)
		{
			if (CheckName(strName, vtsFolder, null, out strError))
			{
				vtsIdentity.AddDisplayNames(new VtsDisplayName(strName, vtsFolder, ++m_nLastOID));
				SendChanged(vtsIdentity);
			}
		}

		public void MoveAlias(VtsAlias alias, VtsFolder moveToFolder, out string strError)
		{
			VtsDisplayName displayName = FindAlias(alias, out strError);
			if (displayName != null && CheckName(alias.Name, moveToFolder, null, out strError))
			{
				displayName.Folder = moveToFolder;
				ClientUpdateService.SendAliasMovedEvent(this, alias, moveToFolder.TypeOfFolder);
			}
		}

		public bool ChangeNameAndFolder(VtsIdentity vtsIdentity, string newIdentityName, VtsFolder vtsMoveTofolder, out string strError)
		{
			if (!CheckMove(vtsIdentity, newIdentityName, vtsMoveTofolder, out strError))
			{
				return false;
			}
			Move(vtsIdentity, vtsMoveTofolder);
			vtsIdentity.GetVtsDisplayName(0).Name = newIdentityName;
			SendChanged(vtsIdentity);
			return true;
		}

		public void RemoveAlias(VtsAlias alias, bool bDisplaySameAsAlias, out string strError)
		{
			VtsDisplayName displayName = FindAlias(alias, out strError);
			if (displayName != null)
			{
				ClientUpdateService.SendAliasDeletedEvent(this, alias.OID, displayName.Folder.TypeOfFolder);
			}
		}

		public void SetDefaultDisplayNameIndex(VtsIdentity vtsIdentity, int nDisplayNameIndex, out string strError)
		{
			strError = string.Empty;
			if (nDisplayNameIndex < 0 || nDisplayNameIndex >= vtsIdentity.DisplayNameCount)
			{
				strError = "The display name index " + nDisplayNameIndex + " is out of range.";
				return;
			}
			SendChanged(vtsIdentity);
		}

		VtsIdentityCollection IVtsSession.GetObjectsInUse(VtsIdentity vtsIdentity)
		{
			VtsIdentityCollection stations = new VtsIdentityCollection();
			HashSet<string> stationNames;
			if (m_dipfStations.TryGetValue(vtsIdentity.OID, out stationNames))
			{
				foreach (VtsIdentity identity in m_identities.Values)
				{
					if (identity.ObjectServerType == VtsObjectServerType.Station && stationNames.Contains(identity.Name))
					{
						stations.Add(identity);
					}
				}
			}
			return stations;
		}

		public VtsIdentityCollection GetIdentityTree(VtsFolderType ft, bool bSortAlphaNumericSort, out string strError)
		{
			strError = string.Empty;
			VtsIdentityCollection tree = new VtsIdentityCollection();
			AddTree(tree, ((IVtsSession)this).GetRootFolder(ft), bSortAlphaNumericSort);
			return tree;
		}

		public VtsIdentityCollection LoadServerObjects(VtsFolder folder, out string strError)
		{
			strError = string.Empty;
			VtsIdentityCollection content = new VtsIdentityCollection();
			content.AddRange(folder.GetChildIdentities());
			return content;
		}
		#endregion

		#region IVtsSecurity
		public bool LogonUser(string strAccount, string strPassword, out bool bAccountInvalid, out bool bPasswordInvalid)
		{
			bAccountInvalid = strAccount == null || !m_accountPasswords.ContainsKey(strAccount);
			bPasswordInvalid = !bAccountInvalid && !IsPasswordValid(strAccount, strPassword);
			if (bAccountInvalid || bPasswordInvalid)
			{
				return false;
			}
			m_strCurrentUser = strAccount;
			return true;
		}

		public bool LogoffUser()
		{
			m_strCurrentUser = string.Empty;
			return true;
		}

		public string CurrentUser()
		{
			return m_strCurrentUser;
		}

		public string CurrentUserGroup()
		{
			string strGroup;
			return m_accountGroups.TryGetValue(m_strCurrentUser, out strGroup) ? strGroup : string.Empty;
		}

		public bool IsPrivilegeGranted(VtsPrivilegeType privilegeType, VtsAccessRights accessRights, VtsFolder folder)
		{
			return IsGranted(CurrentUserGroup(), privilegeType, accessRights);
		}

		public bool IsPrivilegeGrantedForUser(VtsPrivilegeType nPrivilege, VtsAccessRights nAccess, VtsFolder spFolder, string bstrUserID, string bstrPassword)
		{
			return IsPasswordValid(bstrUserID, bstrPassword) && IsGranted(m_accountGroups[bstrUserID], nPrivilege, nAccess);
		}
		#endregion

		#region private helpers
		/// <summary>
		/// Creates an object of the class that serves its type, stores it and places it in its parent folder.
		/// A component shape takes the data of the passed shape.
		/// </summary>
		private VtsIdentity AddIdentity(VtsObjectServerType ost, string strName, string strUserText, VtsFolder parentFolder, VtsComponentShape shapeData)
		{
			VtsIdentity identity;
			int nOID = ++m_nLastOID;
			if (ost == VtsObjectServerType.Folder)
			{
				VtsFolder folder = new VtsFolder(nOID, strName);
				if (parentFolder != null)
				{
					folder.TypeOfFolder = parentFolder.TypeOfFolder;
				}
				identity = folder;
			}
			else if (ost == VtsObjectServerType.ComponentShape && shapeData != null)
			{
				identity = new VtsComponentShape(nOID, strName, strUserText, shapeData.CSDIPFType, shapeData.Height, shapeData.HeightTol, shapeData.LRUNumber);
			}
			else if (ost == VtsObjectServerType.ComponentShape)
			{
				identity = new VtsComponentShape(nOID, strName, strUserText);
			}
			else if (ost == VtsObjectServerType.FiducialType)
			{
				identity = new VtsFiducial(nOID, strName, strUserText);
			}
			else
			{
				identity = new VtsIdentity(nOID, ost, strName, strUserText);
			}
			m_identities[nOID] = identity;
			if (parentFolder != null)
			{
				identity.ParentFolder = parentFolder;
				parentFolder.GetChildIdentities().Add(identity);
			}
			return identity;
		}

		/// <summary>
		/// Copies an object with its data, but no aliases, and with bDeep a folder's content.
		/// </summary>
		private VtsIdentity Copy(VtsIdentity source, VtsFolder folder, bool bDeep)
		{
			VtsIdentity copy = AddIdentity(source.ObjectServerType, source.Name, source.UserText, folder, source as VtsComponentShape);
			VtsFiducial fiducial = source as VtsFiducial;
			if (fiducial != null)
			{
				((VtsFiducial)copy).FIDDIPFType = fiducial.FIDDIPFType;
				((VtsFiducial)copy).MCNumber = fiducial.MCNumber;
			}
			SendCreated(copy);
			VtsFolder sourceFolder = source as VtsFolder;
			if (bDeep && sourceFolder != null)
			{
				foreach (VtsIdentity child in sourceFolder.GetChildIdentities().ToArray())
				{
					Copy(child, (VtsFolder)copy, true);
				}
			}
			return copy;
		}

		private void Move(VtsIdentity identity, VtsFolder folder)
		{
			identity.ParentFolder.GetChildIdentities().Remove(identity);
			identity.ParentFolder = folder;
			folder.GetChildIdentities().Add(identity);
		}

		private void AddTree(VtsIdentityCollection tree, VtsFolder folder, bool bSort)
		{
			ArrayList children = new ArrayList(folder.GetChildIdentities());
			if (bSort)
			{
				children.Sort(Comparer<object>.Create((x, y) => string.Compare(((VtsIdentity)x).Name, ((VtsIdentity)y).Name, true, m_cultureInfo)));
			}
			foreach (VtsIdentity child in children)
			{
				tree.Add(child);
				if (child is VtsFolder)
				{
					AddTree(tree, (VtsFolder)child, bSort);
				}
			}
		}

		/// <summary>
		/// The object or folder of that name in the folder, found with the library's own lookups.
		/// </summary>
		private VtsIdentity FindName(string strName, VtsFolder folder)
		{
			return IdentityList.GetIdentity(strName, folder) ?? folder.GetFolder(strName);
		}

		/// <summary>
		/// Checks that the name is given, the folder is known and no other object uses it in that folder.
		/// </summary>
		private bool CheckName(string strName, VtsFolder folder, VtsIdentity vtsIdentity, out string strError)
		{
			strError = string.Empty;
			if (string.IsNullOrEmpty(strName))
			{
				strError = EmptyNameError;
			}
			else if (folder == null || !m_identities.ContainsKey(folder.OID))
			{
				strError = "The folder is not known.";
			}
			else
			{
				VtsIdentity found = FindName(strName, folder);
				if (found != null && !found.Equals(vtsIdentity))
				{
					strError = "The name '" + strName + "' is already used in this folder.";
				}
			}
			return strError.Length == 0;
		}

		/// <summary>
		/// Checks the name in the target folder, and that a folder is not moved into itself or below itself.
		/// </summary>
		private bool CheckMove(VtsIdentity vtsIdentity, string strName, VtsFolder folder, out string strError)
		{
			VtsFolder movedFolder = vtsIdentity as VtsFolder;
			if (CheckName(strName, folder, vtsIdentity, out strError) && movedFolder != null
				&& (folder.Equals(movedFolder) || folder.IsFolderInParentHierarchy(movedFolder)))
			{
				strError = "A folder cannot be moved into itself or below itself.";
			}
			return strError.Length == 0;
		}

		private VtsDisplayName FindAlias(VtsAlias alias, out string strError)
		{
			strError = string.Empty;
			VtsIdentity owner = GetObjectByOID(alias.IdentityOID);
			for (int nIndex = 1; owner != null && nIndex < owner.DisplayNameCount; nIndex++)
			{
				if (owner.GetVtsDisplayName(nIndex).AliasID == alias.OID)
				{
					return owner.GetVtsDisplayName(nIndex);
				}
			}
			strError = "The alias '" + alias.Name + "' does not exist.";
			return null;
		}

		private bool IsPasswordValid(string strAccount, string strPassword)
		{
			string strKnownPassword;
			return strAccount != null && m_accountPasswords.TryGetValue(strAccount, out strKnownPassword) && strKnownPassword == strPassword;
		}

		/// <summary>
		/// While security is active, DIPF data is only given to a known account with its password.
		/// </summary>
		private bool IsAccountAccepted(string strUser, string strPassword)
		{
			return !m_bSecurityActive || IsPasswordValid(strUser, strPassword);
		}

		private bool IsGranted(string strGroup, VtsPrivilegeType privilegeType, VtsAccessRights accessRights)
		{
			VtsAccessRights granted;
			return m_groupRights.TryGetValue((strGroup, privilegeType), out granted) && (granted & accessRights) == accessRights;
		}

		private void SendCreated(VtsIdentity identity)
		{
			if (identity is VtsFolder)
			{
				ClientUpdateService.SendFolderCreatedEvent(this, (VtsFolder)identity);
			}
			else
			{
				ClientUpdateService.SendObjectCreatedEvent(this, identity);
			}
		}

		private void SendChanged(VtsIdentity identity)
		{
			if (identity is VtsFolder)
			{
				ClientUpdateService.SendFolderUpdateEvent(this, (VtsFolder)identity);
			}
			else
			{
				ClientUpdateService.SendIdentityUpdatedEvent(this, identity);
			}
		}
		#endregion
	}
}
