using System;
using System.Collections;

namespace VtsSpi
{
	[Serializable]
	public class VtsIdentityCollection : ArrayList
	{
		/// <summary>
		/// Find an identity by the specified OID.
		/// </summary>
		public VtsIdentity Find(int nOID)
		{
			// Linear scan that returns the first match. An element that is not a VtsIdentity
			// throws on the foreach cast.
			foreach (VtsIdentity identity in this)
			{
				if (identity.OID == nOID)
				{
					return identity;
				}
			}
			return null;
		}

	}
}
