using System;
using System.Collections;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Summary description for TaskManager.
	/// </summary>
	public class TaskManager : ITaskManager
	{
        /// <summary>
        /// The static instance of TaskManager
        /// </summary>
        public static TaskManager Instance = new TaskManager();

		/// <summary>
		/// Holds each moniker once in the order first added, and never reorders it.
		/// </summary>
		private ArrayList m_FormInstanceStack;
		/// <summary>
		/// Kept in most recently shown order: a re-added moniker moves to the end, so the last
		/// element is the current form.
		/// </summary>
		private ArrayList m_SeqFormInstanceStack;

		/// <summary>
		/// Private only so we can restraint to one instance.
		/// </summary>
		private TaskManager()
		{
			m_FormInstanceStack		= new ArrayList();
			m_SeqFormInstanceStack	= new ArrayList();
		}

		public event FormInstanceNotificationEventHandler StackChangeNotification;

		/// <summary>
		/// Used for debugging to see the contents of the featureStack.
		/// </summary>
		public ArrayList FormInstanceStack
		{
			get { return m_FormInstanceStack; }
		}

		/// <summary>
		/// Used for debugging to see the contents of the SeqFormInstanceStack.
		/// </summary>
		public ArrayList SeqFormInstanceStack
		{
			get { return m_SeqFormInstanceStack; }
		}
		
		/// <summary>
		/// Walks the feature stackList - looking for a match - if there
		/// is a match, (there never should be due to moniker) it removes it
		/// and then calls the stack change event notification.  The event
		/// allows the send request to remove the specific moniker from
		/// the Shell.
		/// </summary>
		public int AddFormInstanceToStack( IFeatureManager featureManager, int monikerId, string featureId )
		{
			// Stays 0 when nothing is added, which cannot be told apart from adding at index 0.
			int result = 0;

			AppFeature feature = featureManager.FindFeature(featureId);

			FormFeatureInstance formInstance = new FormFeatureInstance( monikerId, featureId );
		
			// Unknown features, where FindFeature returns null, are never stored in either list.
			if ( !m_FormInstanceStack.Contains( formInstance ) && ( feature != null ) )
			{	// Good, it's not in there.
				result = m_FormInstanceStack.Add( formInstance );
			}

			// Sequencial List
			if ( m_SeqFormInstanceStack.Contains( formInstance ) )
			{
				// Removal then re-add moves an existing moniker to the top of the sequential list.
				m_SeqFormInstanceStack.Remove( formInstance );
			}

			if ( !m_SeqFormInstanceStack.Contains( formInstance ) &&  ( feature != null ) )
			{	// Good, it's not in there.
				m_SeqFormInstanceStack.Add( formInstance );
			}

			// Raised even when nothing was added, e.g. for an unknown feature.
			OnStackChangeNotification( formInstance, FormInstanceNotificationType.FormAdded ); 
		
			return result;
		}

		/// <summary>
		/// Walks the feature stackList - looking for a match - if there
		/// is a match (there really should!), it removes it and then
		/// calls the stack change event notification.  The event
		/// allows the send request to remove the specific moniker from
		/// the Shell.
		/// </summary>
		public void RemoveFormInstanceFromStack( int monikerId )
		{
			// Only the moniker counts for matching, so the feature id given here does not matter.
			FormFeatureInstance formInstance = new FormFeatureInstance( monikerId, "0" );

			// Moniker 0 means the most recently shown form; with an empty list the 0 probe matches
			// nothing.
			if (monikerId == 0 && m_SeqFormInstanceStack.Count > 0)
			{
				 formInstance = (FormFeatureInstance)(m_SeqFormInstanceStack[m_SeqFormInstanceStack.Count-1]);
			}
		
			// Remove from normal List, if it's there.
			if ( m_FormInstanceStack.Contains( formInstance ) )
			{
				m_FormInstanceStack.Remove( formInstance );
			}

			// Remove from seqential List, if it's there.
			if ( m_SeqFormInstanceStack.Contains( formInstance  ) )
			{
				m_SeqFormInstanceStack.Remove( formInstance ); // Found it, remove it
			}
		
			// Notify anyone who cares that the form was removed.
			OnStackChangeNotification( formInstance, FormInstanceNotificationType.FormRemoved ); 
		}

		/// <summary>
		/// Gets the <b>AppFeature</b> of the most recently viewed 'form'.
		/// </summary>
		/// <param name="featureManager">Feature manager.</param>
		/// <returns>The last viewed application feature.</returns>
		public AppFeature GetLastFeatureInStack( IFeatureManager featureManager )
		{
			AppFeature lastApplicationFeature = null;

			// Returns null on an empty list or when the feature is no longer defined.
			if (m_SeqFormInstanceStack.Count > 0)
			{
				// Return the last feature in the sequential stack
				FormFeatureInstance formInstance = (FormFeatureInstance)m_SeqFormInstanceStack[m_SeqFormInstanceStack.Count-1];
				lastApplicationFeature = featureManager.FindFeature(formInstance.FeatureId);
			}

			return lastApplicationFeature;
		}

		/// <summary>
		/// Gets the last FormInstance added to the SeqFormInstanceStack and returns it to the caller.
		/// </summary>
		/// <returns></returns>
		public FormFeatureInstance GetLastFormInstanceInStack()
		{
			// Return the last feature in the sequential stack
			FormFeatureInstance formInstance = null;
			
			if ( m_SeqFormInstanceStack.Count > 0 )
			{
				formInstance = (FormFeatureInstance)m_SeqFormInstanceStack[ m_SeqFormInstanceStack.Count - 1 ];
			}
				
			return formInstance;
		}
		
		/// <summary>
		/// Clears all features out of the task stack
		/// </summary>
		public void ClearAllFeaturesFromStack()
		{
			// No notification is raised for the cleared entries.
			m_FormInstanceStack.Clear();
			m_SeqFormInstanceStack.Clear();
		}

		/// <summary>
		/// Walks the Subcribers for the Event, and notifies them of the change.
		/// </summary>
		/// <param name="formInstance">The form instance that was added or removed.</param>
		/// <param name="type">The notification type.</param>
		private void OnStackChangeNotification( FormFeatureInstance formInstance, FormInstanceNotificationType type )
		{
			// Notify the subscribers.
			if (StackChangeNotification != null)
			{
				// Handlers run in subscription order on the calling thread; an exception in one
				// stops the rest and reaches the caller.
				FormInstanceNotificationEventArgs eventArgs = new FormInstanceNotificationEventArgs( formInstance, type );
			
				// Pass the event to the handlers
				StackChangeNotification( this, eventArgs );
			}
		}
	}
}
