/*
 * Declares a server session contract. It covers connection state, culture and client vision
 * version, and loading and saving DIPF XML keyed by nOID and nSST for a line and station with
 * credentials. It also covers creating, copying, moving, renaming, updating and deleting server
 * objects and aliases within folders.
 */
using System;
using Microsoft.Win32;

namespace VtsSpi
{
	#region Interface IVtsSession
	public interface IVtsSession
	{
		bool   IsConnected();
		void   SetCulture(Int32 nLCID);
        void   SetClientValvirioVisionVersion(string strVisionVersion);
		VtsSessionInfo GetSessionInfo();

		/// <summary>
		/// Alongside the XML in strXml, LoadDipf also hands back strRequiredVisionVersion through a
		/// second out parameter.
		/// </summary>
		bool   LoadDipf(
            Int32 nOID,
            Int32 nSST,
			string strLine,
			string strStation,
			string strUser,
			string strPassword,
            out string strRequiredVisionVersion,
			out string strXml);
		/// <summary>
		/// SaveDipf takes the same nOID, nSST, line, station and credentials as LoadDipf, but here
		/// the XML goes in rather than out.
		/// </summary>
		bool   SaveDipf(
			Int32 nOID,
			Int32 nSST,
			string strXml,
			string strLine,
			string strStation,
			string strUser,
			string strPassword);

		VtsFolder	  GetRootFolder(VtsFolderType folderType);
		/// <summary>
		/// Most object operations report failure text through the out strError parameter; create,
		/// copy and move return the resulting VtsIdentity.
		/// </summary>
		VtsIdentity   CreateObject(VtsObjectServerType ost, string strName, VtsFolder vtsParentFolder, string strUserText, out string strError);
		VtsIdentity   CopyObject(VtsIdentity vtsIdentity, VtsFolder vtsCopyToFolder, bool bDeep, out string strError);
		VtsIdentity   MoveObject(VtsIdentity vtsIdentity, VtsFolder vtsMoveToFolder, bool bDeep, out string strError);
		/// <summary>
		/// RenameObject and SetDefaultDisplayNameIndex both take an integer index alongside the
		/// identity.
		/// </summary>
		bool          RenameObject(VtsIdentity vtsIdentity, Int32 nIndex, string strNewName, out string strError);
		void          UpdateObject(VtsIdentity vtsIdentity, out string strError);
		void          DeleteObject(VtsIdentity vtsIdentity, out string strError);
		VtsIdentity   GetObjectByOID(Int32 nOID);
        void          CreateAlias(VtsIdentity vtsIdentity, string strName, VtsFolder vtsFolder, out string strError);
        void          MoveAlias(VtsAlias alias, VtsFolder moveToFolder, out string strError);

		bool ChangeNameAndFolder(VtsIdentity vtsIdentity, string newIdentityName, VtsFolder vtsMoveTofolder, out string strError);
        void RemoveAlias(VtsAlias alias, bool bDisplaySameAsAlias, out string strError);
		void SetDefaultDisplayNameIndex(VtsIdentity vtsIdentity, Int32 nDisplayNameIndex, out string strError);
		VtsIdentityCollection GetObjectsInUse(VtsIdentity vtsIdentity);
		/// <summary>
		/// Tree and folder loads return a VtsIdentityCollection and also report error text through
		/// strError.
		/// </summary>
		VtsIdentityCollection GetIdentityTree(VtsFolderType ft, bool bSortAlphaNumericSort, out string strError);
		VtsIdentityCollection LoadServerObjects(VtsFolder folder, out string strError);
	}
	#endregion

}
