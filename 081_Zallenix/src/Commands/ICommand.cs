/*
 * A command that exposes its context and method name and runs through Invoke.
 */
namespace Commands
{
    internal interface ICommand<TContext>
    {
        TContext Context { get; }
        string MethodName { get; }
        void Invoke();
    }
}
