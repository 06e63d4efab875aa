using System;

namespace VtsSpi
{
	/// <summary>
	/// A class holding a display name together with its folder and alias.
	/// </summary>
	[Serializable]	
	public class VtsDisplayName
	{
		#region private members
		VtsFolder	m_folder;
		int m_aliasID;
		int m_folderID;
		string m_name = "";
		#endregion

		#region ctor
		/// <summary>
		/// Standard constructor.
		/// </summary>
		public VtsDisplayName()
		{			
		}

		/// <summary>
		/// Constructor that takes a string.
		/// </summary>
		/// <param name="strName"></param>
		public VtsDisplayName(string strName)
		{
			m_name = strName;
		}
		/// <summary>
		/// Constructor that takes all the identity data.
		/// </summary>
		/// <param name="strName"></param>
		/// <param name="folder"></param>
		public VtsDisplayName(string strName, VtsFolder folder, int nAlias_id)
		{
			m_name = strName;
			m_folder = folder;
			if (folder != null)
			{
				// This is a snapshot of the ID. Equals and GetHashCode read the live folder's OID
				// whenever a folder is held.
				m_folderID = folder.OID;
			}
			m_aliasID = nAlias_id;
		}
		/// <summary>
		/// Constructor that takes all the identity data.
		/// </summary>
		/// <param name="strName"></param>
		/// <param name="nfolder_id"></param>
		public VtsDisplayName(string strName, int nfolder_id, int nAlias_id)
		{
			m_name = strName;
			m_folderID = nfolder_id;
			m_aliasID = nAlias_id;
		}
		#region Copy Constructor
		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="dName">object to copy</param>
		public VtsDisplayName(VtsDisplayName dName)
		{
			m_name		= dName.m_name;
			// The copy shares the same VtsFolder instance and does not clone it.
			m_folder	= dName.m_folder;
			m_folderID	= dName.m_folderID;
			m_aliasID	= dName.m_aliasID;
		}
		#endregion
		#endregion

		#region public methods
		/// <summary>
		/// Standard Equals method.
		/// </summary>
		/// <param name="obj">Object to compare this object to.</param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// Names are compared with ==, which is ordinal and case-sensitive. The alias ID takes
			// no part in equality.
			bool objEqual = (obj is VtsDisplayName) && (m_name == ((VtsDisplayName)obj).m_name);

			if (objEqual)
			{
				// A held folder wins over the stored ID, so a stale m_folderID does not matter
				// while m_folder is set.
				int thisFolderID = ((m_folder == null) ? m_folderID : m_folder.OID );

				int compareFolderID = ((((VtsDisplayName)obj).m_folder == null) ? ((VtsDisplayName)obj).m_folderID : ((VtsDisplayName)obj).m_folder.OID );

				objEqual = (thisFolderID == compareFolderID );

			}

			return objEqual;
		}

		/// <summary>
		/// Standard GetHashCode method.
		/// </summary>
		/// <returns>Hash of the name and the folder ID that Equals compares</returns>
		public override int GetHashCode()
		{
			// This uses the same name and folder ID that Equals compares, so names that are equal
			// also hash alike.
			return HashCode.Combine(m_name, (m_folder == null) ? m_folderID : m_folder.OID);
		}

		/// <summary>
		/// Overload of the ToString method.
		/// </summary>
		/// <returns>Displayname.</returns>
		public override string  ToString()
		{
			return m_name;
		}
		#endregion

		#region public properties
		/// <summary>
		/// Gets or sets the folder ID.
		/// </summary>
		public int FolderID
		{
			get
			{
				return m_folderID;
			}
			set
			{
				m_folderID = value;
			}
		}
		/// <summary>
		/// Gets or sets the folder.
		/// </summary>
		public VtsFolder Folder
		{
			get
			{
				return m_folder;
			}
			set
			{
				m_folder = value;
				if (m_folder != null)
				{
					m_folderID = m_folder.OID;
				}
				else
				{
					// A null folder gives -1 here, but the constructor given a null folder leaves
					// the ID at 0. Two such names with the same text therefore compare unequal.
					m_folderID = -1;
				}
			}
		}
		/// <summary>
		/// Gets or sets the name of the alias.
		/// </summary>
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		/// <summary>
		/// This function is for VTS internal use only and should not be called by clients.
		/// </summary>
		/// <param name="nAliasId"></param>
		internal void UpdateAliasIdFromDb(int nAliasId)
		{
			m_aliasID = nAliasId;
		}
		/// <summary>
		/// Gets or sets the alias ID.
		/// </summary>
		public int AliasID
		{
			get { return m_aliasID; }
			set { m_aliasID = value; }
		}
		#endregion
	}
}
