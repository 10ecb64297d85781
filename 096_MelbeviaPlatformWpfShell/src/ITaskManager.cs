using System.Collections;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// ITaskManager defines an interface to a utility that performs history stack management for the shell window.
	/// </summary>
	public interface ITaskManager
	{
		/// <summary>
		/// Raised for both adds and removals; the args carry the instance and FormAdded or
		/// FormRemoved.
		/// </summary>
		event FormInstanceNotificationEventHandler StackChangeNotification;

		/// <summary>
		/// Accessor to see the contents of the featureStack.
		/// </summary>
		ArrayList FormInstanceStack
		{
			get ;
		}

		/// <summary>
		/// Accessor to see the contents of the SeqFormInstanceStack.
		/// </summary>
		ArrayList SeqFormInstanceStack
		{
			// The last element is the most recently shown form.
			get;
		}

		/// <summary>
		/// Walks the feature stackList - looking for a match - if there
		/// is a match, (there never should be due to moniker) it removes it
		/// and then calls the stack change event notification.  The event
		/// allows the send request to remove the specific moniker from
		/// the Shell.
		/// </summary>
		int AddFormInstanceToStack( IFeatureManager featureManager, int monikerId, string featureId );

		/// <summary>
		/// Walks the feature stackList - looking for a match - if there
		/// is a match (there really should!), it removes it and then
		/// calls the stack change event notification.  The event
		/// allows the send request to remove the specific moniker from
		/// the Shell.
		/// </summary>
		void RemoveFormInstanceFromStack( int monikerId );

		/// <summary>
		/// Gets the <b>AppFeature</b> of the most recently viewed 'form'.
		/// </summary>
		/// <param name="featureManager">Feature manager.</param>
		/// <returns>The last viewed application feature.</returns>
		AppFeature GetLastFeatureInStack( IFeatureManager featureManager );

		/// <summary>
		/// Gets the last FormInstance added to the SeqFormInstanceStack and returns it to the caller.
		/// </summary>
		/// <returns></returns>
		FormFeatureInstance GetLastFormInstanceInStack();

		/// <summary>
		/// Clears all features out of the task stack
		/// </summary>
		void ClearAllFeaturesFromStack();
	}
}
