using System;

namespace VtsSpi
{
	/// <summary>
	/// An instance of VtsObject. This objects holds information about a fiducial in the VTS database.
	/// </summary>
	[Serializable]
	public class VtsFiducial : VtsIdentity
	{
		#region protected members
		protected FIDDIPFType m_fiduciallType;
        /// <summary>
        /// Starts at -1 until MCNumber is set.
        /// </summary>
        protected int m_MCNumber = -1;
		#endregion
		#region ctor
		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="nOID"></param>
		/// <param name="strName"></param>
		/// <param name="strUserText"></param>
		public VtsFiducial(int nOID, string strName, string strUserText)
			: base(nOID, VtsObjectServerType.FiducialType, strName, strUserText)
		{
			;
		}
		#endregion
		#region public properties
		/// <summary>
		/// Both setters store the value and then send the whole fiducial to the current session.
		/// They are virtual, so an override that skips the base setter also skips that update.
		/// </summary>
		public virtual FIDDIPFType FIDDIPFType
		{
			get
			{ return m_fiduciallType; }
			set
			{
				m_fiduciallType = value;
				VtsSession.CurrentVtsSession.UpdateObject(this);
			}
		}
		/// <summary>
		/// Gets or sets the MC number for the fiducial. 
		/// </summary>
		public virtual int MCNumber
		{
			get
			{ return m_MCNumber; }
			set
			{
				m_MCNumber = value;
				VtsSession.CurrentVtsSession.UpdateObject(this);
			}
		}
		#endregion
	}
}
