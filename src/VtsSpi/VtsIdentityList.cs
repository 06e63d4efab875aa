using System;

namespace VtsSpi
{
	/// <summary>
	/// Utility object to list and find identities.
	/// </summary>
	[Serializable]
	public class VtsIdentityList
	{
		public VtsIdentityList()
		{
		}

        /// <summary>
        /// Gets the root folder object for the client session.
        /// </summary>
        /// <param name="folderType">Required folder type</param>
        /// <returns>Requested root folder</returns>
		public VtsFolder GetRootFolder(VtsFolderType folderType)
		{
			// Returns null while the current session has no adapter.
			return VtsSession.CurrentVtsSession.GetRootFolder(folderType);
		}

		public VtsFolder GetRootFolder(VtsObjectServerType nOST)
		{
			return GetRootFolder(VtsGlobals.ToFolderType(nOST));
		}

		/// <summary>
		/// Get identity by specified name and folder.
		/// </summary>
		/// <param name="strName">Object name</param>
		/// <param name="folder">Specified object folder</param>
		/// <returns>Identity object</returns>
		public VtsIdentity GetIdentity(string strName, VtsFolder folder)
		{
			// Compares names case-insensitively and returns the first non-folder match. Types
			// above 1000 also count as Folder here and are skipped.
			foreach (VtsIdentity identity in folder.GetChildIdentities())
			{
				if (identity.ObjectServerType != VtsObjectServerType.Folder && string.Compare(identity.Name, strName, true) == 0)
				{
					return identity;
				}
			}
			return null;
		}

		/// <summary>
		/// Grabs all the sub folders of the given parent folder.
		/// </summary>
		/// <param name="folder">Parent folder to be inquired</param>
		/// <returns>Collection of sub folders</returns>
		public VtsFolderCollection GetChildFolders(VtsFolder folder)
		{
			VtsFolderCollection VtsFolders = new VtsFolderCollection(folder);
			foreach (VtsIdentity identity in folder.GetChildIdentities())
			{
				// Filters on the raw ObjectType rather than ObjectServerType, unlike GetIdentity.
				if (identity.ObjectType == VtsObjectType.Folder)
				{
					VtsFolders.Add(identity);
				}
			}
			return VtsFolders;
		}
	}
}
