/*
 * Gives the handler signature for TaskManager notices that a form instance was added to or removed
 * from its stacks.
 */
namespace Melbevia.Platform.WpfShell
{
	public delegate void FormInstanceNotificationEventHandler( object sender, FormInstanceNotificationEventArgs e );
}
