using System;

namespace VtsSpi.VtsNotifications {
	#region Events 

	/// <summary>
	/// The Object Manager server did successfully delete an alias.
	/// </summary>
	public delegate void  AliasDeletedEvent(Object sender, Int32 aliasID, VtsFolderType folderType);

	/// <summary>
	/// An alias did successfully move.
	/// </summary>
	public delegate void  AliasMovedEvent(Object sender, VtsAlias alias, VtsFolderType folderType);

	/// <summary>
	/// An alias was successfully renamed.
	/// </summary>
	public delegate void  AliasRenamedEvent(Object sender, VtsAlias alias, VtsFolderType folderType);

	/// <summary>
	/// Notification received when servers to post message boxes to the client end.
	/// </summary>
	public delegate void  ErrorMessageEvent(Object sender, string strMessage);

	/// <summary>
	/// A folder has been successfully created.
	/// </summary>
	public delegate void  FolderCreatedEvent(Object sender, VtsFolder folder);

	/// <summary>
	/// The Object Manager server did successfully delete a folder.
	/// </summary>
	public delegate void  FolderDeletedEvent(Object sender, VtsFolder folder);

	/// <summary>
	/// A folder has been successfully changed.
	/// </summary>
	public delegate void  FolderUpdateEvent(Object sender, VtsFolder folder);

	/// <summary>
	/// An identity was successfully updated.
	/// </summary>
	public delegate void  IdentityUpdatedEvent(Object sender, VtsIdentity identity);

	/// <summary>
	/// A object have been successfully created.
	/// </summary>
	public delegate void  ObjectCreatedEvent(Object sender, VtsIdentity identity);

	/// <summary>
	/// The Object Manager server did successfully delete an object.
	/// </summary>
	public delegate void  ObjectDeletedEvent(Object sender, VtsIdentity identity);

	// Notification received when an Object has been changed.
	// The object may have been changed by an Object Manager client or by an SMD user.
	public delegate void  ObjectUpdatedEvent(Object sender, Object obj);
	
	/// <summary>
	/// An object's user text has changed.
	/// </summary>
	public delegate void  UserTextChangedEvent(Object sender, VtsIdentity identity);

	#endregion
}
