/*
 * Checks session-level behaviour: server info after joining, disconnecting on Dispose,
 * culture-dependent ordering of the identity tree, and that adapter events reach an advised
 * VtsClientUpdateService and its subscribers. Handlers collect into a counter or a list, which is
 * compared after all actions ran.
 */
using System;
using System.Collections.Generic;
using VtsSpi;
using Xunit;

namespace VtsSpi.Tests
{
	/// <summary>
	/// Joining a session to the adapter, and update notifications.
	/// </summary>
	public class SessionTests : SessionTestBase
	{
		[Fact]
		public void SessionReportsServerInfoAndDisconnectsOnDispose()
		{
			// The adapter flags are set before SessionInfo is read; active security shows as the
			// Security setting enabled, while the vision data manager is not.
			m_adapter.SecurityActive = true;
			m_adapter.SiplaceVisionVersion = "5.2";

			Assert.True(m_session.IsConnected());
			Assert.Equal(Environment.MachineName, m_session.SessionInfo.ServerName);
			Assert.Equal("5.2", m_session.SessionInfo.SiplaceVisionVersion);
			Assert.False(m_session.SessionInfo.ValidLicense);
			Assert.True(m_session.IsSettingEnabled(VtsServerSetting.Security));
			Assert.False(m_session.IsSettingEnabled(VtsServerSetting.VisionDataManager));
			// VtsVersion reports the assembly version of the VtsSpi library.
			Assert.Equal(typeof(VtsSession).Assembly.GetName().Version, m_session.VtsVersion);

			VtsClientUpdateService client = new VtsClientUpdateService();
			int nHeard = 0;
			client.ObjectCreated += (sender, identity) => nHeard++;
			m_session.AdviseClientUpdateService(client);
			// Dispose disconnects session and adapter and drops the advised client; raising an
			// event on the client afterwards reaches no handler, so the count stays 0.
			m_session.Dispose();

			Assert.False(m_session.IsConnected());
			Assert.False(((IVtsSession)m_adapter).IsConnected());
			Assert.Null(m_session.ClientUpdateService);
			client.SendObjectCreatedEvent(this, null);
			Assert.Equal(0, nHeard);
		}

		[Fact]
		public void SetCultureOrdersTheSortedIdentityTree()
		{
			CreateShape("Zebra", ShapeRoot);
			CreateShape("\u00c4pfel", ShapeRoot);

			m_session.SetCulture(1053);	// sv-SE sorts the umlaut after z
			// Passing true asks for the sorted tree, which also includes the System folder under
			// the root.
			VtsIdentityCollection tree = m_session.GetIdentityTree(VtsFolderType.ComponentShape, true);

			Assert.Equal(new[] { "System", "Zebra", "\u00c4pfel" }, Names(tree));
			m_session.SetCulture(1031);	// de-DE sorts it with a
			Assert.Equal(new[] { "\u00c4pfel", "System", "Zebra" }, Names(m_session.GetIdentityTree(VtsFolderType.ComponentShape, true)));
		}

		[Fact]
		public void AdapterEventsReachTheAdvisedClientAndItsSubscribers()
		{
			VtsClientUpdateService client = new VtsClientUpdateService();
			List<string> heard = new List<string>();
			client.FolderCreated += (sender, folder) => heard.Add("folder created " + folder.Name);
			client.ObjectCreated += (sender, identity) => heard.Add("created " + identity.Name);
			client.ObjectUpdated += (sender, obj) => heard.Add("updated " + obj);
			client.IdentityUpdated += (sender, identity) => heard.Add("identity updated " + identity.Name);
			client.AliasRenamed += (sender, alias, folderType) => heard.Add("alias renamed " + alias.Name + " " + folderType);
			client.AliasDeleted += (sender, nAliasID, folderType) => heard.Add("alias deleted");
			client.ObjectDeleted += (sender, identity) => heard.Add("deleted " + identity.Name);
			client.FolderDeleted += (sender, folder) => heard.Add("folder deleted " + folder.Name);
			m_session.AdviseClientUpdateService(client);

			VtsFolder folder = CreateFolder("Shapes", ShapeRoot);
			VtsComponentShape shape = CreateShape("S1", folder);
			shape.UserText = "teach";
			shape.Name = "S2";
			VtsAlias alias = new VtsAlias(shape, "A1", ShapeRoot);
			alias.Name = "A2";
			shape.RemoveAlias(alias, false);
			m_session.DeleteObject(shape);
			m_session.DeleteObject(folder);

			Assert.Same(client, m_session.ClientUpdateService);
			// Each action yields one event: the setter reports the object through ToString as S1,
			// the rename and the new alias both raise identity updated for S2, and deletes arrive
			// shape first, then folder.
			Assert.Equal(new[] { "folder created Shapes", "created S1", "updated S1", "identity updated S2", "identity updated S2",
				"alias renamed A2 ComponentShape", "alias deleted", "deleted S2", "folder deleted Shapes" }, heard);
		}

		/// <summary>
		/// Collects names in the collection's enumeration order so the sort order can be compared
		/// as a list.
		/// </summary>
		private static List<string> Names(VtsIdentityCollection identities)
		{
			List<string> names = new List<string>();
			foreach (VtsIdentity identity in identities)
			{
				names.Add(identity.Name);
			}
			return names;
		}
	}
}
