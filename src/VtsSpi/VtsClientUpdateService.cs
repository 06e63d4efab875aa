/*
 * Relays each VTS change notification along a chain of service instances: every Send method first
 * forwards the same arguments to the single advised client, which is itself a
 * VtsClientUpdateService and may live in another application domain because the class derives from
 * MarshalByRefObject, and then raises the matching local event. AdviseClient must be called before
 * notifications reach that client, and UnadviseClient or Dispose detach it. Dispose also drops all
 * local subscribers. Any exception thrown while forwarding or by a handler is caught and written
 * to the trace, never passed back to the sender.
 */
using System;
using VtsSpi;

namespace VtsSpi
{
	/// <summary>
	/// Relays VTS update notifications to an advised client and to the event subscribers.
	/// </summary>
	public class VtsClientUpdateService : MarshalByRefObject, IDisposable
	{
		/// <summary>
		/// The one downstream service that receives every notification; AdviseClient overwrites any
		/// earlier client rather than adding to a list, and null means forwarding is skipped.
		/// </summary>
		protected VtsClientUpdateService m_client = null;

		/// <summary>
		/// One event per notification kind; each is raised only by its own Send method below, after
		/// the advised client has been called.
		/// </summary>
		public event VtsNotifications.AliasDeletedEvent AliasDeleted;
		public event VtsNotifications.AliasMovedEvent AliasMoved;
		public event VtsNotifications.AliasRenamedEvent AliasRenamed;
		public event VtsNotifications.FolderCreatedEvent FolderCreated;
		public event VtsNotifications.FolderDeletedEvent FolderDeleted;
		public event VtsNotifications.FolderUpdateEvent FolderUpdated;
		public event VtsNotifications.IdentityUpdatedEvent IdentityUpdated;
		public event VtsNotifications.ObjectCreatedEvent ObjectCreated;
		public event VtsNotifications.ObjectDeletedEvent ObjectDeleted;
		public event VtsNotifications.ObjectUpdatedEvent ObjectUpdated;
		public event VtsNotifications.UserTextChangedEvent UserTextChanged;
		public event VtsNotifications.ErrorMessageEvent ErrorMessage;
		///<summary>
		///Obtains a lifetime service object to control the lifetime policy for this instance.
		///</summary>
		///<returns>
		///Always null, so the instance lives as long as its host.</returns>
		[System.Security.SecurityCritical]	// override MarshalByRefObject link demand
		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>
		/// Passing null here has the same effect as UnadviseClient, apart from the trace line.
		/// </summary>
		public void AdviseClient(VtsClientUpdateService client)
		{
			m_client = client;
			System.Diagnostics.Trace.WriteLine("AdviseClient for VtsSpi events");
		}

		public void UnadviseClient()
		{
			m_client = null;
		}
		#region update notifications

		/// <summary>
		/// Every Send method follows this pattern: the client is called before local subscribers,
		/// and because both calls share one try block, an exception from the client means the local
		/// event is not raised for that notification.
		/// </summary>
		public virtual void SendAliasDeletedEvent(object sender, int aliasID, VtsFolderType folderType)
		{
			try
			{
				if (m_client != null)
				{
					// The call is synchronous, so the client runs its own forwarding and raises
					// its own events before this returns; the whole chain of advised services is
					// notified before the local handlers here run.
					m_client.SendAliasDeletedEvent(sender, aliasID, folderType );
				}

				// Raising an event that has no subscribers would throw a NullReferenceException,
				// so each event is checked for null first.
				if (AliasDeleted != null)
				{
					AliasDeleted(sender, aliasID, folderType);
				}
			}
			catch (Exception e)
			{
				VtsSpi.VtsGlobals.TraceException( e );
			}
		}

		public virtual void SendAliasMovedEvent(object sender, VtsAlias alias, VtsFolderType folderType)
		{
			try
			{
				if (m_client != null)
				{
					m_client.SendAliasMovedEvent(sender, alias , folderType);
				}

				if (AliasMoved != null)
				{
					AliasMoved(sender, alias , folderType);
				}
			}
			catch (Exception e)
			{
				VtsSpi.VtsGlobals.TraceException( e );
			}
		}

		public virtual void SendAliasRenamedEvent(object sender, VtsAlias alias, VtsFolderType folderType)
		{
			try
			{
				if (m_client != null)
				{
					m_client.SendAliasRenamedEvent(sender, alias, folderType );
				}

				if (AliasRenamed != null)
				{
					AliasRenamed(sender, alias, folderType);
				}
			}
			catch (Exception e)
			{
				VtsSpi.VtsGlobals.TraceException( e );
			}
		}

		public virtual void SendFolderCreatedEvent(object sender, VtsFolder folder)
		{
			try
			{
				if (m_client != null)
				{
					m_client.SendFolderCreatedEvent(sender, folder);
				}

				if (FolderCreated != null)
				{
					FolderCreated(sender, folder);
				}
			}
			catch (Exception e)
			{
				VtsSpi.VtsGlobals.TraceException( e );
			}
		}

		public virtual void SendFolderDeletedEvent(object sender, VtsFolder folder)
		{
			try
			{
				if (m_client != null)
				{
					m_client.SendFolderDeletedEvent(sender, folder );
				}

				if (FolderDeleted != null)
				{
					FolderDeleted(sender, folder );
				}
			}
			catch (Exception e)
			{
				VtsSpi.VtsGlobals.TraceException( e );
			}
		}

		public virtual void SendFolderUpdateEvent(object sender, VtsFolder folder)
		{
			try
			{
				if (m_client != null)
				{
					m_client.SendFolderUpdateEvent(sender, folder);
				}

				if (FolderUpdated != null)
				{
					FolderUpdated(sender, folder);
				}
			}
			catch (Exception e)
			{
				VtsSpi.VtsGlobals.TraceException( e );
			}
		}


		public virtual void SendIdentityUpdatedEvent(object sender, VtsIdentity identity)
		{
			try
			{
				if (m_client != null)
				{
					m_client.SendIdentityUpdatedEvent(sender, identity );
				}

				if (IdentityUpdated != null)
				{
					IdentityUpdated(sender, identity);
				}
			}
			catch (Exception e)
			{
				VtsSpi.VtsGlobals.TraceException( e );
			}
		}

		public virtual void SendObjectCreatedEvent(object sender, VtsIdentity identity)
		{
			try
			{
				if (m_client != null)
				{
					m_client.SendObjectCreatedEvent(sender, identity );
				}

				if (ObjectCreated != null)
				{
					ObjectCreated(sender, identity);
				}
			}
			catch (Exception e)
			{
				VtsSpi.VtsGlobals.TraceException( e );
			}
		}

		public virtual void SendObjectDeletedEvent(object sender, VtsIdentity identity)
		{
			try
			{
				if (m_client != null)
				{
					m_client.SendObjectDeletedEvent(sender, identity );
				}

				if (ObjectDeleted != null)
				{
					ObjectDeleted(sender, identity );
				}
			}
			catch (Exception e)
			{
				VtsSpi.VtsGlobals.TraceException( e );
			}
		}

		/// <summary>
		/// Unlike the other notifications, the updated item is passed as a plain object, so
		/// subscribers must check its type themselves.
		/// </summary>
		public virtual void SendObjectUpdatedEvent(object sender, object obj)
		{
			try
			{
				if (m_client != null)
				{
					m_client.SendObjectUpdatedEvent(sender, obj );
				}

				if (ObjectUpdated != null)
				{
					ObjectUpdated(sender, obj);
				}
			}
			catch (Exception e)
			{
				VtsSpi.VtsGlobals.TraceException( e );
			}
		}

		public virtual void SendUserTextChangedEvent(object sender, VtsIdentity identity)
		{
			try
			{
				if (m_client != null)
				{
					m_client.SendUserTextChangedEvent(sender, identity );
				}

				if (UserTextChanged != null)
				{
					UserTextChanged(sender, identity);
				}
			}
			catch (Exception e)
			{
				VtsSpi.VtsGlobals.TraceException( e );
			}
		}

		public virtual void SendErrorMessageEvent(object sender, string strMessage)
		{
			try
			{
				// Written before forwarding, so the message is traced even if the client call
				// throws; when no local handler exists the text is appended with no separator, so
				// a message "timeout" is traced as "SendErrorMessage: timeoutno Subscriber".
				System.Diagnostics.Trace.WriteLine("SendErrorMessage: " + strMessage + (ErrorMessage==null?"no Subscriber":""));
				if ( m_client != null )
				{
					m_client.SendErrorMessageEvent(sender, strMessage);
				}

				if ( ErrorMessage != null )
				{
					ErrorMessage(sender, strMessage );
				}
			}
			catch (Exception e)
			{
				VtsSpi.VtsGlobals.TraceException( e );
			}
		}

		#endregion

		#region IDisposable Member

		/// <summary>
		/// After Dispose the Send methods still run but reach neither a client nor any subscriber;
		/// clearing the twelve events releases the references this object holds to handler targets.
		/// </summary>
		public void Dispose()
		{
			UnadviseClient();

			AliasDeleted = null;
			AliasMoved = null;
			AliasRenamed = null;
			FolderCreated = null;
			FolderDeleted = null;
			FolderUpdated = null;
			IdentityUpdated = null;
			ObjectCreated = null;
			ObjectDeleted = null;
			ObjectUpdated = null;
			UserTextChanged = null;
			ErrorMessage = null;
		}

		#endregion
	}
}
