/*
 * Wraps a delegate, a context and up to two arguments into a command object, so that the call can
 * be made later through one Invoke path. ActivityInvoker hands its log writer to each command it
 * builds; each nested invocation class stores the arguments, and the shared base class runs the
 * delegate and handles failures. A command does nothing when it is created: the delegate runs only
 * when Invoke is called, with the context and the argument values held at that moment. Exceptions
 * are logged and swallowed, except Faults.HandlerException, which passes through to the caller.
 */
using System;

namespace App.Activities
{
	internal class ActivityInvoker<TContext>
	{
		#region Fields
		/// <summary>
		/// Handed to every command this instance creates, so all of them log through the same
		/// writer.
		/// </summary>
		protected TelteBex.ILogWriter LogWriter;
		#endregion Fields

		#region Constructors
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public ActivityInvoker(TelteBex.ILogWriter logWriter)
		{
LogWriter = logWriter;
}
		#endregion Constructors

		#region Methods - Public
		/// <summary>
		/// Returns at once without calling the action, so no exception from the action can come out
		/// of Create.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						public App.Commands.ICommand<TContext> Create(NoParamAction action, TContext context)
		{
			return new ParameterlessInvocation(action, context, LogWriter);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						public App.Commands.ICommand<TContext> CreateWithParam<TParam1>(OneParamAction<TParam1> action, TContext context, TParam1 param1)
		{
			return new SingleParamInvocation<TParam1>(action, context, param1, LogWriter);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						public App.Commands.ICommand<TContext> CreateWithParams<TParam1, TParam2>(TwoParamAction<TParam1, TParam2> action, TContext context, TParam1 param1,
			TParam2 param2)
		{
			return new TwoParamInvocation<TParam1, TParam2>(action, context, param1, param2, LogWriter);
		}
		/// <summary>
		/// Reads the name straight from the delegate, so a null action throws here instead of
		/// returning an empty string as MethodName does.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						public string GetActionName(NoParamAction action)
		{
			return action.Method.Name;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						public string GetActionNameWithParam<TParam1>(OneParamAction<TParam1> action)
		{
			return action.Method.Name;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						public string GetActionNameWithParams<TParam1, TParam2>(TwoParamAction<TParam1, TParam2> action)
		{
			return action.Method.Name;
		}
		#endregion Methods - Public
		/// <summary>
		/// Holds the delegate, context and logger for one deferred call; subclasses supply only
		/// DoInvoke, which fixes how many arguments are passed.
		/// </summary>
		private abstract class ActionInvocationBase<TAction> : App.Commands.ICommand<TContext>
		{
			#region Fields
			protected TAction Action;
			protected TelteBex.ILogWriter Logger;
			#endregion Fields
			/// <summary>
			/// Set only through the private setter in the constructor, so the context stays fixed
			/// for the life of the command.
			/// </summary>
			private TContext _context;

			#region Properties - Public
			public TContext Context
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					return _context;
				}
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				private set
				{
					_context = value;
				}
			}
			public string MethodName
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				get
				{
					// Each of the three delegate types used here is a Delegate, so only a null
					// Action fails this test and yields an empty name.
					if (Action is Delegate)
					{
						return (Action as Delegate).Method.Name;
					}

					return string.Empty;
				}
			}
			#endregion Properties - Public

			#region Constructors
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						public ActionInvocationBase(TAction action, TContext context, TelteBex.ILogWriter logClient)
			{
				Action = action;
				Logger = logClient;
				Context = context;
			}
			#endregion Constructors

			#region Methods - Public
			/// <summary>
			/// After logging, an ordinary exception is not rethrown, so a caller cannot see from
			/// Invoke that the action failed.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						public void Invoke()
			{
				try
				{
					DoInvoke();
				}
				catch (Faults.HandlerException)
				{
					throw;
				}
				catch (Exception e)
				{
					// For an action whose method is named Save, the log source becomes
					// "ActivityInvocation.Save"; a null action gives just "ActivityInvocation."
					// because MethodName is empty.
					Logger.WriteException("ActivityInvocation." + MethodName, e, "Invoke", 82);
				}
			}
			#endregion Methods - Public
			#region Methods - Protected
			protected abstract void DoInvoke();
			#endregion Methods - Protected
		}
		private class ParameterlessInvocation : ActivityInvoker<TContext>.ActionInvocationBase<ActivityInvoker<TContext>.NoParamAction>
		{
			#region Methods - Protected
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						protected override void DoInvoke()
			{
				Action(Context);
			}
			#endregion Methods - Protected

			#region Constructors
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						public ParameterlessInvocation(NoParamAction action, TContext context, TelteBex.ILogWriter logClient) : base(action, context, logClient)
			{
			}
			#endregion Constructors
		}
		private class SingleParamInvocation<TParam1> : ActivityInvoker<TContext>.ActionInvocationBase<ActivityInvoker<TContext>.OneParamAction<TParam1>>, App.ParamHolders.IFirstParam<TParam1>
		{
			#region Properties - Public
			/// <summary>
			/// Has a public setter, so a value changed after creation is the one passed to the
			/// action, because DoInvoke reads the property at call time.
			/// </summary>
			public TParam1 Param1 { get; set; }
			#endregion Properties - Public

			#region Methods - Protected
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						protected override void DoInvoke()
			{
				Action(Context, Param1);
			}
			#endregion Methods - Protected

			#region Constructors
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						public SingleParamInvocation(OneParamAction<TParam1> action, TContext context, TParam1 param1, TelteBex.ILogWriter logClient) : base(action
				, context, logClient)
			{
				Param1 = param1;
			}
			#endregion Constructors
		}
		private class TwoParamInvocation<TParam1, TParam2> : ActivityInvoker<TContext>.ActionInvocationBase<ActivityInvoker<TContext>.TwoParamAction<TParam1, TParam2>>, 
			App.ParamPairs.IParamPair<TParam1, TParam2>, App.ParamHolders.IFirstParam<TParam1>
		{
			#region Properties - Public
			/// <summary>
			/// Both arguments can be replaced before Invoke; the action is called with whatever
			/// values they hold at that moment.
			/// </summary>
			public TParam1 Param1 { get; set; }
			public TParam2 Param2 { get; set; }
			#endregion Properties - Public

			#region Methods - Protected
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						protected override void DoInvoke()
			{
				Action(Context, Param1, Param2);
			}
			#endregion Methods - Protected

			#region Constructors
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						public TwoParamInvocation(TwoParamAction<TParam1, TParam2> action, TContext context, TParam1 param1, TParam2 param2, 
				TelteBex.ILogWriter logClient) : base(action, context, logClient)
			{
				Param1 = param1;
				Param2 = param2;
			}
			#endregion Constructors
		}

		/// <summary>
		/// Each delegate takes the context as its first parameter, which is how the context stored
		/// in a command reaches the action.
		/// </summary>
		public delegate void TwoParamAction<TParam1, TParam2>(TContext context, TParam1 param1, TParam2 param2);
		public delegate void OneParamAction<TParam1>(TContext context, TParam1 param1);
		public delegate void NoParamAction(TContext context);
	}
}
