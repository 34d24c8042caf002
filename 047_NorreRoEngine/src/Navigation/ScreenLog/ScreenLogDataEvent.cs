/*
 * MediatR notification describing one screen in a test: the screen name, start and end times, a
 * timestamp for the notification, and a list of timestamped events on that screen, keyed by a test
 * id of any type.
 */
namespace NorreRo.Engine.Navigation.ScreenLog
{
    using System;
    using System.Collections.ObjectModel;
    using MediatR;

    public class ScreenLogDataNotification<TTestID>
        :INotification
    {
        public TTestID TestId { get; set; }
        public string ScreenName { get; set; }
        public DateTimeOffset StartTime { get; set; }
        public DateTimeOffset EndTime { get; set; }
        public DateTimeOffset EventTimeStamp { get; set; }
        public Collection<ScreenEvent> Events { get; } = new Collection<ScreenEvent>();
    }

    public class ScreenEvent
    {
        public string Event { get; set; }
        public DateTimeOffset EventTimeStamp { get; set; }
    }
}
