/*
 * These tests check the static conversions of VtsGlobals between folder, object server and
 * privilege types. They also check that TraceException writes an exception's message and its inner
 * exception's message to the trace listeners.
 */
using System;
using System.Diagnostics;
using System.IO;
using VtsSpi;
using Xunit;

namespace VtsSpi.Tests
{
	/// <summary>
	/// VtsGlobals conversions and TraceException.
	/// </summary>
	public class HelpersTests
	{
		[Fact]
		public void FolderAndObjectServerTypesConvertBothWays()
		{
			Assert.Equal(VtsFolderType.ComponentShape, VtsGlobals.ToFolderType(VtsObjectServerType.ComponentShape));
			Assert.Equal(1007, (int)VtsGlobals.ToFolderType(VtsObjectServerType.ComponentShape));
			Assert.Equal(VtsObjectServerType.ComponentShape, VtsGlobals.ToObjectServerType((VtsFolderType)1007));
			Assert.Equal(VtsObjectServerType.FiducialType, VtsGlobals.ToObjectServerType(VtsFolderType.FiducialType));
		}

		[Fact]
		public void ObjectTypesMapToPrivilegeTypes()
		{
			Assert.Equal(VtsPrivilegeType.Packageform, VtsGlobals.ToPrivilegeType(VtsObjectType.ComponentShape));
			Assert.Equal(VtsPrivilegeType.Fiducial, VtsGlobals.ToPrivilegeType(VtsObjectType.FiducialType));
			Assert.Equal(VtsPrivilegeType.Job, VtsGlobals.ToPrivilegeType(VtsObjectType.ClusterJob));
			// Alias has no privilege type of its own and maps to Undefined.
			Assert.Equal(VtsPrivilegeType.Undefined, VtsGlobals.ToPrivilegeType(VtsObjectType.Alias));
		}

		[Fact]
		public void TraceExceptionWritesMessageAndInnerMessage()
		{
			StringWriter writer = new StringWriter();
			TextWriterTraceListener listener = new TextWriterTraceListener(writer);
			Trace.Listeners.Add(listener);
			try
			{
				VtsGlobals.TraceException(new Exception("outer fault", new Exception("inner fault")));
				// A null exception must not throw. Only the text written for the first call is
				// checked.
				VtsGlobals.TraceException(null);
			}
			finally
			{
				// Removing the listener in finally keeps it from capturing output in later tests,
				// even if a call throws.
				Trace.Listeners.Remove(listener);
			}
			listener.Flush();

			Assert.Contains("exception occured:outer fault", writer.ToString());
			Assert.Contains("additional information:inner fault", writer.ToString());
		}
	}
}
