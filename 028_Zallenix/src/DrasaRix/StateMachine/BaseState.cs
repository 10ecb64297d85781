using System.Windows.Forms;
using AlroLix;
using RalreTia;
using TelteBex;

namespace DrasaRix.StateMachine
{
    /// <summary>
    /// Common base of the workflow states: the log writer, moving the context on to the next
    /// state, and ending the current request as failed.
    /// </summary>
    internal abstract class BaseState : IState
    {
        protected readonly ILogWriter m_Debout = Zallenix.Loyalty.TelteTor.Helpers.Log.GetWriter();

        public abstract void Handle(StateContext context);

        protected void GoToState<T>(StateContext context) where T : IState, new()
        {
            context.GoToState<T>();
        }

        /// <summary>
        /// Shows the message to the user in a message box on this terminal and waits until it is
        /// closed.
        /// </summary>
        protected void DisplayMessage(StateContext context, string message1, string message2)
        {
            using (var messageBox = Zallenix.Loyalty.TelteTor.Views.ViewsFactory.CreateMessageBox(message1, message2))
            {
                ShowAndWait(messageBox);
            }
        }

        /// <summary>
        /// Shows an 080 form, whose ShowDialog is blocked on purpose, and pumps this thread's
        /// messages until it raises DialogDone; returns how it was closed.
        /// </summary>
        protected static DialogResult ShowAndWait(AtgFormBase form)
        {
            AtgDialogDoneArgs done = null;
            form.DialogDone += args => done = args;
            form.Show();
            while (done == null)
                Application.DoEvents();
            return done.DialogResult;
        }

        /// <summary>
        /// Logs the reason, marks the service result as failed so the workflow is reported as not
        /// approved, and goes on to the post-action step.
        /// </summary>
        protected void FailRequest(StateContext context, string message)
        {
            m_Debout.Write(LogSeverityLevel.Error, message);
            context.WebServiceResponse = new WebServiceResponse(null, ServiceCallResult.Fail);
            GoToState<PostActionState>(context);
        }
    }
}
