using System;
using System.Diagnostics;
using System.Reflection;

namespace VtsSpi
{
	/// <summary>
	/// A client session to Siplace Pro. 
	/// </summary>
	/// <remarks>
	///  <para><b>Using a client session</b></para>
	///  <para>All object access in a client application is through a client session.</para> 
	///  <para>The <b>VtsFolder</b> object passed to various methods is the <b>RootFolder</b> object that corresponds with the folder type.</para>
	///  <para>CreateObject is through the client session.</para>
	/// </remarks>
	public class VtsSession : MarshalByRefObject, IDisposable
	{
		/// <summary>
		/// Gets or sets the current Vts session
		/// </summary>
		public static VtsSession CurrentVtsSession
		{
			// VtsIdentity routes all server calls through this static. It must be set before any
			// identity touches the server.
			get { return m_CurrentVtsSession; }
			set { m_CurrentVtsSession = value; }
		}

		public VtsSession()
		{
			Trace.WriteLine("VtsSession created");
		}
		
		/// <summary>
		/// Gets the assembly version of the DLL acting as the VTS client.
		/// </summary>
		public Version VtsVersion
		{
			// Uses the runtime type, so a subclass in another assembly reports that assembly's
			// version.
			get { return GetType().Assembly.GetName().Version; }
		}

		/// <summary>
		/// Gets the identity collections for client session.
		/// </summary>
		public VtsIdentityList IdentityList
		{
			get { return m_vtsIdentityList;	}
		}

		/// <summary>
		/// Gets units for client server.
		/// </summary>
		public VtsUnits Units
		{
			get { return m_vtsUnits; }
		}

		/// <summary>
		/// Gets the client update service for the client session
		/// </summary>
		public VtsClientUpdateService ClientUpdateService
		{
			get {return m_vtsClientUpdateService;}
			set {m_vtsClientUpdateService = value;}
		}

		[System.Security.SecurityCritical]
		public override object InitializeLifetimeService()
		{
			return null;    // keep the object alive
		}

		public void AdviseClientUpdateService(VtsClientUpdateService client)
		{
			// Takes effect only when the adapter is itself a VtsSession. The client is registered
			// with the adapter's service and then replaces this session's own service. The
			// previous service is not disposed here.
			if (m_oIVtsSession != null)
			{
				VtsSession vtsSession = m_oIVtsSession as VtsSession;
				if (vtsSession != null)
				{
					vtsSession.ClientUpdateService.AdviseClient(client);
					ClientUpdateService = client;
				}
			}
		}

		/// <summary>
		/// The Security Manager object used in this client session.
		/// </summary>
		public VtsSecurityManager SecurityManager
		{
			get
			{
				return m_securityManager;
			}
			set
			{
				// The provider is detached from the outgoing manager before replacing it. Dispose
				// uses this to clear the provider.
				if (m_securityManager != null)
				{
					m_securityManager.VtsSecurity = null;
				}
				m_securityManager = value;
			}
		}

		/// <summary>
		/// Whether the server setting is enabled or not.
		/// </summary>
		/// <param name="serverSetting">Server setting type</param>
		/// <returns>true of false</returns>
		public bool IsSettingEnabled(VtsServerSetting serverSetting)
		{
			// No session info means every setting reads as disabled.
			if (SessionInfo == null)
			{
				return false;
			}
			return SessionInfo.IsSettingEnabled(serverSetting);
		}

		/// <summary>
		/// Returns the database connection state.
		/// </summary>
		public bool IsConnected()
		{
			if (m_oIVtsSession != null)
			{
				// Adapter failures are traced and reported as not connected rather than thrown.
				try
				{
					return m_oIVtsSession.IsConnected();
				}
				catch (Exception e)
				{
					Trace.WriteLine("no connection to VtsAdapter");
					VtsGlobals.TraceException(e);
				}
			}
			return false;
		}

		/// <summary>
		/// Sets the client's SiplaceVision version.
		/// </summary>
		/// <param name="strVisionVersion">The client's SiplaceVision version</param> 
		public void SetClientSiplaceVisionVersion(string strVisionVersion)
		{
			if (m_oIVtsSession != null)
			{
				m_oIVtsSession.SetClientValvirioVisionVersion(strVisionVersion);
			}
		}

		/// <summary>
		/// Sets the client's language using the Local Id (LCID).
		/// </summary>
        public void SetCulture(int nLCID)
		{
			if (m_oIVtsSession != null)
			{
				m_oIVtsSession.SetCulture(nLCID);
			}
		}

		
		public IVtsSession VtsSessionInterface
		{
			get
			{
				// Lazy creation happens only through this property. The other members use
				// m_oIVtsSession directly and see null until it has been read. The adapter type
				// needs a parameterless constructor.
				if (m_oIVtsSession == null && m_vtsAdapterSessionType != null)
				{
					try
					{
						object obj = Activator.CreateInstance(m_vtsAdapterSessionType);
						if (obj != null)
						{
							// The adapter is stored before the security copy. If the copy throws,
							// the adapter stays assigned and the exception is only traced.
							m_oIVtsSession		= obj as IVtsSession;
							VtsSession vtsSession = obj as VtsSession;
							SecurityManager.VtsSecurity = vtsSession.SecurityManager.VtsSecurity;
						}
					}
					catch (Exception ex)
					{
						VtsGlobals.TraceException(ex);
					}
				}
				return m_oIVtsSession;
			}
			set
			{
				m_oIVtsSession = value;
			}
		}

		public VtsSessionInfo SessionInfo
		{
			get
			{
				// This information is only available on the client session side
				if (m_vtsSessionInfo == null && m_oIVtsSession != null)
				{
					m_vtsSessionInfo = m_oIVtsSession.GetSessionInfo();
				}
				return m_vtsSessionInfo;
			}
		}

		public bool LoadDipf(int nOID, int nSST, string strLine, string strStation, string strUser, string strPassword, out string strRequiredVisionVersion, out string strXml)
		{
			if (m_oIVtsSession != null)
			{
				return m_oIVtsSession.LoadDipf(nOID, nSST, strLine, strStation, strUser, strPassword, out strRequiredVisionVersion, out strXml); 
			}
			// With no adapter, the outs are empty and the result is false.
			strRequiredVisionVersion = string.Empty;
			strXml = string.Empty;
			return false;
		}

		public bool SaveDipf(int nOID, int nSST, string strXml, string strLine, string strStation, string strUser, string strPassword)
		{
			if (m_oIVtsSession != null)
			{
				return m_oIVtsSession.SaveDipf(nOID, nSST, strXml, strLine, strStation, strUser, strPassword);
			}
			return false;
		}

		/// <summary>
		/// Basic method to get the Siplace Pro folder.
		/// </summary>
		/// <param name="folderType">Specifies the type of folder to request.</param>
		/// <returns>Folder that has been requested</returns>
		public VtsFolder GetRootFolder(VtsFolderType folderType)
		{
			if (m_oIVtsSession != null)
				return m_oIVtsSession.GetRootFolder(folderType);
			return null;
		}

		public VtsFolder GetTempFolder(VtsObjectServerType ost)
		{
			return GetTempFolder(VtsGlobals.ToFolderType(ost));
		}

		/// <summary>
		/// Gets the system folder
		/// </summary>
		public VtsFolder GetTempFolder(VtsFolderType folderType)
		{
			// Returns the "System" subfolder of the root. It is null when there is no adapter or
			// no root folder.
			return GetRootFolder(folderType)?.GetFolder("System");
		}

		/// <summary>
		/// Error exceptions are triggerd from the VtsAdapter and passed to SiplacePro object here. 
		/// </summary>
		/// <remarks>
		///  <para>This is done due to COM object restrictions which do not allow exceptions in implemented COM objects.</para>
		///  <para>Instead a string variable is passed back to the SiplacePro server object.</para>
		/// </remarks>
		internal void CheckError()
		{
			// Adapter calls report errors through m_strError. The field is cleared before throwing
			// so that the next call does not rethrow the same message.
			if (!string.IsNullOrEmpty(m_strError))
			{
				Trace.WriteLine("Error: "+ m_strError);
				Exception err = new Exception(m_strError);
				m_strError = string.Empty;
				throw err;
			}
		}
	
		/// <summary>
		/// Creates a new VtsIdentity
		/// </summary>
		/// <param name="ost">static object server type</param>
		/// <param name="strName">name of the new object</param>
		/// <param name="vtsParentFolder">parent folder</param>
		/// <param name="strUserText">optional user text</param>
		public VtsIdentity CreateObject(VtsObjectServerType ost, string strName, VtsFolder vtsParentFolder, string strUserText)
		{
			VtsIdentity newIdent = null;
			if (m_oIVtsSession != null)
			{
				// Without an adapter, this returns null and throws nothing. The remaining server
				// wrappers follow the same pattern.
				newIdent = m_oIVtsSession.CreateObject(ost, strName, vtsParentFolder, strUserText, out m_strError);
				CheckError();
			}
			return newIdent;
		}

		/// <summary>
		/// Copies an existing VtsIdentity.
		/// </summary>
		/// <param name="vtsIdentity">object to copy</param>
		/// <param name="vtsCopyToFolder">folder the identity should be copied to</param>
		/// <param name="bDeep">deep copy flag</param>
		public VtsIdentity CopyObject(VtsIdentity vtsIdentity, VtsFolder vtsCopyToFolder, bool bDeep)
		{
			VtsIdentity newIdent = null;
			if (m_oIVtsSession != null)
			{
				newIdent = m_oIVtsSession.CopyObject(vtsIdentity, vtsCopyToFolder, bDeep, out m_strError);
				CheckError();
			}
			return newIdent;
		}

		/// <summary>
		/// Moves an existing Identity to another destination folder.
		/// </summary>
		/// <param name="vtsIdentity">object to move</param>
		/// <param name="vtsMoveToFolder">folder the identity should be moved to</param>
		/// <param name="bDeep">deep copy or shallow copy flag</param>
		public VtsIdentity MoveObject(VtsIdentity vtsIdentity, VtsFolder vtsMoveToFolder, bool bDeep)
		{
			VtsIdentity newIdent = null;
			if (m_oIVtsSession != null)
			{
				newIdent = m_oIVtsSession.MoveObject(vtsIdentity, vtsMoveToFolder, bDeep, out m_strError);
				CheckError();
			}
			return newIdent;
		}

		/// <summary>
		/// Renames an object.
		/// </summary>
		/// <param name="vtsIdentity">Object to rename</param>
		/// <param name="nIndex">Display index (0 = real name, 1-n = alias)</param>
		/// <param name="strName">New name</param>
		/// <returns>true: renamed, false: failed</returns>
		internal bool RenameObject(VtsIdentity vtsIdentity, int nIndex, string strName)
		{
			bool bRet = false;
			if (m_oIVtsSession != null)
			{
				// Index 0 renames the real name, and higher indexes rename aliases.
				bRet = m_oIVtsSession.RenameObject(vtsIdentity, nIndex, strName, out m_strError);
				CheckError();
			}
			return bRet;
		}

		/// <summary>
		/// Commit the passed identity to its database.
		/// </summary>
		/// <param name="vtsIdentity">identity object to be commited</param>
		public void UpdateObject(VtsIdentity vtsIdentity)
		{
			if (m_oIVtsSession != null)
			{
				m_oIVtsSession.UpdateObject(vtsIdentity, out m_strError);
				CheckError();
			}
		}

		/// <summary>
		/// Delete an identity from its database.
		/// </summary>
		/// <param name="vtsIdentity">identity object to be deleted</param>
		public void DeleteObject(VtsIdentity vtsIdentity)
		{
			if (m_oIVtsSession != null)
			{
				m_oIVtsSession.DeleteObject(vtsIdentity, out m_strError);
				CheckError();
			}
		}

		internal VtsIdentity GetObjectByOID(int nOID)
		{
			if (m_oIVtsSession != null)
			{
				return m_oIVtsSession.GetObjectByOID(nOID);
			}
			return null;
		}

		/// <summary>
		/// Create an alias for the specified VtsIdentity.
		/// </summary>
		internal void CreateAlias(VtsIdentity vtsIdentity, string strName, VtsFolder vtsFolder)
		{
			if (m_oIVtsSession != null)
			{
				m_oIVtsSession.CreateAlias(vtsIdentity, strName, vtsFolder, out m_strError);
				CheckError();
			}
		}

		/// <summary>
		/// Move an alias to a new parent folder.
		/// </summary>
		internal void MoveAlias(VtsAlias alias, VtsFolder moveToFolder)
		{
			if (m_oIVtsSession != null)
			{
				m_oIVtsSession.MoveAlias(alias, moveToFolder, out m_strError);
				CheckError();
			}
		}

		/// <summary>
		/// Remove a specific alias.
		/// </summary>
        internal void RemoveAlias(VtsAlias vtsAlias, bool bDisplaySameAsAlias)
		{
			if (m_oIVtsSession != null)
			{
                m_oIVtsSession.RemoveAlias(vtsAlias, bDisplaySameAsAlias, out m_strError);
				CheckError();
			}
		}


		/// <summary>
		/// Change default(display) name index.
		/// </summary>
		internal void SetDefaultDisplayNameIndex(VtsIdentity vtsIdentity, int nDisplayNameIndex)
		{
			if (m_oIVtsSession != null)
			{
				m_oIVtsSession.SetDefaultDisplayNameIndex(vtsIdentity, nDisplayNameIndex, out m_strError);
				CheckError();
			}
		}

		/// <summary>
		/// Look for other objects that might be using the passed identity.
		/// </summary>
		/// <returns>
		/// Returns an identify collection that uses the passed in identity.
		/// </returns>
		/// <remarks>
		/// <para>Example: Question if a dipf is still in use by checking if any station is using it.</para>
		/// </remarks>
		public VtsIdentityCollection GetObjectsInUse(VtsIdentity vtsIdentity)
		{
			if (m_oIVtsSession != null)
			{
				return m_oIVtsSession.GetObjectsInUse(vtsIdentity);
			}
			// Null, not an empty collection, when there is no adapter.
			return null;
		}

		/// <summary>
		/// Change name and move identity.
		/// <para>FileNotFound exception gets thrown in case DIPF has been created manually.</para>
		/// </summary>
		/// <param name="vtsIdentity">Identity object</param>
		/// <param name="newIdentityName">New name of the identity</param>
		/// <param name="vtsMoveTofolder">The new folder of the identity</param>
		/// <returns>true if the name has been changed, otherwhise if the identity can't be moved to the new folder then false.</returns>
		public bool ChangeNameAndFolder(VtsIdentity vtsIdentity, string newIdentityName, VtsFolder vtsMoveTofolder)
		{
			bool bRet = false;
			if (m_oIVtsSession != null)
			{
				bRet = m_oIVtsSession.ChangeNameAndFolder(vtsIdentity, newIdentityName, vtsMoveTofolder, out m_strError);
				CheckError();
			}
			return bRet;
		}

		/// <summary>
		/// Retrieves an identity Tree to page through recursively.
		/// </summary>
		/// <param name="ft">Type of folder</param>
		/// <param name="bSortAlphaNumericSort">Sort name, ignore Vision prefix</param>
		/// <returns>Returns an identity collection</returns>
		public VtsIdentityCollection GetIdentityTree(VtsFolderType ft, bool bSortAlphaNumericSort)
		{
			VtsIdentityCollection tree = null;
			if (m_oIVtsSession != null)
			{
				tree = m_oIVtsSession.GetIdentityTree(ft, bSortAlphaNumericSort, out m_strError);
				CheckError();
			}
			return tree;
		}

		/// <summary>
		/// Loads all identity data for the passed folder from its database.
		/// </summary>
		/// <remarks>
		///  <para>This is used to refresh the client with changes that occurred outside of the client session.</para>
		///  <para>You can load a complete folder tree by using this method sucessivly.</para>
		/// </remarks>
		/// <param name="folder">identities just added or modified on the server side</param>
		/// <returns>identities that correspond with the passed in folder</returns>
		public VtsIdentityCollection LoadServerObjects(VtsFolder folder)
		{
			VtsIdentityCollection coll = null;
			if (m_oIVtsSession != null)
			{
				coll = m_oIVtsSession.LoadServerObjects(folder, out m_strError);
				CheckError();
			}
			return coll;
		}

		public void Dispose()
		{
			if (m_oIVtsSession != null)
			{
				// Errors while disposing the adapter are ignored so that the rest of the cleanup
				// still runs.
				try
				{
					IDisposable disposable = m_oIVtsSession as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
				catch {}
				m_oIVtsSession = null;
			}
			if (m_vtsClientUpdateService != null)
			{
				m_vtsClientUpdateService.Dispose();
				m_vtsClientUpdateService = null;
			}

			// This detaches the security provider from the manager. A second Dispose finds
			// everything null and only traces.
			SecurityManager = null;

			Trace.WriteLine("VtsSession disposed." + GetHashCode());
		}

		protected static VtsSession m_CurrentVtsSession;
		/// <summary>
		/// Static, so one adapter type is shared by every session.
		/// </summary>
		protected static Type m_vtsAdapterSessionType;

		protected IVtsSession m_oIVtsSession;

		protected VtsSessionInfo m_vtsSessionInfo;

		/// <summary>
		/// Created with the session and replaced by AdviseClientUpdateService.
		/// </summary>
		protected VtsClientUpdateService m_vtsClientUpdateService = new VtsClientUpdateService();

		protected VtsIdentityList m_vtsIdentityList = new VtsIdentityList();

		protected VtsSecurityManager m_securityManager = new VtsSecurityManager();

		protected VtsUnits m_vtsUnits = new VtsUnits();

		/// <summary>
		/// Shared by all adapter calls on this session and cleared by CheckError.
		/// </summary>
		protected string m_strError = string.Empty;
	}
}
