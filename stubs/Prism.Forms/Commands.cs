// Stand-in for Prism's commands (Prism.Commands): DelegateCommand, DelegateCommand<T> and
// ObservesCanExecute, which re-checks CanExecute whenever the observed property changes.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        Func<object, bool> _canExecute = p => true;

        /// <summary>
        /// Raised only when an observed property changes; this stub has no RaiseCanExecuteChanged
        /// as Prism does, so nothing else can raise it.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute(parameter);

        public abstract void Execute(object parameter);

        protected void Observe(Expression<Func<object, bool>> canExecute)
        {
            _canExecute = canExecute.Compile();
            var member = (MemberExpression)canExecute.Body;
            if (((ConstantExpression)member.Expression).Value is INotifyPropertyChanged owner)
                owner.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == member.Member.Name) CanExecuteChanged?.Invoke(this, EventArgs.Empty);
                };
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        readonly Action _execute;

        public DelegateCommand(Action execute) => _execute = execute;

        public override void Execute(object parameter) => _execute();

        public DelegateCommand ObservesCanExecute(Expression<Func<object, bool>> canExecute)
        {
            Observe(canExecute);
            return this;
        }
    }

    /// <summary>
    /// Unlike Prism's, this generic command takes no can-execute delegate, so CanExecute always
    /// returns true.
    /// </summary>
    public class DelegateCommand<T> : DelegateCommandBase
    {
        readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute) => _execute = execute;

        public override void Execute(object parameter) => _execute((T)parameter);
    }
}
