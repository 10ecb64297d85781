using System;
using System.Collections;

namespace log4net
{
	/// <summary>
	/// Nested Diagnostic Context operations.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Utility class for accessing the current thread context <see cref="ThreadContext" />.
	/// The <see cref="ThreadContext" /> has a Nested Diagnostic Context (NDC) property.
	/// This class simply exposes the NDC features in a static manner by delegating to
	/// <see cref="ThreadContext.Stacks">ThreadContext.Stacks["NDC"]</see>
	/// </para>
	/// <para>
	/// Example of using the <see cref="NDC"/> class in a program that accepts requests 
	/// from multiple clients. For complex applications it may not be possible to log 
	/// diagnostic output for all requests into one log file. In this example, all
	/// logged output regarding a request is tagged with an identifier unique to a 
	/// request.
	/// </para>
	/// <para>
	/// Note that this class is provided only for convenience to access the
	/// NDC context for the current thread. Under the covers it simply delegates
	/// to the context in <see cref="ThreadContext"/>.
	/// </para>
	/// <para>
	/// An example of a request handling method that will use the <c>NDC</c> to log output for the
	/// duration of the method is shown below:
	/// </para>
	/// <code>
	/// void HandleRequest(RequestObject request)
	/// {
	/// 	using (log4net.NDC.Push(request.ReferenceNumber))
	/// 	{
	/// 			// all log messages in this scope will include reference number
	/// 			logger.Debug("Message is " + request.Message);
	/// 			// this is a method that also logs messages. Any messages logged
	/// 			// in its scope will also be tagged with request.ReferenceNumber
	/// 			// as long as this method is called within the scope of the using
	/// 			request.Process();
	/// 	}
	/// }
	/// </code>
	/// </remarks>
	/// <threadsafety static="true" instance="true" />
	public sealed class NDC
	{
		#region Private Instances Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="NDC" /> class. 
		/// </summary>
		/// <remarks>
		/// <para>
		/// Uses a private access modifier to prevent instantiation of this class.
		/// </para>
		/// </remarks>
		private NDC()
		{
		}

		#endregion

		#region Public Static Properties

		/// <summary>
		/// Gets the current context depth.
		/// </summary>
		/// <value>The current context depth.</value>
		/// <remarks>
		/// <para>
		/// The number of context values pushed onto the context stack.
		/// </para>
		/// <para>
		/// Used to record the current depth of the NDC context. This can then
		/// be restored using the <see cref="SetMaxDepth"/> method.
		/// </para>
		/// </remarks>
		public static int Depth {
			// Every member of this class works on the stack named "NDC" in ThreadContext.Stacks,
			// so this is the depth of the current thread's stack only.
			get { return ThreadContext.Stacks["NDC"].Count; }
		}

		#endregion

		#region Public Static Methods

		/// <summary>
		/// Clears all the contextual information held on the current thread.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Clears the stack of NDC data held on the current thread.
		/// </para>
		/// </remarks>
		public static void Clear()
		{
			// Only the calling thread's NDC stack is cleared. Other threads keep theirs.
			ThreadContext.Stacks["NDC"].Clear();
		}

		/// <summary>
		/// Creates a clone of the stack of context information.
		/// </summary>
		/// <returns>A clone of the context info for this thread.</returns>
		/// <remarks>
		/// <para>
		/// The results of this method can be passed to the <see cref="Inherit"/>
		/// method to allow child threads to inherit the context of their
		/// parent thread.
		/// </para>
		/// </remarks>
		public static Stack CloneStack()
		{
			// Pass the result to Inherit on another thread to give that thread the same NDC
			// context.
			return ThreadContext.Stacks["NDC"].InternalStack;
		}

		/// <summary>
		/// Inherits the contextual information from another thread.
		/// </summary>
		/// <param name="stack">The context stack to inherit.</param>
		/// <remarks>
		/// <para>
		/// This thread will use the context information from the stack
		/// supplied.
		/// </para>
		/// <para>
		/// This can be used to initialize child threads with the same
		/// contextual information as their parent threads.
		/// Call <see cref="CloneStack"/> to obtain a stack to pass to
		/// this method.
		/// </para>
		/// </remarks>
		/// <example>
		/// <code>
		/// // Initialize a new thread with the NDC of the current thread
		/// myThread.Start(log4net.NDC.CloneStack());
		/// </code>
		/// </example>
		public static void Inherit(Stack stack)
		{
			// Replaces the current thread's NDC stack wholesale. Entries pushed earlier on this
			// thread are no longer seen.
			ThreadContext.Stacks["NDC"].InternalStack = stack;
		}

		/// <summary>
		/// Removes the top context from the stack.
		/// </summary>
		/// <returns>
		/// The message in the context that was removed from the top
		/// of the stack.
		/// </returns>
		/// <remarks>
		/// <para>
		/// Remove the top context from the stack, and return
		/// it to the caller. If the stack is empty then an
		/// empty string (not <c>null</c>) is returned.
		/// </para>
		/// </remarks>
		public static string Pop()
		{
			return ThreadContext.Stacks["NDC"].Pop();
		}

		/// <summary>
		/// Pushes a new context message.
		/// </summary>
		/// <param name="message">The new context message.</param>
		/// <returns>An <see cref="IDisposable" /> that can be used to clean up
		/// the context stack.</returns>
		/// <remarks>
		/// <para>
		/// Pushes a new context onto the context stack. An <see cref="IDisposable" />
		/// is returned that can be used to clean up the context stack. This
		/// can be easily combined with the <c>using</c> keyword to scope the
		/// context.
		/// </para>
		/// </remarks>
		/// <example>Simple example of using the <c>Push</c> method with the <c>using</c> keyword.
		/// <code>
		/// using(log4net.NDC.Push("NDC_Message"))
		/// {
		///		log.Warn("This should have an NDC message");
		/// }
		/// </code>
		/// </example>
		public static IDisposable Push(string message)
		{
			// Disposing the returned object undoes this push. A using block keeps push and pop
			// paired even when the body throws.
			return ThreadContext.Stacks["NDC"].Push(message);
		}

		/// <summary>
		/// Removes the context information for this thread. It is
		/// not required to call this method.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This method is not implemented.
		/// </para>
		/// </remarks>
		public static void Remove()
		{
			// Do nothing. This method is retained for compatability
		}

		/// <summary>
		/// Forces the stack depth to be at most <paramref name="maxDepth"/>.
		/// </summary>
		/// <param name="maxDepth">The maximum depth of the stack</param>
		/// <remarks>
		/// <para>
		/// Forces the stack depth to be at most <paramref name="maxDepth"/>.
		/// This may truncate the head of the stack. This only affects the
		/// stack in the current thread. Also it does not prevent it from
		/// growing, it only sets the maximum depth at the time of the
		/// call. This can be used to return to a known context depth.
		/// </para>
		/// </remarks>
		public static void SetMaxDepth(int maxDepth) 
		{
			// A negative maxDepth is ignored and the stack is left unchanged.
			if (maxDepth >= 0)
			{
				Util.ThreadContextStack stack = ThreadContext.Stacks["NDC"];

				// Zero clears the stack in one call instead of popping each entry.
				if (maxDepth == 0)
				{
					stack.Clear();
				}
				else
				{
					// Pops from the top until the count is at most maxDepth. For example, depth 5
					// with maxDepth 2 pops three times and keeps the two oldest entries. A
					// maxDepth at or above the current depth pops nothing.
					while (stack.Count > maxDepth)
					{
						stack.Pop();
					}
				}
			}
		}
		#endregion

	}
}
