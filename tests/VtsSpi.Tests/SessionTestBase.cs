/*
 * Gives each test instance a fresh client session and adapter, makes that session current, wires
 * both the session and its security manager to the adapter, and disposes the session after the
 * test.
 */
using System;
using VtsAdapter;
using VtsSpi;

namespace VtsSpi.Tests
{
	/// <summary>
	/// Joins a client session to the stand-in adapter as a caller does.
	/// </summary>
	public abstract class SessionTestBase : IDisposable
	{
		protected readonly VtsSession m_session = new VtsSession();
		protected readonly VtsAdapterSession m_adapter = new VtsAdapterSession();

		protected SessionTestBase()
		{
			// CurrentVtsSession is static, so each test's constructor resets it to its own
			// session.
			VtsSession.CurrentVtsSession = m_session;
			m_session.VtsSessionInterface = m_adapter;
			m_session.SecurityManager.VtsSecurity = m_adapter;
		}

		protected VtsFolder ShapeRoot
		{
			get { return m_session.GetRootFolder(VtsFolderType.ComponentShape); }
		}

		protected VtsFolder CreateFolder(string strName, VtsFolder parentFolder)
		{
			return (VtsFolder)m_session.CreateObject(VtsObjectServerType.Folder, strName, parentFolder, "");
		}

		protected VtsComponentShape CreateShape(string strName, VtsFolder folder)
		{
			return (VtsComponentShape)m_session.CreateObject(VtsObjectServerType.ComponentShape, strName, folder, "");
		}

		public void Dispose()
		{
			m_session.Dispose();
		}
	}
}
