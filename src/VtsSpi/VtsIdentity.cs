using System;
using System.Collections;

namespace VtsSpi
{
	/// <summary>
	/// Common server object (station, station type, component shape, device type, dipf, folder)
	/// </summary>
	[Serializable]
	public class VtsIdentity
	{
        /// <summary>
        /// Type values above 1000 are treated as folders by ObjectServerType and IsObjectFolder,
        /// while ObjectType still exposes the raw value.
        /// </summary>
        protected VtsObjectServerType m_nType;
		/// <summary>
		/// Entry 0 holds the real name and folder, and entries from 1 on are aliases. The
		/// constructor always adds entry 0, and many members index [0] without a check.
		/// </summary>
		protected ArrayList m_displayNames = new ArrayList();
	
		/// <summary>
		/// Internal object.
		/// Object ID, must be set in derived classes.
		/// </summary>
		protected int m_nOID = -1;

		// Used in GetDisplayName to jump to real name if object not renamed
		protected int m_nDefaultDisplayName;
		protected string m_strUserText = "";
		protected bool m_bIsReadOnly;
		protected bool m_bIsSystemObject;

		/// <summary>
		/// Only entry 0 is created here. Its folder stays unset until ParentFolder, Folder or
		/// FolderOID assigns one.
		/// </summary>
		public VtsIdentity(int nOID, VtsObjectServerType ost, string strName, string strUserText)
		{
			m_nOID = nOID;
			m_nType = ost;
			m_strUserText = strUserText;
			VtsDisplayName displayName = new VtsDisplayName(strName);
			m_displayNames.Add(displayName);
	}

		/// <summary>
		/// Equals and GetHashCode use OID, so changing it while the identity sits in a hashed
		/// collection makes it unfindable there.
		/// </summary>
		public int OID
		{
			get { return m_nOID;}
			set { m_nOID = value;}
		}

		/// <summary>
		/// ID must be defined in derived classes
		/// </summary>
		public virtual int IdentityOID
		{
			get { return m_nOID;}
			set { m_nOID = value;}
		}

		/// <summary>
		/// Adds locally only, with no server call, unlike AddDisplayName. Returns the new entry's
		/// index.
		/// </summary>
		public int AddDisplayNames(VtsDisplayName displayName)
		{
			return m_displayNames.Add(displayName);
		}

		/// <summary>
		/// An out-of-range index returns null instead of throwing.
		/// </summary>
		public VtsDisplayName GetVtsDisplayName(int nIndex)
		{
			if (nIndex >= 0 && nIndex < m_displayNames.Count)
			{
				return m_displayNames[nIndex] as VtsDisplayName;
			}
			return null;
		}

        public VtsObjectServerType ObjectServerType
        {
            get
            {
                // Any type above 1000 reports as Folder, so callers comparing against Folder also
                // match these.
                if ((int)m_nType > 1000)
                {
                    return VtsObjectServerType.Folder;
                }
                return m_nType;
            }
            set
            {
                m_nType = value;
            }
        }

        public VtsObjectType ObjectType
        {
            // Raw cast with no folding, so a type above 1000 keeps its own value here.
            get { return (VtsObjectType)m_nType; }
        }

        public override string ToString()
		{
			return Name;
		}

		///<summary>
		/// Text associated with the object.
		///</summary>
		public string UserText
		{
			get {return m_strUserText;}
			set
			{
				m_strUserText = value;
				// The field changes before the server call. If CheckError throws, the new text
				// stays set locally.
				VtsSession.CurrentVtsSession.UpdateObject(this);
			}
		}

		///<summary>
		/// Folder type associated with the object.
		///</summary>
		public VtsFolderType FolderType
		{
			get { return VtsGlobals.ToFolderType(ObjectServerType);	}
		}

        public string FullPath
        {
            get 
            {
                string strName = Name;

                // Unnamed parents add nothing. For example, "A" in "Sub" under an unnamed root
                // gives "Sub\A".
                for (VtsFolder parentFolder = ParentFolder; null != parentFolder; parentFolder = parentFolder.ParentFolder)
                {
                    if (parentFolder.Name.Length > 0)
                    {
                        strName = parentFolder.Name + @"\" + strName;
                    }
                }

                return strName;
            }
        }
		
		/// <summary>
		/// Gets/sets the actual parent of this identity.
		/// </summary>
		public VtsFolder ParentFolder
		{
			get
			{
				return Folder;
			}
			
			// Unlike Folder's setter, this only sets the cached folder on entry 0 and makes no
			// server move.
			set
			{
				VtsDisplayName displayName = (VtsDisplayName)m_displayNames[0];
				displayName.Folder = value;
			}
		}

		/// <summary>
		/// Real folder, also called actual folder, of this object.
		/// </summary>
		public VtsFolder Folder
		{
            get
            {
                return GetDisplayFolder(0);
            }

            set
            {
                // MoveObject throws on a server error before the cache changes. The cache is
                // updated only for a non-null result.
                if (VtsSession.CurrentVtsSession.MoveObject(this, value, true) != null)
                {
                    VtsDisplayName vtsDisplayName = (VtsDisplayName)m_displayNames[0];
                    vtsDisplayName.Folder = value;
                }
            }
        }

        /// <summary>
        /// Real folder, also called actual folder, of this object.
        /// </summary>
        public int FolderOID
        {
          get
          {
                VtsDisplayName displayName = (VtsDisplayName)m_displayNames[0];
                return displayName.FolderID;
          }
          // Only the ID changes. GetDisplayFolder prefers a cached Folder, so the new ID is used
          // only while that cache is null.
          set
          {
                VtsDisplayName displayName = (VtsDisplayName)m_displayNames[0];
                displayName.FolderID = value;
          }
        }

        /// <summary>
        /// This method is deprecated. You should use the ChangeNameAndFolder method instead.
        /// </summary>
        public string Name
        {
			get { return Convert.ToString(m_displayNames[0]); }
			set { PutDisplayName(0, value);	}
		}

        /// <summary>
        /// Internal method to set the default name index when changing the default name.
        /// This method shouldn't be used by customer applications.
        /// </summary>
		public int DefaultDisplayNameIndex
		{
			get {return m_nDefaultDisplayName;}
			set
			{
				// The server call comes first, so if it throws the local index is left unchanged.
				VtsSession.CurrentVtsSession.SetDefaultDisplayNameIndex(this, value);
				m_nDefaultDisplayName = value;
			}
		}

		/// <summary>
		/// Checks if name is valid.
		/// </summary>
		public bool ValidateName(string newName, VtsFolder folder)
		{
			if (string.IsNullOrEmpty(newName))
			{
				return false;
			}
			// The lookup ignores case and skips folders. The folder must not be null because
			// GetIdentity enumerates it.
			VtsIdentity existName = VtsSession.CurrentVtsSession.IdentityList.GetIdentity(newName, folder);
			if (existName != null)
			{
				// Same OID counts as the same object, so renaming to its own current name reaches
				// this branch.
				if (existName.Equals(this))
				{
					//if it's a component shape or Fidu then the users can apply his own names for the objects
					//this condition is due to the fact that the component shapes and Fidus apply always the LRU number as a name
					if (ObjectServerType == VtsObjectServerType.ComponentShape)
					{
						VtsComponentShape compShape = (VtsComponentShape)existName;
						// A shape named after its LRU number inside the System temp folder is
						// accepted, and any alias with that number is dropped. AliasList returns a
						// fresh list, so removing during this loop is possible.
						if (newName == compShape.LRUNumber.ToString()
							&& folder.Equals(VtsSession.CurrentVtsSession.GetTempFolder(VtsFolderType.ComponentShape)))
						{
							foreach (VtsAlias alias in this.AliasList)
							{
								if (compShape.LRUNumber.ToString() == alias.Name)
								{
									this.RemoveAlias(alias, true);
									break;
								}
							}
							return true;
						}
					}
					else if(ObjectServerType == VtsObjectServerType.FiducialType)
					{
						// Same rule as for component shapes, using the MC number.
						VtsFiducial fidu = (VtsFiducial)existName;
						if (newName == fidu.MCNumber.ToString()
							&& folder.Equals(VtsSession.CurrentVtsSession.GetTempFolder(VtsFolderType.FiducialType)))
						{
							foreach (VtsAlias alias in this.AliasList)
							{
								if (fidu.MCNumber.ToString() == alias.Name)
								{
									this.RemoveAlias(alias, true);
									break;
								}
							}
							return true;
						}
					}
					//check for existing display name
					if (folder.Equals(this.Folder))
					{
						return true;
					}
					return false;
				}
				// alias and real names are used by two different objects
				else if (!existName.Equals(this))
				{
					return false;
				}
			}
			// No object holds the name in this folder.
			return true;
		}

		/// <summary>
		/// Change name and move identity.
		/// <br/>FileNotFound exception gets thrown in case DIPF has been created manually.
		/// </summary>
		/// <param name="strNewName">New name of the identity</param>
		/// <param name="folder">The new folder of the identity</param>
		/// <returns>true if the name has been changed, otherwhise if the identity can't be moved to the new folder then false.</returns>
		public bool ChangeNameAndFolder(string strNewName, VtsFolder folder)
		{
			return VtsSession.CurrentVtsSession.ChangeNameAndFolder(this, strNewName, folder);
		}

		/// <summary>
		/// True if this is a read only object.
		/// </summary>
		public bool IsReadOnly
		{
			get { return m_bIsReadOnly; }
			set	{m_bIsReadOnly = value;}
		}

        /// <summary>
        /// True if this is a system object.
        /// </summary>
        public bool IsSystemObject
        {
            get { return m_bIsSystemObject; }
            set { m_bIsSystemObject = value; }
        }

        public bool IsObjectFolder
		{
            get 
            {
                // Same rule as the ObjectServerType getter: Folder or any type above 1000.
                if (m_nType == VtsObjectServerType.Folder || (int)m_nType > 1000)
                {
                    return true;
                } 
                return false;
            }
		}

	    public string GetDisplayName(int index)
		{
			// Only an index past the end is guarded. A negative index throws from the ArrayList
			// indexer.
			if (index >= m_displayNames.Count)
            {
                return "";
            }
			// get the real name of the folder because it may has been renamed
			if (this.IsObjectFolder && m_nOID > 0)
			{
				return ((VtsFolder)this).Name;
			}
			return ((VtsDisplayName)m_displayNames[index]).Name;
		}

		public int AliasCount
		{
			// Entry 0 is the real name, so every other entry is an alias.
			get { return DisplayNameCount - 1;}
		}

		/// <summary>
		/// Number of all display names
		/// </summary>
		public int DisplayNameCount
		{
			get { return m_displayNames.Count;}
		}

		/// <summary>
		/// List of aliases.
		/// </summary>
		public ArrayList AliasList
		{
			get
			{
				// Builds new VtsAlias objects on each call. Changes to them do not touch
				// m_displayNames.
				ArrayList list = new ArrayList();
				for (int nIndex = 1; nIndex < this.DisplayNameCount; nIndex ++)
				{
					VtsAlias alias = new VtsAlias(this, GetAliasID(nIndex), GetAliasName(nIndex), GetDisplayFolder(nIndex));
					list.Add(alias);
				}
				return list;
			}
		}

		/// <summary>
		/// Gets the alias ID of a given display index.
		/// </summary>
		internal int GetAliasID(int index)
		{
			// Returns 0 for an index past the end.
			if (index < m_displayNames.Count)
			{
				return ((VtsDisplayName)m_displayNames[index]).AliasID;
			}
			return 0;
		}
		/// <summary>
		/// Returns the folder of a given display index.
		/// </summary>
		/// <param name="index">List index</param>
		/// <returns>The final folder of an alias.</returns>
		public VtsFolder GetDisplayFolder(int index)
		{
			if (index >= m_displayNames.Count)
			{
				return null;
			}
			// use cached folder
			VtsFolder vtsFolder = ((VtsDisplayName)m_displayNames[index]).Folder;
			if (vtsFolder != null)
			{
				return vtsFolder;
			}
			int nFolderId = ((VtsDisplayName)m_displayNames[index]).FolderID;
			if (nFolderId > 0)
			{
				VtsIdentity idenObj = VtsSession.CurrentVtsSession.GetObjectByOID(nFolderId);
				if (idenObj != null && idenObj as VtsFolder != null)
				{
					((VtsDisplayName)m_displayNames[index]).Folder = idenObj as VtsFolder;
					return idenObj as VtsFolder;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the alias name.
		/// </summary>
		public string GetAliasName(int index)
		{
			return GetDisplayName(index);
		}

		/// <summary>
		/// Sets the alias name.
		/// </summary>
		public void SetAliasName(int index, string name)
		{
			PutDisplayName(index, name);
		}

		/// <summary>
		/// Sets the alias name.
		/// </summary>
		public void SetAliasName(VtsAlias alias, string name)
		{
			PutDisplayName(alias, name);
		}

		/// <summary>
		/// Create an alias for this identity.
		/// </summary>
		public void AddDisplayName(string name, VtsFolder folder)
		{
			VtsSession.CurrentVtsSession.CreateAlias(this, name, folder);
		}

		public void RemoveAlias(VtsAlias alias, bool bDisplaySameAsAlias)
		{
			// The server removal runs first, and CheckError throws before the local removal. An
			// alias not in the list gives index -1, and RemoveAt then throws.
			VtsSession.CurrentVtsSession.RemoveAlias(alias, bDisplaySameAsAlias);
			m_displayNames.RemoveAt(GetAliasIndex(alias));
		}

		public void RemoveDisplayName(VtsAlias alias, bool bDisplaySameAsAlias)
		{
			this.RemoveAlias(alias, bDisplaySameAsAlias);
		}

		protected int GetAliasIndex(VtsAlias alias)
		{
			// The search includes entry 0, so its AliasID is compared as well.
			for (int nIndex = 0; nIndex < m_displayNames.Count; nIndex++)
			{
				if (((VtsDisplayName)m_displayNames[nIndex]).AliasID == alias.OID)
				{
					return nIndex;
				}
			}
			return -1;
		}

		/// <summary>
		/// Move or rename an alias.
		/// </summary>
		public void MoveAlias(VtsAlias alias, VtsFolder newParent)
		{
			VtsSession.CurrentVtsSession.MoveAlias(alias, newParent);
		}
		
		public void MoveDisplayName(VtsAlias alias, VtsFolder newParent)
		{
			this.MoveAlias(alias, newParent);
		}

		/// <summary>
		/// Set the name for this identity.
		/// </summary>
		public bool PutDisplayName(VtsAlias alias, string strName)
		{
			int nIndex = GetAliasIndex(alias);
			if (nIndex >= 0)
			{
				return PutDisplayName(nIndex, strName);
			}
			return false;
		}

		public bool PutDisplayName(int index, string strName)
		{
			// The index must exist in the list. The local name changes only after the server
			// accepts the rename.
			if (VtsSession.CurrentVtsSession.RenameObject(this, index, strName))
			{
				((VtsDisplayName)m_displayNames[index]).Name = strName;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Full type path of this object.
		/// </summary>
		public string FullTypePath
		{
			get
			{
				string path = "";
				// A stored folder uses its own FullPath with the Folder prefix. Any other object
				// uses its type name, folder path and real name. For example, ComponentShape in
				// "Sub" named "A" gives "ComponentShape:Sub\A".
				if (this.IsObjectFolder && m_nOID > 0)
				{
					VtsFolder folder = (VtsFolder)this;
					path = VtsObjectServerType.Folder + ":" + folder.FullPath;
				}
				else if (((VtsDisplayName)m_displayNames[0]).Folder != null)
				{
					string folder = ((VtsDisplayName)m_displayNames[0]).Folder.FullPath;
					// The separator is added only for a non-empty path, which avoids "Type:\Name".
					if (folder != "")
					{
						folder += @"\";
					}
					path = m_nType.ToString() + ":" + folder + ((VtsDisplayName)m_displayNames[0]).Name;
				}
				else
				{
					path = m_nType + ":" + ((VtsDisplayName)m_displayNames[0]).Name;
				}
				return path;
			}
		}

		/// <summary>
		/// Copy all data from the passed identity object to this identity object.
		/// </summary>
		public virtual void CopyData(VtsIdentity vtsIdentity)
		{
			// Takes over the other identity's display-name list, then restores cached folders from
			// the old list. Entry 0 is always restored. An alias is restored only when both the
			// AliasID and a positive FolderID match.
			m_nOID = vtsIdentity.OID;
			m_nType = vtsIdentity.m_nType;
			m_strUserText = vtsIdentity.m_strUserText;
			m_bIsReadOnly = vtsIdentity.m_bIsReadOnly;
            m_bIsSystemObject = vtsIdentity.m_bIsSystemObject;

			// save folder names
			if (vtsIdentity.DisplayNameCount > 0)
			{
				// get temporary reference
				ArrayList dnames = m_displayNames;
				// save new identity list

				m_displayNames = vtsIdentity.m_displayNames;
				
				VtsDisplayName currentDisplayName = (VtsDisplayName)dnames[0];
				VtsDisplayName newDisplayName = (VtsDisplayName)m_displayNames[0];
				newDisplayName.Folder = currentDisplayName.Folder;

				// iterate through the identity's display names
				for (int index = 1; index < dnames.Count; index++)
				{
					currentDisplayName = (VtsDisplayName)dnames[index];

					// iterate through the new display names
					for (int newIndex = 1; newIndex < m_displayNames.Count; newIndex++)
					{
						newDisplayName = (VtsDisplayName)m_displayNames[newIndex];

						// check if alias matches
						if (currentDisplayName.AliasID == newDisplayName.AliasID)
						{
							if (currentDisplayName.FolderID > 0 && currentDisplayName.FolderID == newDisplayName.FolderID)
							{
								// Save folder to restore deleted folders
								newDisplayName.Folder = currentDisplayName.Folder;
							}
							// Stops at the first matching AliasID, whether or not the folder was
							// restored.
							break;
						}
					}
				}
			}
		}


		public override int GetHashCode()
		{
			// Hashes the OID so that it stays consistent with Equals.
			return OID.GetHashCode();
		}

		/// <summary>
		/// Identity is only equal if the server object is the same.
		///</summary>
		public override bool Equals(object obj)
		{
			// Compares only OID, across all subclasses. Two unsaved identities, both with OID -1,
			// compare equal.
			if (obj != null && obj is VtsIdentity && ((VtsIdentity)obj).OID == this.OID)
			{
				return true;
			}
			return false;
		}

    }
}
