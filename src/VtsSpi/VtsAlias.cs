using System;

namespace VtsSpi
{
	/// <summary>
	/// An instance of VtsObject. This objects holds information about an alias in the VTS database.
	/// </summary>
	[Serializable]
	public class VtsAlias : VtsIdentity
	{
		#region private members
		VtsIdentity m_identity;
		VtsFolder m_folder;
		/// <summary>
		/// -1 means no identity OID is known yet. Each constructor replaces it with the identity's
		/// OID or the given one.
		/// </summary>
		int m_identityOID = -1;
		#endregion

		#region ctor
		/// <summary>
		/// Standard constructor.
		/// </summary>
		/// <param name="identity"></param>
		/// <param name="nOID"></param>
		/// <param name="strName"></param>
		/// <param name="folder"></param>
		public VtsAlias(VtsIdentity identity, int nOID, string strName, VtsFolder folder)
			: base(nOID, VtsObjectServerType.Alias, strName, String.Empty)
		{
			m_identity = identity;
			// The OID is copied here, so IdentityOID keeps returning it even after Identity is set
			// to null.
			m_identityOID = identity.OID;
			m_folder = folder;
		}	
		public VtsAlias(int identityOID,int nOID, string strName)
			: base(nOID, VtsObjectServerType.Alias, strName, String.Empty)
		{
			// Identity and Folder stay null with this constructor. Members that read through them
			// (ObjectType, ObjectServerType, IsReadOnly, FullPath, the Name setter) need them set
			// first.
			m_identityOID = identityOID;
		}
		/// <summary>
		/// Constructor that takes the identity and the folder as both must be known when the alias is committed to the VTS.
		/// </summary>
		/// <param name="identity"></param>
		/// <param name="strName"></param>
		/// <param name="folder"></param>
		public VtsAlias(VtsIdentity identity, string strName, VtsFolder folder)
			: base(-1, VtsObjectServerType.Alias, strName, String.Empty)
		{
			m_identity = identity;
			m_identityOID = identity.OID;
			m_folder = folder;

			// The display name is registered before the alias list is searched. If no alias has
			// this name, the OID stays -1. If several match, the last one wins.
			m_identity.AddDisplayName(strName, folder);
			foreach (VtsAlias alias in m_identity.AliasList)
			{
				if (alias.Name == strName)
				{
					this.OID = alias.OID;
				}
			}
		}
		#endregion
		#region public properties
		/// <summary>
		/// Gets or sets the identity.
		/// </summary>
		public VtsIdentity Identity
		{
			get
			{
				return m_identity;
			}
			set
			{
				m_identity = value;
				if (m_identity != null)
				{
					// Only the first matching display name from index 1 on is updated, because the
					// loop stops there.
					for (int a = 1; a < m_identity.DisplayNameCount; ++a)
					{
						VtsDisplayName name = m_identity.GetVtsDisplayName(a);
						if (name.Name == this.Name)
						{
							name.AliasID = this.OID;
							name.Folder = m_folder;
							break;
						}
					}
				}
			}
		}

		public override int IdentityOID
		{
			get
			{
				return m_identityOID;
			}
		}
		/// <summary>
		/// Gets the object type for the specific alias.
		/// </summary>
		public VtsObjectType ObjectType
		{
			get
			{
				return m_identity.ObjectType;
			}
		}
		/// <summary>
		/// Gets the object server type for the specific alias.
		/// </summary>
		public VtsObjectServerType ObjectServerType
		{
			get
			{
				return m_identity.ObjectServerType;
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

				// The local field is always updated. The identity is told of the move only when
				// one is attached.
				if ( Identity != null )
				{
					Identity.MoveAlias( this, value );
				}

			}
		}
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public new string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
				Identity.SetAliasName(this, value);
			}
		}
		/// <summary>
		/// The full path of the alias.
		/// </summary>
		public string FullPath
		{
			get
			{
				// Example: folder path "A\B" and name "C" give "A\B\C".
				return m_folder.FullPath + "\\" + base.Name;
			}
		}
		/// <summary>
		/// Gets whether the alias is readonly or not.
		/// </summary>
		public bool IsReadOnly
		{ get { return m_identity.IsReadOnly; } }
		#endregion

		#region public methods
		/// <summary>
		/// Standard GetHashCode methdod. This method returns the OID.
		/// </summary>
		/// <returns>The OID</returns>
		public override int GetHashCode()
		{
			// Hash and equality rest on the OID alone. Two aliases that both still hold -1
			// therefore compare equal.
			return OID.GetHashCode();
		}
		/// <summary>
		/// Standard implementation of the Equals method.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			if ((obj is VtsAlias) && ((VtsAlias)obj).OID == OID)
				return true;
			else
				return false;
		}
		#endregion
	}
}
