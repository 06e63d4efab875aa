/*
 * Checks DIPF storage and the security manager against the adapter joined by SessionTestBase. The
 * DIPF test saves XML per shape and index on named stations and reads it back with the vision
 * version set on the client session. The security tests switch adapter security on, register an
 * account and a group privilege, and log on through the session's security manager. Access rights
 * are flags, and a request is expected to pass only when every flag asked for was granted.
 */
using VtsSpi;
using Xunit;

namespace VtsSpi.Tests
{
	/// <summary>
	/// DIPF vision data, user logon and privilege checks.
	/// </summary>
	public class SecurityTests : SessionTestBase
	{
		[Fact]
		public void DipfIsSavedAndLoadedWithTheRequiredVisionVersion()
		{
			VtsComponentShape shape = CreateShape("S1", ShapeRoot);
			VtsFolder stations = m_session.GetRootFolder(VtsFolderType.Station);
			VtsIdentity station1 = m_session.CreateObject(VtsObjectServerType.Station, "Station1", stations, "");
			VtsIdentity station2 = m_session.CreateObject(VtsObjectServerType.Station, "Station2", stations, "");
			m_session.CreateObject(VtsObjectServerType.Station, "Station3", stations, "");
			// The version set here is what LoadDipf later reports, "5.1".
			m_session.SetClientSiplaceVisionVersion("5.1");

			// SaveDipf takes the object OID, an index, the XML, and line and station names; index
			// 1 goes to Station1, index 2 to Station2.
			Assert.True(m_session.SaveDipf(shape.OID, 1, "<dipf sst='1'/>", "Line1", "Station1", "", ""));
			Assert.True(m_session.SaveDipf(shape.OID, 2, "<dipf sst='2'/>", "Line1", "Station2", "", ""));
			string strVersion;
			string strXml;
			Assert.True(m_session.LoadDipf(shape.OID, 2, "Line1", "Station2", "", "", out strVersion, out strXml));

			Assert.Equal("<dipf sst='2'/>", strXml);
			Assert.Equal("5.1", strVersion);
			// GetObjectsInUse lists the stations the shape's DIPF was saved for, in creation
			// order; Station3 got nothing and is absent.
			Assert.Equal(new[] { station1, station2 }, m_session.GetObjectsInUse(shape).ToArray());
			// Loading an index never saved fails, and so does saving under an OID offset by 1000
			// from the shape's.
			Assert.False(m_session.LoadDipf(shape.OID, 3, "Line1", "Station1", "", "", out strVersion, out strXml));
			Assert.False(m_session.SaveDipf(shape.OID + 1000, 1, "<dipf/>", "Line1", "Station1", "", ""));
		}

		[Fact]
		public void LogonGrantsTheRightsOfTheUsersGroup()
		{
			m_adapter.SecurityActive = true;
			m_adapter.AddAccount("anna", "secret", "Teachers");
			m_adapter.GrantPrivilege("Teachers", VtsPrivilegeType.Packageform, VtsAccessRights.Read | VtsAccessRights.Modify);
			VtsSecurityManager security = m_session.SecurityManager;
			// The grants below are on Packageform, so component shapes are expected to map to a
			// privilege type those grants cover.
			VtsPrivilegeType shapes = VtsGlobals.ToPrivilegeType(VtsObjectType.ComponentShape);
			bool bAccountInvalid;
			bool bPasswordInvalid;

			Assert.True(security.LogonUser("anna", "secret", out bAccountInvalid, out bPasswordInvalid));
			Assert.Equal("anna", security.CurrentUser);
			Assert.Equal("Teachers", security.CurrentUserGroup);
			Assert.True(security.IsPrivilegeGranted(shapes, VtsAccessRights.Read | VtsAccessRights.Modify, ShapeRoot));
			// IsPrivilegeGrantedForUser checks with the given credentials rather than the current
			// logon.
			Assert.True(security.IsPrivilegeGrantedForUser(shapes, VtsAccessRights.Modify, ShapeRoot, "anna", "secret"));

			// After logoff the user and group are empty and, with security active, no privilege is
			// granted.
			Assert.True(security.LogoffUser());
			Assert.Equal("", security.CurrentUser);
			Assert.Equal("", security.CurrentUserGroup);
			Assert.False(security.IsPrivilegeGranted(shapes, VtsAccessRights.Read, ShapeRoot));
		}

		[Fact]
		public void LogonAndPrivilegesRefuseWhatIsNotGranted()
		{
			m_adapter.SecurityActive = true;
			m_adapter.AddAccount("anna", "secret", "Teachers");
			m_adapter.GrantPrivilege("Teachers", VtsPrivilegeType.Packageform, VtsAccessRights.Read);
			VtsSecurityManager security = m_session.SecurityManager;
			bool bAccountInvalid;
			bool bPasswordInvalid;

			// An unknown account sets bAccountInvalid; a wrong password for a known account sets
			// only bPasswordInvalid; neither logs anyone on.
			Assert.False(security.LogonUser("bob", "secret", out bAccountInvalid, out bPasswordInvalid));
			Assert.True(bAccountInvalid);
			Assert.False(security.LogonUser("anna", "wrong", out bAccountInvalid, out bPasswordInvalid));
			Assert.False(bAccountInvalid);
			Assert.True(bPasswordInvalid);
			Assert.Equal("", security.CurrentUser);

			security.LogonUser("anna", "secret", out bAccountInvalid, out bPasswordInvalid);
			// Read|Delete fails because Delete was not granted, Fiducial has no grant at all, and
			// a wrong password fails the per-user check.
			Assert.False(security.IsPrivilegeGranted(VtsPrivilegeType.Packageform, VtsAccessRights.Read | VtsAccessRights.Delete, ShapeRoot));
			Assert.False(security.IsPrivilegeGranted(VtsPrivilegeType.Fiducial, VtsAccessRights.Read, ShapeRoot));
			Assert.False(security.IsPrivilegeGrantedForUser(VtsPrivilegeType.Packageform, VtsAccessRights.Read, ShapeRoot, "anna", "wrong"));

			// A session whose adapter is not joined has no session info: nothing is granted unchecked.
			VtsFolder shapeRoot = ShapeRoot;
			// CurrentVtsSession is static, so this replaces the current session for the rest of
			// the test; only m_session is disposed afterwards.
			VtsSession.CurrentVtsSession = new VtsSession();
			VtsSession.CurrentVtsSession.SecurityManager.VtsSecurity = m_adapter;
			Assert.False(VtsSession.CurrentVtsSession.SecurityManager.IsPrivilegeGranted(VtsPrivilegeType.Fiducial, VtsAccessRights.Read, shapeRoot));
			Assert.False(VtsSession.CurrentVtsSession.SecurityManager.IsPrivilegeGrantedForUser(VtsPrivilegeType.Fiducial, VtsAccessRights.Read, shapeRoot, "anna", "secret"));
		}

		[Fact]
		public void EverythingIsGrantedWhileSecurityIsInactive()
		{
			VtsSecurityManager security = m_session.SecurityManager;

			// With adapter security never switched on, every privilege is granted, even for an
			// unknown user with an empty password.
			Assert.True(security.IsPrivilegeGranted(VtsPrivilegeType.Security, VtsAccessRights.Delete, ShapeRoot));
			Assert.True(security.IsPrivilegeGrantedForUser(VtsPrivilegeType.Job, VtsAccessRights.Execute, ShapeRoot, "nobody", ""));
		}
	}
}
