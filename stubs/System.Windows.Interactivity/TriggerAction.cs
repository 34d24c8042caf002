// Stand-in for System.Windows.Interactivity (Blend SDK), not served by any registry: the trigger
// action base classes that the program's actions derive from. Only the members they use.
using System;

namespace System.Windows.Interactivity
{
    /// <summary>An action that runs when the trigger it belongs to fires, on the object it is attached to.</summary>
    public abstract class TriggerAction : Behavior
    {
        protected TriggerAction(Type associatedType) : base(associatedType)
        {
        }

        /// <summary>Runs the action; the trigger passes its event argument.</summary>
        public void CallInvoke(object parameter)
        {
            if (AssociatedObject != null)
                Invoke(parameter);
        }

        protected abstract void Invoke(object parameter);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected TriggerAction() : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}
