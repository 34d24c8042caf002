/*
 * Adds typed notifiers, each able to check a value of T for notifications.
 */
using PRIRONOR.WPF.MVVM;

namespace PRIRONOR.WPF.MVVM
{
    public interface INotifiable<out T> : INotifiable
    {
        void AddNotifier(INotifier<T> notifier);

        void RemoveNotifier(INotifier<T> notifier);

        bool HasNotifier(INotifier<T> notifier);
    }
}
