// VtsSpi example: a client session joined to the stand-in VTS adapter from stubs/, using each feature once.
using System;
using VtsAdapter;
using VtsSpi;

// The stand-in server's settings and accounts come first: the session caches its info on first read.
VtsAdapterSession adapter = new VtsAdapterSession();
adapter.SecurityActive = true;
adapter.SiplaceVisionVersion = "5.2";
// Account names are matched ignoring case and passwords exactly. Each account belongs to the one
// group given here, and adding the same account again replaces both its password and its group.
adapter.AddAccount("anna", "secret", "Teachers");
// Rights are ORed onto what the group already holds for that privilege type, so a later grant adds
// to these rights rather than replacing them. Packageform is the privilege type that component
// shapes map to, which the check further down relies on.
adapter.GrantPrivilege("Teachers", VtsPrivilegeType.Packageform, VtsAccessRights.Read | VtsAccessRights.Modify);

VtsSession session = new VtsSession();
VtsSession.CurrentVtsSession = session;
session.VtsSessionInterface = adapter;
// The adapter also answers this manager's security calls, so the logons and privilege checks below
// use its accounts and group rights.
session.SecurityManager.VtsSecurity = adapter;

VtsClientUpdateService client = new VtsClientUpdateService();
client.FolderCreated += (sender, folder) => Console.WriteLine("  heard: folder created " + folder.Name);
client.ObjectCreated += (sender, identity) => Console.WriteLine("  heard: created " + identity.FullTypePath);
client.ObjectUpdated += (sender, obj) => Console.WriteLine("  heard: updated " + obj);
client.IdentityUpdated += (sender, identity) => Console.WriteLine("  heard: identity updated " + identity.FullTypePath);
client.FolderUpdated += (sender, folder) => Console.WriteLine("  heard: folder updated " + folder.FullPath);
client.AliasRenamed += (sender, alias, folderType) => Console.WriteLine("  heard: alias renamed to " + alias.Name);
client.AliasMoved += (sender, alias, folderType) => Console.WriteLine("  heard: alias moved to " + alias.Folder.FullPath);
client.AliasDeleted += (sender, nAliasID, folderType) => Console.WriteLine("  heard: alias " + nAliasID + " deleted");
client.ObjectDeleted += (sender, identity) => Console.WriteLine("  heard: deleted " + identity.Name);
session.AdviseClientUpdateService(client);

VtsSessionInfo info = session.SessionInfo;
// The licence always shows False, because the adapter's GetSessionInfo sets ValidLicense to false.
// Its ProductVersion is the version of the adapter's own assembly.
Console.WriteLine("Session: connected " + session.IsConnected() + ", server " + info.ServerName + ", adapter " + info.ProductVersion
	+ ", vision " + info.SiplaceVisionVersion + ", security " + session.IsSettingEnabled(VtsServerSetting.Security)
	+ ", licence " + info.ValidLicense + ", VtsSpi " + session.VtsVersion);
session.SetCulture(1031);
session.SetClientSiplaceVisionVersion("5.1");

VtsSecurityManager security = session.SecurityManager;
bool bAccountInvalid;
bool bPasswordInvalid;
// anna is a known account but the password differs, so logon fails with bPasswordInvalid true and
// bAccountInvalid false, and the current user is left unchanged.
Console.WriteLine("Logon anna/wrong: " + security.LogonUser("anna", "wrong", out bAccountInvalid, out bPasswordInvalid) + ", password invalid " + bPasswordInvalid);
Console.WriteLine("Logon anna/secret: " + security.LogonUser("anna", "secret", out bAccountInvalid, out bPasswordInvalid) + ", user " + security.CurrentUser);

VtsFolder root = session.GetRootFolder(VtsFolderType.ComponentShape);
VtsPrivilegeType shapePrivilege = VtsGlobals.ToPrivilegeType(VtsObjectType.ComponentShape);
// Teachers holds Read and Modify. A check passes only when every requested bit is granted, so
// Modify gives true and Delete gives false.
Console.WriteLine("Shapes: modify granted " + security.IsPrivilegeGranted(shapePrivilege, VtsAccessRights.Modify, root)
	+ ", delete granted " + security.IsPrivilegeGranted(shapePrivilege, VtsAccessRights.Delete, root));

Console.WriteLine("Create:");
// When no name is given, the adapter names the folder "New Folder", then "New Folder 2", "New
// Folder 3" and so on, until the name is free in root.
VtsFolder shapes = VtsFolder.CreateFolder(root);
VtsComponentShape qfp = (VtsComponentShape)session.CreateObject(VtsObjectServerType.ComponentShape, "QFP-100", shapes, "teach me");
VtsComponentShape sot = (VtsComponentShape)session.CreateObject(VtsObjectServerType.ComponentShape, "SOT-23", root, "");
VtsFiducial fiducial = (VtsFiducial)session.CreateObject(VtsObjectServerType.FiducialType, "Cross", session.GetRootFolder(VtsFolderType.FiducialType), "");
VtsIdentity station = session.CreateObject(VtsObjectServerType.Station, "Station1", session.GetRootFolder(VtsFolderType.Station), "");

Console.WriteLine("Rename and update:");
shapes.Name = "Shapes";
// This moves SOT-23 from root into the renamed folder and renames it in the same step. The adapter
// checks the new name against the target folder, not the old one.
sot.ChangeNameAndFolder("SOT-23A", shapes);
// QFP-100 already sits in that folder, so the check finds another object using the name.
Console.WriteLine("ValidateName SOT-23A as QFP-100: " + sot.ValidateName("QFP-100", shapes));
qfp.Height = 1.2;
qfp.LRUNumber = 100;
fiducial.MCNumber = 3;

Console.WriteLine("Aliases:");
VtsAlias alias = new VtsAlias(qfp, "QFP", root);
alias.Name = "QFP-Alias";
// GetTempFolder gives the root's System folder, which the adapter creates together with each root
// folder.
alias.Folder = session.GetTempFolder(VtsFolderType.ComponentShape);
// Index 0 is the object's own name, and index 1 is its first alias.
qfp.DefaultDisplayNameIndex = 1;
Console.WriteLine("QFP-100 aliases: " + qfp.AliasCount + ", first " + qfp.GetAliasName(1) + " in " + qfp.GetDisplayFolder(1).FullPath);
qfp.RemoveAlias(alias, false);

Console.WriteLine("Copy, move, delete:");
VtsFolder archive = (VtsFolder)session.CreateObject(VtsObjectServerType.Folder, "Archive", root, "");
// The deep copy makes a new "Shapes" folder in Archive holding new copies of QFP-100 and SOT-23A,
// each with a fresh OID and without aliases.
VtsFolder copy = (VtsFolder)session.CopyObject(shapes, archive, true);
sot.Folder = root;
// The lookup finds SOT-23A inside the copy, so only that copy is deleted. The original, moved back
// to root above, stays.
session.DeleteObject(session.IdentityList.GetIdentity("SOT-23A", copy));

Console.WriteLine("Identity tree:");
// Names are sorted ignoring case in the culture set earlier. Each folder is listed just before its
// own content, and the root folder itself is not listed.
foreach (VtsIdentity identity in session.GetIdentityTree(VtsFolderType.ComponentShape, true))
{
	Console.WriteLine("  " + identity.FullTypePath);
}

// The adapter keys DIPF data by OID and the second number, stores the client vision version next
// to the XML, and records the station name. While security is on, anna's password must match or
// nothing is stored.
session.SaveDipf(qfp.OID, 1, "<dipf lru='100'/>", "Line1", station.Name, "anna", "secret");
string strVersion;
string strXml;
session.LoadDipf(qfp.OID, 1, "Line1", station.Name, "anna", "secret", out strVersion, out strXml);
// GetObjectsInUse returns the stations whose names a save recorded for this OID, so Station1 comes
// first.
Console.WriteLine("DIPF: " + strXml + " needs vision " + strVersion + ", used by " + session.GetObjectsInUse(qfp)[0]);

session.Units.CurrentMeasurementSetting = VtsUnits.VtsMeasurementSetting.mils;
// One mil is 0.0254 mm, so 1.2 mm is about 47.24 mils; pi radians are 180 degrees.
Console.WriteLine("Units: 1.2 mm = " + session.Units.ConvertFromMM(qfp.Height) + " mils, pi rad = " + session.Units.ConvertFromRadians(Math.PI) + " degrees");
// HelpersTests expects this cast to give 1007.
Console.WriteLine("Folder type of a component shape: " + (int)VtsGlobals.ToFolderType(VtsObjectServerType.ComponentShape));

try
{
	// The adapter rejects an empty name with its error text, and FolderTests expects the session
	// to raise such an error as an Exception carrying that text.
	session.CreateObject(VtsObjectServerType.ComponentShape, "", shapes, "");
}
catch (Exception ex)
{
	Console.WriteLine("A shape without a name: " + ex.Message);
}

session.Dispose();
Console.WriteLine("Disposed: connected " + session.IsConnected());
