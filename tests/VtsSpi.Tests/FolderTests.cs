/*
 * These tests exercise the session's folder model through the fixture from SessionTestBase. Each
 * test builds a small tree of folders and component shapes under the component-shape root, then
 * asserts on lookups, paths, creation, copying, moving and deletion. Errors the server reports are
 * expected to surface as plain Exception objects whose message carries the server's text. The last
 * test also checks that refused calls leave the tree as it was.
 */
using System;
using VtsSpi;
using Xunit;

namespace VtsSpi.Tests
{
	/// <summary>
	/// Browsing folders, creating objects, and copying, moving and deleting them.
	/// </summary>
	public class FolderTests : SessionTestBase
	{
		[Fact]
		public void BrowseFindsRootsFoldersAndObjects()
		{
			VtsFolder root = ShapeRoot;
			VtsFolder shapes = CreateFolder("Shapes", root);
			VtsFolder small = CreateFolder("Small", shapes);
			VtsComponentShape s1 = CreateShape("S1", small);
			VtsComponentShape b2 = CreateShape("B2", shapes);

			Assert.Same(root, m_session.IdentityList.GetRootFolder(VtsObjectServerType.ComponentShape));
			// The temporary folder is the root's own System folder, reached either by object
			// server type or by folder type. A fresh VtsSession gives null.
			Assert.Equal("System", m_session.GetTempFolder(VtsObjectServerType.ComponentShape).Name);
			Assert.Same(root.GetFolder("System"), m_session.GetTempFolder(VtsFolderType.ComponentShape));
			Assert.Null(new VtsSession().GetTempFolder(VtsFolderType.ComponentShape));
			// Name lookup ignores case and finds objects only. The folder Small is not found this
			// way, but GetFolder finds it.
			Assert.Same(s1, m_session.IdentityList.GetIdentity("s1", small));
			Assert.Null(m_session.IdentityList.GetIdentity("Small", shapes));
			VtsFolderCollection childFolders = m_session.IdentityList.GetChildFolders(shapes);
			Assert.Same(small, Assert.Single(childFolders));
			Assert.Same(small, shapes.GetFolder("Small"));
			Assert.True(small.IsFolderInParentHierarchy(root));
			Assert.False(shapes.IsFolderInParentHierarchy(small));
			// Paths start below the root, whose name is empty, and join names with backslashes.
			// FullTypePath puts the type name and a colon in front.
			Assert.Equal(@"Shapes\Small\S1", s1.FullPath);
			Assert.Equal(@"ComponentShape:Shapes\Small\S1", s1.FullTypePath);
			Assert.Equal(@"Folder:Shapes\Small", small.FullTypePath);

			VtsIdentityCollection tree = m_session.GetIdentityTree(VtsFolderType.ComponentShape, true);
			// The tree is depth-first and sorted by name at each level. In Shapes, B2 sorts before
			// Small, and Small is followed by its S1. System, a sibling of Shapes under the root,
			// comes last. The root itself is not in the tree, so Find below cannot return it.
			Assert.Equal(new VtsIdentity[] { shapes, b2, small, s1, root.GetFolder("System") }, tree.ToArray());
			Assert.Same(s1, tree.Find(s1.OID));
			Assert.Null(tree.Find(root.OID));
			// LoadServerObjects gives the direct children unsorted, in the order they were added,
			// so Small comes before B2.
			Assert.Equal(new VtsIdentity[] { small, b2 }, m_session.LoadServerObjects(shapes).ToArray());
		}

		[Fact]
		public void CreateMakesTheClassOfEachTypeInItsFolder()
		{
			VtsIdentity shape = m_session.CreateObject(VtsObjectServerType.ComponentShape, "S1", ShapeRoot, "teach");
			VtsIdentity fiducial = m_session.CreateObject(VtsObjectServerType.FiducialType, "F1", m_session.GetRootFolder(VtsFolderType.FiducialType), "");
			VtsIdentity station = m_session.CreateObject(VtsObjectServerType.Station, "Station1", m_session.GetRootFolder(VtsFolderType.Station), "");
			VtsFolder folder1 = VtsFolder.CreateFolder(ShapeRoot);
			// Neither folder is given a name. The second one must get a different generated name,
			// and it takes its folder type from the parent.
			VtsFolder folder2 = VtsFolder.CreateFolder(ShapeRoot);

			Assert.IsType<VtsComponentShape>(shape);
			Assert.Equal("teach", shape.UserText);
			Assert.Same(ShapeRoot, shape.ParentFolder);
			Assert.IsType<VtsFiducial>(fiducial);
			Assert.IsType<VtsIdentity>(station);
			Assert.Equal(VtsObjectServerType.Station, station.ObjectServerType);
			Assert.NotEqual("", folder1.Name);
			Assert.NotEqual(folder1.Name, folder2.Name);
			Assert.Equal(VtsFolderType.ComponentShape, folder2.TypeOfFolder);
			Assert.Contains(folder2, ShapeRoot.GetChildIdentities().ToArray());
			Assert.NotEqual(shape.OID, fiducial.OID);
		}

		[Fact]
		public void CreateTurnsAnEmptyOrUsedNameIntoAnException()
		{
			CreateShape("S1", ShapeRoot);

			Exception empty = Assert.Throws<Exception>(() => CreateShape("", ShapeRoot));
			Exception used = Assert.Throws<Exception>(() => CreateShape("s1", ShapeRoot));
			// System already exists in the root as a system folder, so this name is taken too.
			Assert.Throws<Exception>(() => CreateFolder("System", ShapeRoot));

			Assert.Contains("empty", empty.Message);
			Assert.Contains("already used", used.Message);
			// Two children means only System and the first S1 are present, so none of the refused
			// calls added anything.
			Assert.Equal(2, ShapeRoot.GetChildIdentities().Count);
		}

		[Fact]
		public void CopyMoveAndDeleteKeepFoldersInStep()
		{
			VtsFolder source = CreateFolder("Source", ShapeRoot);
			VtsFolder target = CreateFolder("Target", ShapeRoot);
			VtsComponentShape shape = CreateShape("S1", source);
			shape.Height = 1.5;
			shape.LRUNumber = 42;
			// The alias lets the copy checks below show that a copy carries no aliases.
			new VtsAlias(shape, "A1", ShapeRoot);

			VtsComponentShape copy = (VtsComponentShape)m_session.CopyObject(shape, target, false);
			// At this point Source holds only S1. The deep copy therefore holds one new S1 with
			// its own OID, while the shallow copy into Other stays empty.
			VtsFolder deepCopy = (VtsFolder)m_session.CopyObject(source, target, true);
			VtsFolder shallowCopy = (VtsFolder)m_session.CopyObject(source, CreateFolder("Other", ShapeRoot), false);

			Assert.NotEqual(shape.OID, copy.OID);
			Assert.Equal(1.5, copy.Height);
			Assert.Equal(42, copy.LRUNumber);
			Assert.Equal(0, copy.AliasCount);
			Assert.Same(target, copy.ParentFolder);
			VtsIdentity copiedChild = Assert.Single(deepCopy.GetChildIdentities().ToArray()) as VtsComponentShape;
			Assert.Equal("S1", copiedChild.Name);
			Assert.NotEqual(shape.OID, copiedChild.OID);
			Assert.Empty(shallowCopy.GetChildIdentities());

			VtsComponentShape moved = CreateShape("S2", source);
			// Setting Folder moves the shape: afterwards it is found by name in target and no
			// longer in source.
			moved.Folder = target;
			Assert.Same(target, moved.ParentFolder);
			Assert.Same(moved, m_session.IdentityList.GetIdentity("S2", target));
			Assert.Null(m_session.IdentityList.GetIdentity("S2", source));
			Assert.Same(target, m_session.MoveObject(CreateFolder("Empty", ShapeRoot), target, true).ParentFolder);

			m_session.DeleteObject(moved);
			Assert.Null(m_session.IdentityList.GetIdentity("S2", target));
		}

		[Fact]
		public void CopyMoveAndDeleteRefuseWhatTheServerForbids()
		{
			VtsFolder parent = CreateFolder("Parent", ShapeRoot);
			VtsFolder child = CreateFolder("Child", parent);
			VtsComponentShape shape = CreateShape("S1", parent);
			// The second S1 makes child a folder where the name S1 is taken, so moving or copying
			// the shape there must fail on the name.
			CreateShape("S1", child);

			Assert.Contains("not empty", Assert.Throws<Exception>(() => m_session.DeleteObject(parent)).Message);
			Assert.Contains("system folder", Assert.Throws<Exception>(() => m_session.DeleteObject(m_session.GetTempFolder(VtsFolderType.ComponentShape))).Message);
			// Moving parent into itself, or into its own subfolder child, is refused with the same
			// message.
			Assert.Contains("itself", Assert.Throws<Exception>(() => m_session.MoveObject(parent, parent, true)).Message);
			Assert.Contains("itself", Assert.Throws<Exception>(() => m_session.MoveObject(parent, child, true)).Message);
			Assert.Throws<Exception>(() => shape.Folder = child);
			Assert.Throws<Exception>(() => m_session.CopyObject(shape, child, false));
			shape.IsReadOnly = true;
			Assert.Contains("read-only", Assert.Throws<Exception>(() => m_session.DeleteObject(shape)).Message);

			// The refused calls must leave both the shape and the parent folder where they were.
			Assert.Same(parent, shape.ParentFolder);
			Assert.Same(ShapeRoot, parent.ParentFolder);
		}
	}
}
