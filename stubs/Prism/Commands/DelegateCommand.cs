// Stands in for Prism 6 (Prism.Commands.DelegateCommand, DelegateCommand<T>): commands that run delegates,
// with ObservesProperty / ObservesCanExecute re-querying CanExecute when an observed property changes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Windows.Input;

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;
        private readonly List<PropertyObserver> _observers = new List<PropertyObserver>();

        public event EventHandler CanExecuteChanged;

        protected virtual void OnCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler == null) return;
            if (_synchronizationContext != null && _synchronizationContext != SynchronizationContext.Current)
                _synchronizationContext.Post(_ => handler(this, EventArgs.Empty), null);
            else
                handler(this, EventArgs.Empty);
        }

        public void RaiseCanExecuteChanged() => OnCanExecuteChanged();

        void ICommand.Execute(object parameter) => Execute(parameter);
        bool ICommand.CanExecute(object parameter) => CanExecute(parameter);

        protected abstract void Execute(object parameter);
        protected abstract bool CanExecute(object parameter);

        protected internal void ObservesPropertyInternal<T>(Expression<Func<T>> propertyExpression)
        {
            _observers.Add(new PropertyObserver(propertyExpression.Body, RaiseCanExecuteChanged));
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _executeMethod;
        private Func<bool> _canExecuteMethod;

        public DelegateCommand(Action executeMethod) : this(executeMethod, () => true) { }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            if (executeMethod == null || canExecuteMethod == null)
                throw new ArgumentNullException(nameof(executeMethod), "Neither the executeMethod nor the canExecuteMethod delegates can be null.");
            _executeMethod = executeMethod;
            _canExecuteMethod = canExecuteMethod;
        }

        public void Execute() => _executeMethod();
        public bool CanExecute() => _canExecuteMethod();
        protected override void Execute(object parameter) => Execute();
        protected override bool CanExecute(object parameter) => CanExecute();

        public DelegateCommand ObservesProperty<T>(Expression<Func<T>> propertyExpression)
        {
            ObservesPropertyInternal(propertyExpression);
            return this;
        }

        public DelegateCommand ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            _canExecuteMethod = canExecuteExpression.Compile();
            ObservesPropertyInternal(canExecuteExpression);
            return this;
        }
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _executeMethod;
        private Func<T, bool> _canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod) : this(executeMethod, o => true) { }

        /// <summary>
        /// This stub accepts any T, including a non-nullable value type such as int; Prism's
        /// DelegateCommand&lt;T&gt; throws an InvalidCastException in its constructor for such a T.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            if (executeMethod == null || canExecuteMethod == null)
                throw new ArgumentNullException(nameof(executeMethod), "Neither the executeMethod nor the canExecuteMethod delegates can be null.");
            _executeMethod = executeMethod;
            _canExecuteMethod = canExecuteMethod;
        }

        public void Execute(T parameter) => _executeMethod(parameter);
        public bool CanExecute(T parameter) => _canExecuteMethod(parameter);
        protected override void Execute(object parameter) => Execute(Convert(parameter));
        protected override bool CanExecute(object parameter) => CanExecute(Convert(parameter));

        private static T Convert(object parameter) => parameter == null ? default(T) : (T)parameter;

        public DelegateCommand<T> ObservesProperty<TType>(Expression<Func<TType>> propertyExpression)
        {
            ObservesPropertyInternal(propertyExpression);
            return this;
        }

        public DelegateCommand<T> ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            var f = canExecuteExpression.Compile();
            _canExecuteMethod = _ => f();
            ObservesPropertyInternal(canExecuteExpression);
            return this;
        }
    }

    /// <summary>Follows a property chain such as () => ((M)Model).Path and calls back when any link changes.</summary>
    internal sealed class PropertyObserver
    {
        private readonly Action _onChanged;
        private readonly List<MemberExpression> _chain = new List<MemberExpression>();
        private readonly Expression _root;
        private readonly List<Tuple<INotifyPropertyChanged, PropertyChangedEventHandler>> _hooks = new List<Tuple<INotifyPropertyChanged, PropertyChangedEventHandler>>();

        public PropertyObserver(Expression body, Action onChanged)
        {
            _onChanged = onChanged;
            var e = Strip(body);
            while (e is MemberExpression m)
            {
                _chain.Insert(0, m);
                e = Strip(m.Expression);
            }
            _root = e;
            if (_chain.Count == 0) throw new NotSupportedException("Expression must be a property access.");
            Hook();
        }

        private static Expression Strip(Expression e)
        {
            while (e is UnaryExpression u) e = u.Operand;
            return e;
        }

        private void Hook()
        {
            foreach (var h in _hooks) h.Item1.PropertyChanged -= h.Item2;
            _hooks.Clear();
            object owner = _root == null ? null : Expression.Lambda(_root).Compile().DynamicInvoke();
            foreach (var link in _chain)
            {
                if (owner == null) break;
                var name = link.Member.Name;
                var isLast = link == _chain[_chain.Count - 1];
                if (owner is INotifyPropertyChanged npc)
                {
                    PropertyChangedEventHandler handler = (s, a) =>
                    {
                        if (!string.IsNullOrEmpty(a.PropertyName) && a.PropertyName != name) return;
                        if (!isLast) Hook();
                        _onChanged();
                    };
                    npc.PropertyChanged += handler;
                    _hooks.Add(Tuple.Create(npc, handler));
                }
                owner = link.Member is PropertyInfo p ? p.GetValue(owner) : ((FieldInfo)link.Member).GetValue(owner);
            }
        }
    }
}
