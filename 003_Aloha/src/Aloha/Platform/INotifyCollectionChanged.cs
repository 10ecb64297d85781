/*
 * Declares a collection-change event whose handlers receive the framework's
 * System.Collections.Specialized event arguments.
 */
using System.Collections.Specialized;

namespace Aloha.Platform
{
	public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);


	public interface INotifyCollectionChanged
	{
		event NotifyCollectionChangedEventHandler CollectionChanged;
	}
}
