using System;
using System.Collections;

namespace VtsSpi
{
	/// <summary>
	/// A list of folders belonging to a parent folder.
	/// </summary>
	[Serializable]
	public class VtsFolderCollection : ArrayList
	{
		#region private members
		/// <summary>
		/// Set once by the internal constructor. The private parameterless one keeps outside code
		/// from creating a collection.
		/// </summary>
		protected VtsFolder m_parentFolder;
		#endregion
		#region ctor
		/// <summary>
		/// Standard constructor.
		/// </summary>
		private VtsFolderCollection()
		{
		}
		/// <summary>
		/// Standard constructor.
		/// </summary>
		/// <param name="parentFolder"></param>
		internal VtsFolderCollection(VtsFolder parentFolder)
		{
			m_parentFolder = parentFolder;
		}
		#endregion
		#region public methods
		/// <summary>
		/// Overloading the indexer. We need this overloading, because of conserving backward-compatibility.
		/// </summary>
		public new VtsFolder this [int index]
		{
			get
			{
				// The base list accepts any object, so an item that is not a VtsFolder comes back
				// as null. An out-of-range index still throws. Through an ArrayList reference, the
				// base indexer is used instead.
				return base[index] as VtsFolder;
			}
		}
		#endregion

		#region public properties
		/// <summary>
		/// Gets the parent folder.
		/// </summary>
		public VtsFolder ParentFolder
		{ get { return m_parentFolder; } }
		#endregion
	}
}
