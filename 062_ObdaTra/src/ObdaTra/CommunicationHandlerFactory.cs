/*
 * Any provider name yields a TCPCommunicationHandler built from that name; the private constructor
 * leaves the static Create as the only entry point.
 */
namespace ObdaTra
{
	/// <summary>
	/// Summary description for CommunicationHandlerFactory.
	/// </summary>
	public sealed class CommunicationHandlerFactory
	{
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ICommunicationHandler Create(string providerName)
		{
            return new TCPCommunicationHandler(providerName);
		}

		private CommunicationHandlerFactory() {}
	}

}
