/*
 * Checks a value and yields either one notification or several.
 */
using System.Collections.Generic;

namespace PRIRONOR.WPF.MVVM
{
    public interface INotifier<in T>
    {
        Notification CheckNotification(T value);

        IEnumerable<Notification> CheckNotifications(T value);
    }
}
