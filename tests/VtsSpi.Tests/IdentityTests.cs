/*
 * Exercises the identity layer of a session joined by SessionTestBase. Each test creates shapes,
 * folders or fiducials through the session, changes them through property setters, rename and
 * alias calls, and then checks both the cached object and the session's identity list. Failures
 * are checked with Assert.Throws<Exception>, which needs the exact type Exception, together with a
 * message fragment. A change to either the exception type or its wording makes these tests fail.
 * The last test feeds a hand-built server copy into CopyData to see which cached state is replaced
 * and which is kept.
 */
using System;
using System.Collections.Generic;
using VtsSpi;
using Xunit;

namespace VtsSpi.Tests
{
	/// <summary>
	/// Updating, renaming, aliases, and refreshing a cached identity from the server copy.
	/// </summary>
	public class IdentityTests : SessionTestBase
	{
		[Fact]
		public void EachSetterGoesThroughUpdateObject()
		{
			// The client service is advised before any object exists, so every setter below is
			// counted; seven assignments follow, so seven ObjectUpdated events are expected, one
			// per assignment.
			VtsClientUpdateService client = new VtsClientUpdateService();
			int nUpdates = 0;
			client.ObjectUpdated += (sender, obj) => nUpdates++;
			m_session.AdviseClientUpdateService(client);
			VtsComponentShape shape = CreateShape("S1", ShapeRoot);
			// A fiducial uses another server type and root folder, showing its setters report
			// updates the same way as a shape's.
			VtsFiducial fiducial = (VtsFiducial)m_session.CreateObject(VtsObjectServerType.FiducialType, "F1", m_session.GetRootFolder(VtsFolderType.FiducialType), "");

			shape.UserText = "teach";
			shape.CSDIPFType = CSDIPFType.Qfp;
			shape.Height = 2.0;
			shape.HeightTol = 0.1;
			shape.LRUNumber = 7;
			fiducial.FIDDIPFType = FIDDIPFType.Inkspot;
			fiducial.MCNumber = 3;

			Assert.Equal(7, nUpdates);
			Assert.Equal(CSDIPFType.Qfp, shape.CSDIPFType);
			Assert.Equal(0.1, shape.HeightTol);
			Assert.Equal(3, fiducial.MCNumber);
		}

		[Fact]
		public void UpdateRefusesAReadOnlyObject()
		{
			VtsComponentShape shape = CreateShape("S1", ShapeRoot);
			// Once the cached object is marked read-only, setters throw instead of updating, and
			// the message is expected to contain "read-only".
			shape.IsReadOnly = true;

			Assert.Contains("read-only", Assert.Throws<Exception>(() => shape.Height = 3.0).Message);
			Assert.Throws<Exception>(() => shape.UserText = "changed");
		}

		[Fact]
		public void RenameChangesTheNameAndFolder()
		{
			VtsFolder folder = CreateFolder("Shapes", ShapeRoot);
			VtsComponentShape shape = CreateShape("S1", ShapeRoot);

			shape.Name = "S2";
			Assert.Equal("S2", shape.Name);
			// After a rename, the identity list resolves the new name in the same folder to the
			// very same cached instance.
			Assert.Same(shape, m_session.IdentityList.GetIdentity("S2", ShapeRoot));

			// ChangeNameAndFolder renames and moves in one call: FullPath becomes the folder name
			// and new name joined by a backslash, and the old name no longer resolves under the
			// root.
			Assert.True(shape.ChangeNameAndFolder("S3", folder));
			Assert.Equal(@"Shapes\S3", shape.FullPath);
			Assert.Null(m_session.IdentityList.GetIdentity("S2", ShapeRoot));

			// ValidateName accepts an unused name and the object's own current name in its own
			// folder, but rejects an empty name.
			Assert.True(shape.ValidateName("Free", ShapeRoot));
			Assert.True(shape.ValidateName("S3", folder));
			Assert.False(shape.ValidateName("", folder));
		}

		[Fact]
		public void RenameAndValidateNameRefuseANameOfAnotherObject()
		{
			VtsComponentShape shape = CreateShape("S1", ShapeRoot);
			CreateShape("S2", ShapeRoot);

			// The setter and the session-level ChangeNameAndFolder both refuse a name held by
			// another object in the same folder, and the final check shows the failed attempts
			// left the name S1.
			Assert.Contains("already used", Assert.Throws<Exception>(() => shape.Name = "S2").Message);
			Assert.Throws<Exception>(() => shape.Name = "");
			Assert.Throws<Exception>(() => m_session.ChangeNameAndFolder(shape, "S2", ShapeRoot));
			Assert.False(shape.ValidateName("S2", ShapeRoot));
			Assert.Equal("S1", shape.Name);
		}

		[Fact]
		public void ValidateNameLetsAShapeTakeItsLruNumberInTheSystemFolder()
		{
			// In the component-shape temp folder, a shape named after its LRU number may keep that
			// name even though an alias with the same text was created under the root.
			VtsFolder system = m_session.GetTempFolder(VtsFolderType.ComponentShape);
			VtsComponentShape shape = CreateShape("4711", system);
			shape.LRUNumber = 4711;
			new VtsAlias(shape, "4711", ShapeRoot);

			Assert.True(shape.ValidateName("4711", system));
			// The alias constructed above does not show up in the shape's AliasCount.
			Assert.Equal(0, shape.AliasCount);
		}

		[Fact]
		public void AliasesAreAddedRenamedMovedAndRemoved()
		{
			VtsFolder folder = CreateFolder("Aliases", ShapeRoot);
			VtsComponentShape shape = CreateShape("S1", ShapeRoot);

			VtsAlias alias = new VtsAlias(shape, "A1", folder);
			shape.AddDisplayName("A2", ShapeRoot);
			// New aliases get a positive OID; display names compare by name, folder OID and ID, so
			// one built from the folder and one from its OID hash alike, and neither equals null
			// or a plain string.
			Assert.True(alias.OID > 0);
			Assert.True(new HashSet<VtsDisplayName> { new VtsDisplayName("A2", ShapeRoot, 0) }.Contains(new VtsDisplayName("A2", ShapeRoot.OID, 0)));
			Assert.False(new VtsDisplayName("A2").Equals(null) || new VtsDisplayName("A2").Equals("A2"));
			Assert.Equal(2, shape.AliasList.Count);

			// Display index 0 is the object's own name and index 1 the first alias, so renaming
			// the alias changes index 1 and leaves the name S1.
			alias.Name = "A1b";
			Assert.Equal("A1b", shape.GetAliasName(1));
			Assert.Equal("S1", shape.Name);

			VtsAlias second = (VtsAlias)shape.AliasList[1];
			// The Folder setter and MoveAlias both move an alias, and GetDisplayFolder indexes
			// follow AliasList order: 1 is the first alias, 2 the second.
			alias.Folder = ShapeRoot;
			shape.MoveAlias(second, folder);
			Assert.Same(ShapeRoot, shape.GetDisplayFolder(1));
			Assert.Same(folder, shape.GetDisplayFolder(2));

			// Index 2 is accepted because there are three display names here; with two, index 5 is
			// refused further down.
			shape.DefaultDisplayNameIndex = 2;
			Assert.Equal(2, shape.DefaultDisplayNameIndex);

			// RemoveAlias and RemoveDisplayName both take an alias out, leaving DisplayNameCount
			// 1, the object's own name.
			shape.RemoveAlias(alias, false);
			Assert.Equal("A2", ((VtsAlias)Assert.Single(shape.AliasList)).Name);
			shape.RemoveDisplayName(second, false);
			Assert.Empty(shape.AliasList);
			Assert.Equal(1, shape.DisplayNameCount);
		}

		[Fact]
		public void AliasChangesRefuseUsedNamesAndMissingAliases()
		{
			VtsComponentShape shape = CreateShape("S1", ShapeRoot);
			CreateShape("S2", ShapeRoot);
			VtsAlias alias = new VtsAlias(shape, "A1", ShapeRoot);

			// Aliases refuse an empty name and a name of another object in the folder; the failed
			// rename leaves A1.
			Assert.Throws<Exception>(() => new VtsAlias(shape, "", ShapeRoot));
			Assert.Throws<Exception>(() => alias.Name = "S2");
			Assert.Equal("A1", shape.GetAliasName(1));
			Assert.Throws<Exception>(() => shape.DefaultDisplayNameIndex = 5);

			shape.RemoveAlias(alias, false);
			// Removing an alias a second time throws with "does not exist" and the count stays 0.
			Assert.Contains("does not exist", Assert.Throws<Exception>(() => shape.RemoveAlias(alias, false)).Message);
			Assert.Equal(0, shape.AliasCount);
		}

		[Fact]
		public void CopyDataTakesTheServerCopyAndKeepsTheCachedFolder()
		{
			VtsFolder folder = CreateFolder("Shapes", ShapeRoot);
			VtsComponentShape shape = CreateShape("S1", folder);
			// The server copy is built with the cached shape's OID and name, and the set lookup
			// further down shows the two instances count as equal.
			VtsComponentShape serverCopy = new VtsComponentShape(shape.OID, "S1", "taught", CSDIPFType.Qfp, 2.0, 0.1, 7);
			// The copy's alias carries only the root folder's OID and an ID of 42.
			serverCopy.AddDisplayNames(new VtsDisplayName("A1", ShapeRoot.OID, 42));

			shape.CopyData(serverCopy);
			Assert.True(new HashSet<VtsIdentity> { shape }.Contains(serverCopy));

			Assert.Equal("taught", shape.UserText);
			Assert.Equal(CSDIPFType.Qfp, shape.CSDIPFType);
			Assert.Equal(2.0, shape.Height);
			Assert.Equal(0.1, shape.HeightTol);
			Assert.Equal(7, shape.LRUNumber);
			// CopyData takes data and aliases from the copy but keeps the cached folder, while the
			// alias folder given as an OID resolves to the cached root folder instance.
			Assert.Same(folder, shape.Folder);
			Assert.Equal("A1", shape.GetAliasName(1));
			Assert.Same(ShapeRoot, shape.GetDisplayFolder(1));

			// A copy with a new name, no aliases and empty user text replaces all three, yet the
			// folder is still kept.
			shape.CopyData(new VtsComponentShape(shape.OID, "Other", ""));
			Assert.Equal("Other", shape.Name);
			Assert.Equal(0, shape.AliasCount);
			Assert.Same(folder, shape.Folder);
			Assert.Equal("", shape.UserText);
		}
	}
}
