/*
 * Packages a context-taking delegate with its context and zero, one or two arguments into an
 * ICommand<TContext> whose Invoke can run later. ActivityInvoker holds one log writer and hands it
 * to every command it creates. Each command type stores its delegate and arguments when it is
 * created and passes them to the delegate in DoInvoke. ActivityInvocationBase.Invoke wraps
 * DoInvoke so that any exception the delegate throws is written to that log writer and is not
 * rethrown.
 */
using System;
using System.Runtime.CompilerServices;
using TelteBex;
using Commands;

namespace ActivityInvocations
{
	internal class ActivityInvoker<TContext>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActivityInvoker(ILogWriter writer)
		{
			this.logWriter = writer;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ICommand<TContext> CreateInvocation(ParameterlessContextAction action, TContext context)
		{
			return new ParameterlessInvocation(action, context, this.logWriter);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ICommand<TContext> CreateInvocation<TParam1>(ContextAction<TParam1> action, TContext context, TParam1 param1)
		{
			return new SingleArgumentInvocation<TParam1>(action, context, param1, this.logWriter);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private ICommand<TContext> CreateInvocation<TParam1, TParam2>(ContextActionWithTwoArguments<TParam1, TParam2> action, TContext context, TParam1 param1, TParam2 param2)
		{
			return new TwoArgumentInvocation<TParam1, TParam2>(action, context, param1, param2, this.logWriter);
		}

		/// <summary>
		/// Shared by every command this invoker creates. Each command keeps the reference it was
		/// given, so replacing this field later does not affect commands already made.
		/// </summary>
		protected ILogWriter logWriter;

		public delegate void ParameterlessContextAction(TContext context);

		public delegate void ContextAction<TParam1>(TContext context, TParam1 param1);

		public delegate void ContextActionWithTwoArguments<TParam1, TParam2>(TContext context, TParam1 param1, TParam2 param2);

		private abstract class ActivityInvocationBase<TAction> : ICommand<TContext>
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ActivityInvocationBase(TAction action, TContext context, ILogWriter writer)
			{
				this.action = action;
				this.writer = writer;
				this.Context = context;
			}

			public string MethodName
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					// TAction is an unconstrained type parameter, so the action is tested as a
					// Delegate. A null action gives an empty name.
					Delegate @delegate = this.action as Delegate;
					if (@delegate == null)
					{
						return string.Empty;
					}
					return @delegate.Method.Name;
				}
			}

			public TContext Context
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this.context;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				private set
				{
					this.context = value;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Invoke()
			{
				try
				{
					this.DoInvoke();
				}
				catch (Exception e)
				{
					// The log source is the prefix plus the delegate's method name. For example,
					// an action bound to a method Refresh logs as "ActivityInvocation.Refresh",
					// and a null action logs as just "ActivityInvocation.".
					this.writer.WriteException("ActivityInvocation." + this.MethodName, e, "Invoke", 63);
				}
			}

			protected abstract void DoInvoke();

			protected TAction action;

			protected ILogWriter writer;

			private TContext context;
		}

		private class ParameterlessInvocation : ActivityInvocationBase<ParameterlessContextAction>
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ParameterlessInvocation(ParameterlessContextAction action, TContext context, ILogWriter writer) : base(action, context, writer)
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected override void DoInvoke()
			{
				// The context passed here is the one fixed at construction, because the Context
				// setter is private.
				this.action(this.Context);
			}
		}

		private class SingleArgumentInvocation<TParam1> : ActivityInvocationBase<ContextAction<TParam1>>
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public SingleArgumentInvocation(ContextAction<TParam1> action, TContext context, TParam1 param1, ILogWriter writer) : base(action, context, writer)
			{
				// The argument is stored when the command is created, but the field is public, so
				// a caller can change it before Invoke runs.
				this.Argument = param1;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected override void DoInvoke()
			{
				this.action(this.Context, this.Argument);
			}

			public TParam1 Argument;
		}

		private class TwoArgumentInvocation<TParam1, TParam2> : ActivityInvocationBase<ContextActionWithTwoArguments<TParam1, TParam2>>
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public TwoArgumentInvocation(ContextActionWithTwoArguments<TParam1, TParam2> action, TContext context, TParam1 param1, TParam2 param2, ILogWriter writer) : base(action, context, writer)
			{
				this.Argument1 = param1;
				this.Argument2 = param2;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected override void DoInvoke()
			{
				this.action(this.Context, this.Argument1, this.Argument2);
			}

			public TParam1 Argument1;

			public TParam2 Argument2;
		}
	}
}
