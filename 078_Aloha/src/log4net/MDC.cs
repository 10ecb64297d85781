namespace log4net
{
	/// <summary>
	/// The log4net Mapped Diagnostic Context.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The MDC class is similar to the <see cref="NDC"/> class except that it is
	/// based on a map instead of a stack. It provides <i>mapped
	/// diagnostic contexts</i>. A <i>Mapped Diagnostic Context</i>, or
	/// <i>MDC</i> in short, is an instrument for distinguishing interleaved log
	/// output from different sources. Log output is typically interleaved
	/// when a server handles multiple clients near-simultaneously.
	/// </para>
	/// <para>
	/// The MDC is managed on a per thread basis. A child thread will not
	/// inherit its parent thread's MDC. A thread that is not a child of the
	/// main thread will have no initial values in its MDC.
	/// </para>
	/// <para>
	/// All methods are static and operate on the MDC for the current thread.
	/// </para>
	/// <para>
	/// Example of using the MDC to log the User ID of the currently logged on user.
	/// This code should be called after a user has logged onto the system.
	/// </para>
	/// 
	/// <example>
	/// <code lang="C#">
	/// MDC.Set("userid", user.Id.ToString());
	/// </code>
	/// </example>
	/// 
	/// <para>
	/// The <c>log4net.config</c> logging configuration file can have its conversion
	/// pattern set to log the <c>userid</c> using the <c>%property</c> formatter.
	/// When the formatter outputs a message it will include the value of the
	/// MDC property named <c>userid</c> for the current thread.
	/// </para>
	/// 
	/// <example>
	/// <code>
	///    &lt;layout type="log4net.Layout.PatternLayout"&gt;
	///        &lt;conversionPattern value="%d %p [%property{userid}] - %m%n" /&gt;
	///    &lt;/layout&gt; 
	/// </code>
	/// </example>
	/// 
	/// <para>
	/// The <c>%property</c> formatter without a key name will output the
	/// whole MDC key value collection.
	/// </para>
	/// 
	/// <example lang="XML">
	/// <code>
	///    &lt;layout type="log4net.Layout.PatternLayout"&gt;
	///        &lt;conversionPattern value="%d %p [%property] - %m%n" /&gt;
	///    &lt;/layout&gt; 
	/// </code>
	/// </example>
	/// 
	/// </remarks>
	public sealed class MDC
	{
		#region Private Constructors

		/// <summary>
		/// Private Constructor. 
		/// </summary>
		/// <remarks>
		/// <para>
		/// Uses a private access modifier to prevent instantion of this class.
		/// </para>
		/// </remarks>
		private MDC()
		{
		}

		#endregion Private Constructors

		#region Public Static Methods

		/// <summary>
		/// Gets the context value identified by the <paramref name="key"/> parameter.
		/// </summary>
		/// <param name="key">The key to lookup in the MDC.</param>
		/// <returns>The string value held for the key, or a <c>null</c> string if no 
		/// corresponding value is found.</returns>
		/// <remarks>
		/// The contexts work on a per thread basis.
		/// </remarks>
		public static string Get(string key)
		{
			// Reads the current thread's ThreadContext properties. A thread that never set
			// anything gets null without a dictionary being created for it.
			object p = ThreadContext.Properties[key];
			// Stored objects come back through ToString, so a non-string value set through
			// ThreadContext.Properties is returned as its string form.
			return p == null ? null : p.ToString();
		}

		/// <summary>
		/// Add an entry to the MDC
		/// </summary>
		/// <param name="key">The key to store the value under.</param>
		/// <param name="value">The value to store.</param>
		/// <remarks>
		/// <para>
		/// Puts a context value (the <paramref name="value"/> parameter) as identified 
		/// with the <paramref name="key"/> parameter into the current thread's 
		/// context map.
		/// </para>
		/// <para>
		/// If a value is already set for the <paramref name="key"/> specified then it
		/// will be replaced.
		/// </para>
		/// <para>
		/// The MDC works on a per thread basis.
		/// </para>
		/// </remarks>
		public static void Set(string key, string value)
		{
			// The first Set on a thread creates that thread's property dictionary. This writes the
			// same storage as ThreadContext.Properties.
			ThreadContext.Properties[key] = value;
		}

		/// <summary>
		/// Removes the key value mapping for the key specified.
		/// </summary>
		/// <param name="key">The key to remove.</param>
		/// <remarks>
		/// The MDC works on a per thread basis.
		/// </remarks>
		public static void Remove(string key)
		{
			// Shares storage with ThreadContext.Properties, so keys set there are removed too.
			// Nothing happens if the thread has no properties yet.
			ThreadContext.Properties.Remove(key);
		}

		/// <summary>
		/// Clear all entries in the MDC
		/// </summary>
		/// <remarks>
		/// <para>
		/// Clears all the contextual information held in the current thread.
		/// </para>
		/// <para>
		/// The MDC works on a per thread basis.
		/// </para>
		/// </remarks>
		public static void Clear()
		{
			// Clears everything in ThreadContext.Properties for this thread, including keys not
			// set through MDC.
			ThreadContext.Properties.Clear();
		}

		#endregion // Public Static Methods
	}
}
