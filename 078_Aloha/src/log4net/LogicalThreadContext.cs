namespace log4net
{
	/// <summary>
	/// The log4net logical thread context
	/// </summary>
	/// <remarks>
	/// <para>
	/// The logical thread context combines the thread context and the
	/// thread stacks context.
	/// </para>
	/// </remarks>
	public sealed class LogicalThreadContext
	{
		/// <summary>
		/// The thread properties map
		/// </summary>
		private static readonly Util.LogicalThreadContextProperties s_properties = new Util.LogicalThreadContextProperties();

		/// <summary>
		/// The thread stacks
		/// </summary>
		private static readonly Util.ThreadContextStacks s_stacks = new Util.ThreadContextStacks(s_properties);

		/// <summary>
		/// The private constructor keeps this a static-only holder.
		/// </summary>
		private LogicalThreadContext()
		{
		}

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
		public static Util.LogicalThreadContextProperties Properties
		{
			// One object is shared by all callers, and Stacks is built over it.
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
			// Built over the same object that Properties returns, not a separate store.
			get { return s_stacks; }
		}
	}
}
