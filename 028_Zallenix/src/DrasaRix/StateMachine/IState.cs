/*
 * A state step: Handle acts on the shared request context.
 */
using AlroLix;

namespace DrasaRix.StateMachine
{
    public interface IState
    {
        void Handle(StateContext context);
    }
}
