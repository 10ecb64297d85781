/*
 * Keeps ICommand objects under string names so a view can bind to them through the indexer. Each
 * AddCommand wraps its delegates in a private DelegateCommand. That command's CanExecuteChanged is
 * tied to WPF's CommandManager.RequerySuggested, so bound controls ask again whether it can run
 * whenever WPF suggests a requery.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace AtgUX
{
    /// <summary>Commands by name; the view binds to Commands[Name].</summary>
    public class CommandMap
    {
        private readonly Dictionary<string, ICommand> _commands = new Dictionary<string, ICommand>();

        public void AddCommand(string name, Action<object> execute)
        {
            AddCommand(name, execute, null);
        }

        public void AddCommand(string name, Action<object> execute, Func<object, bool> canExecute)
        {
            // Adding under a name that is already present replaces the earlier command instead of
            // throwing.
            _commands[name] = new DelegateCommand(execute, canExecute);
        }

        public ICommand this[string name]
        {
            // An unknown name gives null rather than a KeyNotFoundException, so a binding to a
            // name not yet added gets no command.
            get { ICommand command; return _commands.TryGetValue(name, out command) ? command : null; }
        }

        private class DelegateCommand : ICommand
        {
            private readonly Action<object> _execute;
            private readonly Func<object, bool> _canExecute;

            public DelegateCommand(Action<object> execute, Func<object, bool> canExecute)
            {
                _execute = execute;
                _canExecute = canExecute;
            }

            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            public bool CanExecute(object parameter)
            {
                // With no canExecute delegate the command can always run, whatever the parameter.
                return _canExecute == null || _canExecute(parameter);
            }

            public void Execute(object parameter)
            {
                _execute(parameter);
            }
        }
    }
}
