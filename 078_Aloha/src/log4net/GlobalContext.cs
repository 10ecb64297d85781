using log4net.Util;

namespace log4net
{
	/// <summary>
	/// The log4net Global Context.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The global context is a single global instance of a dictionary that
	/// can be used to hold information about the current context.
	/// For instance applications may wish to push the hostname of the
	/// current machine into all log events.
	/// </para>
	/// <para>To add a property simply set the global property</para>
	/// <para>
	/// <code>log4net.GlobalContext.Properties["hostname"] = Dns.GetHostName();</code>
	/// </para>
	///   <para>To lookup a property simply reference the GlobalContext.Properties directly</para>
	/// <para>
	/// <code>log4net.GlobalContext.Properties["hostname"];</code>
	/// </para>
	/// </remarks>
	public sealed class GlobalContext
	{
		#region Private Static Fields

		// The global context dictionary
		private static readonly GlobalContextProperties s_properties = new GlobalContextProperties();

		#endregion Private Static Fields

		#region Static Constructor

		/// <summary>
		/// Global context initialization
		/// </summary>
		/// <remarks>
		/// <para>
		/// Stores the host name of the current machine in the global properties.
		/// </para>
		/// </remarks>
		static GlobalContext()
		{
			// A static constructor runs once before the class is first used, so the host name key
			// is already present when any caller first reads Properties.
			s_properties["log4net:HostName"] = SystemInfo.HostName;
		}

		#endregion

		#region Private Instance Constructors

		/// <summary>
		/// The private constructor keeps this a static-only holder.
		/// </summary>
		private GlobalContext()
		{
		}

		#endregion Private Instance Constructors

		#region Public Static Properties

		/// <summary>
		/// The global properties map.
		/// </summary>
		/// <value>
		/// The global properties map.
		/// </value>
		/// <remarks>
		/// The global properties map.
		/// </remarks>
		public static GlobalContextProperties Properties
		{
			// Every caller on every thread gets this same instance.
			get { return s_properties; }
		}

		#endregion Public Static Properties
	}
}
