/*
 * Provides static helpers shared across the VTS SPI: arithmetic conversions between folder types
 * and object server types, a mapping from object types to the privilege that governs them, and a
 * routine that writes an exception's details to the trace listeners. The client update service
 * calls TraceException for every exception it swallows while relaying notifications.
 */
using System;

namespace VtsSpi
{
	/// <summary>
	/// Class holding some global functions.
	/// </summary>
	public class VtsGlobals
	{
		/// <summary>
		/// Converts a folder type to a object server type.
		/// </summary>
		/// <param name="folderType"></param>
		/// <returns></returns>
		public static VtsObjectServerType ToObjectServerType(VtsFolderType folderType)
		{
			// Folder type values sit exactly 1000 above the matching object server type, so this
			// subtracts the offset; for example a folder type of 1007 becomes server type 7. The
			// cast does not check that the result names a defined member.
			return (VtsObjectServerType)((int)folderType - 1000);
		}

		/// <summary>
		/// Converts an object server type to a folder type.
		/// </summary>
		/// <param name="objectServerType"></param>
		/// <returns></returns>
		public static VtsFolderType ToFolderType(VtsObjectServerType objectServerType)
		{
			// Inverse of ToObjectServerType: server type 7 becomes folder type 1007, and a round
			// trip through both methods returns the original value.
			return (VtsFolderType)((int)objectServerType + 1000);
		}

		/// <summary>
		/// Any object type not listed in the switch yields VtsPrivilegeType.Undefined; ClusterJob
		/// shares the Job privilege with Job.
		/// </summary>
		public static VtsPrivilegeType ToPrivilegeType( VtsObjectType objectType )
		{
			VtsPrivilegeType privilegeType = VtsPrivilegeType.Undefined;
			switch(objectType)
			{
				case VtsObjectType.ComponentShape:
					privilegeType = VtsPrivilegeType.Packageform;
					break;
				case VtsObjectType.Component:
					privilegeType = VtsPrivilegeType.Component;
					break;
				case VtsObjectType.FiducialType:
					privilegeType = VtsPrivilegeType.Fiducial;
					break;
				case VtsObjectType.PlacementList:
					privilegeType = VtsPrivilegeType.Placementlist;
					break;
				case VtsObjectType.Board:
					privilegeType = VtsPrivilegeType.Board;
					break;
				case VtsObjectType.Table:
					privilegeType = VtsPrivilegeType.Table;
					break;
				case VtsObjectType.Setup:
					privilegeType = VtsPrivilegeType.Setup;
					break;
				case VtsObjectType.Recipe:
					privilegeType = VtsPrivilegeType.Recipe;
					break;
				case VtsObjectType.Job:
					privilegeType = VtsPrivilegeType.Job;
					break;
				case VtsObjectType.TrayReserveType:
					privilegeType = VtsPrivilegeType.Wafflepacktray;
					break;
				case VtsObjectType.Station:
					privilegeType = VtsPrivilegeType.Station;
					break;
				case VtsObjectType.Line:
					privilegeType = VtsPrivilegeType.Line;
					break;
				case VtsObjectType.Folder:
					privilegeType = VtsPrivilegeType.Folder;
					break;

				case VtsObjectType.NozzleType:
					privilegeType = VtsPrivilegeType.Nozzletypes;
					break;
				case VtsObjectType.ComponentPackage:
					privilegeType = VtsPrivilegeType.Componentpackages;
					break;
				case VtsObjectType.Inventory:
					privilegeType = VtsPrivilegeType.Inventory;
					break;
				case VtsObjectType.ProductionSchedule:
					privilegeType = VtsPrivilegeType.Productionschedules;
					break;
				case VtsObjectType.OptRestrictions:
					privilegeType = VtsPrivilegeType.Optimizerrestrictions;
					break;
				case VtsObjectType.ClusterJob:
					privilegeType = VtsPrivilegeType.Job;
					break;
			}

			return privilegeType;
		}

		public static void TraceException( Exception ex )
		{
			// A null exception writes nothing.
			if ( ex == null )
			{
				return;
			}

			System.Diagnostics.Trace.WriteLine( "exception occured:" + ex.Message );
			
			// Only the first inner exception is reported, and only when it carries a non-empty
			// message; deeper inner exceptions are not walked.
			if ( ex.InnerException != null )
			{
				if (!String.IsNullOrEmpty ( ex.InnerException.Message )  )
				{
					System.Diagnostics.Trace.WriteLine( "additional information:" + ex.InnerException.Message );
				}
			}

			System.Runtime.InteropServices.COMException comEx = ex as System.Runtime.InteropServices.COMException;
			if ( comEx != null )
			{
				// ErrorCode holds the HRESULT, written here as a signed decimal number.
				System.Diagnostics.Trace.WriteLine( "COMException HR:"+comEx.ErrorCode.ToString() );
			}

			System.Xml.XmlException xmlEx = ex as System.Xml.XmlException;
			if ( xmlEx != null )
			{
				System.Diagnostics.Trace.WriteLine( "XmlException LineNumber:" + xmlEx.LineNumber.ToString() );
				System.Diagnostics.Trace.WriteLine( "XmlException LinePosition:" + xmlEx.LinePosition.ToString() );
			}

			// An exception that was created but never thrown has no stack trace, so only the lines
			// written above appear.
			if ( ex.StackTrace == null )
			{
				return;
			}

			// Splitting on newline writes one trace entry per stack frame; with Windows line
			// endings each piece keeps its trailing carriage return.
			string[] stackStrings = ex.StackTrace.Split( new char[]{'\n'} );
			for ( int i=stackStrings.GetLowerBound(0); i<=stackStrings.GetUpperBound(0); ++i)
			{
				System.Diagnostics.Trace.WriteLine( stackStrings[i] );
			}
		}
	}
}
