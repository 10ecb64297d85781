namespace log4net
{
	/// <summary>
	/// The log4net thread context.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The thread context combines the thread properties and the
	/// thread stacks context.
	/// </para>
	/// </remarks>
	public sealed class ThreadContext
	{
		#region Private Static Fields

		/// <summary>
		/// The thread properties map
		/// </summary>
		private static readonly Util.ThreadContextProperties s_properties = new Util.ThreadContextProperties();

		/// <summary>
		/// The thread stacks
		/// </summary>
		private static readonly Util.ThreadContextStacks s_stacks = new Util.ThreadContextStacks(s_properties);

		#endregion Private Static Fields

		#region Private Instances Constructors

		/// <summary>
		/// The private constructor keeps this a static-only holder.
		/// </summary>
		private ThreadContext()
		{
		}

		#endregion Private Instances Constructors

		#region Public Static Properties

		/// <summary>
		/// The thread properties map
		/// </summary>
		/// <value>
		/// The thread properties map
		/// </value>
		/// <remarks>
		/// <para>
		/// The thread properties map
		/// </para>
		/// </remarks>
		public static Util.ThreadContextProperties Properties
		{
			// One object serves all threads, but the values it holds are kept per thread.
			get { return s_properties; }
		}

		/// <summary>
		/// The thread stacks
		/// </summary>
		/// <value>
		/// stack map
		/// </value>
		/// <remarks>
		/// <para>
		/// The thread local stacks.
		/// </para>
		/// </remarks>
		public static Util.ThreadContextStacks Stacks
		{
			// Built over the same object that Properties returns. NDC and MDC both go through this
			// class.
			get { return s_stacks; }
		}

		#endregion Public Static Properties
	}
}
