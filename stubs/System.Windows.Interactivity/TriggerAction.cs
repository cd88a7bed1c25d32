// Stands in for System.Windows.Interactivity (Blend SDK) TriggerAction<T>: an action attached to an element and
// invoked when its trigger fires (here the host calls CallInvoke, as TriggerBase.InvokeActions does).
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    public abstract class TriggerAction : Animatable
    {
        private readonly Type _associatedType;
        internal TriggerAction(Type associatedType) { _associatedType = associatedType; }

        protected DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject != null && !_associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException("The action cannot be attached to an element of type " + dependencyObject.GetType().Name + ".");
            AssociatedObject = dependencyObject;
        }

        public void Detach() { AssociatedObject = null; }

        /// <summary>Runs the action (what the trigger does when it fires).</summary>
        public void CallInvoke(object parameter) => Invoke(parameter);

        protected abstract void Invoke(object parameter);
        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected TriggerAction() : base(typeof(T)) { }
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}
