using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace AtgUX
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged for a property named by a lambda,
    /// RaisePropertyChanged(() => Name), and holds the view model's commands by name (bound as
    /// Commands[Name]), which a view model adds in InitCommands.
    /// </summary>
    public abstract class BindableObject : INotifyPropertyChanged
    {
        protected BindableObject()
        {
            Commands = new CommandMap();
            InitCommands();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public CommandMap Commands { get; private set; }

        protected virtual void InitCommands()
        {
        }

        /// <summary>Makes the bound commands ask again whether they can run.</summary>
        protected void RaiseCommandPropertyChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            MemberExpression member = property.Body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression does not name a property", "property");
            }
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(member.Member.Name));
            }
        }
    }
}
