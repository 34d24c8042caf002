/*
 * Carries one screen's stage, test id, times and recorded events as a MediatR notification, so
 * publishing it reaches every handler registered for this type.
 */
using MediatR;
using System;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;


namespace NorreRo.Engine.Navigation.ScreenLog
{
    public class ScreenLogDataNotification : INotification
    {
        public CertificateStage Stage { get; set; } 
        public Guid TestId { get; set; }
        public string ScreenName { get; set; }
        public DateTimeOffset StartTime { get; set; } 
        public DateTimeOffset EndTime { get; set; } 
        public DateTimeOffset EventTimeStamp { get; set; } 
        /// <summary>
        /// Get-only and created empty, so it starts non-null and senders fill it with Add instead
        /// of assigning a new collection.
        /// </summary>
        public Collection<ScreenEvent> Events { get;  } = new Collection<ScreenEvent>();
    }
}
