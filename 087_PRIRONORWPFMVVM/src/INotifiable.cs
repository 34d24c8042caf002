/*
 * Contract for an element that collects notifications, reports their count and highest severity,
 * and recomputes them when registered changeable sources change. Sources can be registered one at
 * a time or several at once. The params forms return the instance so that registrations can be
 * chained.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.WPF.MVVM;

namespace PRIRONOR.WPF.MVVM
{
    public interface INotifiable : IChangeableElement
    {
        int RefreshNotifications();

        IEnumerable<IChangeable> NotificationTriggerSources { get; }

        IEnumerable<Notification> Notifications { get; }

        int NotificationCount { get; }

        NotificationSeverity NotificationHighestSeverity { get; }

        event EventHandler NotificationsChanged;

        event EventHandler<NotificationElementStatusChangedEventArgs> NotificationElementStatusChanged;

        void AddNotificationTriggerSource(IChangeable changeable);

        void RemoveNotificationTriggerSource(IChangeable changeable);

        INotifiable NotifyAfterChangeOf(params IChangeable[] changeables);

        INotifiable RemoveNotifyAfterChangeOf(params IChangeable[] changeables);

        bool HasNotificationTriggerSource(IChangeable changeable);
    }
}
