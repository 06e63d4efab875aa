using System;

namespace VtsSpi
{
	/// <summary>
	/// An instance of VtsObject. This objects holds information about a folder in the VTS database.
	/// </summary>
	[Serializable]
	public class VtsFolder : VtsIdentity
	{
		#region protected members
		protected bool m_bSystemFolder = false;
		protected bool m_bHybridFolder = false;
		protected bool m_bSecurityChecked = false;
		#endregion

		#region public members
		/// <summary>
		/// Starts as VtsFolderType.Null until a type is assigned. Being internal, it can be set
		/// within this assembly without the property.
		/// </summary>
		internal VtsFolderType m_nTypeOfFolder = VtsFolderType.Null;
		/// <summary>
		/// Created with the folder and returned as is by GetChildIdentities, so callers change the
		/// folder's own list.
		/// </summary>
		protected VtsIdentityCollection m_childIdentities = new VtsIdentityCollection();

		#endregion
		#region ctor
		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="nOID"></param>
		/// <param name="strName"></param>
		public VtsFolder(int nOID, string strName)
			: base(nOID, VtsObjectServerType.Folder, strName, String.Empty)
		{
		}
		#endregion
		#region public methods

		/// <summary>
		/// Creates a new folder below the given parent folder in the current session.
		/// </summary>
		/// <returns></returns>
		public static VtsFolder CreateFolder(VtsFolder parentFolder)
		{
			// The new folder gets an empty name and user text. The cast yields null if the session
			// returns anything but a VtsFolder.
			return VtsSession.CurrentVtsSession.CreateObject(VtsObjectServerType.Folder, String.Empty, parentFolder, String.Empty) as VtsFolder;
		}

		#endregion

		#region public properties
		public VtsFolderType TypeOfFolder
		{ get { return m_nTypeOfFolder; } set { m_nTypeOfFolder = value; } }
		public VtsIdentityCollection GetChildIdentities()
		{
			return m_childIdentities;
		}
		public VtsFolder GetFolder(string strName)
		{
			// Linear, case-sensitive search that returns the first matching folder, or null when
			// none matches.
			foreach(VtsIdentity child in GetChildIdentities() )
			{
				if ( child.ObjectType==VtsObjectType.Folder && child.Name == strName )
				{
					return child as VtsFolder;
				}
			}

			return null;
		}
		/// <summary>
		/// Gets or sets whether the folder is a system folder.
		/// </summary>
		public bool IsSystemFolder
		{
			get
			{ return m_bSystemFolder; }
			set
			{ m_bSystemFolder = value; }
		}
		/// <summary>
		/// Gets or sets whether the folder is a hybrid folder.
		/// </summary>
		public bool IsHybridFolder
		{
			get
			{ return m_bHybridFolder; }
			set
			{ m_bHybridFolder = value; }
		}
		/// <summary>
		/// Gets / Sets whether the Security has been checked
		/// </summary>
		public bool SecurityChecked
		{
			get
			{ return m_bSecurityChecked; }
			set
			{ m_bSecurityChecked = value; }
		}
		/// <summary>
		/// Determines whether searchFolder is a parent folder
		/// </summary>
		/// <param name="folder"></param>
		/// <returns></returns>
		public bool IsFolderInParentHierarchy(VtsFolder folder)
		{
			// Only ancestors are compared, not this folder itself. A null argument gives false.
			for (VtsFolder parent = ParentFolder; parent != null; parent = parent.ParentFolder)
			{
				if (parent.Equals(folder))
				{
					return true;
				}
			}

			return false;
		}
		public override bool Equals(object obj)
		{
			// Two folders are equal when their OIDs match. An object of any other type is never
			// equal.
			if ( obj != null &&
				( obj is VtsFolder ) &&
				( ((VtsFolder)obj).OID == OID ) )
				return true;
			else
				return false;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
}
