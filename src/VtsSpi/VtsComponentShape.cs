using System;
using VtsSpi;

namespace VtsSpi
{
	/// <summary>
	/// An instance of VtsObject. This objects holds information about a component shape in the VTS database.
	/// </summary>
	[Serializable]
	public class VtsComponentShape : VtsIdentity
	{
		#region protected members
		/// <summary>
		/// Each public setter below writes its field and then sends the whole object to the current
		/// session. CopyData writes the fields directly and sends nothing.
		/// </summary>
		protected CSDIPFType m_dipfType;
		protected double m_dCsHeight;
		protected double m_dCsHeightTol;
		protected bool m_bReadOnly;
		protected int m_LRUNumber;
		protected object m_oDipf;
		#endregion
		#region ctor
		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="nOID"></param>
		/// <param name="strName"></param>
		/// <param name="strUserText"></param>
		public VtsComponentShape(int nOID, string strName, string strUserText)
			: base(nOID, VtsObjectServerType.ComponentShape, strName, strUserText)
		{
			;
		}
		/// <summary>
		/// Constructor that takes all the data that a component shape holds.
		/// </summary>
		/// <param name="nOID"></param>
		/// <param name="strName"></param>
		/// <param name="strUserText"></param>
		/// <param name="dipfType"></param>
		/// <param name="dHeight"></param>
		/// <param name="dHeightTol"></param>
		/// <param name="nLRUNumber"></param>
		public VtsComponentShape(int nOID, string strName, string strUserText, CSDIPFType dipfType, double dHeight, double dHeightTol, int nLRUNumber)
			: base(nOID, VtsObjectServerType.ComponentShape, strName, strUserText)
		{
			m_dipfType = dipfType;
			m_dCsHeight = dHeight;
			m_dCsHeightTol = dHeightTol;
			m_LRUNumber = nLRUNumber;
		}
		#endregion
		#region public properties

		public CSDIPFType CSDIPFType
		{
			get
			{ return m_dipfType; }
			set
			{
				m_dipfType = value;
				// VtsSession.CurrentVtsSession must be set before any of these setters run.
				VtsSession.CurrentVtsSession.UpdateObject(this);
			}
		}
		/// <summary>
		/// Unlike the other properties, DIPF does not call UpdateObject. CopyData does not copy it
		/// either.
		/// </summary>
		public object DIPF
		{
			get
			{ return m_oDipf; }
			set
			{
				m_oDipf = value;
			}
		}
		/// <summary>
		/// Gets or sets the component shape height.
		/// </summary>
		public double Height
		{
			get
			{ return m_dCsHeight; }
			set
			{
				m_dCsHeight = value;
				VtsSession.CurrentVtsSession.UpdateObject(this);
			}
		}
		/// <summary>
		/// Gets or sets the component shape height tolerance.
		/// </summary>
		public double HeightTol
		{
			get
			{ return m_dCsHeightTol; }
			set
			{
				m_dCsHeightTol = value;
				VtsSession.CurrentVtsSession.UpdateObject(this);
			}
		}
		/// <summary>
		/// Gets or sets the LRU number for the component shape.
		/// </summary>
		public int LRUNumber
		{
			get
			{ return m_LRUNumber; }
			set
			{
				m_LRUNumber = value;
				VtsSession.CurrentVtsSession.UpdateObject(this);
			}
		}
		#endregion

		public override void CopyData(VtsIdentity vtsIdentity)
		{
			// Base data is copied first. The shape fields are copied only when the source is also
			// a component shape; otherwise they keep their current values.
			base.CopyData(vtsIdentity);
			VtsComponentShape csNew = vtsIdentity as VtsComponentShape;
			if (csNew != null)
			{
				this.m_dipfType = csNew.m_dipfType;
				this.m_dCsHeight = csNew.m_dCsHeight;
				this.m_dCsHeightTol = csNew.m_dCsHeightTol;
				this.m_bReadOnly = csNew.m_bReadOnly;
				this.m_LRUNumber = csNew.m_LRUNumber;
			}
		}
	}
}
