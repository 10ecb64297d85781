namespace SyveTix.Multicast
{
	// <summary>
	/// The callback for when a request packet is recieved.
	/// </summary>
	/// <typeparam name="T">The type of MulticastDataPackage that got discovered.</typeparam>
	/// <param name="recievedObject">The object recieved</param>
	public delegate void MulticastRecievedDelegate<T>( T recievedObject ) where T : class;
}
